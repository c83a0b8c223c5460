using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vlc.DotNet.Forms;

namespace Jaltafen.VlcView
{
    partial class CameraViewControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TransparentImage _spacenavigator;
        private Label _spaceNavigatorName;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraViewControl));
            this._spacenavigator = new TransparentImage();
            this._spaceNavigatorName = new Label();
            this.SuspendLayout();
            // 
            // _spacenavigator
            // 
            this._spacenavigator.BackColor = System.Drawing.Color.Transparent;
            this._spacenavigator.Image = (Image)(resources.GetObject("_spacenavigator.Image"));
            this._spacenavigator.ImageHeight = 50;
            this._spacenavigator.ImageWidth = 50;
            this._spacenavigator.Location = new System.Drawing.Point(3, 3);
            this._spacenavigator.Name = "_spacenavigator";
            this._spacenavigator.Size = new System.Drawing.Size(106, 88);
            this._spacenavigator.TabIndex = 1;
            // 
            // _spaceNavigatorName
            // 
            this._spaceNavigatorName.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this._spaceNavigatorName.BackColor = System.Drawing.Color.Black;
            this._spaceNavigatorName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._spaceNavigatorName.Location = new System.Drawing.Point(3, 94);
            this._spaceNavigatorName.Name = "_spaceNavigatorName";
            this._spaceNavigatorName.Size = new System.Drawing.Size(106, 13);
            this._spaceNavigatorName.TabIndex = 2;
            this._spaceNavigatorName.Text = "Name";
            this._spaceNavigatorName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // CameraViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this._spaceNavigatorName);
            this.Controls.Add(this._spacenavigator);
            
            this.DoubleBuffered = true;
            this.Name = "CameraViewControl";
            this.Size = new System.Drawing.Size(367, 349);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
