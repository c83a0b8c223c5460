/*
 * Wraps one VLC player with a name label and a recording marker in one control. CameraViewControl
 * sets the connection fields through their internal setters and drives playback through Player.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vlc.DotNet.Core.Medias;
using Vlc.DotNet.Forms;
using RecordingServerBase;

namespace Jaltafen.VlcView
{
    public class VlcCamera : UserControl
    {
        /// <summary>
        /// When true, space is reserved above the player for the recording marker, whether or not
        /// it is visible.
        /// </summary>
        private bool _recordingIamgeEnabled = true;

        public VlcCamera()
        {
            InitializeComponent();
        }


        /// <summary>
        /// These settings are read by ConnectVlc to build the stream URL.
        /// </summary>
        public Camera.CameraManufacturerEnum Manufacturer { get; internal set; }
        public int StreamIndex { get; internal set; }
        public bool EnableAudio { get; internal set; }
        public string IpAddress { get; internal set; }

        /// <summary>
        /// This only shows or hides the marker; its space is governed by RecordingImageEnabled.
        /// </summary>
        public bool IsRecording
        {
            get { return _recordIamge.Visible; }
            set
            {
                _recordIamge.Visible = value;
            }
        }

        public string CameraName
        {
            get { return _cameraName.Text; }
            set { _cameraName.Text = value; }
        }

        /// <summary>
        /// Both layout setters recompute the player bounds right away.
        /// </summary>
        public bool CameraNameVisible
        {
            get { return _cameraName.Visible; }
            set { _cameraName.Visible = value;
            ApplyLayout();
            }
        }

        public bool RecordingImageEnabled
        {
            get { return _recordingIamgeEnabled; }
            set {
                _recordingIamgeEnabled = value;
                ApplyLayout();
            }
        }

        private void ApplyLayout()
        {
            // For example, with a Height of 150, a 13-pixel label and a 13-pixel marker, the
            // player gets 124 pixels starting at 13; the anchoring on all sides keeps those
            // margins on later resizes.
            _vlcPlayer.Height = Height - (_cameraName.Visible ? _cameraName.Height : 0) - (_recordingIamgeEnabled ? _recordIamge.Height : 0);
            _vlcPlayer.Top = _recordingIamgeEnabled ? _recordIamge.Height : 0;
        }

        public VlcControl Player
        {
            get
            {
                return _vlcPlayer;
            }
        }

        /// <summary>
        /// Muting goes straight to the player's audio properties.
        /// </summary>
        public bool IsMute
        {
            get { return _vlcPlayer.AudioProperties.IsMute; }
            set { _vlcPlayer.AudioProperties.IsMute = value; }
        }

        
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VlcCamera));
            this._vlcPlayer = new VlcControl();
            this._cameraName = new Label();
            this._recordIamge = new TransparentImage();
            this.SuspendLayout();
            // 
            // _vlcPlayer
            // 
            this._vlcPlayer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this._vlcPlayer.BackColor = System.Drawing.Color.Black;
            this._vlcPlayer.Enabled = false;
            this._vlcPlayer.Location = new System.Drawing.Point(0, 22);
            this._vlcPlayer.Name = "_vlcPlayer";
            this._vlcPlayer.Rate = 0F;
            this._vlcPlayer.Size = new System.Drawing.Size(150, 112);
            this._vlcPlayer.TabIndex = 0;
            this._vlcPlayer.Text = "camera";
            // 
            // _cameraName
            // 
            this._cameraName.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this._cameraName.BackColor = System.Drawing.Color.Black;
            this._cameraName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._cameraName.Location = new System.Drawing.Point(3, 137);
            this._cameraName.Name = "_cameraName";
            this._cameraName.Size = new System.Drawing.Size(147, 13);
            this._cameraName.TabIndex = 1;
            this._cameraName.Text = "Name";
            this._cameraName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _recordIamge
            // 
            this._recordIamge.BackColor = System.Drawing.Color.White;
            this._recordIamge.BackgroundImageLayout = ImageLayout.None;
            this._recordIamge.Image = (System.Drawing.Image)(resources.GetObject("_recordIamge.Image"));
            this._recordIamge.ImageHeight = 10;
            this._recordIamge.ImageWidth = 25;
            this._recordIamge.Location = new System.Drawing.Point(3, 3);
            this._recordIamge.Name = "_recordIamge";
            this._recordIamge.Size = new System.Drawing.Size(32, 13);
            this._recordIamge.TabIndex = 2;
            this._recordIamge.Visible = false;
            // 
            // VlcCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this._cameraName);
            this.Controls.Add(this._recordIamge);
            this.Controls.Add(this._vlcPlayer);
            this.Name = "VlcCamera";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// It is created disabled by InitializeComponent.
        /// </summary>
        private VlcControl _vlcPlayer;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label _cameraName;
        private TransparentImage _recordIamge;
    }
}
