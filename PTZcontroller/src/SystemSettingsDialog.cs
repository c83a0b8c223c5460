/*
 * Keeps one SystemSettings object and mirrors it into the dialog's controls. LoadSettings replaces
 * Settings with what the per-user XML file holds and fills the controls. SaveSettings writes
 * Settings back. Closing with OK copies the controls into Settings through TakeSettings. Every
 * close then refills the controls from Settings, so what the dialog shows on its next opening
 * always matches Settings.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace PTZcontroller
{
  /// <summary>
  /// The inputs that steer pan, tilt and zoom, the recording server and the recordings, kept in
  /// SystemSettings.xml beside CameraSettings.xml. OK takes the fields into Settings; Cancel leaves
  /// Settings as it was and shows it again.
  /// </summary>
  public partial class SystemSettingsDialog : Form
  {
    public SystemSettingsDialog()
    {
      InitializeComponent();
      // Settings starts as a default object so that the properties can be read before
      // LoadSettings, but the controls are not filled until LoadSettings or a close.
      Settings = new SystemSettings();
    }

    public SystemSettings Settings { get; private set; }

    /// <summary>
    /// IPAddress.None while no valid address is set.
    /// </summary>
    public IPAddress RecordingServerIPAddress
    {
      get
      {
        IPAddress ip;
        return IPAddress.TryParse(Settings.RecordingServerIP, out ip) ? ip : IPAddress.None;
      }
    }

    /// <summary>
    /// Reads and writes the group box's own Enabled state, so nothing else holds this flag.
    /// </summary>
    public bool RecordginServerSettingsEnabled
    {
      get { return gbRecording.Enabled; }
      set { gbRecording.Enabled = value; }
    }

    private string SettingsPath
    {
      // Built on every access, under the user's application-data folder in a subfolder named after
      // Application.ProductName.
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName, "SystemSettings.xml"); }
    }

    /// <summary>
    /// Without a settings file the defaults that SystemSettings.FromXml gives apply.
    /// </summary>
    public void LoadSettings()
    {
      // Without a file, the defaults make a round trip through ToXml and FromXml, so both cases
      // build Settings through the same parser. The object is replaced, so callers that kept the
      // old Settings keep stale values.
      Settings = SystemSettings.FromXml(File.Exists(SettingsPath) ? File.ReadAllText(SettingsPath) : SystemSettings.ToXml(new SystemSettings()));
      ShowSettings();
    }

    public void SaveSettings()
    {
      try
      {
        // Needed on the first save, when the product folder may not exist yet; CreateDirectory
        // does nothing if it already exists.
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
        File.WriteAllText(SettingsPath, SystemSettings.ToXml(Settings));
      }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
      {
        // Only I/O and access errors are shown here, and other exceptions propagate; in either
        // case the in-memory Settings keep their changes.
        MessageBox.Show(this, string.Format("Failed to save settings to file {0}", SettingsPath), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void ShowSettings()
    {
      AsPan.AxisIndex = Settings.AxisP;
      AsPan.Speed = Settings.SpeedP;
      AsPan.Inverse = Settings.InvertP;
      AsTilt.AxisIndex = Settings.AxisT;
      AsTilt.Speed = Settings.SpeedT;
      AsTilt.Inverse = Settings.InvertT;
      AsZoom.AxisIndex = Settings.AxisZ;
      AsZoom.Speed = Settings.SpeedZ;
      AsZoom.Inverse = Settings.InvertZ;
      tbRecordingServerIP.Text = Settings.RecordingServerIP;
      // NumericUpDown.Value throws outside Minimum to Maximum, so a stored port below Minimum is
      // shown as Minimum.
      nudRecordingServerPort.Value = Math.Max(nudRecordingServerPort.Minimum, Settings.RecordingServerPort);
      tbRecordingPath.Text = Settings.RecordingPath;
      tbRecordingDomain.Text = Settings.RecordingDomain;
      tbRecordingUser.Text = Settings.RecordingUser;
      tbRecordingPassword.Text = Settings.RecordingPassword;
      // Clamped at both ends, so a stored time above Maximum is shown as Maximum and is saved as
      // that after the next OK.
      nudMaxRecordingTime.Value = Math.Max(nudMaxRecordingTime.Minimum, Math.Min(nudMaxRecordingTime.Maximum, Settings.MaxRecordingTime));
      cbControlledCameraHD.Checked = Settings.ControlledCameraHD;
    }

    private void TakeSettings()
    {
      Settings.AxisP = AsPan.AxisIndex;
      Settings.SpeedP = AsPan.Speed;
      Settings.InvertP = AsPan.Inverse;
      Settings.AxisT = AsTilt.AxisIndex;
      Settings.SpeedT = AsTilt.Speed;
      Settings.InvertT = AsTilt.Inverse;
      Settings.AxisZ = AsZoom.AxisIndex;
      Settings.SpeedZ = AsZoom.Speed;
      Settings.InvertZ = AsZoom.Inverse;
      // Trimmed so that spaces around a typed address do not make IPAddress.TryParse in
      // RecordingServerIPAddress fail.
      Settings.RecordingServerIP = tbRecordingServerIP.Text.Trim();
      Settings.RecordingServerPort = (short)nudRecordingServerPort.Value;
      Settings.RecordingPath = tbRecordingPath.Text;
      Settings.RecordingDomain = tbRecordingDomain.Text;
      Settings.RecordingUser = tbRecordingUser.Text;
      Settings.RecordingPassword = tbRecordingPassword.Text;
      Settings.MaxRecordingTime = (int)nudMaxRecordingTime.Value;
      Settings.ControlledCameraHD = cbControlledCameraHD.Checked;
    }

    /// <summary>
    /// Mono closes the dialog before the OK button's Click, so the fields are taken here.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      if (DialogResult == DialogResult.OK)
        TakeSettings();
      // After OK this shows the values as they were taken, so a trimmed IP is what appears on the
      // next opening.
      ShowSettings();
      base.OnFormClosed(e);
    }
  }
}
