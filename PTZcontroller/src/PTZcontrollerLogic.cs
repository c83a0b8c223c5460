/*
 * Turns input from a 3D mouse and from arrow keys into pan, tilt and zoom speeds for a network
 * camera, and keeps a feedback loop running with that camera. Window messages pass through WndProc
 * to the mouse object. Its motion events store the latest speed triple in _ptzController.
 * StartControl connects and asks for the camera position once. Each position reported through
 * OnPTZChanged runs HandleCameraPosition, which mixes in arrow keys, limits and a pending target,
 * sends the speeds if they changed, waits 30 ms and asks for the position again. A one-shot
 * watchdog reconnects when no position arrives for a second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Media.Media3D;
using CameraControlLib;
using static RecordingServerBase.Camera;

namespace PTZcontroller
{
  using _3DxMouse = global::_3DxMouse._3DxMouse;

  public class PTZcontrollerLogic
  {
    /// <summary>
    /// Dead zone: mouse deflections whose magnitude is below these values count as zero in
    /// MotionEvent.
    /// </summary>
    private const double AxisMinValueP = 5.0;
    private const double AxisMinValueT = 5.0;
    private const double AxisMinValueZ = 5.0;

    private _3DxMouse _3dMouse;
    /// <summary>
    /// Used by CameraPTZ, GetLatestControllerPTZ, HandleCameraPosition and MotionEvent to hand
    /// positions and speeds between the mouse event and the camera callback.
    /// </summary>
    private object _lockObj = new object();
    /// <summary>
    /// Selected device id, compared by MotionEvent against each event's deviceName and by
    /// CurrentDevice against DeviceId.
    /// </summary>
    private string _deviceId = string.Empty;
    private IPAddress _cameraIP = IPAddress.None;
    private CameraControl _cameraControl = new CameraControl();

    public List<Device> _devices = new List<Device>();
    private List<DeviceAxis> _axes = new List<DeviceAxis>();

    /// <summary>
    /// _ptzController holds the latest speeds derived from the mouse; _ptzCamera holds the last
    /// position the camera reported.
    /// </summary>
    private PTZ _ptzController = new PTZ();
    private PTZ _ptzCamera = new PTZ();

    /// <summary>
    /// Last speeds sent to the camera; HandleCameraPosition sends only when new speeds differ from
    /// it, and ControlPTZ resets it when control starts.
    /// </summary>
    private PTZ _lastControllerPTZ = new PTZ();

    /// <summary>
    /// Absolute position to drive to automatically; PTZ.Empty means none, and manual input or
    /// arrival resets it to that.
    /// </summary>
    private PTZ _ptzTarget = PTZ.Empty;

    /// <summary>
    /// One-shot timer; each camera position update rewrites Interval, which restarts the count, so
    /// it only fires after a full second without updates and then reconnects.
    /// </summary>
    private System.Timers.Timer _tiWatchdog;

    IntPtr _hWnd = IntPtr.Zero;
    Message _message = new Message();
    /// <summary>
    /// Last mouse axes, remapped in MotionEvent and read by GetAxisPosition; they persist between
    /// events, so a message carrying only one vector leaves the other unchanged.
    /// </summary>
    Vector3D _translation = new Vector3D();
    Vector3D _rotation = new Vector3D();

    /// <summary>
    /// Limit checks are on and controller input is accepted by default; hWnd is the window the
    /// mouse object is created for in GetAvailableDevices.
    /// </summary>
    public PTZcontrollerLogic(IntPtr hWnd)
    {  
      CheckLimits = true;
      IgnoreController = false;
      _hWnd = hWnd;
      _cameraControl.MaxZoomSpeed = 7;
      _cameraControl.TimerIntervallInMS = 250.0;
    }

    public CameraSettings.CameraSettingsData CameraSettings
    {
      get;
      set;
    }

    public bool CheckLimits
    {      
      get; set;
    }

    public bool IgnoreController
    {
      get;
      set;
    }

    public bool LeftKeyPressed
    {
      get;
      set;
    }

    public bool RightKeyPressed
    {
      get;
      set;
    }

    public bool UpKeyPressed
    {
      get;
      set;
    }

    public bool DownKeyPressed
    {
      get;
      set;
    }

    /// <summary>
    /// A target set here makes HandleCameraPosition steer toward it on the following position
    /// updates, until it is reached or manual input cancels it.
    /// </summary>
    public PTZ PtzTarget
    {
      get { return _ptzTarget; }
      set { _ptzTarget = value; }
    }

    public PTZ CameraPTZ
    {
      get
      {
        PTZ ptzCamera;
        lock (_lockObj)
        {
          ptzCamera = _ptzCamera;
        }
        return ptzCamera;
      }
    }

    public bool IsControlling
    {
      get
      {
        return _cameraControl.Connected;
      }
    }

    /// <summary>
    /// Linear search of _devices; returns null when nothing was enumerated or no entry matches the
    /// selected id.
    /// </summary>
    public Device CurrentDevice
    {
      get
      {
        foreach (Device device in _devices)
        {
          if (device.DeviceId == _deviceId)
            return device;
        }
        return null;
      }
    }

    public IPAddress CameraIP
    {
      get { return _cameraIP; }
      set { _cameraIP = value; }
    }

    public DeviceAxis AxisP { get; set; }
    public DeviceAxis AxisT { get; set; }
    public DeviceAxis AxisZ { get; set; }

    public CameraManufacturerEnum Manufacturer { get; set; }

    public event EventHandler ControlStarted;
    public event EventHandler ControlStopped;
    public event EventHandler<StringEventArgs> ErrorOccurred;
    public event EventHandler<PTZChangedEventArgs> CameraPositionChanged;
    public event EventHandler<ButtonEventArgs> ButtonPressed;

    private void OnErrorOccurred(string message)
    {
      if (ErrorOccurred != null)
      {
        ErrorOccurred(this, new StringEventArgs(message));
      }
    }

    private void OnControlStarted()
    {
      if (ControlStarted != null)
      {
        ControlStarted(this, new EventArgs());
      }
    }

    private void OnControlStopped()
    {
      if (ControlStopped != null)
      {
        ControlStopped(this, new EventArgs());
      }
    }

    private void OnCameraPositionChanged(PTZ ptz)
    {
      if (CameraPositionChanged != null)
      {
        CameraPositionChanged(this, new PTZChangedEventArgs(ptz));
      }
    }

    private void OnButtonPressed(uint mask)
    {
      if (ButtonPressed != null)
      {
        ButtonPressed(this, new ButtonEventArgs(mask));
      }
    }

    /// <summary>
    /// Creates a new mouse object on every call, hooks its events and appends one Device per
    /// enumerated entry to _devices, then returns that same list instance.
    /// </summary>
    public List<Device> GetAvailableDevices()
    {
      _3dMouse = new _3DxMouse(_hWnd);
      _3dMouse.EnumerateDevices();
      _3dMouse.MotionEvent += MotionEvent;
      _3dMouse.ButtonEvent += ButtonEvent;

      foreach (System.Collections.DictionaryEntry deviceObj in _3dMouse.deviceList)
      {
        _3DxMouse.DeviceInfo deviceInfo = (_3DxMouse.DeviceInfo)deviceObj.Value;
        _devices.Add(new Device(deviceInfo.deviceNameReadable, deviceInfo.deviceName, deviceInfo.deviceType));
      }
      return _devices;
    }

    /// <summary>
    /// The AND keeps only bits set in both Mask and Pressed; e.g. Mask 0b011 with Pressed 0b010
    /// reports 0b010.
    /// </summary>
    public void ButtonEvent(object sender, _3DxMouse.ButtonEventArgs e)
    {
      OnButtonPressed(e.ButtonMask.Mask & e.ButtonMask.Pressed);
    }

    /// <summary>
    /// While paused, MotionEvent zeroes the stored speeds, so the camera stops on the next update;
    /// a new one-shot timer re-enables input after ms milliseconds.
    /// </summary>
    public void PauseController(int ms)
    {
      IgnoreController = true;
      System.Timers.Timer ti = new System.Timers.Timer(ms);
      ti.AutoReset = false;
      ti.Elapsed += ti_Elapsed;
      ti.Start();
    }

     private void ti_Elapsed(object sender, ElapsedEventArgs e)
     {
       IgnoreController = false;
     }

    /// <summary>
    /// Rebuilds the list on each call with the same range for every axis; the two arrow entries
    /// read 0 in GetAxisPosition and act only through the key flags in HandleCameraPosition.
    /// </summary>
    public List<DeviceAxis> GetAvailableAxes()
    {
      _axes = new List<DeviceAxis>();
      _axes.Add(new DeviceAxis("X", AxisType.X, -350, 350, 50));
      _axes.Add(new DeviceAxis("Y", AxisType.Y, -350, 350, 50));
      _axes.Add(new DeviceAxis("Z", AxisType.Z, -350, 350, 50));
      _axes.Add(new DeviceAxis("Rotation X", AxisType.RotationX, -350, 350, 50));
      _axes.Add(new DeviceAxis("Rotation Y", AxisType.RotationY, -350, 350, 50));
      _axes.Add(new DeviceAxis("Rotation Z", AxisType.RotationZ, -350, 350, 50));
      _axes.Add(new DeviceAxis("Arrow Keys Left/Right", AxisType.ArrowsLeftRight, -350, 350, 50));
      _axes.Add(new DeviceAxis("Arrow Keys Up/Down", AxisType.ArrowsUpDown, -350, 350, 50));
      return _axes;
    }

    public void SelectDevice(string deviceId)
    {
      _deviceId = deviceId;
    }

    /// <summary>
    /// Returns false at once, without raising an event, for a manufacturer other than AXIS or
    /// ONVIF; if the ping fails no connect is tried and ErrorOccurred is raised.
    /// </summary>
    public bool StartControl()
    {
      // stop first, if control is still running
      Stopwatch sw = Stopwatch.StartNew();
      // Gives a running session up to 500 ms to close on its own before forcing StopControl.
      while (IsControlling && sw.ElapsedMilliseconds < 500)
      {
        Thread.Sleep(25);
      }

      if (IsControlling)
      {
        StopControl();
      }

      Ping pingCamera = new Ping();
      if (pingCamera.Send(_cameraIP).Status == IPStatus.Success)
      {
        switch(Manufacturer)
        {
          case CameraManufacturerEnum.AXIS:
            _cameraControl.Type = CameraType.Axis;
            break;
          case CameraManufacturerEnum.ONVIF:
            _cameraControl.Type = CameraType.ONVIF;
            break;
          default:
            return false;
        }
        _cameraControl.Connect(_cameraIP.ToString());
      }
      if (_cameraControl.Connected)
      {
        // Clears any old target and builds a fresh watchdog and subscription for this session;
        // ControlPTZ then issues the first position request, which starts the update loop.
        _ptzTarget = PTZ.Empty;
        _tiWatchdog = new System.Timers.Timer();
        _tiWatchdog.Interval = 1000;
        _tiWatchdog.AutoReset = false;
        _tiWatchdog.Elapsed += _tiWatchdog_Elapsed;
        _cameraControl.OnPTZChanged += _cameraControl_OnPTZChanged;
        ControlPTZ();
        OnControlStarted();
      }
      else
      {                
        OnErrorOccurred(string.Format("Connecting to camera {0} failed.", _cameraIP.ToString()));
      }

      return IsControlling;
    }

    /// <summary>
    /// Disables itself, then tears down and reconnects; StartControl creates a new timer and
    /// handler for the new session.
    /// </summary>
    void _tiWatchdog_Elapsed(object sender, ElapsedEventArgs e)
    {
      _tiWatchdog.Enabled = false;
      if (_cameraControl != null)
      {
        StopControl();
        StartControl();
      }
    }

    /// <summary>
    /// ControlStopped is raised even when no connection was open.
    /// </summary>
    public void StopControl()
    {
      if (_cameraControl.Connected)
      {
        _tiWatchdog.Enabled = false;
        _cameraControl.Close();
      }      
      OnControlStopped();
    }

    /// <summary>
    /// Failures of the first request are swallowed; the watchdog still starts, so a missing answer
    /// leads to a reconnect after one second.
    /// </summary>
    void ControlPTZ()
    {
      try
      {
        _lastControllerPTZ = new PTZ();
        _cameraControl.GetPTZ();
      }
      catch
      { }

      _tiWatchdog.Interval = 1000;
      _tiWatchdog.Enabled = true;
    }

    /// <summary>
    /// Copies the speeds under the lock so the mouse thread cannot swap them mid-calculation; if
    /// that throws, control stops and a zero PTZ is returned.
    /// </summary>
    PTZ GetLatestControllerPTZ()
    {
      PTZ ptzController = new PTZ();
      try
      {
        lock (_lockObj)
        {
          ptzController = _ptzController.Clone();
        }
      }
      catch
      {
        StopControl();
      }
      return ptzController;
    }

    /// <summary>
    /// Runs once per reported position: restarts the watchdog, stores the position, then derives
    /// and sends the speed.
    /// </summary>
    void HandleCameraPosition(PTZ ptzCamera)
    {
      _tiWatchdog.Interval = 1000;

      lock (_lockObj)
      {
        _ptzCamera = ptzCamera.Clone();
      }

      if (_cameraControl.Connected)
      {
        PTZ ptzController = GetLatestControllerPTZ();

        // check for arrow movements
        if (LeftKeyPressed && !RightKeyPressed)
        {
          
          // Arrow keys override mouse speeds for axes mapped to them, at the axis Speed percent of
          // the camera maximum; holding both keys of a pair cancels out. Left and Down run
          // negative unless Inverse, Right and Up positive, and zoom carries an extra minus.
          // Example: MaxPanSpeed 100, Speed 50, left held, not inverted gives Pan -50.
          if (AxisP.Type == AxisType.ArrowsLeftRight)
            ptzController.Pan = _cameraControl.MaxPanSpeed * AxisP.Speed / 100.0 * (!AxisP.Inverse ? -1 : 1);

          if (AxisT.Type == AxisType.ArrowsLeftRight)
            ptzController.Tilt = _cameraControl.MaxTiltSpeed * AxisT.Speed / 100.0 * (!AxisT.Inverse ? -1 : 1);

          if (AxisZ.Type == AxisType.ArrowsLeftRight)
            ptzController.Zoom = -_cameraControl.MaxZoomSpeed * AxisZ.Speed / 100.0 * (!AxisZ.Inverse ? -1 : 1);            
        }
        if (RightKeyPressed && !LeftKeyPressed)
        {
          if (AxisP.Type == AxisType.ArrowsLeftRight)
            ptzController.Pan = _cameraControl.MaxPanSpeed * AxisP.Speed / 100.0 * (AxisP.Inverse ? -1 : 1);

          if (AxisT.Type == AxisType.ArrowsLeftRight)
            ptzController.Tilt = _cameraControl.MaxTiltSpeed * AxisT.Speed / 100.0 * (AxisT.Inverse ? -1 : 1);

          if (AxisZ.Type == AxisType.ArrowsLeftRight)
            ptzController.Zoom = -_cameraControl.MaxZoomSpeed * AxisZ.Speed / 100.0 * (AxisZ.Inverse ? -1 : 1);
        }

        if (UpKeyPressed && !DownKeyPressed)
        {
          if (AxisP.Type == AxisType.ArrowsUpDown)
            ptzController.Pan = _cameraControl.MaxPanSpeed * AxisP.Speed / 100.0 * (AxisP.Inverse ? -1 : 1);

          if (AxisT.Type == AxisType.ArrowsUpDown)
            ptzController.Tilt = _cameraControl.MaxTiltSpeed * AxisT.Speed / 100.0 * (AxisT.Inverse ? -1 : 1);

          if (AxisZ.Type == AxisType.ArrowsUpDown)
            ptzController.Zoom = -_cameraControl.MaxZoomSpeed * AxisZ.Speed / 100.0 * (AxisZ.Inverse ? -1 : 1);
        }
        if (DownKeyPressed && !UpKeyPressed)
        {
          if (AxisP.Type == AxisType.ArrowsUpDown)
            ptzController.Pan = _cameraControl.MaxPanSpeed * AxisP.Speed / 100.0 * (!AxisP.Inverse ? -1 : 1);

          if (AxisT.Type == AxisType.ArrowsUpDown)
            ptzController.Tilt = _cameraControl.MaxTiltSpeed * AxisT.Speed / 100.0 * (!AxisT.Inverse ? -1 : 1);

          if (AxisZ.Type == AxisType.ArrowsUpDown)
            ptzController.Zoom = -_cameraControl.MaxZoomSpeed * AxisZ.Speed / 100.0 * (!AxisZ.Inverse ? -1 : 1);
        }

        // Manual motion cancels any automatic target; with CheckLimits set, speeds heading past
        // configured limits are zeroed.
        if (!ptzController.IsZero())
        {
          _ptzTarget = PTZ.Empty;
          if (CheckLimits)
          {
            //try stopping camera if max/minLimits are reached - if set in settings
            int correctionP = 50;
            int correctionT = 30;
            int correctionZ = 20;
            // Equal Max and Min turn the check off for that axis. Pan values are folded modulo
            // 6553, so a position of -100 becomes 6453. When limitMaxP is above limitMinP,
            // positive pan stops beyond max plus correctionP and negative pan below min minus
            // correctionP; otherwise the range wraps and the tests swap direction.
            if (this.CameraSettings.MaxP != this.CameraSettings.MinP)
            {
              int posP = ((int)_ptzCamera.Pan + 6553) % 6553;
              int limitMaxP = (this.CameraSettings.MaxP + 6553) % 6553;
              int limitMinP = (this.CameraSettings.MinP + 6553) % 6553;
              if (limitMaxP > limitMinP)
              {
                if (posP >= limitMaxP + correctionP && ptzController.Pan > 0) ptzController.Pan = 0;
                if (posP <= limitMinP - correctionP && ptzController.Pan < 0) ptzController.Pan = 0;
              }
              else
              {
                if (posP >= limitMinP + correctionP && ptzController.Pan < 0) ptzController.Pan = 0;
                if (posP <= limitMaxP - correctionP && ptzController.Pan > 0) ptzController.Pan = 0;
              }
            }
            // Tilt and zoom compare the limits with the camera value shifted by correctionT or
            // correctionZ and zero the speed of the direction each test names.
            if (this.CameraSettings.MaxT != this.CameraSettings.MinT)
            {
              if (this.CameraSettings.MaxT >= _ptzCamera.Tilt + correctionT && ptzController.Tilt > 0) ptzController.Tilt = 0;
              if (this.CameraSettings.MinT <= _ptzCamera.Tilt - correctionT && ptzController.Tilt < 0) ptzController.Tilt = 0;
            }
            if (this.CameraSettings.MaxZ != this.CameraSettings.MinZ)
            {
              if (this.CameraSettings.MaxZ >= _ptzCamera.Zoom + correctionZ && ptzController.Zoom > 0) ptzController.Zoom = 0;
              if (this.CameraSettings.MinZ <= _ptzCamera.Zoom - correctionZ && ptzController.Zoom < 0) ptzController.Zoom = 0;
            }
          }
        }


        // Steers toward the target with a speed that grows with the remaining distance, replacing
        // all manual speeds.
        if (_ptzTarget != PTZ.Empty && _ptzTarget != null)
        {
          PTZ correction = new PTZ();
          // Pan distance is taken both ways round modulo 6553 and the shorter wins: target 100
          // from camera 6500 gives panLeft 153 and panRight 6400, so correction.Pan is 153.
          double panLeft = (_ptzTarget.Pan - _ptzCamera.Pan + 6553) % 6553;
          double panRight = (_ptzCamera.Pan - _ptzTarget.Pan + 6553) % 6553;
          correction.Pan = (Math.Abs(panLeft) < Math.Abs(panRight) ? panLeft : -panRight);
          correction.Tilt = _ptzTarget.Tilt - _ptzCamera.Tilt;
          correction.Zoom = _ptzTarget.Zoom - _ptzCamera.Zoom;

          ptzController = new PTZ();

          bool invert = false;
          double panVal = Math.Abs(correction.Pan);
          double tiltVal = Math.Abs(correction.Tilt);
          double zoomVal = Math.Abs(correction.Zoom);
          // Distances up to 12 for pan, or 8 for tilt and zoom, count as arrived. Beyond 300 or
          // 200 the maximum speed is used; below that it scales linearly, e.g. pan distance 150
          // with MaxPanSpeed 80 gives 15. A positive correction yields a negative speed.
          if (panVal > 12)
          {
            invert = correction.Pan < 0;
            ptzController.Pan = (panVal > 300 ? _cameraControl.MaxPanSpeed : panVal * _cameraControl.MaxPanSpeed / 800);
            ptzController.Pan *= (!invert ? -1 : 1);
          }
          if (tiltVal > 8)
          {
            invert = correction.Tilt < 0;
            ptzController.Tilt = (tiltVal > 200 ? _cameraControl.MaxTiltSpeed : tiltVal * _cameraControl.MaxTiltSpeed / 400);
            ptzController.Tilt *= (!invert ? -1 : 1);
          }
          if (zoomVal > 8)
          {
            // Zooming in waits until pan and tilt are both within 500; zooming out is allowed at
            // any time.
            if (panVal < 500 && tiltVal < 500 || correction.Zoom < 0)
            {
              invert = correction.Zoom < 0;
              ptzController.Zoom = (zoomVal > 200 ? _cameraControl.MaxZoomSpeed : zoomVal * _cameraControl.MaxZoomSpeed / 300);
              ptzController.Zoom *= (!invert ? -1 : 1);
            }
          }

          // All axes are inside their dead bands, so the target counts as reached and is cleared.
          if (ptzController.IsZero())
          {
            _ptzTarget = PTZ.Empty;
          }
        }

        // Only changes are sent, so a stick held steady does not resend identical commands.
        if (!ptzController.Equals(_lastControllerPTZ))
        {
          _cameraControl.SendPTZ(ptzController);
          _lastControllerPTZ = ptzController.Clone();
        }

        // Short pause before the next position request, which paces the loop driven by
        // OnPTZChanged.
        Thread.Sleep(30);
        _cameraControl.GetPTZ();
      }
      else
      {        
        // A lost connection ends control and raises ControlStopped.
        StopControl();
      }
    }


    /// <summary>
    /// Raises CameraPositionChanged only when a component or Motor differs from the stored
    /// position, but always continues the loop.
    /// </summary>
    void _cameraControl_OnPTZChanged(object sender, PTZChangedEventArgs e)
    {
      bool change = e.CameraPosition.Pan != _ptzCamera.Pan ||
                     e.CameraPosition.Tilt != _ptzCamera.Tilt ||
                     e.CameraPosition.Zoom != _ptzCamera.Zoom ||
                     e.CameraPosition.Motor != _ptzCamera.Motor;
      
      if (change)
      {
        OnCameraPositionChanged(e.CameraPosition.Clone());
      }

      HandleCameraPosition(e.CameraPosition);
    }

    // handle WndProc, forward to controller
    public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      // Reuses one Message on every call; returns zero and leaves handled unchanged, so the host
      // keeps processing the message.
      if (_3dMouse != null)
      {
        _message.HWnd = hwnd;
        _message.Msg = msg;
        _message.LParam = lParam;
        _message.WParam = wParam;
        _3dMouse.ProcessMessage(_message);
      }
      return IntPtr.Zero;
    }

    /// <summary>
    /// Converts a mouse event into speeds and stores them for the next HandleCameraPosition run; it
    /// sends nothing to the camera itself.
    /// </summary>
    void MotionEvent(object sender, _3DxMouse.MotionEventArgs e)
    {
      
      if (IgnoreController)
      {
        _ptzController = new PTZ();
        return;
      }

      if (_deviceId != e.DeviceInfo.deviceName)
      {
        // only use controller that meets current setting
        return;
      }    

      if (e.TranslationVector != null)
      {
        // translate axes to left-handed axis system
        _translation.X = e.TranslationVector.X;
        // Device Z becomes negated Y and device Y becomes Z, e.g. (1, 2, 3) becomes (1, -3, 2).
        _translation.Y = -e.TranslationVector.Z;
        _translation.Z = e.TranslationVector.Y;
      }

      if (e.RotationVector != null)
      {
        // translate axes to left-handed axis system
        _rotation.X = e.RotationVector.X;
        _rotation.Y = -e.RotationVector.Z;
        _rotation.Z = e.RotationVector.Y;
      }

      double p, t, z;

      lock (_lockObj)
      {
        // "GetAxisPosition" reads to translations and rotations Vector3D-Objects.. 
        p = GetAxisPosition(AxisP.Type);
        t = GetAxisPosition(AxisT.Type);
        z = GetAxisPosition(AxisZ.Type);
      }

      double absP = Math.Abs(p);
      double absT = Math.Abs(t);
      double absZ = Math.Abs(z);

      // Magnitudes under 5 are cut to zero; the sign is taken from the raw value.
      if (absP < AxisMinValueP) absP = 0;
      if (absT < AxisMinValueT) absT = 0;
      if (absZ < AxisMinValueZ) absZ = 0;

      double signP = p < 0 ? -1 : 1;
      double signT = t < 0 ? -1 : 1;
      double signZ = z < 0 ? -1 : 1;

      double maxP = AxisP.MaxValue;
      double maxT = AxisT.MaxValue;
      double maxZ = AxisZ.MaxValue;

      // The formula reduces to (abs/max)² × camera maximum × Speed/100, which gives fine control
      // near center: maxP 350, absP 175, Speed 50, MaxPanSpeed 100 gives 0.25 × 100 × 0.5 = 12.5.
      p = maxP * Math.Pow(absP, 2) / Math.Pow(maxP, 2) *
                            _cameraControl.MaxPanSpeed * AxisP.Speed / (100 * maxP);

      t = maxT * Math.Pow(absT, 2) / Math.Pow(maxT, 2) *
                            _cameraControl.MaxTiltSpeed * AxisT.Speed / (100 * maxT);

      z = maxZ * Math.Pow(absZ, 2) / Math.Pow(maxZ, 2) *
                            _cameraControl.MaxZoomSpeed * AxisZ.Speed / (100 * maxZ);

      p *= signP * (AxisP.Inverse ? -1 : 1);

      t *= signT * (AxisT.Inverse ? -1 : 1);

      z *= signZ * (AxisZ.Inverse ? -1 : 1);


      // Replaces the stored speeds; HandleCameraPosition reads them on the next camera update.
      _ptzController = new PTZ(p, t, z);
    }

    /// <summary>
    /// Arrow-key and unknown axis types read 0, so they add no mouse motion.
    /// </summary>
    private double GetAxisPosition(AxisType type)
    {
      switch (type)
      {
        case AxisType.X:
          return _translation.X;
        case AxisType.Y:
          return _translation.Y;
        case AxisType.Z:
          return _translation.Z;
        case AxisType.RotationX:
          return _rotation.X;
        case AxisType.RotationY:
          return _rotation.Y;
        case AxisType.RotationZ:
          return _rotation.Z;
        default:
          return 0;
      }
    }
  }
}
