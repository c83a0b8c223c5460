using System;
using System.Runtime.InteropServices;

namespace PTZcontroller
{
  public static class Tools
  {
    private const uint ES_CONTINUOUS = 0x80000000;
    private const uint ES_SYSTEM_REQUIRED = 0x00000001;
    private const uint ES_DISPLAY_REQUIRED = 0x00000002;

    [DllImport("kernel32.dll")]
    private static extern uint SetThreadExecutionState(uint esFlags);

    /// <summary>
    /// Keeps the machine and the display from sleeping while the calling thread, the program's UI
    /// thread, runs. Where the system call does not exist (Mono on Linux) it does nothing.
    /// </summary>
    public static void KeepSystemAwake()
    {
      try
      {
        SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
      }
      catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
      {
      }
    }
  }
}
