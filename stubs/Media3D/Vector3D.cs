// Stand-in for System.Windows.Media.Media3D.Vector3D of WPF's PresentationCore, which Mono does not
// have: only X, Y and Z, which PTZcontrollerLogic keeps the 3D mouse's motion in.
namespace System.Windows.Media.Media3D
{
  public struct Vector3D
  {
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
  }
}
