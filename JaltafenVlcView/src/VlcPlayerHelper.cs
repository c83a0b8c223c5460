/*
 * Sets up and tears down the process-wide VLC context. InitVlcPlayer has to succeed before any
 * player can play, and both methods turn any exception into a false return.
 */
using Microsoft.Win32;
using System;
using Vlc.DotNet.Core;

namespace Jaltafen.VlcView
{
    public class VlcPlayerHelper
    {
        public static bool InitVlcPlayer()
        {
            try
            {
                var reg = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager\Environment");
                // PROCESSOR_ARCHITECTURE is read from the machine environment; a missing key or
                // value throws here and yields false.
                string arch = (string)reg.GetValue("PROCESSOR_ARCHITECTURE");
                reg.Close();

                // On 32-bit Windows VLC is expected under Program Files, and on any other
                // architecture under Program Files (x86).
                if (arch.Equals("x86"))
                {
                    VlcContext.LibVlcDllsPath = @"C:\Program Files\VideoLAN\VLC\";
                    VlcContext.LibVlcPluginsPath = @"C:\Program Files\VideoLAN\VLC\plugins\";
                }
                else
                {
                    VlcContext.LibVlcDllsPath = @"C:\Program Files (x86)\VideoLAN\VLC\";
                    VlcContext.LibVlcPluginsPath = @"C:\Program Files (x86)\VideoLAN\VLC\plugins\";
                }

                VlcContext.StartupOptions.ScreenSaverEnabled = false;
                VlcContext.StartupOptions.IgnoreConfig = true;
                // These are global defaults; each stream's own options set by ConnectVlc apply on
                // top of them.
                VlcContext.StartupOptions.AddOption("--rtsp-caching=250");
                VlcContext.StartupOptions.AddOption("--realrtsp-caching=250");
                VlcContext.StartupOptions.AddOption("--no-snapshot-preview");
                VlcContext.StartupOptions.AddOption("--no-video-title");
                VlcContext.StartupOptions.AddOption("--rtsp-session-timeout=99999");
                VlcContext.StartupOptions.AddOption("--sout-keep");
                VlcContext.StartupOptions.AddOption("--loop");
                VlcContext.StartupOptions.AddOption("--repeat");
                VlcContext.StartupOptions.AddOption("--http-reconnect");
                VlcContext.StartupOptions.AddOption("--rtsp-tcp");
                VlcContext.Initialize();

                // The version is read inside the try, so an exception from it also returns false.
                var version = VlcContext.Version;
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool DisposeVlcPlayer()
        {
            try
            {
                // CloseAll runs only after a successful initialization; calling this without one
                // returns true.
                if (VlcContext.IsInitialized)
                    VlcContext.CloseAll();
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
