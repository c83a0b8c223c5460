// Stand-in for the 3D mouse library (namespace and class _3DxMouse), which reads 3Dconnexion devices
// through Windows raw input: a device. There is no raw input here, so it lists one stand-in device,
// so that the program starts, and ProcessMessage does nothing; MotionEvent and ButtonEvent are never
// raised by it. Only the members PTZcontroller calls.
using System;
using System.Collections;
using System.Windows.Forms;

namespace _3DxMouse
{
  public enum ControllerType
  {
    SpaceNavigator,
    SpaceMousePro,
    SpacePilotPro
  }

  public class _3DxMouse
  {
    public class DeviceInfo
    {
      public string deviceName;
      public string deviceNameReadable;
      public ControllerType deviceType;
    }

    public class Vector
    {
      public double X { get; set; }
      public double Y { get; set; }
      public double Z { get; set; }
    }

    public class MotionEventArgs : EventArgs
    {
      public DeviceInfo DeviceInfo { get; set; }
      public Vector TranslationVector { get; set; }
      public Vector RotationVector { get; set; }
    }

    public class ButtonMask
    {
      public uint Mask { get; set; }
      public uint Pressed { get; set; }
    }

    public class ButtonEventArgs : EventArgs
    {
      public ButtonMask ButtonMask { get; set; }
    }

    /// <summary>
    /// The devices found by EnumerateDevices, DeviceInfo values.
    /// </summary>
    public Hashtable deviceList = new Hashtable();

#pragma warning disable 67 // only a device raises them
    public event EventHandler<MotionEventArgs> MotionEvent;
    public event EventHandler<ButtonEventArgs> ButtonEvent;
#pragma warning restore 67

    public _3DxMouse(IntPtr hWnd)
    {
    }

    public void EnumerateDevices()
    {
      deviceList.Clear();
      deviceList.Add(IntPtr.Zero, new DeviceInfo { deviceName = "stand-in", deviceNameReadable = "3D mouse stand-in", deviceType = ControllerType.SpaceNavigator });
    }

    public void ProcessMessage(Message message)
    {
    }
  }
}
