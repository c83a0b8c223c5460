using System;

namespace CameraControlLib
{
    /// <summary>
    /// The supported camera types
    /// </summary>
    [Serializable]
    public enum CameraType
    {
        /// <summary>
        /// A Bosch camera
        /// </summary>
        Bosch,

        /// <summary>
        /// An Axis camera
        /// </summary>
        Axis,

        /// <summary>
        /// An ONVIF camera
        /// </summary>
        ONVIF,

        /// <summary>
        /// A Panasonic camera
        /// </summary>
        PANASONIC
    }
}
