using System.Windows.Forms;

namespace PTZcontroller
{
    partial class ManageCamerasDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tcCameras;
        private System.Windows.Forms.TabPage tpAddCamera;
        private System.Windows.Forms.ImageList ilIcons;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageCamerasDialog));
            this.tcCameras = new System.Windows.Forms.TabControl();
            this.tpAddCamera = new System.Windows.Forms.TabPage();
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.tcCameras.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcCameras
            // 
            this.tcCameras.Controls.Add(this.tpAddCamera);
            this.tcCameras.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcCameras.ImageList = this.ilIcons;
            this.tcCameras.Location = new System.Drawing.Point(0, 0);
            this.tcCameras.Name = "tcCameras";
            this.tcCameras.SelectedIndex = 0;
            this.tcCameras.Size = new System.Drawing.Size(529, 233);
            this.tcCameras.TabIndex = 0;
            this.tcCameras.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tcCameras_MouseClick);
            // 
            // tpAddCamera
            // 
            this.tpAddCamera.ImageIndex = 0;
            this.tpAddCamera.Location = new System.Drawing.Point(4, 23);
            this.tpAddCamera.Name = "tpAddCamera";
            this.tpAddCamera.Size = new System.Drawing.Size(521, 206);
            this.tpAddCamera.TabIndex = 0;
            this.tpAddCamera.Text = "Add Camera";
            this.tpAddCamera.UseVisualStyleBackColor = true;
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Black;
            this.ilIcons.Images.SetKeyName(0, "add");
            this.ilIcons.Images.SetKeyName(1, "delete");
            // 
            // ManageCamerasDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 233);
            this.Controls.Add(this.tcCameras);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 265);
            this.Name = "ManageCamerasDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Camera manager";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ManageCamerasDialog_KeyDown);
            this.tcCameras.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
