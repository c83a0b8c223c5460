namespace PTZcontroller
{
  partial class RecordingTimeDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblMinutes;
    private System.Windows.Forms.NumericUpDown nudMinutes;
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
      this.lblMinutes = new System.Windows.Forms.Label();
      this.nudMinutes = new System.Windows.Forms.NumericUpDown();
      this.butOK = new System.Windows.Forms.Button();
      this.butCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lblMinutes
      // 
      this.lblMinutes.AutoSize = true;
      this.lblMinutes.Location = new System.Drawing.Point(12, 15);
      this.lblMinutes.Name = "lblMinutes";
      this.lblMinutes.Text = "Recording time (minutes)";
      // 
      // nudMinutes
      // 
      this.nudMinutes.Location = new System.Drawing.Point(170, 12);
      this.nudMinutes.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.nudMinutes.Name = "nudMinutes";
      this.nudMinutes.Size = new System.Drawing.Size(68, 20);
      this.nudMinutes.TabIndex = 0;
      // 
      // butOK
      // 
      this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butOK.Location = new System.Drawing.Point(82, 50);
      this.butOK.Name = "butOK";
      this.butOK.Size = new System.Drawing.Size(75, 23);
      this.butOK.TabIndex = 1;
      this.butOK.Text = "OK";
      this.butOK.UseVisualStyleBackColor = true;
      // 
      // butCancel
      // 
      this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butCancel.Location = new System.Drawing.Point(163, 50);
      this.butCancel.Name = "butCancel";
      this.butCancel.Size = new System.Drawing.Size(75, 23);
      this.butCancel.TabIndex = 2;
      this.butCancel.Text = "Cancel";
      this.butCancel.UseVisualStyleBackColor = true;
      // 
      // RecordingTimeDialog
      // 
      this.AcceptButton = this.butOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butCancel;
      this.ClientSize = new System.Drawing.Size(250, 85);
      this.Controls.Add(this.lblMinutes);
      this.Controls.Add(this.nudMinutes);
      this.Controls.Add(this.butOK);
      this.Controls.Add(this.butCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RecordingTimeDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Timed recording";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
