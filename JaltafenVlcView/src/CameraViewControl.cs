/*
 * Turns a list of Camera records into VlcCamera child controls and lays them out. SetCameras
 * builds the controls, Connect and Disconnect start or stop every stream, and ArrangeCameras
 * places them. With more than one camera, the non-active cameras sit in a strip across the top
 * quarter. The active camera fills the rest of the control, or all of it in full screen, and its
 * slot in the strip shows the _spacenavigator image. Changing the active camera also mutes the
 * others and can switch stream indexes, which reconnects those players.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RecordingServerBase;
using Vlc.DotNet.Core.Medias;

namespace Jaltafen.VlcView
{
    public partial class CameraViewControl : UserControl
    {
        /// <summary>
        /// Holds one control per camera, in input order, and each is also in Controls; it is null
        /// when no cameras are set.
        /// </summary>
        private List<VlcCamera> _vlcCameras;

        /// <summary>
        /// Caching time in milliseconds for network and RTSP; it stays 250 until Connect sets it
        /// and is reused when ArrangeCameras reconnects a camera after a stream switch.
        /// </summary>
        private int _cacheTime = 250;
        /// <summary>
        /// Index into _vlcCameras of the camera shown large; it keeps its old value when SetCameras
        /// gets a null or empty list.
        /// </summary>
        private int _activeCamera;
        private bool _fullScreen;



        /// <summary>
        /// When true, the active camera plays stream 1 and the others stream 2; SetCameras and
        /// every ArrangeCameras call read it.
        /// </summary>
        public bool ControlledCameraHD { get; set; }

        



        public CameraViewControl()
        {
            InitializeComponent();
        }


        public bool FullScreen
        {
            get { return _fullScreen; }
            set
            {
                // Only a real change triggers a relayout.
                if (_fullScreen != value)
                {
                    _fullScreen = value;
                    ArrangeCameras();
                }
            }
        }

        public int CameraCount
        {
            get
            {
                if (_vlcCameras != null)
                    return _vlcCameras.Count;
                return 0;
            }
        }

        /// <summary>
        /// The setter ignores out-of-range values and ignores every value while no cameras are set;
        /// setting the current index again still relayouts.
        /// </summary>
        public int ActiveCameraIndex
        {
            get
            {
                return _activeCamera;
            }
            set
            {
                if (_vlcCameras != null)
                {
                    if (value < 0 || value >= _vlcCameras.Count)
                        return;

                    _activeCamera = value;

                    ArrangeCameras();
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The layout runs before the base call raises SizeChanged, so handlers see the
            // children already placed.
            ArrangeCameras();
            base.OnSizeChanged(e);
        }


        /// <summary>
        /// Replaces all cameras. The old VlcCamera controls are removed and disposed; call
        /// Disconnect first if they are playing.
        /// </summary>
        public void SetCameras(List<Camera> cameras)
        {
            // Old controls are removed and disposed before the new ones are built; an empty or
            // null list leaves _vlcCameras null.
            if (_vlcCameras != null)
            {
                foreach (var camera in _vlcCameras)
                {
                    Controls.Remove(camera);
                    camera.Dispose();
                }
                _vlcCameras = null;
            }

            if (cameras != null && cameras.Count > 0)
            {
                _vlcCameras = new List<VlcCamera>();
                foreach (Camera c in cameras)
                {
                    VlcCamera camera = new VlcCamera();
                    camera.Manufacturer = c.Manufacturer;
                    // The first camera becomes the active one at index 0 below, so only it starts
                    // on stream 1.
                    if (_vlcCameras.Count == 0 && ControlledCameraHD)
                        camera.StreamIndex = 1;
                    else
                        camera.StreamIndex = 2;
                    camera.EnableAudio = c.EnableAudio;
                    camera.IpAddress = c.IP.ToString();
                    // A null name is not equal to string.Empty, so it is passed through as null
                    // rather than replaced by the IP.
                    if (c.Name != string.Empty)
                        camera.CameraName = c.Name;
                    else
                        camera.CameraName = c.IP.ToString();
                    // All start muted; ArrangeCameras unmutes only the active camera.
                    camera.IsMute = true;
                    _vlcCameras.Add(camera);
                    Controls.Add(camera);
                }
                // The property setter already lays out, so the call after it lays out a second
                // time.
                ActiveCameraIndex = 0;
                ArrangeCameras();
            }
        }

        public void Connect()
        {
            // Defaults to 1000 ms of caching.
            Connect(1000);
        }


        public void Connect(int cacheTime)
        {
            if (_vlcCameras == null)
                return;

            _cacheTime = cacheTime;
            // Values below 250 are raised to it: Connect(100) caches 250 ms, and Connect(800)
            // keeps 800.
            if (_cacheTime < 250)
                _cacheTime = 250;

            for (int i = 0; i < _vlcCameras.Count; ++i)
            {
                ConnectVlc(_vlcCameras[i], _cacheTime);
            }
        }

        public void Disconnect()
        {
            if (_vlcCameras == null)
                return;

            for (int i = 0; i < _vlcCameras.Count; ++i)
            {
                DisconnectVlc(_vlcCameras[i]);
            }
        }

        public void ShowRecordImage(int index, bool show)
        {
            // Invoke blocks the calling thread until the UI thread has run the call.
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate() { ShowRecordImage(index, show); }));
                return;
            }

            if (_vlcCameras == null || index < 0 || index >= _vlcCameras.Count)
                return;
            
            _vlcCameras[index].IsRecording = show;
        }

        private void ConnectVlc(VlcCamera cam, int cacheTime)
        {
            string connectionString = string.Empty;
            // Vivotek cameras choose their stream by the inst value, with optional audio
            // parameters; every other manufacturer gets a fixed media path and ignores StreamIndex
            // and EnableAudio.
            if (cam.Manufacturer == Camera.CameraManufacturerEnum.Vivotek)
            {
                connectionString = string.Format("rtsp://{0}/?inst={1}", cam.IpAddress, cam.StreamIndex);
                if (cam.EnableAudio)
                {
                    connectionString += "&enableaudio=1&audio_line=1";
                }
            }
            else
                connectionString = string.Format("rtsp://{0}/axis-media/media.amp", cam.IpAddress);

            // The Uri parse throws if the address makes the URL malformed, and ToString gives its
            // normalized form.
            System.Uri u = new Uri(connectionString);

            LocationMedia myMedia = new LocationMedia(u.ToString());
            // These media options apply to this stream only, on top of the global startup options.
            myMedia.AddOption(":http-reconnect");
            myMedia.AddOption(string.Format(":network-caching={0}", cacheTime));
            myMedia.AddOption(string.Format(":rtsp-caching={0}", cacheTime));
            // Replacing the media and calling Play restarts the stream; both Connect and the
            // stream switches in ArrangeCameras go through here.
            cam.Player.Media = myMedia;
            cam.Player.Play();
        }

        private void DisconnectVlc(VlcCamera cam)
        {
            // This only stops playback, and the media stays assigned; a later ConnectVlc builds a
            // new one.
            cam.Player.Stop();
        }

        private void ArrangeCameras()
        {
            SuspendLayout();

            if (_vlcCameras != null && _vlcCameras.Count > 0)
            {
                // The strip width is split evenly and truncated: a Width of 400 and Height of 300
                // with 3 cameras gives 133 by 75, so camera 2 sits at x 266.
                int width = (int)((float)Width / _vlcCameras.Count);
                int height = (int)(Height * 0.25f);

                if (_vlcCameras.Count > 1)
                {
                    
                    for (int i = 0; i < _vlcCameras.Count; ++i)
                    {
                        if (i != _activeCamera)
                        {// lav kameras side
                            var camera = _vlcCameras[i];

                            // Every non-active camera is muted again here, in full screen too, so
                            // audio follows the active camera after a switch.
                            camera.IsMute = true;
                            // Moving back to stream 2 calls ConnectVlc, which starts playback even
                            // if Connect was never called.
                            if (camera.StreamIndex != 2)
                            {
                                camera.StreamIndex = 2;
                                ConnectVlc(camera, _cacheTime);
                            }
                            if (_fullScreen)
                                camera.Visible = false;
                            else
                            {
                                camera.Location = new System.Drawing.Point(i * width, 0);
                                camera.Width = width;
                                camera.Height = height;
                                camera.Visible = true;
                                camera.CameraNameVisible = true;
                                camera.RecordingImageEnabled = true;
                            }
                        }
                        else
                        {
                            // The active camera's slot in the strip shows the _spacenavigator
                            // image with the camera's name below it.
                            if (FullScreen)
                                _spacenavigator.Visible = false;
                            else
                            {
                                _spacenavigator.Location = new System.Drawing.Point(i * width, 0);
                                _spacenavigator.Width = width;
                                // The label height is subtracted so that the image and its label
                                // together fit the strip height.
                                _spacenavigator.Height = height - _spaceNavigatorName.Height;

                                _spaceNavigatorName.Location = new System.Drawing.Point(_spacenavigator.Left, _spacenavigator.Bottom);
                                _spaceNavigatorName.Width = width;
                                _spaceNavigatorName.Text = _vlcCameras[_activeCamera].CameraName;
                                _spaceNavigatorName.Visible = true;
                                _spacenavigator.Visible = true;
                            }
                        }
                    }
                }
                else
                {
                    // A single camera has no strip, so height 0 lets the active camera take the
                    // whole control.
                    height = 0;
                    _spaceNavigatorName.Visible = false;
                    _spacenavigator.Visible = false;
                }

                if (_activeCamera >= 0 && _activeCamera < _vlcCameras.Count)
                {
                    var camera = _vlcCameras[_activeCamera];

                    if (FullScreen)
                    {
                        camera.Location = new System.Drawing.Point(0, 0);
                        camera.Width = Width;
                        camera.Height = Height;
                        camera.CameraNameVisible = false;
                        camera.RecordingImageEnabled = false;
                        _spaceNavigatorName.Visible = false;
                        _spacenavigator.Visible = false;
                    }
                    else
                    {
                        camera.Location = new System.Drawing.Point(0, height);
                        camera.Width = Width;
                        camera.Height = Height - height;
                        camera.CameraNameVisible = true;
                        camera.RecordingImageEnabled = true;
                    }
                    camera.IsMute = false;
                    // The stream upgrade and reconnect happen only with ControlledCameraHD;
                    // otherwise the active camera keeps its current stream.
                    if (camera.StreamIndex != 1 && ControlledCameraHD)
                    {
                        camera.StreamIndex = 1;
                        ConnectVlc(camera, _cacheTime);
                    }
                    camera.Visible = true;
                }
            }

            ResumeLayout();
        }

    }
}
