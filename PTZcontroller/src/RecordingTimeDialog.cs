using System.Windows.Forms;

namespace PTZcontroller
{
  /// <summary>
  /// Asks how many minutes to record, at most maxRecordingTime.
  /// </summary>
  public partial class RecordingTimeDialog : Form
  {
    public RecordingTimeDialog(int maxRecordingTime)
    {
      InitializeComponent();
      nudMinutes.Maximum = maxRecordingTime;
      nudMinutes.Value = maxRecordingTime;
    }

    /// <summary>
    /// The chosen recording time in minutes.
    /// </summary>
    public int MaxRecordingTime
    {
      get { return (int)nudMinutes.Value; }
    }
  }
}
