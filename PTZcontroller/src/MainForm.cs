/*
 * Main window of the PTZ camera controller. It takes input from a motion-input device, whose
 * window messages reach `PTZcontrollerLogic` through `WndProc`, and from the keyboard, and turns
 * both into camera movement, camera switching and stored preset positions. It also drives a
 * recording server through `Connection`. That connection's response events update each camera's
 * `IsRecording` flag, and they end in `CheckParameters`, which recomputes every button state on
 * the UI thread. `HandleCreated` builds `_ptzController`, and `Load` depends on it, so that event
 * must come first. `Load` then loads settings and cameras and connects the server, in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using _3DxMouse;
using Jaltafen.RegistryTools;
using Jaltafen.VlcView;
using RecordingServerBase;

using System.Timers;

namespace PTZcontroller
{
  public partial class MainForm : Form
  {
    #region Members

    /// <summary>
    /// Accepted server version: the major number must equal this value exactly. With the minor
    /// limit below, 1.4 is rejected, 1.5 and 1.9 are accepted, and 2.0 is rejected.
    /// </summary>
    private static int RECORDING_SERVER_SUPPORTED_MAJOR = 1;
    private static int RECORDING_SERVER_SUPPORTED_MINOR = 5; 
    
    private string _recordingServerVersion = "0.0.0.0";
    /// <summary>
    /// Stays null until `MainForm_HandleCreated` runs. `WndProc` checks for null because messages
    /// arrive before that handler.
    /// </summary>
    private PTZcontrollerLogic _ptzController = null;
    /// <summary>
    /// Serializes `SelectCamera`, which is reached from UI buttons and from input-device button
    /// events alike.
    /// </summary>
    private Object _lockObj = new Object();
    private SystemSettingsDialog _settingsDialog = new SystemSettingsDialog();
    private ManageCamerasDialog _manageCamerasDialog = new ManageCamerasDialog();
    private CameraLimitsDialog _cameraLimitsDialog = new CameraLimitsDialog();
    /// <summary>
    /// Requests go out as plain calls and results come back as events. The handlers keep UI updates
    /// inside methods that marshal to the UI thread.
    /// </summary>
    private Connection _recordingServerConnection = new Connection();
    /// <summary>
    /// Replaced as a whole by `UpdateCameras`. The same list is handed to `cameraViewControl`, so a
    /// list index equals a view index and `ActiveCameraIndex` indexes this list.
    /// </summary>
    private List<PtzCamera> _activeCameras = new List<PtzCamera>();
    private List<RecorderEntry> _recorders = new List<RecorderEntry>();
    private Boolean _fullScreen = false;
    /// <summary>
    /// `IPAddress.None` means no server is set. `ConnectRecordingServer` compares against this
    /// field and acts only when the address changes.
    /// </summary>
    private IPAddress _currentRecordingServerIp = IPAddress.None;
    /// <summary>
    /// Size, location and window state as they were before full screen, restored on leaving it.
    /// </summary>
    private Size _cameraViewSize = Size.Empty;
    private Point _cameraViewLocation = Point.Empty;
    private FormWindowState _windowState = FormWindowState.Normal;
    
    #endregion

    #region Properties

    /// <summary>
    /// Identifies this installation. The constructor reads it from the registry, or creates and
    /// stores a new one, and passes it to the connection.
    /// </summary>
    public static Guid SenderGuid { get; internal set; }


    /// <summary>
    /// Switches the video view between its normal bounds and filling the whole borderless,
    /// maximized form. Nothing happens when the value does not change.
    /// </summary>
    public bool FullScreen
    {
      get
      {
        return _fullScreen;
      }
      set
      {
        if (_fullScreen != value)
        {
          _fullScreen = value;
          SuspendLayout();
          if (_fullScreen)
          {
            // Captured only on entering full screen, because on leaving, these fields hold the
            // values to restore.
            _cameraViewSize = cameraViewControl.Size;
            _cameraViewLocation = cameraViewControl.Location;
            _windowState = WindowState;
          }
          menuStrip1.Visible = !_fullScreen;
          statusStrip1.Visible = !_fullScreen;
          if (_fullScreen)
          {
            WindowState = FormWindowState.Maximized;
            FormBorderStyle = FormBorderStyle.None;
            cameraViewControl.Location = new Point(0, 0);
            cameraViewControl.Size = this.Size;
          }
          else
          {
            WindowState = _windowState;
            FormBorderStyle = FormBorderStyle.Sizable;
            // Lets the restored window state and border be processed before the view's saved
            // bounds are applied.
            Application.DoEvents();
            cameraViewControl.Size = _cameraViewSize;
            cameraViewControl.Location = _cameraViewLocation;
          }
          cameraViewControl.FullScreen = _fullScreen;
          // Keeps the view above the buttons, which stay in the form's controls while hidden
          // behind it.
          cameraViewControl.BringToFront();
          ResumeLayout();
        }
      }
    }

    /// <summary>
    /// Counts only while connected. When the connection is down this returns 0 even if cameras
    /// still have `IsRecording` set, so `IsRecording` is then false as well.
    /// </summary>
    public int CamerasRecording
    {
      get
      {
        var recordingCams = 0;
        if (_recordingServerConnection.IsConnected)
        {
          for (int i = 0; i < _activeCameras.Count; i++)
          {
            if (_activeCameras[i].IsRecording)
            {
              recordingCams++;
            }
          }
        }
        return recordingCams;
      }
    }

    public Boolean IsRecording
    {
      get
      {
        return CamerasRecording > 0;
      }
    }

    #endregion

    #region Constructor

    public MainForm()
    {
      // read guid from registry
      Guid senderGuid;
      // `TryParse` leaves `Guid.Empty` on a missing or malformed value, so either case creates and
      // saves a fresh GUID.
      Guid.TryParse(RegSettings.GetStringValue("SenderGuid"), out senderGuid);
      if (senderGuid == Guid.Empty)
      {
        SenderGuid = Guid.NewGuid();
        RegSettings.SetValue("SenderGuid", SenderGuid);
      }
      else
      {
        SenderGuid = senderGuid;
      }
      _recordingServerConnection.SenderGuid = SenderGuid;

      Tools.KeepSystemAwake();
      VlcPlayerHelper.InitVlcPlayer();
      InitializeComponent();

      // The window handle is made later, when the form is shown. This handler therefore runs
      // before `MainForm_Load`.
      HandleCreated += MainForm_HandleCreated;
      _cameraLimitsDialog.VisibleChanged += _cameraLimitsDialog_VisibleChanged;
      // These subscriptions are removed in `MainForm_FormClosing` only when the user chooses to
      // stop recordings.
      _recordingServerConnection.OnError += _recordingServerConnection_OnError;
      _recordingServerConnection.OnConnectionStateChanged += _recordingServerConnection_OnConnectionStateChanged;
      _recordingServerConnection.OnGetRecorderByGUIDResponse += _recordingServerConnection_OnGetRecorderByGUIDResponse;
      _recordingServerConnection.OnGetVersionResponse += _recordingServerConnection_OnGetVersionResponse;
      _recordingServerConnection.OnMountDrivesResponse += _recordingServerConnection_OnMountDrivesResponse;
      _recordingServerConnection.OnStartResponse += _recordingServerConnection_OnStartResponse;
      _recordingServerConnection.OnStopResponse += _recordingServerConnection_OnStopResponse;
    }

    /// <summary>
    /// Marks the cameras of the stopped recorders as not recording, then refreshes the buttons.
    /// </summary>
    void _recordingServerConnection_OnStopResponse(object sender, RecorderEventArgs e)
    {
      SetRecordingState(e.Recorder, false);
      CheckParameters();
    }

    /// <summary>
    /// Marks the cameras of the started recorders as recording, which also arms their expiry
    /// timers.
    /// </summary>
    void _recordingServerConnection_OnStartResponse(object sender, RecorderEventArgs e)
    {
      SetRecordingState(e.Recorder, true);
      CheckParameters();
    }

    void _recordingServerConnection_OnMountDrivesResponse(object sender, ResponseEventArgs e)
    {
      
    }

    void _recordingServerConnection_OnGetVersionResponse(object sender, VersionEventArgs e)
    {
      // Rejects a version if the major number differs or the minor number is too low. A rejected
      // server is disconnected, so later `IsConnected` checks disable recording.
      if ((e.Major != RECORDING_SERVER_SUPPORTED_MAJOR) || (e.Minor < RECORDING_SERVER_SUPPORTED_MINOR))
      {
        _recordingServerVersion = "0.0.0.0";
        _recordingServerConnection.Disconnect();
        MessageBox.Show(string.Format("Incompatible recording server version {0}.", e.Version), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      } 
      else
      {
        _recordingServerVersion = e.Version;
      }
    }

    /// <summary>
    /// Every recorder listed for this sender GUID is treated as running. Recordings started earlier
    /// therefore show up after a reconnect.
    /// </summary>
    void _recordingServerConnection_OnGetRecorderByGUIDResponse(object sender, RecorderEventArgs e)
    {
      SetRecordingState(e.Recorder, true);
      CheckParameters();
    }

    void _recordingServerConnection_OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
    {
      // Closing with "No" keeps the connection open, so its state can change after the form is gone.
      if (IsDisposed)
        return;

      CheckParameters();
    }

    void _recordingServerConnection_OnError(object sender, ErrorEventArgs e)
    {
      MessageBox.Show("Error received from recording server: " + e.Message);
    }

    /// <summary>
    /// Finds cameras by matching both the IP text and the camera ID of each entry. The work is
    /// entries × cameras, and an entry matching no camera is ignored.
    /// </summary>
    private void SetRecordingState(List<RecorderEntry> recorderEntries, bool isRecording)
    {
      foreach (RecorderEntry recorder in recorderEntries)
      {
        for (int i = 0; i < _activeCameras.Count; i++)
        { 
          PtzCamera cam = _activeCameras[i];
          if (cam.IP.ToString().Equals(recorder.CameraIP) && cam.ID == recorder.CameraID)
          {
            
            cam.IsRecording = isRecording;
            if (cam.IsRecording)
            {
              cam.RecorderID = recorder.RecorderID;
              // A new one-shot timer is made per start response, so the local state clears itself
              // when the server-side recording time runs out. The interval comes from the
              // recorder's remaining time, not from the requested timeout. A timer of an earlier
              // response is stopped, so it cannot clear this recording early.
              if (cam.RecordingTimer != null)
                cam.RecordingTimer.Stop();
              cam.RecordingTimer = new System.Timers.Timer();
              cam.RecordingTimer.AutoReset = false;
              cam.RecordingTimer.Interval = recorder.TimeRemaining;
              // Runs once on a timer thread when the remaining time runs out. It clears the local
              // state only; no stop request is sent to the server.
              cam.RecordingTimer.Elapsed += new ElapsedEventHandler((sender, e) => 
              {
                cam.IsRecording = false;
                cam.RecorderID = -1;
                cameraViewControl.ShowRecordImage(cam.ViewIndex, false);
                CheckParameters();
              });
              cam.RecordingTimer.Start();
            }
            else
            {
              // Cancels the pending timer, so a stopped recording is not cleared a second time
              // later.
              if (cam.RecordingTimer != null)
              {
                cam.RecordingTimer.Stop();
                cam.RecordingTimer = null;
              }
            }
            
            // `i` works as the view index here because `_activeCameras` and the view share their
            // order.
            cameraViewControl.ShowRecordImage(i, cam.IsRecording);
          }
        }
      }
    }

    /// <summary>
    /// Builds stop requests from cameras whose start was confirmed (`RecorderID` not -1). Example:
    /// with three cameras, cameras 0 and 2 recording and camera 2 active, `activeOnly` gives [2]
    /// and otherwise [0, 2].
    /// </summary>
    private List<RecorderEntry> GetRecorders(Boolean activeOnly)
    {
      List<RecorderEntry> recorders = new List<RecorderEntry>();

      for (int i = 0; i < _activeCameras.Count; i++)
      {
        PtzCamera cam = _activeCameras[i];
        if (cam.IsRecording && cam.RecorderID != -1)
        {
          if (!activeOnly || (i == cameraViewControl.ActiveCameraIndex))
          {
            RecorderEntry recorder = new RecorderEntry(cam.IP.ToString(), cam.ID, cam.RecorderID, cam.TimeoutInMS);
            recorders.Add(recorder);
          }
        }
      }
      return recorders;
    }

    /// <summary>
    /// Recomputes enablement for every control from the camera and connection state. When called
    /// from another thread it re-enters through `Invoke`, which blocks the caller until the UI
    /// thread has run it.
    /// </summary>
    private void CheckParameters()
    {
      if (InvokeRequired)
      {
        Invoke((MethodInvoker)CheckParameters);
      }
      else
      {
        butStartPTZ.Enabled = _activeCameras.Count > 0;
        // "Record All" stays enabled while at least one camera is idle. With 3 cameras and 2
        // recording, 2 < 3 keeps it on.
        butStartRecordingAll.Enabled = (CamerasRecording < _activeCameras.Count) && _recordingServerConnection.IsConnected;
        // Without cameras there is no current camera to record.
        butStartRecordingSelected.Enabled = _recordingServerConnection.IsConnected && _activeCameras.Count > 0;
        butStartRecordingSelectedTimed.Enabled = _recordingServerConnection.IsConnected && _activeCameras.Count > 0;
        // The count check comes first, so an empty list is never indexed.
        if ((_activeCameras.Count > 0) && _activeCameras[cameraViewControl.ActiveCameraIndex].IsRecording)
        {
          butStartRecordingSelected.ImageKey = "stop";
          butStartRecordingSelectedTimed.ImageKey = "stop";
        }
        else
        {
          butStartRecordingSelected.ImageKey = "rec";
          butStartRecordingSelectedTimed.ImageKey = "rectimer";
        }
        
        butStopRecordings.Enabled = IsRecording;

        // The camera list may change only when nothing is recording and PTZ control is off.
        manageCamerasToolStripMenuItem.Enabled = !IsRecording && !_ptzController.IsControlling;
      }
    }

    #endregion

    /// <summary>
    /// Reloads the camera list from the manage dialog, resets every camera's recording fields,
    /// hands the list to the view and reconnects it. Example file name for ID 3 named "Stage":
    /// "&lt;yyyyMMdd HHmmss&gt;_PTZ3_Stage".
    /// </summary>
    private void UpdateCameras()
    {
      cameraViewControl.Disconnect();
      _activeCameras = _manageCamerasDialog.ActiveCameras;
      foreach (PtzCamera cam in _activeCameras)
      {
        cam.RecorderID = -1;
        cam.RecordingPath = _settingsDialog.Settings.RecordingPath;
        cam.Filename = String.Format("{0}_PTZ{1}_{2}", DateTime.Now.ToString("yyyyMMdd HHmmss"), cam.ID, cam.Name);
        cam.IsRecording = false;
      }
      cameraViewControl.SetCameras(_activeCameras.ToList<Camera>());
      // Forced, because `ActiveCameraIndex` may already be 0 while the camera behind it has
      // changed.
      SelectCamera(0, true);
      cameraViewControl.Connect(250);
      // Both navigation buttons are enabled only with two or more cameras.
      butNextCamera.Enabled = butPreviousCamera.Enabled = _activeCameras.Count > 1;
    }

    /// <summary>
    /// Makes a camera active and retargets the controller to it. Control is stopped, switched to
    /// the new IP and manufacturer, and started again. It is started even if it was off before.
    /// </summary>
    private void SelectCamera(int index, Boolean force)
    {
      lock (_lockObj)
      {
        // Compares the index before wrapping, so an out-of-range index such as 3 with 3 cameras
        // still passes on to the modulo below.
        if ((cameraViewControl.CameraCount == 0) || ((cameraViewControl.ActiveCameraIndex == index) && !force))
        {
          return;
        }

        // Wraps the index into range. With 3 cameras and active index 2, "next" passes 3 and 3 % 3
        // = 0. "Previous" from 0 passes 3 + 0 - 1 = 2.
        cameraViewControl.ActiveCameraIndex = index % cameraViewControl.CameraCount;
        _ptzController.StopControl();
        _ptzController.CameraIP = _activeCameras[cameraViewControl.ActiveCameraIndex].IP;
        _ptzController.Manufacturer = _activeCameras[cameraViewControl.ActiveCameraIndex].Manufacturer;
        _ptzController.StartControl();
        Text = _activeCameras[cameraViewControl.ActiveCameraIndex].Name;
        SetStatusText(String.Format("Current Camera: {0}", Text));
        // The limits dialog and the controller get the settings object looked up by the same
        // camera ID.
        _cameraLimitsDialog.CameraSettings = _manageCamerasDialog[_activeCameras[cameraViewControl.ActiveCameraIndex].ID];
        _ptzController.CameraSettings = _manageCamerasDialog[_activeCameras[cameraViewControl.ActiveCameraIndex].ID];
      }
    }

    private void SelectNextCamera()
    {
      SelectCamera(cameraViewControl.ActiveCameraIndex + 1, false);
      CheckParameters();
    }

    private void SelectPreviousCamera()
    {
      SelectCamera(cameraViewControl.CameraCount + cameraViewControl.ActiveCameraIndex - 1, false);
      CheckParameters();
    }

    /// <summary>
    /// Tests one bit of the device's button mask. Button 24 tests 1 &lt;&lt; 24 = 0x1000000.
    /// </summary>
    private bool IsButtonPressed(uint mask, byte button)
    {
      return ((mask & (1 << button)) != 0);
    }

    private void SaveSettings()
    {
      _manageCamerasDialog.SaveSettings();
      _settingsDialog.SaveSettings();
    }

    /// <summary>
    /// Stops every confirmed recording. The state changes only once stop responses arrive. It does
    /// nothing while disconnected.
    /// </summary>
    private void StopRecordings()
    {
      if (_recordingServerConnection.IsConnected)
      {
        _recordingServerConnection.StopRecording(GetRecorders(false));
      }
    }

    /// <summary>
    /// Reconnects only when the address differs from the current one. A port change alone with the
    /// same address does not reconnect. Before switching, recordings on the old server are stopped.
    /// Returns the connection state after the attempt.
    /// </summary>
    private bool ConnectRecordingServer(IPAddress ip, Int16 port)
    {
      if (!_currentRecordingServerIp.Equals(ip))
      {
        if (_recordingServerConnection.IsConnected)
        {
          StopRecordings();
          _recordingServerConnection.Disconnect();
        }
        _currentRecordingServerIp = ip;
        if (ip != IPAddress.None)
        {
          // The version request goes out right away. If the response rejects the version, its
          // handler disconnects afterward.
          _recordingServerConnection.Connect(ip.ToString(), port);
          _recordingServerConnection.GetVersion();
          // A network share is mounted only for a UNC path (leading `\\`) with both a user name
          // and a password. The domain may be empty.
          if (!String.IsNullOrEmpty(_settingsDialog.Settings.RecordingPath) && 
              _settingsDialog.Settings.RecordingPath.StartsWith(@"\\") &&
              !String.IsNullOrEmpty(_settingsDialog.Settings.RecordingUser) &&
              !String.IsNullOrEmpty(_settingsDialog.Settings.RecordingPassword))
          {
            List<DriveMount> mounts = new List<DriveMount>();
            DriveMount mount = new DriveMount();
            mount.Path = _settingsDialog.Settings.RecordingPath;
            mount.Domain = _settingsDialog.Settings.RecordingDomain;
            mount.Username = _settingsDialog.Settings.RecordingUser;
            mount.Password = _settingsDialog.Settings.RecordingPassword;
            mount.Type = DriveMount.MountType.Network;
            mounts.Add(mount);
            _recordingServerConnection.MountDrives(mounts);
          }
          if (!_recordingServerConnection.IsConnected)
          {
            MessageBox.Show(String.Format("Connection to recording server {0} failed.", ip.ToString()), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);         
          }
          else
          {
            // Asks which recorders already run for this sender, so their cameras show as
            // recording.
            _recordingServerConnection.GetRecorderByGUID();
          }
        }
      }
      CheckParameters();
      return _recordingServerConnection.IsConnected;
    }

    /// <summary>
    /// Stores the controller's current pan/tilt/zoom as preset `number` for the active camera. It
    /// reads the manage dialog's list by the active index, which relies on that list having the
    /// same order as `_activeCameras`.
    /// </summary>
    private void SaveTargetPTZ(int number)
    {
      // Without cameras there is no current camera to store a position for.
      if (_activeCameras.Count == 0)
        return;
      Camera cam = _manageCamerasDialog.ActiveCameras[cameraViewControl.ActiveCameraIndex];
      _manageCamerasDialog.SetTargetPTZ(cam.ID, number, _ptzController.CameraPTZ);
      SetStatusText(String.Format("Stored position {0} for camera {1}", number, cam.Name));
    }

    private void LoadTargetPTZ(int number)
    {
      if (_activeCameras.Count == 0)
        return;
      Camera cam = _manageCamerasDialog.ActiveCameras[cameraViewControl.ActiveCameraIndex];
      // Sets the stored position as the controller's target, then calls `PauseController`.
      _ptzController.PtzTarget = _manageCamerasDialog.GetTargetPTZ(cam.ID, number);
      _ptzController.PauseController(70);
    }

    private void SetStatusText(string text)
    {
      if (InvokeRequired)
      {
        Invoke((MethodInvoker)(() => { SetStatusText(text); }));
      }
      else
      {
        toolStripStatus.Text = text;
      }
    }

    /// <summary>
    /// Same name pattern as in `UpdateCameras`, renewed on each start. The timestamp has one-second
    /// resolution, so two starts of one camera in the same second get the same name.
    /// </summary>
    private void SetRecordingFilename(Camera cam)
    {
      cam.Filename = String.Format("{0}_PTZ{1}_{2}", DateTime.Now.ToString("yyyyMMdd HHmmss"), cam.ID, cam.Name);
    }

    /// <summary>
    /// Reflects the PTZ control state on the start/stop button. While control runs, camera
    /// management is disabled. When control stops it is re-enabled, unless a recording is running.
    /// </summary>
    private void SetPtzStatus(Boolean started)
    {
      if (InvokeRequired)
      {
        Invoke((MethodInvoker)(() => { SetPtzStatus(started); }));
      }
      else
      {
        if (started)
        {
          butStartPTZ.Text = "Stop PTZ Control";
          butStartPTZ.Enabled = true;
          manageCamerasToolStripMenuItem.Enabled = false;
        }
        else
        {
          butStartPTZ.Text = "Start PTZ Control";
          butStartPTZ.Enabled = true;
          manageCamerasToolStripMenuItem.Enabled = !IsRecording;
        }
      }
    }

    private void SetToolStripItemEnabled(ToolStripItem ti, Boolean enabled)
    {
      if (InvokeRequired)
      {
        Invoke((MethodInvoker)(() => { SetToolStripItemEnabled(ti, enabled); }));
      }
      else
      {
        ti.Enabled = enabled;
      }
    }

    public void SetControlEnabled(Control c, Boolean state)
    {
      // Checks the given control for cross-thread access, but marshals through the form's own
      // `Invoke`.
      if (c.InvokeRequired)
      {
        Invoke((MethodInvoker)(() => { SetControlEnabled(c, state); }));
      }
      else
      {
        c.Enabled = state;
      }
    }

    private void MainForm_HandleCreated(Object sender, EventArgs e)
    {
      // The designer also creates the handle, and no device should be opened then.
      if (DesignMode)
        return;

      // The controller is bound to this window's handle; `WndProc` forwards this window's messages
      // to it.
      _ptzController = new PTZcontrollerLogic(Handle);
      List<Device> dev = _ptzController.GetAvailableDevices();
      if (dev.Count < 1)
      {
        MessageBox.Show(this, "No supported input device found!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        // `CurrentDevice` then stays unset, and `MainForm_Load` closes the form on seeing that.
        return;
      }
      _ptzController.SelectDevice(dev[0].DeviceId);
    }

    protected override void WndProc(ref Message m)
    {
      bool handled = false;
      if (_ptzController != null)
      {
        // The controller sees every message first. A message it marks handled skips the default
        // processing.
        _ptzController.WndProc(m.HWnd, m.Msg, m.WParam, m.LParam, ref handled);
      }
      if (!handled)
      {
        base.WndProc(ref m);
      }
    }

    #region Form Events

    private void MainForm_Load(Object sender, EventArgs e)
    {
      if (_ptzController.CurrentDevice == null)
      {
        Close();
        return;
      }
      // Fill Axes in Options Form
      List<DeviceAxis> axes = _ptzController.GetAvailableAxes();
      // All three axis selectors get the same list of device axes.
      _settingsDialog.AsPan.DeviceAxes = axes;
      _settingsDialog.AsTilt.DeviceAxes = axes;
      _settingsDialog.AsZoom.DeviceAxes = axes;

      _ptzController.ControlStarted += _ptzController_ControlStarted;
      _ptzController.ControlStopped += _ptzController_ControlStopped;
      _ptzController.CameraPositionChanged += _ptzController_CameraPositionChanged;
      _ptzController.ButtonPressed += _ptzController_ButtonPressed;

      // Load Settings
      _settingsDialog.LoadSettings();
      // Axes are applied only after `LoadSettings`, so that the saved selections are the ones
      // used.
      _ptzController.AxisP = _settingsDialog.AsPan.SelectedAxis;
      _ptzController.AxisT = _settingsDialog.AsTilt.SelectedAxis;
      _ptzController.AxisZ = _settingsDialog.AsZoom.SelectedAxis;
      _manageCamerasDialog.LoadSettings();
      cameraViewControl.ControlledCameraHD = _settingsDialog.Settings.ControlledCameraHD;
      // Connect to Cameras and start control
      UpdateCameras();
      CheckParameters();
      // Connect to Recording Server
      ConnectRecordingServer(_settingsDialog.RecordingServerIPAddress, _settingsDialog.Settings.RecordingServerPort);
      // An empty saved location or size means none was stored, and the designer defaults are kept.
      if (_settingsDialog.Settings.WindowLocation != Point.Empty)
      {
        Location = _settingsDialog.Settings.WindowLocation;
      }
      if (_settingsDialog.Settings.WindowSize != Size.Empty)
      {
        Size = _settingsDialog.Settings.WindowSize;
      }
      WindowState = _settingsDialog.Settings.WindowState;
    }

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      DialogResult result = DialogResult.Yes;
      
      // The question is asked only for a user close while recordings run. Otherwise `result` stays
      // Yes. Its default button is "No", which quits but leaves recordings running and the
      // connection open.
      if (IsRecording && _recordingServerConnection.IsConnected && (e.CloseReason == CloseReason.UserClosing))
      {
        result = MessageBox.Show(this, "Do you want to stop the recordings as well?", "Quit", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
      if (result == DialogResult.Cancel)
      {
        e.Cancel = true;
        return;
      }

      if (_ptzController.CurrentDevice != null)
      {
        _ptzController.StopControl();
        // A minimized state is not saved, so the next start does not open minimized.
        if (WindowState != FormWindowState.Minimized)
        {
          _settingsDialog.Settings.WindowState = WindowState;
        }
        SaveSettings();
        if (result == DialogResult.Yes)
        {
          StopRecordings();
          // give recorder 2.5s chance to stop recording
          Stopwatch recordingStoppedTimer = Stopwatch.StartNew();
          // Polls every 100 ms for up to 2.5 s, about 25 checks. It ends early once stop responses
          // have cleared every camera's flag.
          while ((recordingStoppedTimer.ElapsedMilliseconds < 2500) && IsRecording)
          {
            Thread.Sleep(100);
          }
          _recordingServerConnection.OnError -= _recordingServerConnection_OnError;
          _recordingServerConnection.OnConnectionStateChanged -= _recordingServerConnection_OnConnectionStateChanged;
          _recordingServerConnection.OnGetRecorderByGUIDResponse -= _recordingServerConnection_OnGetRecorderByGUIDResponse;
          _recordingServerConnection.OnGetVersionResponse -= _recordingServerConnection_OnGetVersionResponse;
          _recordingServerConnection.OnMountDrivesResponse -= _recordingServerConnection_OnMountDrivesResponse;
          _recordingServerConnection.OnStartResponse -= _recordingServerConnection_OnStartResponse;
          _recordingServerConnection.OnStopResponse -= _recordingServerConnection_OnStopResponse;
          _recordingServerConnection.Disconnect();
        }
      }
    }

    private void MainForm_KeyDown(object sender, KeyEventArgs e)
    {
      // The top-row digits and the numeric keypad both map to presets 0–9. Shift stores the
      // current position, and no modifier recalls it. The key code is read, because Mono's
      // KeyValue includes the modifier bits.
      if ((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9))
      {
        if (e.Modifiers == Keys.Shift)
        {
          // Example: Shift+D7 gives Keys.D7 - Keys.D0 = 7, so position 7 is stored. The modifiers
          // must be exactly Shift, so Ctrl+Shift+7 recalls instead.
          SaveTargetPTZ(e.KeyCode - Keys.D0);
        }
        else
        {
          LoadTargetPTZ(e.KeyCode - Keys.D0);
        }
        // Marked handled, so the digit goes no further as a normal key press.
        e.Handled = true;
      }
      if ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9))
      {
        if (e.Modifiers == Keys.Shift)
        {
          SaveTargetPTZ(e.KeyCode - Keys.NumPad0);
        }
        else
        {
          LoadTargetPTZ(e.KeyCode - Keys.NumPad0);
        }
        e.Handled = true;
      }

    }

    /// <summary>
    /// Releasing any key clears all four arrow directions, not only the released one.
    /// </summary>
    private void MainForm_KeyUp(object sender, KeyEventArgs e)
    {
      _ptzController.LeftKeyPressed = false;
      _ptzController.RightKeyPressed = false;
      _ptzController.UpKeyPressed = false;
      _ptzController.DownKeyPressed = false;
    }

    private void _cameraLimitsDialog_VisibleChanged(Object sender, EventArgs e)
    {
      // Limits are not enforced while the limits dialog is open, and are enforced again when it
      // closes.
      _ptzController.CheckLimits = !_cameraLimitsDialog.Visible;
    }

    /// <summary>
    /// Toggles recording for the active camera. `CheckParameters` disables this button when there
    /// are no cameras, which keeps the index valid.
    /// </summary>
    private void butStartRecordingSelected_Click(Object sender, EventArgs e)
    {
      if (!_activeCameras[cameraViewControl.ActiveCameraIndex].IsRecording)
      {
        StartRecordingSelected(false);
      }
      else
      {
        StopRecordingSelected();
      }
    }

    private void butStartRecordingSelectedTimed_Click(object sender, EventArgs e)
    {
      if (!_activeCameras[cameraViewControl.ActiveCameraIndex].IsRecording)
      {
        StartRecordingSelected(true);
      }
      else
      {
        StopRecordingSelected();
      }
    }

    /// <summary>
    /// Starts one recording for the active camera, with the default maximum time or a time asked in
    /// a dialog. Minutes become milliseconds in `long` arithmetic: 30 minutes gives 30 × 60000 =
    /// 1,800,000 ms. The recording state changes only when the start response arrives.
    /// </summary>
    private void StartRecordingSelected(Boolean askForTime)
    {
      if (!ConnectRecordingServer(_settingsDialog.RecordingServerIPAddress, _settingsDialog.Settings.RecordingServerPort))
      {
        return;
      }
      if (!_activeCameras[cameraViewControl.ActiveCameraIndex].IsRecording)
      {
        List<Camera> camList = new List<Camera>();
        // The file name is renewed before the dialog, so a cancelled dialog still leaves the new
        // name on the camera.
        SetRecordingFilename(_activeCameras[cameraViewControl.ActiveCameraIndex]);
        Camera camera = _activeCameras[cameraViewControl.ActiveCameraIndex];
        if (askForTime)
        {
          using (RecordingTimeDialog rtd = new RecordingTimeDialog(_settingsDialog.Settings.MaxRecordingTime))
          {
            if (rtd.ShowDialog(this) == DialogResult.OK)
            {
              camera.TimeoutInMS = rtd.MaxRecordingTime * (1000L * 60);
            }
            else return;
          }
        }
        else
        {
          camera.TimeoutInMS = _settingsDialog.Settings.MaxRecordingTime * (1000L * 60);
        }
        camList.Add(camera);
        _recordingServerConnection.StartRecording(camList, null);
      }
    }

    private void StopRecordingSelected()
    {
      if (!ConnectRecordingServer(_settingsDialog.RecordingServerIPAddress, _settingsDialog.Settings.RecordingServerPort))
      {
        return;
      }
      // Only the active camera's confirmed recorder is stopped. If its start is not yet confirmed,
      // the list is empty.
      _recordingServerConnection.StopRecording(GetRecorders(true));
    }

    /// <summary>
    /// Starts every idle camera in one request with a fresh file name and the default time. No
    /// request is sent when all are already recording.
    /// </summary>
    private void butStartRecordingAll_Click(Object sender, EventArgs e)
    {
      if (!ConnectRecordingServer(_settingsDialog.RecordingServerIPAddress, _settingsDialog.Settings.RecordingServerPort))
      {
        return;
      }
      List<Camera> camList = new List<Camera>();
      foreach (Camera cam in _activeCameras)
      {
        if (!cam.IsRecording)
        {
          SetRecordingFilename(cam);
          cam.TimeoutInMS = _settingsDialog.Settings.MaxRecordingTime * (1000L * 60);
          camList.Add(cam);
        }
      }
      if (camList.Count > 0)
      {
        _recordingServerConnection.StartRecording(camList, null);
      }
    }

    private void butStopRecordings_Click(Object sender, EventArgs e)
    {
      StopRecordings();
    }

    private void infoToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The doubled braces around `{7}` print the sender GUID inside literal braces.
      MessageBox.Show(this, String.Format("{0}{1}{2}: {3}{4}Recording Server: {5}{6}{{{7}}}", Application.CompanyName, Environment.NewLine, Application.ProductName, Application.ProductVersion, Environment.NewLine, _recordingServerVersion, Environment.NewLine, SenderGuid), "Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void cameraLimitsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // With no cameras there are no settings for the dialog to edit, so it is not shown.
      if (_activeCameras.Count > 0)
      {
        _cameraLimitsDialog.Show();
        _cameraLimitsDialog.BringToFront();
      }
    }

    private void saveSettingsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      SaveSettings();
    }

    private void butStartPTZ_Click(Object sender, EventArgs e)
    {
      // Disabled until the controller raises `ControlStarted` or `ControlStopped`. `SetPtzStatus`
      // then enables it again with the matching text.
      butStartPTZ.Enabled = false;
      if (!_ptzController.IsControlling)
      {
        _ptzController.StartControl();
      }
      else
      {
        _ptzController.StopControl();
      }
    }

    #endregion

    #region PTZ Logic Events

    private void _ptzController_ControlStopped(Object sender, EventArgs e)
    {
      // `StopControl` in `MainForm_FormClosing` can raise this after the form has been disposed.
      if (IsDisposed)
        return;

      SetPtzStatus(false);
    }

    private void _ptzController_ControlStarted(Object sender, EventArgs e)
    {
      SetPtzStatus(true);
    }

    private void _ptzController_CameraPositionChanged(Object sender, CameraControlLib.PTZChangedEventArgs e)
    {
      // The dialog gets its own copy, not the controller's position object.
      _cameraLimitsDialog.CameraPosition = e.CameraPosition.Clone();

    }

    /// <summary>
    /// Maps device buttons by device type. Buttons 0 and 1 switch cameras, and buttons 12–15 recall
    /// presets 1–4, with the first match winning. With button 24 held, preset 0 is always stored,
    /// and any of 12–15 that are also held store 1–4. Preset 0 can be recalled from the keyboard
    /// only. Other device types are ignored.
    /// </summary>
    private void _ptzController_ButtonPressed(object sender, ButtonEventArgs e)
    {
      switch (_ptzController.CurrentDevice.ControllerType)
      {
        case ControllerType.SpaceNavigator:
          if (IsButtonPressed(e.ButtonMask, 0))
          {
            SelectPreviousCamera();
          }
          else if (IsButtonPressed(e.ButtonMask, 1))
          {
            SelectNextCamera();
          }
          break;
        case ControllerType.SpaceMousePro:
          if (IsButtonPressed(e.ButtonMask, 24))
          {
            SaveTargetPTZ(0);
            if (IsButtonPressed(e.ButtonMask, 12))
            {
              SaveTargetPTZ(1);
            }
            if (IsButtonPressed(e.ButtonMask, 13))
            {
              SaveTargetPTZ(2);
            }
            if (IsButtonPressed(e.ButtonMask, 14))
            {
              SaveTargetPTZ(3);
            }
            if (IsButtonPressed(e.ButtonMask, 15))
            {
              SaveTargetPTZ(4);
            }
          }
          else
          {
            if (IsButtonPressed(e.ButtonMask, 0))
            {
              SelectPreviousCamera();
            }
            else if (IsButtonPressed(e.ButtonMask, 1))
            {
              SelectNextCamera();
            }
            else if (IsButtonPressed(e.ButtonMask, 12))
            {
              LoadTargetPTZ(1);
            }
            else if (IsButtonPressed(e.ButtonMask, 13))
            {
              LoadTargetPTZ(2);
            }
            else if (IsButtonPressed(e.ButtonMask, 14))
            {
              LoadTargetPTZ(3);
            }
            else if (IsButtonPressed(e.ButtonMask, 15))
            {
              LoadTargetPTZ(4);
            }
          }
          break;
        // Same button mapping as the case above.
        case ControllerType.SpacePilotPro:
          if (IsButtonPressed(e.ButtonMask, 24))
          {
            SaveTargetPTZ(0);
            if (IsButtonPressed(e.ButtonMask, 12))
            {
              SaveTargetPTZ(1);
            }
            if (IsButtonPressed(e.ButtonMask, 13))
            {
              SaveTargetPTZ(2);
            }
            if (IsButtonPressed(e.ButtonMask, 14))
            {
              SaveTargetPTZ(3);
            }
            if (IsButtonPressed(e.ButtonMask, 15))
            {
              SaveTargetPTZ(4);
            }
          }
          else
          {
            if (IsButtonPressed(e.ButtonMask, 0))
            {
              SelectPreviousCamera();
            }
            else if (IsButtonPressed(e.ButtonMask, 1))
            {
              SelectNextCamera();
            }
            else if (IsButtonPressed(e.ButtonMask, 12))
            {
              LoadTargetPTZ(1);
            }
            else if (IsButtonPressed(e.ButtonMask, 13))
            {
              LoadTargetPTZ(2);
            }
            else if (IsButtonPressed(e.ButtonMask, 14))
            {
              LoadTargetPTZ(3);
            }
            else if (IsButtonPressed(e.ButtonMask, 15))
            {
              LoadTargetPTZ(4);
            }
          }
          break;

        default:
          break;
      }
    }

    #endregion

    private void manageCamerasToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Hidden because the camera list, and with it the settings the dialog edits, is about to
      // change.
      _cameraLimitsDialog.Hide();
      // show dialog
      _manageCamerasDialog.ShowDialog(this);
      // read cameras
      UpdateCameras();
      CheckParameters();
    }

    private void settingsToolStripMenuItem1_Click(object sender, EventArgs e)
    {
      // Recording server settings are locked while any recording runs.
      _settingsDialog.RecordginServerSettingsEnabled = !IsRecording;
      _settingsDialog.ShowDialog();
      _ptzController.AxisP = _settingsDialog.AsPan.SelectedAxis;
      _ptzController.AxisT = _settingsDialog.AsTilt.SelectedAxis;
      _ptzController.AxisZ = _settingsDialog.AsZoom.SelectedAxis;
      // Reconnects only if the server address was changed in the dialog.
      ConnectRecordingServer(_settingsDialog.RecordingServerIPAddress,_settingsDialog.Settings.RecordingServerPort);
      cameraViewControl.ControlledCameraHD = _settingsDialog.Settings.ControlledCameraHD;
    }

    private void butPreviousCamera_Click(Object sender, EventArgs e)
    {
      SelectPreviousCamera();
    }

    private void butNextCamera_Click(Object sender, EventArgs e)
    {
      SelectNextCamera();
    }

    /// <summary>
    /// Only normal-state bounds are remembered, so maximizing or full screen does not overwrite the
    /// saved size and location.
    /// </summary>
    private void MainForm_LocationChanged(Object sender, EventArgs e)
    {
      if (WindowState == FormWindowState.Normal)
      {
        _settingsDialog.Settings.WindowLocation = Location;
      }
    }

    private void MainForm_SizeChanged(Object sender, EventArgs e)
    {
      if (WindowState == FormWindowState.Normal)
      {
        _settingsDialog.Settings.WindowSize = Size;
      }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Handled here, before any control sees the key: F11 toggles full screen and Escape always
      // leaves it.
      if (keyData == Keys.F11)
      {
        FullScreen = !FullScreen;
        return true;
      }
      else if (keyData == Keys.Escape)
      {
        FullScreen = false;
        return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// An arrow key sets exactly one direction flag and clears the other three, so the keys give no
    /// diagonal movement. Returning true keeps arrows from moving the focus between controls. The
    /// flags are cleared again in `MainForm_KeyUp`.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      switch (keyData)
      {
        case Keys.Left:
        case Keys.Up:
        case Keys.Right:
        case Keys.Down:
          _ptzController.LeftKeyPressed = (keyData == Keys.Left);
          _ptzController.RightKeyPressed = (keyData == Keys.Right);
          _ptzController.UpKeyPressed = (keyData == Keys.Up);
          _ptzController.DownKeyPressed = (keyData == Keys.Down);
          return true;
        default:
          return base.ProcessDialogKey(keyData);
      }
    }



  }
}
