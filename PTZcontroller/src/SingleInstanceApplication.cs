using System;
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.VisualBasic.ApplicationServices;

namespace PTZcontroller
{
  /// <summary>
  /// Makes a second launch of the program hand over to the running instance instead of opening
  /// another window.
  /// </summary>
  public class SingleInstanceApplication : WindowsFormsApplicationBase
  {
    public SingleInstanceApplication(AuthenticationMode mode) : base(mode)
    {
      InitializeAppProperties();
    }

    public SingleInstanceApplication()
    {
      InitializeAppProperties();
    }

    protected virtual void InitializeAppProperties()
    {
      // Set our main application class as single-instance.
      this.IsSingleInstance = true;
    }

    public virtual void Run(System.Windows.Forms.Form mainForm)
    {
      // Set main form
      this.MainForm = mainForm;
      // Get arguments
      Run(this.CommandLineArgs);
    }

    /// <summary>
    /// The base Run expects a string array, so the read-only argument collection is copied into
    /// one.
    /// </summary>
    private void Run(ReadOnlyCollection<string> commandLineArgs)
    {
      // Convert the arguments to "normal" array
      ArrayList args = new ArrayList();
      args.AddRange(commandLineArgs);
      string[] argsArray = (string[])args.ToArray(typeof(string));

      // Now run the app
      base.Run(argsArray);
    }
  }
}
