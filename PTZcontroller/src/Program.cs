/*
 * Runs MainForm through SingleInstanceApplication, then calls VlcPlayerHelper.DisposeVlcPlayer
 * after Run returns.
 */
using System;
using System.Windows.Forms;
using Jaltafen.VlcView;

namespace PTZcontroller
{
  static class Program
  {
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      new SingleInstanceApplication().Run(new MainForm());
      VlcPlayerHelper.DisposeVlcPlayer();
    }
  }
}
