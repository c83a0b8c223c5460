namespace PTZcontroller
{
  public enum AxisType
  {
    X,
    Y,
    Z,
    RotationX,
    RotationY,
    RotationZ,
    ArrowsLeftRight,
    ArrowsUpDown
  }

  /// <summary>
  /// An input that can steer pan, tilt or zoom: a 3D mouse axis with its range, or a pair of arrow
  /// keys. Speed is in percent of the camera's maximum speed.
  /// </summary>
  public class DeviceAxis
  {
    public DeviceAxis(string name, AxisType type, double minValue, double maxValue, int speed)
    {
      Name = name;
      Type = type;
      MinValue = minValue;
      MaxValue = maxValue;
      Speed = speed;
    }

    public string Name { get; private set; }
    public AxisType Type { get; private set; }
    public double MinValue { get; private set; }
    public double MaxValue { get; private set; }
    public int Speed { get; set; }
    public bool Inverse { get; set; }

    public override string ToString()
    {
      return Name;
    }
  }
}
