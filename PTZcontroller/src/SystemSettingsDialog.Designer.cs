namespace PTZcontroller
{
  partial class SystemSettingsDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox gbControl;
    private System.Windows.Forms.GroupBox gbRecording;
    public AxisSelector AsPan;
    private System.Windows.Forms.Label lblAsPan;
    public AxisSelector AsTilt;
    private System.Windows.Forms.Label lblAsTilt;
    public AxisSelector AsZoom;
    private System.Windows.Forms.Label lblAsZoom;
    private System.Windows.Forms.Label lblRecordingServerIP;
    private System.Windows.Forms.TextBox tbRecordingServerIP;
    private System.Windows.Forms.Label lblRecordingServerPort;
    private System.Windows.Forms.NumericUpDown nudRecordingServerPort;
    private System.Windows.Forms.Label lblRecordingPath;
    private System.Windows.Forms.TextBox tbRecordingPath;
    private System.Windows.Forms.Label lblRecordingDomain;
    private System.Windows.Forms.TextBox tbRecordingDomain;
    private System.Windows.Forms.Label lblRecordingUser;
    private System.Windows.Forms.TextBox tbRecordingUser;
    private System.Windows.Forms.Label lblRecordingPassword;
    private System.Windows.Forms.TextBox tbRecordingPassword;
    private System.Windows.Forms.Label lblMaxRecordingTime;
    private System.Windows.Forms.NumericUpDown nudMaxRecordingTime;
    private System.Windows.Forms.CheckBox cbControlledCameraHD;
    private System.Windows.Forms.Button butOK;
    private System.Windows.Forms.Button butCancel;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.gbControl = new System.Windows.Forms.GroupBox();
      this.gbRecording = new System.Windows.Forms.GroupBox();
      this.lblAsPan = new System.Windows.Forms.Label();
      this.AsPan = new PTZcontroller.AxisSelector();
      this.lblAsTilt = new System.Windows.Forms.Label();
      this.AsTilt = new PTZcontroller.AxisSelector();
      this.lblAsZoom = new System.Windows.Forms.Label();
      this.AsZoom = new PTZcontroller.AxisSelector();
      this.lblRecordingServerIP = new System.Windows.Forms.Label();
      this.tbRecordingServerIP = new System.Windows.Forms.TextBox();
      this.lblRecordingServerPort = new System.Windows.Forms.Label();
      this.nudRecordingServerPort = new System.Windows.Forms.NumericUpDown();
      this.lblRecordingPath = new System.Windows.Forms.Label();
      this.tbRecordingPath = new System.Windows.Forms.TextBox();
      this.lblRecordingDomain = new System.Windows.Forms.Label();
      this.tbRecordingDomain = new System.Windows.Forms.TextBox();
      this.lblRecordingUser = new System.Windows.Forms.Label();
      this.tbRecordingUser = new System.Windows.Forms.TextBox();
      this.lblRecordingPassword = new System.Windows.Forms.Label();
      this.tbRecordingPassword = new System.Windows.Forms.TextBox();
      this.lblMaxRecordingTime = new System.Windows.Forms.Label();
      this.nudMaxRecordingTime = new System.Windows.Forms.NumericUpDown();
      this.cbControlledCameraHD = new System.Windows.Forms.CheckBox();
      this.butOK = new System.Windows.Forms.Button();
      this.butCancel = new System.Windows.Forms.Button();
      this.gbControl.SuspendLayout();
      this.gbRecording.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbControl
      // 
      this.gbControl.Controls.Add(this.lblAsPan);
      this.gbControl.Controls.Add(this.AsPan);
      this.gbControl.Controls.Add(this.lblAsTilt);
      this.gbControl.Controls.Add(this.AsTilt);
      this.gbControl.Controls.Add(this.lblAsZoom);
      this.gbControl.Controls.Add(this.AsZoom);
      this.gbControl.Location = new System.Drawing.Point(12, 12);
      this.gbControl.Name = "gbControl";
      this.gbControl.Size = new System.Drawing.Size(446, 115);
      this.gbControl.TabIndex = 0;
      this.gbControl.TabStop = false;
      this.gbControl.Text = "Control";
      // 
      // lblAsPan
      // 
      this.lblAsPan.AutoSize = true;
      this.lblAsPan.Location = new System.Drawing.Point(10, 27);
      this.lblAsPan.Name = "lblAsPan";
      this.lblAsPan.Text = "Pan";
      // 
      // AsPan
      // 
      this.AsPan.Location = new System.Drawing.Point(60, 20);
      this.AsPan.Name = "AsPan";
      this.AsPan.Size = new System.Drawing.Size(380, 30);
      this.AsPan.TabIndex = 0;
      // 
      // lblAsTilt
      // 
      this.lblAsTilt.AutoSize = true;
      this.lblAsTilt.Location = new System.Drawing.Point(10, 57);
      this.lblAsTilt.Name = "lblAsTilt";
      this.lblAsTilt.Text = "Tilt";
      // 
      // AsTilt
      // 
      this.AsTilt.Location = new System.Drawing.Point(60, 50);
      this.AsTilt.Name = "AsTilt";
      this.AsTilt.Size = new System.Drawing.Size(380, 30);
      this.AsTilt.TabIndex = 1;
      // 
      // lblAsZoom
      // 
      this.lblAsZoom.AutoSize = true;
      this.lblAsZoom.Location = new System.Drawing.Point(10, 87);
      this.lblAsZoom.Name = "lblAsZoom";
      this.lblAsZoom.Text = "Zoom";
      // 
      // AsZoom
      // 
      this.AsZoom.Location = new System.Drawing.Point(60, 80);
      this.AsZoom.Name = "AsZoom";
      this.AsZoom.Size = new System.Drawing.Size(380, 30);
      this.AsZoom.TabIndex = 2;
      // 
      // gbRecording
      // 
      this.gbRecording.Controls.Add(this.lblRecordingServerIP);
      this.gbRecording.Controls.Add(this.tbRecordingServerIP);
      this.gbRecording.Controls.Add(this.lblRecordingServerPort);
      this.gbRecording.Controls.Add(this.nudRecordingServerPort);
      this.gbRecording.Controls.Add(this.lblRecordingPath);
      this.gbRecording.Controls.Add(this.tbRecordingPath);
      this.gbRecording.Controls.Add(this.lblRecordingDomain);
      this.gbRecording.Controls.Add(this.tbRecordingDomain);
      this.gbRecording.Controls.Add(this.lblRecordingUser);
      this.gbRecording.Controls.Add(this.tbRecordingUser);
      this.gbRecording.Controls.Add(this.lblRecordingPassword);
      this.gbRecording.Controls.Add(this.tbRecordingPassword);
      this.gbRecording.Controls.Add(this.lblMaxRecordingTime);
      this.gbRecording.Controls.Add(this.nudMaxRecordingTime);
      this.gbRecording.Location = new System.Drawing.Point(12, 135);
      this.gbRecording.Name = "gbRecording";
      this.gbRecording.Size = new System.Drawing.Size(446, 215);
      this.gbRecording.TabIndex = 1;
      this.gbRecording.TabStop = false;
      this.gbRecording.Text = "Recording";
      // 
      // lblRecordingServerIP
      // 
      this.lblRecordingServerIP.AutoSize = true;
      this.lblRecordingServerIP.Location = new System.Drawing.Point(10, 25);
      this.lblRecordingServerIP.Name = "lblRecordingServerIP";
      this.lblRecordingServerIP.Text = "Server IP";
      // 
      // tbRecordingServerIP
      // 
      this.tbRecordingServerIP.Location = new System.Drawing.Point(130, 22);
      this.tbRecordingServerIP.Name = "tbRecordingServerIP";
      this.tbRecordingServerIP.Size = new System.Drawing.Size(300, 20);
      this.tbRecordingServerIP.TabIndex = 0;
      // 
      // lblRecordingServerPort
      // 
      this.lblRecordingServerPort.AutoSize = true;
      this.lblRecordingServerPort.Location = new System.Drawing.Point(10, 52);
      this.lblRecordingServerPort.Name = "lblRecordingServerPort";
      this.lblRecordingServerPort.Text = "Port";
      // 
      // nudRecordingServerPort
      // 
      this.nudRecordingServerPort.Location = new System.Drawing.Point(130, 49);
      this.nudRecordingServerPort.Name = "nudRecordingServerPort";
      this.nudRecordingServerPort.Size = new System.Drawing.Size(80, 20);
      this.nudRecordingServerPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.nudRecordingServerPort.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
      this.nudRecordingServerPort.TabIndex = 1;
      // 
      // lblRecordingPath
      // 
      this.lblRecordingPath.AutoSize = true;
      this.lblRecordingPath.Location = new System.Drawing.Point(10, 79);
      this.lblRecordingPath.Name = "lblRecordingPath";
      this.lblRecordingPath.Text = "Path";
      // 
      // tbRecordingPath
      // 
      this.tbRecordingPath.Location = new System.Drawing.Point(130, 76);
      this.tbRecordingPath.Name = "tbRecordingPath";
      this.tbRecordingPath.Size = new System.Drawing.Size(300, 20);
      this.tbRecordingPath.TabIndex = 2;
      // 
      // lblRecordingDomain
      // 
      this.lblRecordingDomain.AutoSize = true;
      this.lblRecordingDomain.Location = new System.Drawing.Point(10, 106);
      this.lblRecordingDomain.Name = "lblRecordingDomain";
      this.lblRecordingDomain.Text = "Domain";
      // 
      // tbRecordingDomain
      // 
      this.tbRecordingDomain.Location = new System.Drawing.Point(130, 103);
      this.tbRecordingDomain.Name = "tbRecordingDomain";
      this.tbRecordingDomain.Size = new System.Drawing.Size(300, 20);
      this.tbRecordingDomain.TabIndex = 3;
      // 
      // lblRecordingUser
      // 
      this.lblRecordingUser.AutoSize = true;
      this.lblRecordingUser.Location = new System.Drawing.Point(10, 133);
      this.lblRecordingUser.Name = "lblRecordingUser";
      this.lblRecordingUser.Text = "User";
      // 
      // tbRecordingUser
      // 
      this.tbRecordingUser.Location = new System.Drawing.Point(130, 130);
      this.tbRecordingUser.Name = "tbRecordingUser";
      this.tbRecordingUser.Size = new System.Drawing.Size(300, 20);
      this.tbRecordingUser.TabIndex = 4;
      // 
      // lblRecordingPassword
      // 
      this.lblRecordingPassword.AutoSize = true;
      this.lblRecordingPassword.Location = new System.Drawing.Point(10, 160);
      this.lblRecordingPassword.Name = "lblRecordingPassword";
      this.lblRecordingPassword.Text = "Password";
      // 
      // tbRecordingPassword
      // 
      this.tbRecordingPassword.Location = new System.Drawing.Point(130, 157);
      this.tbRecordingPassword.Name = "tbRecordingPassword";
      this.tbRecordingPassword.Size = new System.Drawing.Size(300, 20);
      this.tbRecordingPassword.UseSystemPasswordChar = true;
      this.tbRecordingPassword.TabIndex = 5;
      // 
      // lblMaxRecordingTime
      // 
      this.lblMaxRecordingTime.AutoSize = true;
      this.lblMaxRecordingTime.Location = new System.Drawing.Point(10, 187);
      this.lblMaxRecordingTime.Name = "lblMaxRecordingTime";
      this.lblMaxRecordingTime.Text = "Max. time (min)";
      // 
      // nudMaxRecordingTime
      // 
      this.nudMaxRecordingTime.Location = new System.Drawing.Point(130, 184);
      this.nudMaxRecordingTime.Name = "nudMaxRecordingTime";
      this.nudMaxRecordingTime.Size = new System.Drawing.Size(80, 20);
      this.nudMaxRecordingTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.nudMaxRecordingTime.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
      this.nudMaxRecordingTime.TabIndex = 6;
      // 
      // cbControlledCameraHD
      // 
      this.cbControlledCameraHD.AutoSize = true;
      this.cbControlledCameraHD.Location = new System.Drawing.Point(12, 360);
      this.cbControlledCameraHD.Name = "cbControlledCameraHD";
      this.cbControlledCameraHD.TabIndex = 2;
      this.cbControlledCameraHD.Text = "HD stream for the controlled camera";
      this.cbControlledCameraHD.UseVisualStyleBackColor = true;
      // 
      // butOK
      // 
      this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butOK.Location = new System.Drawing.Point(302, 390);
      this.butOK.Name = "butOK";
      this.butOK.Size = new System.Drawing.Size(75, 23);
      this.butOK.TabIndex = 3;
      this.butOK.Text = "OK";
      this.butOK.UseVisualStyleBackColor = true;
      // 
      // butCancel
      // 
      this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butCancel.Location = new System.Drawing.Point(383, 390);
      this.butCancel.Name = "butCancel";
      this.butCancel.Size = new System.Drawing.Size(75, 23);
      this.butCancel.TabIndex = 4;
      this.butCancel.Text = "Cancel";
      this.butCancel.UseVisualStyleBackColor = true;
      // 
      // SystemSettingsDialog
      // 
      this.AcceptButton = this.butOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butCancel;
      this.ClientSize = new System.Drawing.Size(470, 425);
      this.Controls.Add(this.gbControl);
      this.Controls.Add(this.gbRecording);
      this.Controls.Add(this.cbControlledCameraHD);
      this.Controls.Add(this.butOK);
      this.Controls.Add(this.butCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SystemSettingsDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Settings";
      this.gbControl.ResumeLayout(false);
      this.gbControl.PerformLayout();
      this.gbRecording.ResumeLayout(false);
      this.gbRecording.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
