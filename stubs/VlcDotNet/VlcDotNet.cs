// Stand-in for Vlc.DotNet, the .NET binding of the VLC engine that JaltafenVlcView drives. No
// registry serves this API, and the engine behind it is a renderer, so this is a plain stand-in with
// only the members the views call: nothing is decoded or shown but the address of the stream that
// a VlcControl would play, as text, and nothing once it is stopped.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vlc.DotNet.Core.Medias;

namespace Vlc.DotNet.Core
{
    public class VlcStartupOptions
    {
        public bool ScreenSaverEnabled { get; set; }
        public bool IgnoreConfig { get; set; }

        /// <summary>
        /// The stand-in runs no engine, so the options change nothing.
        /// </summary>
        public void AddOption(string option)
        {
        }
    }

    public static class VlcContext
    {
        private static readonly VlcStartupOptions _startupOptions = new VlcStartupOptions();

        public static string LibVlcDllsPath { get; set; }
        public static string LibVlcPluginsPath { get; set; }
        public static bool IsInitialized { get; private set; }

        public static VlcStartupOptions StartupOptions
        {
            get { return _startupOptions; }
        }

        /// <summary>
        /// Like the engine's, it throws while the engine is not initialized.
        /// </summary>
        public static string Version
        {
            get
            {
                if (!IsInitialized)
                    throw new InvalidOperationException("VLC is not initialized.");
                return "stand-in";
            }
        }

        public static void Initialize()
        {
            IsInitialized = true;
        }

        public static void CloseAll()
        {
            IsInitialized = false;
        }
    }
}

namespace Vlc.DotNet.Core.Medias
{
    public class LocationMedia
    {
        public LocationMedia(string location)
        {
            Location = location;
            Options = new List<string>();
        }

        public string Location { get; private set; }
        public List<string> Options { get; private set; }

        public void AddOption(string option)
        {
            Options.Add(option);
        }
    }
}

namespace Vlc.DotNet.Forms
{
    public class VlcAudioProperties
    {
        public bool IsMute { get; set; }
    }

    /// <summary>
    /// Shows its Text: the location of the media while it plays, nothing once stopped.
    /// </summary>
    public class VlcControl : Control
    {
        private readonly VlcAudioProperties _audioProperties = new VlcAudioProperties();

        public VlcControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public LocationMedia Media { get; set; }
        public float Rate { get; set; }

        public VlcAudioProperties AudioProperties
        {
            get { return _audioProperties; }
        }

        public void Play()
        {
            Text = Media.Location;
            Invalidate();
        }

        public void Stop()
        {
            Text = string.Empty;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
