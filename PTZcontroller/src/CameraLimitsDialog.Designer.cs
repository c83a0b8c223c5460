namespace PTZcontroller
{
  partial class CameraLimitsDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblPan;
    private System.Windows.Forms.Button butMinPan;
    private System.Windows.Forms.Button butMaxPan;
    private System.Windows.Forms.Label lblTilt;
    private System.Windows.Forms.Button butMinTilt;
    private System.Windows.Forms.Button butMaxTilt;
    private System.Windows.Forms.Label lblZoom;
    private System.Windows.Forms.Button butMinZoom;
    private System.Windows.Forms.Button butMaxZoom;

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
      this.lblPan = new System.Windows.Forms.Label();
      this.butMinPan = new System.Windows.Forms.Button();
      this.butMaxPan = new System.Windows.Forms.Button();
      this.lblTilt = new System.Windows.Forms.Label();
      this.butMinTilt = new System.Windows.Forms.Button();
      this.butMaxTilt = new System.Windows.Forms.Button();
      this.lblZoom = new System.Windows.Forms.Label();
      this.butMinZoom = new System.Windows.Forms.Button();
      this.butMaxZoom = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lblPan
      // 
      this.lblPan.Location = new System.Drawing.Point(12, 17);
      this.lblPan.Name = "lblPan";
      this.lblPan.Size = new System.Drawing.Size(230, 13);
      this.lblPan.Text = "Pan";
      // 
      // butMinPan
      // 
      this.butMinPan.Location = new System.Drawing.Point(248, 12);
      this.butMinPan.Name = "butMinPan";
      this.butMinPan.Size = new System.Drawing.Size(75, 23);
      this.butMinPan.TabIndex = 0;
      this.butMinPan.Text = "Min Pan";
      this.butMinPan.UseVisualStyleBackColor = true;
      this.butMinPan.Click += new System.EventHandler(this.butLimit_Click);
      // 
      // butMaxPan
      // 
      this.butMaxPan.Location = new System.Drawing.Point(329, 12);
      this.butMaxPan.Name = "butMaxPan";
      this.butMaxPan.Size = new System.Drawing.Size(75, 23);
      this.butMaxPan.TabIndex = 1;
      this.butMaxPan.Text = "Max Pan";
      this.butMaxPan.UseVisualStyleBackColor = true;
      this.butMaxPan.Click += new System.EventHandler(this.butLimit_Click);
      // 
      // lblTilt
      // 
      this.lblTilt.Location = new System.Drawing.Point(12, 47);
      this.lblTilt.Name = "lblTilt";
      this.lblTilt.Size = new System.Drawing.Size(230, 13);
      this.lblTilt.Text = "Tilt";
      // 
      // butMinTilt
      // 
      this.butMinTilt.Location = new System.Drawing.Point(248, 42);
      this.butMinTilt.Name = "butMinTilt";
      this.butMinTilt.Size = new System.Drawing.Size(75, 23);
      this.butMinTilt.TabIndex = 2;
      this.butMinTilt.Text = "Min Tilt";
      this.butMinTilt.UseVisualStyleBackColor = true;
      this.butMinTilt.Click += new System.EventHandler(this.butLimit_Click);
      // 
      // butMaxTilt
      // 
      this.butMaxTilt.Location = new System.Drawing.Point(329, 42);
      this.butMaxTilt.Name = "butMaxTilt";
      this.butMaxTilt.Size = new System.Drawing.Size(75, 23);
      this.butMaxTilt.TabIndex = 3;
      this.butMaxTilt.Text = "Max Tilt";
      this.butMaxTilt.UseVisualStyleBackColor = true;
      this.butMaxTilt.Click += new System.EventHandler(this.butLimit_Click);
      // 
      // lblZoom
      // 
      this.lblZoom.Location = new System.Drawing.Point(12, 77);
      this.lblZoom.Name = "lblZoom";
      this.lblZoom.Size = new System.Drawing.Size(230, 13);
      this.lblZoom.Text = "Zoom";
      // 
      // butMinZoom
      // 
      this.butMinZoom.Location = new System.Drawing.Point(248, 72);
      this.butMinZoom.Name = "butMinZoom";
      this.butMinZoom.Size = new System.Drawing.Size(75, 23);
      this.butMinZoom.TabIndex = 4;
      this.butMinZoom.Text = "Min Zoom";
      this.butMinZoom.UseVisualStyleBackColor = true;
      this.butMinZoom.Click += new System.EventHandler(this.butLimit_Click);
      // 
      // butMaxZoom
      // 
      this.butMaxZoom.Location = new System.Drawing.Point(329, 72);
      this.butMaxZoom.Name = "butMaxZoom";
      this.butMaxZoom.Size = new System.Drawing.Size(75, 23);
      this.butMaxZoom.TabIndex = 5;
      this.butMaxZoom.Text = "Max Zoom";
      this.butMaxZoom.UseVisualStyleBackColor = true;
      this.butMaxZoom.Click += new System.EventHandler(this.butLimit_Click);
      // 
      // CameraLimitsDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(416, 104);
      this.Controls.Add(this.lblPan);
      this.Controls.Add(this.butMinPan);
      this.Controls.Add(this.butMaxPan);
      this.Controls.Add(this.lblTilt);
      this.Controls.Add(this.butMinTilt);
      this.Controls.Add(this.butMaxTilt);
      this.Controls.Add(this.lblZoom);
      this.Controls.Add(this.butMinZoom);
      this.Controls.Add(this.butMaxZoom);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "CameraLimitsDialog";
      this.ShowInTaskbar = false;
      this.Text = "Camera Limits";
      this.ResumeLayout(false);

    }

    #endregion
  }
}
