/*
 * Starts MainForm against two local camera devices and a recording server. The constructor first
 * writes the camera and system settings files the form reads on start: three cameras, one of them
 * inactive, plus the server's address, port and a recording limit of 5. Start waits until both
 * active cameras have views and recording can begin. Tests read the form through its named
 * controls, send keys through Press, and reach private members by reflection where no control
 * shows the state. Dispose closes a form that is still open and stops the devices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using CameraControlLib;
using CameraSettings;
using Jaltafen.RegistryTools;
using Jaltafen.VlcView;
using RecordingServerBase;
using RecordingServerStandIn;
using Xunit;
using static PTZcontroller.Tests.TestEnvironment;
using CameraStandInDevice = CameraStandIn.CameraStandIn;

namespace PTZcontroller.Tests
{
  /// <summary>
  /// The program's window as a user starts it: two active cameras and a recording server, all
  /// stand-ins, set in the settings files the program reads. Needs a display.
  /// </summary>
  public class MainFormTests : IDisposable
  {
    private readonly CameraStandInDevice _one = new CameraStandInDevice(IPAddress.Parse("127.0.0.61"));
    private readonly CameraStandInDevice _two = new CameraStandInDevice(IPAddress.Parse("127.0.0.62"));
    private readonly RecordingServer _server = new RecordingServer(IPAddress.Parse("127.0.0.63"), 4063, "1.6.0.0");
    private MainForm _form;

    public MainFormTests()
    {
      Reset();
      _one.Start();
      _two.Start();
      _server.Start();
      Directory.CreateDirectory(SettingsFolder);
      CameraSettingsDataCollection cameras = new CameraSettingsDataCollection();
      // Spare is inactive and has no device running, so only One and Two get views. Its entry
      // still sits at index 1 of the saved file.
      cameras.SettingsData = new[] {
        new CameraSettingsData { CameraName = "One", IP = "127.0.0.61", CameraType = CameraType.Axis },
        new CameraSettingsData { CameraName = "Spare", IP = "127.0.0.64", Active = false },
        new CameraSettingsData { CameraName = "Two", IP = "127.0.0.62", CameraType = CameraType.Axis } };
      File.WriteAllText(Path.Combine(SettingsFolder, "CameraSettings.xml"), CameraSettingsDataCollection.ToXml(cameras));
      SystemSettings settings = new SystemSettings { RecordingServerIP = "127.0.0.63", RecordingServerPort = 4063, MaxRecordingTime = 5 };
      File.WriteAllText(Path.Combine(SettingsFolder, "SystemSettings.xml"), SystemSettings.ToXml(settings));
    }

    public void Dispose()
    {
      if (_form != null && !_form.IsDisposed)
        _form.Close();
      _one.Stop();
      _two.Stop();
      _server.Stop();
    }

    private List<VlcCamera> Views
    {
      get { return Find<CameraViewControl>(_form, "cameraViewControl").Controls.OfType<VlcCamera>().ToList(); }
    }

    private Button Button(string name)
    {
      return Find<Button>(_form, name);
    }

    private void Start()
    {
      _form = new MainForm();
      _form.Show();
      // The start-all button becoming enabled is taken as the sign that the server connection is
      // up.
      WaitUntil(() => Views.Count == 2 && Button("butStartRecordingAll").Enabled, "the cameras and the recording server");
    }

    /// <summary>
    /// Sends a key the way Windows Forms routes it: ProcessCmdKey first, with an empty Message, and
    /// OnKeyDown only if that call reports the key unhandled. Both methods are non-public, hence
    /// the reflection.
    /// </summary>
    private void Press(Keys keys)
    {
      Message message = new Message();
      if (!(bool)typeof(MainForm).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, new object[] { message, keys }))
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, new object[] { new KeyEventArgs(keys) });
    }

    [Fact]
    public void StartRestoresThisClientsRecordingsUntilTheirTimeRunsOut()
    {
      Guid sender = Guid.NewGuid();
      // The guid stored before start is the one the form adopts as its own. The recording made
      // here under that guid therefore counts as this client's.
      RegSettings.SetValue("SenderGuid", sender);
      Connection connection = new Connection { SenderGuid = sender };
      bool started = false;
      connection.OnStartResponse += (s, e) => started = true;
      connection.Connect("127.0.0.63", 4063);
      // ID 2 and Two's address mark the recording for the second active camera. Its 2500 ms
      // timeout runs out well inside WaitUntil's limit.
      connection.StartRecording(new List<Camera> { new Camera { ID = 2, IP = IPAddress.Parse("127.0.0.62"), TimeoutInMS = 2500 } });
      WaitUntil(() => started, "the recording");
      connection.Disconnect();

      Start();

      Assert.Equal(sender, MainForm.SenderGuid);
      Assert.Equal("One", _form.Text);
      Assert.Equal(new[] { "One", "Two" }, Views.Select(v => v.CameraName));
      // The form restores the running recording on Two's view only and enables the stop button.
      // Once the timeout passes, both turn off again.
      WaitUntil(() => Views[1].IsRecording && Button("butStopRecordings").Enabled, "the restored recording");
      Assert.False(Views[0].IsRecording);
      WaitUntil(() => !Views[1].IsRecording && !Button("butStopRecordings").Enabled, "the recording's end");
    }

    [Fact]
    public void CamerasAreSwitchedShownFullScreenAndGetPresetsThatAreSaved()
    {
      // Moves camera Two through its HTTP interface before the form starts. The preset stored
      // later is expected to hold pan 1571.
      new WebClient().DownloadString("http://127.0.0.62/axis-cgi/com/ptz.cgi?pan=90");
      Start();
      Assert.Equal(MainForm.SenderGuid.ToString(), RegSettings.GetStringValue("SenderGuid"));

      // Next and previous wrap around the two active cameras and skip the inactive one; the window
      // title follows the current camera.
      Button("butNextCamera").PerformClick();
      Assert.Equal("Two", _form.Text);
      Button("butNextCamera").PerformClick();
      Assert.Equal("One", _form.Text);
      Button("butPreviousCamera").PerformClick();
      Assert.Equal("Two", _form.Text);

      Press(Keys.F11);
      Assert.True(_form.FullScreen);
      Assert.False(Find<MenuStrip>(_form, "menuStrip1").Visible);
      Press(Keys.Escape);
      Assert.False(_form.FullScreen);

      System.Threading.Thread.Sleep(1000);
      // Shift+2 stores preset 2 for the current camera, Two, and reports it in the first status
      // bar item.
      Press(Keys.Shift | Keys.D2);
      Assert.Equal("Stored position 2 for camera Two", Find<StatusStrip>(_form, "statusStrip1").Items[0].Text);
      _form.Close();

      // Closing the form wrote this file. Index 2 is Two because Spare keeps index 1, and One has
      // no preset 2.
      CameraSettingsDataCollection saved = CameraSettingsDataCollection.FromXml(File.ReadAllText(Path.Combine(SettingsFolder, "CameraSettings.xml")));
      Assert.Equal(1571, saved.SettingsData[2].TargetPTZ[2].Pan);
      Assert.Null(saved.SettingsData[0].TargetPTZ[2]);
    }

    [Fact]
    public void RecordingButtonsStartAndStopRecordingsAndFollowTheirState()
    {
      Start();

      Button("butStartRecordingAll").PerformClick();
      WaitUntil(() => Views.All(v => v.IsRecording) && !Button("butStartRecordingAll").Enabled && Button("butStopRecordings").Enabled, "two recordings");
      Button("butStopRecordings").PerformClick();
      WaitUntil(() => Views.All(v => !v.IsRecording) && !Button("butStopRecordings").Enabled, "no recording");

      Button("butStartRecordingSelected").PerformClick();
      // The selected-camera button toggles. It starts the current camera's recording and shows the
      // "stop" image, then stops it and shows "rec" again.
      WaitUntil(() => Views[0].IsRecording && Button("butStartRecordingSelected").ImageKey == "stop", "the current camera's recording");
      Assert.False(Views[1].IsRecording);
      Button("butStartRecordingSelected").PerformClick();
      WaitUntil(() => !Views[0].IsRecording && Button("butStartRecordingSelected").ImageKey == "rec", "its stop");

      // Closing with "No" keeps the connection open: its later state change must not reach the form.
      Connection server = (Connection)typeof(MainForm).GetField("_recordingServerConnection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
      _form.Dispose();
      // Disconnect runs on a pool thread while the test blocks until it finishes. The call has to
      // complete without an exception reaching the test after the form is disposed.
      System.Threading.Tasks.Task.Run(() => server.Disconnect()).Wait();
    }

    [Fact]
    public void WithoutCamerasRecordButtonsAreOffAndPresetKeysDoNothing()
    {
      File.WriteAllText(Path.Combine(SettingsFolder, "CameraSettings.xml"), CameraSettingsDataCollection.ToXml(new CameraSettingsDataCollection()));
      _form = new MainForm();
      _form.Show();
      // Without cameras, no button signals the connection, so the private connection object is
      // read to wait for it. DoEvents then lets queued updates apply before the buttons are
      // checked.
      Connection server = (Connection)typeof(MainForm).GetField("_recordingServerConnection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
      WaitUntil(() => server.IsConnected, "the recording server");
      Application.DoEvents();

      Assert.False(Button("butStartRecordingSelected").Enabled);
      Assert.False(Button("butStartRecordingSelectedTimed").Enabled);
      Assert.False(Button("butStartRecordingAll").Enabled);
      // Shift+1 and a plain 1 with no camera must leave the form open.
      Press(Keys.Shift | Keys.D1);
      Press(Keys.D1);
      Assert.True(_form.Visible);
    }
  }
}
