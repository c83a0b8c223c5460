using _3DxMouse;

namespace PTZcontroller
{
  /// <summary>
  /// An input device found by the 3D mouse library; DeviceId is the library's device name.
  /// </summary>
  public class Device
  {
    public Device(string name, string deviceId, ControllerType controllerType)
    {
      Name = name;
      DeviceId = deviceId;
      ControllerType = controllerType;
    }

    public string Name { get; private set; }
    public string DeviceId { get; private set; }
    public ControllerType ControllerType { get; private set; }
  }
}
