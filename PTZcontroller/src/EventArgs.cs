using System;

namespace PTZcontroller
{
  /// <summary>
  /// The buttons of the input device that are pressed, one bit each.
  /// </summary>
  public class ButtonEventArgs : EventArgs
  {
    public ButtonEventArgs(uint buttonMask)
    {
      ButtonMask = buttonMask;
    }

    public uint ButtonMask { get; private set; }
  }

  public class StringEventArgs : EventArgs
  {
    public StringEventArgs(string value)
    {
      Value = value;
    }

    public string Value { get; private set; }
  }
}
