using System;
using CameraControlLib;

namespace CameraSettings
{
    /// <summary>
    /// Settings of one camera as ManageCamerasDialog keeps them in CameraSettings.xml. Limits and
    /// presets are camera positions; a limit whose min equals its max is not set.
    /// </summary>
    [Serializable]
    public class CameraSettingsData
    {
        public CameraSettingsData()
        {
            CameraName = string.Empty;
            IP = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            Active = true;
            TargetPTZ = new PTZ[10];
        }

        public string CameraName { get; set; }
        public string IP { get; set; }
        public CameraType CameraType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool EnableAudio { get; set; }
        public bool Active { get; set; }
        public int MinP { get; set; }
        public int MaxP { get; set; }
        public int MinT { get; set; }
        public int MaxT { get; set; }
        public int MinZ { get; set; }
        public int MaxZ { get; set; }

        /// <summary>
        /// A preset for each digit 0-9; null where none is stored.
        /// </summary>
        public PTZ[] TargetPTZ { get; set; }
    }
}
