using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jaltafen.VlcView
{
    public class TransparentImage : UserControl
    {
        private readonly Timer refresher;

        public TransparentImage()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            refresher = new Timer();
            refresher.Tick += TimerOnTick;
            refresher.Interval = 50;
            refresher.Enabled = true;
            refresher.Start();
        }

        private Image _image;

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                if (_image != null)
                {
                    ImageWidth = _image.Width;
                    ImageHeight = _image.Height;
                }
                // Recreating the handle makes the new image show through the transparent window at
                // once.
                RecreateHandle();
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Extended window style flag that lets controls underneath show through this one.
                cp.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        protected override void OnMove(EventArgs e)
        {
            // The base OnMove is not called; the handle is recreated, once the move is done, so the
            // see-through background repaints from the new position. Recreating it during the move
            // pulls the window from under the move (Mono).
            if (IsHandleCreated)
                BeginInvoke((MethodInvoker)RecreateHandle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The image is drawn centred at ImageWidth by ImageHeight; for example, a 50x50 image
            // in a 106x88 control starts at (28,19).
            if (_image != null)
                e.Graphics.DrawImage(_image, new Rectangle((Width - ImageWidth) / 2, (Height - ImageHeight) / 2, ImageWidth, ImageHeight));
        }

        /// <summary>
        /// Skipping the base background paint leaves what lies underneath visible around the image.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // dont call base, that's the trick
        }

        public void Redraw()
        {
            RecreateHandle();
        }

        /// <summary>
        /// Runs once, 50 ms after construction, and then stops; this forces one repaint after the
        /// control has first been placed.
        /// </summary>
        private void TimerOnTick(object source, EventArgs e)
        {
            RecreateHandle();

            refresher.Stop();
        }

        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // control
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.Zoom;
            this.Name = "TransparentImage";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
