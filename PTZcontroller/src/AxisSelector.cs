using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PTZcontroller
{
  /// <summary>
  /// Chooses the input that steers one of pan, tilt and zoom, with its speed and direction.
  /// </summary>
  public class AxisSelector : UserControl
  {
    private readonly ComboBox cbAxis = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
    private readonly NumericUpDown nudSpeed = new NumericUpDown { Maximum = 100, Width = 50 };
    private readonly CheckBox cbInverse = new CheckBox { Text = "Invert", AutoSize = true };
    private List<DeviceAxis> _deviceAxes = new List<DeviceAxis>();

    public AxisSelector()
    {
      FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
      panel.Controls.AddRange(new Control[] { cbAxis, new Label { Text = "Speed %", AutoSize = true, Anchor = AnchorStyles.Left }, nudSpeed, cbInverse });
      Controls.Add(panel);
      Height = 30;
    }

    /// <summary>
    /// The inputs to choose from; setting them chooses the first.
    /// </summary>
    public List<DeviceAxis> DeviceAxes
    {
      get { return _deviceAxes; }
      set
      {
        _deviceAxes = value;
        cbAxis.Items.Clear();
        cbAxis.Items.AddRange(value.ToArray());
        AxisIndex = 0;
      }
    }

    /// <summary>
    /// The chosen input with the chosen speed and direction, a copy of its entry in DeviceAxes;
    /// null only while DeviceAxes is empty.
    /// </summary>
    public DeviceAxis SelectedAxis
    {
      get
      {
        DeviceAxis axis = cbAxis.SelectedItem as DeviceAxis;
        if (axis == null)
          return null;
        return new DeviceAxis(axis.Name, axis.Type, axis.MinValue, axis.MaxValue, Speed) { Inverse = Inverse };
      }
    }

    /// <summary>
    /// Index of the chosen input in DeviceAxes; one out of range chooses the first.
    /// </summary>
    public int AxisIndex
    {
      get { return cbAxis.SelectedIndex; }
      set { cbAxis.SelectedIndex = value >= 0 && value < cbAxis.Items.Count ? value : Math.Min(0, cbAxis.Items.Count - 1); }
    }

    public int Speed
    {
      get { return (int)nudSpeed.Value; }
      set { nudSpeed.Value = Math.Max(0, Math.Min(100, value)); }
    }

    public bool Inverse
    {
      get { return cbInverse.Checked; }
      set { cbInverse.Checked = value; }
    }
  }
}
