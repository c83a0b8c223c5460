using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using _3DxMouse;
using CameraControlLib;
using Jaltafen.VlcView;
using RecordingServerBase;

namespace PTZcontroller
{
  partial class MainForm
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private IContainer components = null;

    private Button butStartPTZ;
    private ToolStripMenuItem settingsToolStripMenuItem;
    private ToolStripMenuItem settingsToolStripMenuItem1;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem manageCamerasToolStripMenuItem;
    private CameraViewControl cameraViewControl;
    private Button butStartRecordingSelected;
    private Button butStartRecordingAll;
    private Button butNextCamera;
    private Button butPreviousCamera;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem saveSettingsToolStripMenuItem;
    private Button butStopRecordings;
    private ToolStripMenuItem infoToolStripMenuItem;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel toolStripStatus;
    private ToolStripMenuItem cameraLimitsToolStripMenuItem;
    private ImageList ilIcons;
    private Button butStartRecordingSelectedTimed;

    /// <summary>
    /// Die verwendeten Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.butStartPTZ = new System.Windows.Forms.Button();
      this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.manageCamerasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.cameraLimitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.saveSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.butStartRecordingSelected = new System.Windows.Forms.Button();
      this.ilIcons = new System.Windows.Forms.ImageList(this.components);
      this.butStartRecordingAll = new System.Windows.Forms.Button();
      this.butNextCamera = new System.Windows.Forms.Button();
      this.butPreviousCamera = new System.Windows.Forms.Button();
      this.butStopRecordings = new System.Windows.Forms.Button();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatus = new System.Windows.Forms.ToolStripStatusLabel();
      this.butStartRecordingSelectedTimed = new System.Windows.Forms.Button();
      this.cameraViewControl = new Jaltafen.VlcView.CameraViewControl();
      this.menuStrip1.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // butStartPTZ
      // 
      this.butStartPTZ.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.butStartPTZ.Location = new System.Drawing.Point(12, 416);
      this.butStartPTZ.Name = "butStartPTZ";
      this.butStartPTZ.Size = new System.Drawing.Size(106, 31);
      this.butStartPTZ.TabIndex = 1;
      this.butStartPTZ.Text = "Start PTZ Control";
      this.butStartPTZ.UseVisualStyleBackColor = true;
      this.butStartPTZ.Click += new System.EventHandler(this.butStartPTZ_Click);
      // 
      // settingsToolStripMenuItem
      // 
      this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem1,
            this.manageCamerasToolStripMenuItem,
            this.cameraLimitsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.saveSettingsToolStripMenuItem});
      this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
      this.settingsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
      this.settingsToolStripMenuItem.Text = "Tools";
      // 
      // settingsToolStripMenuItem1
      // 
      this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
      this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(166, 22);
      this.settingsToolStripMenuItem1.Text = "&Settings";
      this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click);
      // 
      // manageCamerasToolStripMenuItem
      // 
      this.manageCamerasToolStripMenuItem.Name = "manageCamerasToolStripMenuItem";
      this.manageCamerasToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.manageCamerasToolStripMenuItem.Text = "&Manage Cameras";
      this.manageCamerasToolStripMenuItem.Click += new System.EventHandler(this.manageCamerasToolStripMenuItem_Click);
      // 
      // cameraLimitsToolStripMenuItem
      // 
      this.cameraLimitsToolStripMenuItem.Name = "cameraLimitsToolStripMenuItem";
      this.cameraLimitsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.cameraLimitsToolStripMenuItem.Text = "&Camera Limits";
      this.cameraLimitsToolStripMenuItem.Click += new System.EventHandler(this.cameraLimitsToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(163, 6);
      // 
      // saveSettingsToolStripMenuItem
      // 
      this.saveSettingsToolStripMenuItem.Name = "saveSettingsToolStripMenuItem";
      this.saveSettingsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.saveSettingsToolStripMenuItem.Text = "S&ave Settings";
      this.saveSettingsToolStripMenuItem.Click += new System.EventHandler(this.saveSettingsToolStripMenuItem_Click);
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.infoToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(684, 24);
      this.menuStrip1.TabIndex = 0;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // infoToolStripMenuItem
      // 
      this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
      this.infoToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
      this.infoToolStripMenuItem.Text = "&Info";
      this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
      // 
      // butStartRecordingSelected
      // 
      this.butStartRecordingSelected.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.butStartRecordingSelected.Enabled = false;
      this.butStartRecordingSelected.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butStartRecordingSelected.ImageIndex = 0;
      this.butStartRecordingSelected.ImageList = this.ilIcons;
      this.butStartRecordingSelected.Location = new System.Drawing.Point(164, 416);
      this.butStartRecordingSelected.Name = "butStartRecordingSelected";
      this.butStartRecordingSelected.Size = new System.Drawing.Size(65, 31);
      this.butStartRecordingSelected.TabIndex = 2;
      this.butStartRecordingSelected.Text = "Current";
      this.butStartRecordingSelected.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.butStartRecordingSelected.UseVisualStyleBackColor = true;
      this.butStartRecordingSelected.Click += new System.EventHandler(this.butStartRecordingSelected_Click);
      // 
      // ilIcons
      // 
      this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
      this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
      this.ilIcons.Images.SetKeyName(0, "rec");
      this.ilIcons.Images.SetKeyName(1, "rectimer");
      this.ilIcons.Images.SetKeyName(2, "stop");
      // 
      // butStartRecordingAll
      // 
      this.butStartRecordingAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.butStartRecordingAll.Enabled = false;
      this.butStartRecordingAll.Location = new System.Drawing.Point(306, 416);
      this.butStartRecordingAll.Name = "butStartRecordingAll";
      this.butStartRecordingAll.Size = new System.Drawing.Size(65, 31);
      this.butStartRecordingAll.TabIndex = 3;
      this.butStartRecordingAll.Text = "Record All";
      this.butStartRecordingAll.UseVisualStyleBackColor = true;
      this.butStartRecordingAll.Click += new System.EventHandler(this.butStartRecordingAll_Click);
      // 
      // butNextCamera
      // 
      this.butNextCamera.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.butNextCamera.Enabled = false;
      this.butNextCamera.Location = new System.Drawing.Point(578, 416);
      this.butNextCamera.Name = "butNextCamera";
      this.butNextCamera.Size = new System.Drawing.Size(94, 31);
      this.butNextCamera.TabIndex = 6;
      this.butNextCamera.Text = "Next";
      this.butNextCamera.UseVisualStyleBackColor = true;
      this.butNextCamera.Click += new System.EventHandler(this.butNextCamera_Click);
      // 
      // butPreviousCamera
      // 
      this.butPreviousCamera.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.butPreviousCamera.Enabled = false;
      this.butPreviousCamera.Location = new System.Drawing.Point(478, 416);
      this.butPreviousCamera.Name = "butPreviousCamera";
      this.butPreviousCamera.Size = new System.Drawing.Size(94, 31);
      this.butPreviousCamera.TabIndex = 5;
      this.butPreviousCamera.Text = "Previous";
      this.butPreviousCamera.UseVisualStyleBackColor = true;
      this.butPreviousCamera.Click += new System.EventHandler(this.butPreviousCamera_Click);
      // 
      // butStopRecordings
      // 
      this.butStopRecordings.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.butStopRecordings.Enabled = false;
      this.butStopRecordings.Location = new System.Drawing.Point(377, 416);
      this.butStopRecordings.Name = "butStopRecordings";
      this.butStopRecordings.Size = new System.Drawing.Size(65, 31);
      this.butStopRecordings.TabIndex = 4;
      this.butStopRecordings.Text = "Stop All";
      this.butStopRecordings.UseVisualStyleBackColor = true;
      this.butStopRecordings.Click += new System.EventHandler(this.butStopRecordings_Click);
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatus});
      this.statusStrip1.Location = new System.Drawing.Point(0, 450);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(684, 22);
      this.statusStrip1.TabIndex = 8;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripStatus
      // 
      this.toolStripStatus.Name = "toolStripStatus";
      this.toolStripStatus.Size = new System.Drawing.Size(0, 17);
      // 
      // butStartRecordingSelectedTimed
      // 
      this.butStartRecordingSelectedTimed.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.butStartRecordingSelectedTimed.Enabled = false;
      this.butStartRecordingSelectedTimed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butStartRecordingSelectedTimed.ImageIndex = 1;
      this.butStartRecordingSelectedTimed.ImageList = this.ilIcons;
      this.butStartRecordingSelectedTimed.Location = new System.Drawing.Point(235, 416);
      this.butStartRecordingSelectedTimed.Name = "butStartRecordingSelectedTimed";
      this.butStartRecordingSelectedTimed.Size = new System.Drawing.Size(65, 31);
      this.butStartRecordingSelectedTimed.TabIndex = 2;
      this.butStartRecordingSelectedTimed.Text = "Current";
      this.butStartRecordingSelectedTimed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.butStartRecordingSelectedTimed.UseVisualStyleBackColor = true;
      this.butStartRecordingSelectedTimed.Click += new System.EventHandler(this.butStartRecordingSelectedTimed_Click);
      // 
      // cameraViewControl
      // 
      this.cameraViewControl.ActiveCameraIndex = 0;
      this.cameraViewControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cameraViewControl.BackColor = System.Drawing.Color.Black;
      this.cameraViewControl.ControlledCameraHD = false;
      this.cameraViewControl.FullScreen = false;
      this.cameraViewControl.Location = new System.Drawing.Point(12, 27);
      this.cameraViewControl.Name = "cameraViewControl";
      this.cameraViewControl.Size = new System.Drawing.Size(660, 383);
      this.cameraViewControl.TabIndex = 7;
      // 
      // MainForm
      // 
      this.AcceptButton = this.butStartPTZ;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(684, 472);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.butPreviousCamera);
      this.Controls.Add(this.butNextCamera);
      this.Controls.Add(this.butStopRecordings);
      this.Controls.Add(this.butStartRecordingAll);
      this.Controls.Add(this.butStartRecordingSelectedTimed);
      this.Controls.Add(this.butStartRecordingSelected);
      this.Controls.Add(this.butStartPTZ);
      this.Controls.Add(this.menuStrip1);
      this.Controls.Add(this.cameraViewControl);
      this.DoubleBuffered = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip1;
      this.MinimumSize = new System.Drawing.Size(700, 400);
      this.Name = "MainForm";
      this.Text = "PTZcontroller";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
      this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
