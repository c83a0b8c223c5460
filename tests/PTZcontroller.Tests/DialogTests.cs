/*
 * Drives the settings, camera-management, limits and recording-time dialogs directly. Each test
 * sets their controls or clicks their buttons, then reads back what they hold. Persistence is
 * checked by saving, then building a new dialog that loads the same files; the constructor's Reset
 * gives each test empty settings first. Modal dialogs are driven from their Shown handlers,
 * because ShowDialog returns only once a button has closed the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using CameraControlLib;
using CameraSettings;
using RecordingServerBase;
using Xunit;
using static PTZcontroller.Tests.TestEnvironment;

namespace PTZcontroller.Tests
{
  /// <summary>
  /// The dialogs MainForm opens, and the settings they keep across a restart. Needs a display.
  /// </summary>
  public class DialogTests
  {
    /// <summary>
    /// The axis list that every settings dialog offers for pan, tilt and zoom. It is read once per
    /// test instance from a logic object made with a zero window handle.
    /// </summary>
    private readonly List<DeviceAxis> _axes = new PTZcontrollerLogic(IntPtr.Zero).GetAvailableAxes();

    public DialogTests()
    {
      Reset();
    }

    /// <summary>
    /// Builds a settings dialog as a start would: axis lists first, then LoadSettings. Calling it
    /// again after SaveSettings reads back what was written.
    /// </summary>
    private SystemSettingsDialog NewSettingsDialog()
    {
      SystemSettingsDialog dialog = new SystemSettingsDialog();
      dialog.AsPan.DeviceAxes = _axes;
      dialog.AsTilt.DeviceAxes = _axes;
      dialog.AsZoom.DeviceAxes = _axes;
      dialog.LoadSettings();
      return dialog;
    }

    [Fact]
    public void SettingsTakenWithOkSurviveARestart()
    {
      SystemSettingsDialog dialog = NewSettingsDialog();
      // With no saved file, the address is IPAddress.None and the port and time are 4001 and 300.
      // Unparsable XML gives the same two defaults.
      Assert.Equal(IPAddress.None, dialog.RecordingServerIPAddress);
      Assert.Equal(new[] { 4001, 300 }, new[] { dialog.Settings.RecordingServerPort, dialog.Settings.MaxRecordingTime });
      SystemSettings unreadable = SystemSettings.FromXml("<SystemSettings>");
      Assert.Equal(new[] { 4001, 300 }, new[] { unreadable.RecordingServerPort, unreadable.MaxRecordingTime });
      dialog.Shown += (s, e) =>
      {
        Find<TextBox>(dialog, "tbRecordingServerIP").Text = "127.0.0.1";
        // The restarted dialog expects index 6 of the axis list to come back as the
        // ArrowsLeftRight axis, with the speed and inversion set here.
        dialog.AsPan.AxisIndex = 6;
        dialog.AsPan.Speed = 40;
        dialog.AsPan.Inverse = true;
        Find<Button>(dialog, "butOK").PerformClick();
      };
      dialog.ShowDialog();
      dialog.SaveSettings();

      SystemSettingsDialog restarted = NewSettingsDialog();
      DeviceAxis pan = restarted.AsPan.SelectedAxis;
      Assert.Equal(IPAddress.Loopback, restarted.RecordingServerIPAddress);
      Assert.Equal(AxisType.ArrowsLeftRight, pan.Type);
      Assert.Equal(40, pan.Speed);
      Assert.True(pan.Inverse);
      Assert.Equal(AxisType.X, restarted.AsTilt.SelectedAxis.Type);
    }

    [Fact]
    public void SettingsCancelledKeepTheirValuesAndRecordingFieldsCanBeLocked()
    {
      SystemSettingsDialog dialog = NewSettingsDialog();
      TextBox serverIP = Find<TextBox>(dialog, "tbRecordingServerIP");
      dialog.Shown += (s, e) =>
      {
        serverIP.Text = "10.0.0.1";
        dialog.AsTilt.Speed = 99;
        Find<Button>(dialog, "butCancel").PerformClick();
      };
      dialog.ShowDialog();

      // Cancel leaves the address at IPAddress.None, drops the tilt speed of 99 back to 0 and
      // empties the address field; the ?? treats a null Text as empty.
      Assert.Equal(IPAddress.None, dialog.RecordingServerIPAddress);
      Assert.Equal(0, dialog.AsTilt.SelectedAxis.Speed);
      Assert.Equal(string.Empty, serverIP.Text ?? string.Empty);

      // Turning the recording settings off disables the address field but leaves the pan axis
      // control enabled.
      dialog.RecordginServerSettingsEnabled = false;
      Assert.False(serverIP.Enabled);
      Assert.True(dialog.AsPan.Enabled);
    }

    [Fact]
    public void CamerasEditedInTheirTabsSurviveARestart()
    {
      ManageCamerasDialog dialog = new ManageCamerasDialog();
      // A null argument adds a blank tab. It is filled in through its first two text boxes (name,
      // then address) and its one combo box.
      dialog.AddNewCamera(null);
      CameraTabPage tab = (CameraTabPage)Find<TabControl>(dialog, "tcCameras").TabPages[0];
      List<TextBox> fields = tab.Controls[0].Controls.OfType<TextBox>().ToList();
      fields[0].Text = "Front";
      fields[1].Text = "127.0.0.1";
      tab.Controls[0].Controls.OfType<ComboBox>().Single().SelectedItem = CameraType.ONVIF;
      // Two more cameras are added, one inactive and one whose address cannot be parsed. All three
      // are still stored.
      dialog.AddNewCamera(new CameraSettingsData { CameraName = "Off", IP = "127.0.0.2", Active = false });
      dialog.AddNewCamera(new CameraSettingsData { CameraName = "Bad", IP = "no address" });
      // Stores pan 1, tilt 2 and zoom 3 as preset 3 of the first camera.
      dialog.SetTargetPTZ(0, 3, new PTZ(1, 2, 3));
      dialog.SaveSettings();

      ManageCamerasDialog restarted = new ManageCamerasDialog();
      restarted.LoadSettings();
      // After the reload, only Front counts as an active camera, while Count still includes all
      // three entries.
      PtzCamera front = restarted.ActiveCameras.Single();

      Assert.Equal("Front", tab.Text);
      Assert.Equal(3, restarted.Count);
      Assert.Equal("Front", front.Name);
      Assert.Equal(IPAddress.Loopback, front.IP);
      Assert.Equal(Camera.CameraManufacturerEnum.ONVIF, front.Manufacturer);
      Assert.Equal(new PTZ(1, 2, 3), restarted.GetTargetPTZ(0, 3));
      // Removing index 0 with false returns true and leaves the other two in their saved order.
      Assert.True(restarted.RemoveCameraAt(0, false));
      Assert.Equal(new[] { "Off", "Bad" }, Enumerable.Range(0, restarted.Count).Select(i => restarted[i].CameraName));
    }

    [Fact]
    public void LimitsDialogStoresThePositionAndOnlyHidesOnClose()
    {
      CameraSettingsData settings = new CameraSettingsData();
      CameraLimitsDialog dialog = new CameraLimitsDialog { CameraSettings = settings };
      // The dialog is shown without a modal loop, so WaitUntil has to pump messages before the
      // position reaches the pan label.
      dialog.Show();
      dialog.CameraPosition = new PTZ(1234, 567, 89);
      WaitUntil(() => Find<Label>(dialog, "lblPan").Text.StartsWith("Pan 1234"), "the position");

      // Each button copies one part of the current position into its limit: MinP 1234, MaxT 567
      // and MaxZ 89. The other three limits stay 0.
      foreach (string button in new[] { "butMinPan", "butMaxTilt", "butMaxZoom" })
        Find<Button>(dialog, button).PerformClick();
      dialog.Close();

      Assert.Equal(new[] { 1234, 0, 0, 567, 0, 89 }, new[] { settings.MinP, settings.MaxP, settings.MinT, settings.MaxT, settings.MinZ, settings.MaxZ });
      Assert.False(dialog.Visible);
      Assert.False(dialog.IsDisposed);
    }

    [Fact]
    public void RecordingTimeOffersTheMaximumAndAllowsNoMore()
    {
      // The constructor's 30 is both the reported maximum and the spinner's upper bound. Setting
      // 31 therefore makes NumericUpDown throw ArgumentOutOfRangeException.
      using (RecordingTimeDialog dialog = new RecordingTimeDialog(30))
      {
        NumericUpDown minutes = Find<NumericUpDown>(dialog, "nudMinutes");
        Assert.Equal(30, dialog.MaxRecordingTime);
        minutes.Value = 10;
        Assert.Equal(10, dialog.MaxRecordingTime);
        Assert.Throws<ArgumentOutOfRangeException>(() => minutes.Value = 31);
      }
    }
  }
}
