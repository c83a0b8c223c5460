using System;

namespace CameraControlLib
{
    /// <summary>
    /// Needed for PTZ Events
    /// </summary>
    public class PTZChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the camera position.
        /// </summary>
        /// <value>
        /// The camera position.
        /// </value>
        public PTZ CameraPosition { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZChangedEventArgs"/> class.
        /// </summary>
        public PTZChangedEventArgs()
        {
            CameraPosition = new PTZ(0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZChangedEventArgs" /> class.
        /// </summary>
        /// <param name="ptz">The current PTZ value</param>
        public PTZChangedEventArgs(PTZ ptz)
        {
            // The reference is stored, not copied; CameraControl passes its live position object,
            // so later updates show through.
            CameraPosition = ptz;
        }
    }
}
