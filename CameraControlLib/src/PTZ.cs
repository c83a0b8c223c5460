using System;

namespace CameraControlLib
{
    /// <summary>
    /// Structur for PanTiltZoom Values
    /// </summary>
    public class PTZ
    {
        /// <summary>
        /// Empty PTZ
        /// </summary>
        public static readonly PTZ Empty = new PTZ();
        
        /// <summary>
        /// Specifies the current Pan value
        /// </summary>
        /// <value>
        /// The pan.
        /// </value>
        public double Pan { get; set; }
        /// <summary>
        /// Specifies the current Tilt value
        /// </summary>
        /// <value>
        /// The tilt.
        /// </value>
        public double Tilt { get; set; }
        /// <summary>
        /// Specifies the current Zoom value. Values are 20 - 604 for standard lens or 100 - 1000 for 18x zoom lens
        /// </summary>
        /// <value>
        /// The zoom.
        /// </value>
        public double Zoom { get; set; }
        /// <summary>
        /// Specifies the current focus motor value. Should be in range of 0 - 4095 if Bosch zoom lens is used.
        /// </summary>
        /// <value>
        /// The motor.
        /// </value>
        public double Motor { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZ"/> class.
        /// </summary>
        public PTZ()
        {
            // Motor is left at its default of 0.
            Pan = 0;
            Tilt = 0;
            Zoom = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZ" /> class.
        /// </summary>
        /// <param name="pan">The pan.</param>
        /// <param name="tilt">The tilt.</param>
        /// <param name="zoom">The zoom.</param>
        public PTZ(double pan, double tilt, double zoom)
        {
            Pan = pan;
            Tilt = tilt;
            Zoom = zoom;
      }

        /// <summary>
        /// Creates a new <see cref="PTZ"/> that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="PTZ" /> that is a copy of this instance.
        /// </returns>
        public PTZ Clone()
        {
            PTZ ptz = new PTZ();
            ptz.Pan = this.Pan;
            ptz.Tilt = this.Tilt;
            ptz.Zoom = this.Zoom;
            ptz.Motor = this.Motor;
            return ptz;
        }

        /// <summary>
        /// Determines whether this instance is zero.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is zero; otherwise, <c>false</c>.
        /// </returns>
        public bool IsZero()
        {
            // Motor is not considered here, unlike in Equals.
            return Pan == 0 && Tilt == 0 && Zoom == 0;          
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            PTZ ptz = obj as PTZ;
            if (ptz == null)
                return false;

            // Exact floating-point comparison including Motor; GetHashCode uses the same four
            // fields so equal objects hash alike.
            return (ptz.Pan == Pan && ptz.Tilt == Tilt && ptz.Zoom == Zoom && ptz.Motor == Motor);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Overflow is fine, just wrap
            unchecked
            {
                int hash = 17;
                hash = hash * 37 + Pan.GetHashCode();
                hash = hash * 37 + Tilt.GetHashCode();
                hash = hash * 37 + Zoom.GetHashCode();
                hash = hash * 37 + Motor.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Uses the current culture for number formatting.
            return string.Format("Pan {0} Tilt {1} Zoom {2} Motor {3}", Pan, Tilt, Zoom, Motor);
        }

    }
}
