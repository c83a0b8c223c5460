/*
 * Steers a local camera device through PTZcontrollerLogic and reads the speeds the device
 * receives. The constructor selects the single input device and maps pan to the left/right arrows,
 * tilt to the Y axis at speed 100 and zoom to Z, with empty camera settings and the AXIS make.
 * StartCamera then starts a device at an address, points the logic at it and waits for the first
 * position. Device motion is raised by invoking the input object's private event delegate. Dispose
 * stops control and the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using CameraControlLib;
using CameraSettings;
using RecordingServerBase;
using Xunit;
using static PTZcontroller.Tests.TestEnvironment;
using Mouse = _3DxMouse._3DxMouse;
using CameraStandInDevice = CameraStandIn.CameraStandIn;

namespace PTZcontroller.Tests
{
  /// <summary>
  /// PTZcontrollerLogic with the 3D mouse stand-in, steering the camera stand-in. No device input
  /// reaches it but through its handlers, so the tests raise them.
  /// </summary>
  public class PTZcontrollerLogicTests : IDisposable
  {
    private readonly PTZcontrollerLogic _logic = new PTZcontrollerLogic(IntPtr.Zero);
    private readonly string _deviceId;
    private CameraStandInDevice _camera;

    public PTZcontrollerLogicTests()
    {
      // Single throws unless exactly one input device is listed.
      _deviceId = _logic.GetAvailableDevices().Single().DeviceId;
      _logic.SelectDevice(_deviceId);
      List<DeviceAxis> axes = _logic.GetAvailableAxes();
      _logic.AxisP = axes.First(a => a.Type == AxisType.ArrowsLeftRight);
      _logic.AxisT = axes.First(a => a.Type == AxisType.Y);
      _logic.AxisT.Speed = 100;
      _logic.AxisZ = axes.First(a => a.Type == AxisType.Z);
      _logic.CameraSettings = new CameraSettingsData();
      _logic.Manufacturer = Camera.CameraManufacturerEnum.AXIS;
    }

    public void Dispose()
    {
      _logic.StopControl();
      if (_camera != null)
        _camera.Stop();
    }

    private void StartCamera(string address)
    {
      _camera = new CameraStandInDevice(IPAddress.Parse(address));
      _camera.Start();
      _logic.CameraIP = IPAddress.Parse(address);
      Assert.True(_logic.StartControl());
      // Control counts as running once the first pan reading, 3141, has arrived from the device.
      WaitUntil(() => _logic.CameraPTZ.Pan == 3141, "the first position");
    }

    /// <summary>
    /// Raises the 3D mouse stand-in's MotionEvent, as a device would, with a push along its Z axis.
    /// </summary>
    private void Push(string device, double z)
    {
      object mouse = typeof(PTZcontrollerLogic).GetField("_3dMouse", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_logic);
      // A field-like event keeps its delegate in a private field of the same name. Reading
      // MotionEvent gives the delegate its subscribers hang on, and invoking it acts as the device
      // would.
      EventHandler<Mouse.MotionEventArgs> motion = (EventHandler<Mouse.MotionEventArgs>)typeof(Mouse).GetField("MotionEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mouse);
      // Only the Z translation is set; the rotation vector stays all zero.
      motion(mouse, new Mouse.MotionEventArgs { DeviceInfo = new Mouse.DeviceInfo { deviceName = device }, TranslationVector = new Mouse.Vector { Z = z }, RotationVector = new Mouse.Vector() });
    }

    [Fact]
    public void ArrowKeysAndTheSelectedDeviceSteerTheCameraUntilStopped()
    {
      bool started = false, stopped = false;
      _logic.ControlStarted += (s, e) => started = true;
      _logic.ControlStopped += (s, e) => stopped = true;
      StartCamera("127.0.0.51");

      _logic.RightKeyPressed = true;
      // Holding the right arrow alone sets the pan speed to 47.24.
      WaitUntil(() => Math.Abs(_camera.PanSpeed - 47.24) < 0.01, "the arrow's pan speed");
      _logic.RightKeyPressed = false;
      // Half way along the axis: a quarter of the full tilt speed, 200 × 0.25 = 50, which the
      // Axis command turns to -50 × 60 / 127.
      Push(_deviceId, -175);
      WaitUntil(() => Math.Abs(_camera.TiltSpeed + 23.62) < 0.01 && _camera.PanSpeed == 0, "the device's tilt speed");
      // Motion from a device name other than the selected one is ignored, so the tilt still has
      // its value 600 ms later.
      Push("another device", -350);
      Thread.Sleep(600);
      Assert.Equal(-23.62, _camera.TiltSpeed, 2);
      // A push of -4 falls inside the dead zone and stops the tilt.
      Push(_deviceId, -4);
      WaitUntil(() => _camera.TiltSpeed == 0, "the dead zone");

      _logic.StopControl();
      Assert.True(started && stopped);
      Assert.False(_logic.IsControlling);
    }

    [Fact]
    public void LimitsStopAManualMoveUnlessTheyAreOff()
    {
      // The camera is at pan 3141, past the limit that a right move (pan falling) stops at.
      _logic.CameraSettings.MaxP = 3200;
      _logic.CameraSettings.MinP = 3500;
      StartCamera("127.0.0.52");

      _logic.RightKeyPressed = true;
      // Over 800 ms the pan speed stays 0. With CheckLimits off, the same key then moves the
      // camera.
      Thread.Sleep(800);
      Assert.Equal(0, _camera.PanSpeed);
      _logic.CheckLimits = false;
      WaitUntil(() => _camera.PanSpeed > 0, "the move without limits");
    }

    [Fact]
    public void APresetTargetDrivesTheCameraToItAndIsCleared()
    {
      StartCamera("127.0.0.53");

      _logic.PtzTarget = new PTZ(3441, 785, 1);
      // On arrival the logic clears the target to PTZ.Empty. The camera's pan is within 30 of the
      // target, and the camera then stops.
      WaitUntil(() => _logic.PtzTarget == PTZ.Empty, "the preset to be reached");
      Assert.True(_logic.PtzTarget.IsZero());

      Assert.InRange(_logic.CameraPTZ.Pan, 3441 - 30, 3441 + 30);
      WaitUntil(() => _camera.PanSpeed == 0, "the stop at the preset");
    }

    [Fact]
    public void ButtonEventsReportOnlyPressedButtons()
    {
      uint mask = 0;
      _logic.ButtonPressed += (s, e) => mask = e.ButtonMask;

      // The method is called directly with a null sender. Only bits set in both Mask and Pressed
      // are reported: 0x1000003 & 0x1000006 = 0x1000002.
      _logic.ButtonEvent(null, new Mouse.ButtonEventArgs { ButtonMask = new Mouse.ButtonMask { Mask = 0x1000003, Pressed = 0x1000006 } });

      Assert.Equal(0x1000002u, mask);
    }

    [Fact]
    public void AMakeItCannotDriveIsNotControlled()
    {
      _logic.CameraIP = IPAddress.Loopback;
      _logic.Manufacturer = Camera.CameraManufacturerEnum.Panasonic;

      // With the Panasonic make, StartControl returns false and control does not start; no device
      // is started in this test.
      Assert.False(_logic.StartControl());
      Assert.False(_logic.IsControlling);
    }
  }
}
