using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jaltafen.RegistryTools;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PTZcontroller.Tests
{
  /// <summary>
  /// The program's settings files go to a folder of the tests' own (Mono takes the application
  /// data folder from XDG_CONFIG_HOME) and its registry values to a key of their own.
  /// </summary>
  static class TestEnvironment
  {
    static TestEnvironment()
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "PTZcontroller.Tests"));
      RegSettings.RegistryPath = @"Software\PTZcontroller.Tests";
    }

    /// <summary>
    /// Without an entry assembly Mono names the product after the calling assembly: the program's.
    /// </summary>
    public static string SettingsFolder
    {
      get
      {
        string product = typeof(MainForm).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product);
      }
    }

    public static void Reset()
    {
      if (Directory.Exists(SettingsFolder))
        Directory.Delete(SettingsFolder, true);
      Registry.CurrentUser.DeleteSubKeyTree(RegSettings.RegistryPath, false);
    }

    /// <summary>
    /// Pumps the UI thread's messages while it waits, as the program's answers come through Invoke.
    /// </summary>
    public static void WaitUntil(Func<bool> condition, string what)
    {
      Stopwatch watch = Stopwatch.StartNew();
      while (!condition())
      {
        if (watch.ElapsedMilliseconds > 10000)
          throw new TimeoutException("timed out waiting for " + what);
        Application.DoEvents();
        System.Threading.Thread.Sleep(20);
      }
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
      return parent.Controls.Find(name, true).OfType<T>().Single();
    }
  }
}
