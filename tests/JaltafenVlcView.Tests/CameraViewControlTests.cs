/*
 * Builds a CameraViewControl inside a 600 by 400 form for each test. Through the VlcCamera
 * children, it checks which address each camera plays, where the layout puts the active camera,
 * and which cameras are muted or on the second stream. Player.Text holds the media location the
 * view passed to Play and is empty after Stop, so it shows what each camera is playing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jaltafen.VlcView;
using RecordingServerBase;
using Xunit;

namespace JaltafenVlcView.Tests
{
    /// <summary>
    /// The view in a shown form, as the program holds it. Needs a display.
    /// </summary>
    public class CameraViewControlTests : System.IDisposable
    {
        private readonly Form _form = new Form { ClientSize = new Size(600, 400) };
        private readonly CameraViewControl _view = new CameraViewControl { Size = new Size(600, 400) };

        public CameraViewControlTests()
        {
            _form.Controls.Add(_view);
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        private static Camera NewCamera(string ip, Camera.CameraManufacturerEnum make, string name = "", bool audio = false)
        {
            return new Camera { IP = IPAddress.Parse(ip), Manufacturer = make, Name = name, EnableAudio = audio };
        }

        /// <summary>
        /// Rebuilt on each read in the view's Controls order, which the assertions take to match
        /// the list given to SetCameras.
        /// </summary>
        private List<VlcCamera> Views
        {
            get { return _view.Controls.OfType<VlcCamera>().ToList(); }
        }

        [Fact]
        public void ConnectPlaysEachCamerasStreamAndDisconnectStopsThem()
        {
            _view.SetCameras(new List<Camera> {
                NewCamera("127.0.0.1", Camera.CameraManufacturerEnum.AXIS, "Front"),
                NewCamera("127.0.0.2", Camera.CameraManufacturerEnum.Vivotek, audio: true) });
            _view.Connect(100);

            Assert.Equal(2, _view.CameraCount);
            // The second camera has no name, so its IP is shown instead.
            Assert.Equal(new[] { "Front", "127.0.0.2" }, Views.Select(v => v.CameraName));
            Assert.Equal("rtsp://127.0.0.1/axis-media/media.amp", Views[0].Player.Text);
            Assert.Equal("rtsp://127.0.0.2/?inst=2&enableaudio=1&audio_line=1", Views[1].Player.Text);
            // Options holds what was added to the second camera's media; the network-caching
            // option must be among them.
            Assert.Contains(":network-caching=250", Views[1].Player.Media.Options);

            _view.Disconnect();
            // Disconnect stops every player, which empties its text.
            Assert.All(Views, v => Assert.Equal(string.Empty, v.Player.Text));
        }

        [Fact]
        public void ActiveCameraIsLargeHeardAndInHD()
        {
            _view.ControlledCameraHD = true;
            _view.SetCameras(new List<Camera> {
                NewCamera("127.0.0.1", Camera.CameraManufacturerEnum.Vivotek),
                NewCamera("127.0.0.2", Camera.CameraManufacturerEnum.Vivotek),
                NewCamera("127.0.0.3", Camera.CameraManufacturerEnum.Vivotek) });
            _view.Connect();

            _view.ActiveCameraIndex = 2;
            // Index 3 is past the last of three cameras and is ignored, so the active camera stays
            // 2.
            _view.ActiveCameraIndex = 3;

            Assert.Equal(2, _view.ActiveCameraIndex);
            // The active camera takes the lower 600 by 300. The others share the top 100 pixels at
            // 600 / 3 = 200 wide each.
            Assert.Equal(new Rectangle(0, 100, 600, 300), Views[2].Bounds);
            Assert.Equal(new Rectangle(0, 0, 200, 100), Views[0].Bounds);
            // Only the active camera has sound. With ControlledCameraHD, it alone plays stream 1
            // (inst=1) while the others use stream 2.
            Assert.Equal(new[] { true, true, false }, Views.Select(v => v.IsMute));
            Assert.Equal(new[] { 2, 2, 1 }, Views.Select(v => v.StreamIndex));
            Assert.Equal("rtsp://127.0.0.3/?inst=1", Views[2].Player.Text);
            Assert.Equal("rtsp://127.0.0.1/?inst=2", Views[0].Player.Text);
        }

        [Fact]
        public void FullScreenShowsOnlyTheActiveCamera()
        {
            _view.SetCameras(new List<Camera> {
                NewCamera("127.0.0.1", Camera.CameraManufacturerEnum.AXIS, "One"),
                NewCamera("127.0.0.2", Camera.CameraManufacturerEnum.AXIS, "Two") });

            // No index was set, so camera 0 is the active one that fills the form.
            _view.FullScreen = true;

            Assert.Equal(new Rectangle(0, 0, 600, 400), Views[0].Bounds);
            Assert.False(Views[1].Visible);
            // No other child control of the view may stay visible in full screen.
            Assert.Equal(new[] { Views[0] }, _view.Controls.Cast<Control>().Where(c => c.Visible));

            _view.FullScreen = false;
            Assert.True(Views[1].Visible);
            Assert.Equal(new Rectangle(0, 100, 600, 300), Views[0].Bounds);

            // Switched in full screen, the camera left behind is muted and back on stream 2.
            _view.ControlledCameraHD = true;
            _view.FullScreen = true;
            _view.ActiveCameraIndex = 1;
            Assert.Equal(new[] { true, false }, Views.Select(v => v.IsMute));
            Assert.Equal(new[] { 2, 1 }, Views.Select(v => v.StreamIndex));
        }

        [Fact]
        public void ShowRecordImageFromAnotherThreadMarksThatCamera()
        {
            _view.SetCameras(new List<Camera> {
                NewCamera("127.0.0.1", Camera.CameraManufacturerEnum.AXIS),
                NewCamera("127.0.0.2", Camera.CameraManufacturerEnum.AXIS) });

            // Index 5 has no camera. Because Wait rethrows any exception of the task, that call
            // must pass without throwing.
            Task marking = Task.Run(() => { _view.ShowRecordImage(1, true); _view.ShowRecordImage(5, true); });
            // The test thread keeps pumping window messages while the task runs, so work the view
            // hands to the form's thread can run rather than wait on a blocked thread.
            while (!marking.IsCompleted)
                Application.DoEvents();
            marking.Wait();

            Assert.Equal(new[] { false, true }, Views.Select(v => v.IsRecording));
        }
    }
}
