using System;
using System.Windows.Forms;
using CameraControlLib;
using CameraSettings;

namespace PTZcontroller
{
  /// <summary>
  /// Shows the active camera's position and stores it as one of its limits. Closing only hides it,
  /// so MainForm can show it again.
  /// </summary>
  public partial class CameraLimitsDialog : Form
  {
    private PTZ _cameraPosition = new PTZ();

    public CameraLimitsDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The active camera's settings, which the buttons change in place.
    /// </summary>
    public CameraSettingsData CameraSettings { get; set; }

    /// <summary>
    /// Set from timer threads; the labels follow on the UI thread.
    /// </summary>
    public PTZ CameraPosition
    {
      get { return _cameraPosition; }
      set
      {
        _cameraPosition = value;
        if (IsHandleCreated)
          BeginInvoke((MethodInvoker)ShowValues);
      }
    }

    private void ShowValues()
    {
      if (CameraSettings == null)
        return;
      lblPan.Text = string.Format("Pan {0}   (min {1}, max {2})", _cameraPosition.Pan, CameraSettings.MinP, CameraSettings.MaxP);
      lblTilt.Text = string.Format("Tilt {0}   (min {1}, max {2})", _cameraPosition.Tilt, CameraSettings.MinT, CameraSettings.MaxT);
      lblZoom.Text = string.Format("Zoom {0}   (min {1}, max {2})", _cameraPosition.Zoom, CameraSettings.MinZ, CameraSettings.MaxZ);
    }

    private void butLimit_Click(object sender, EventArgs e)
    {
      PTZ position = _cameraPosition;
      if (sender == butMinPan) CameraSettings.MinP = (int)position.Pan;
      if (sender == butMaxPan) CameraSettings.MaxP = (int)position.Pan;
      if (sender == butMinTilt) CameraSettings.MinT = (int)position.Tilt;
      if (sender == butMaxTilt) CameraSettings.MaxT = (int)position.Tilt;
      if (sender == butMinZoom) CameraSettings.MinZ = (int)position.Zoom;
      if (sender == butMaxZoom) CameraSettings.MaxZ = (int)position.Zoom;
      ShowValues();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      if (Visible)
        ShowValues();
      base.OnVisibleChanged(e);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (e.CloseReason == CloseReason.UserClosing)
      {
        e.Cancel = true;
        Hide();
      }
      base.OnFormClosing(e);
    }
  }
}
