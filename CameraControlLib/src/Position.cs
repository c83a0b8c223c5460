namespace CameraControlLib
{
    /// <summary>
    /// Structur for Position
    /// </summary>
    public class Position
    {
        /// <summary>
        /// Gets or sets the x value in mm.
        /// </summary>
        /// <value>
        /// The x in mm.
        /// </value>
        public double XInMM { get; set; }

        /// <summary>
        /// Gets or sets the y value in mm.
        /// </summary>
        /// <value>
        /// The y in mm.
        /// </value>
        public double YInMM { get; set; }

        /// <summary>
        /// Gets or sets the z value in mm.
        /// </summary>
        /// <value>
        /// The z in mm.
        /// </value>
        public double ZInMM { get; set; }

        /// <summary>
        /// Gets or sets the current time stamp in MS.
        /// </summary>
        /// <value>
        /// The time stamp in MS.
        /// </value>
        public double TimeStampInMS { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Position"/> class.
        /// </summary>
        public Position()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Position" /> class.
        /// </summary>
        /// <param name="xInMM">The x in mm.</param>
        /// <param name="yInMM">The y in mm.</param>
        /// <param name="zInMM">The z in mm.</param>
        public Position(double xInMM, double yInMM, double zInMM)
        {
            XInMM = xInMM;
            YInMM = yInMM;
            ZInMM = zInMM;
            // Time stamps from CalcTransponderPos are milliseconds since midnight; differences
            // between two of them give the time span for speed estimates.
            TimeStampInMS = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Position" /> class.
        /// </summary>
        /// <param name="xInMM">The x in mm.</param>
        /// <param name="yInMM">The y in mm.</param>
        /// <param name="zInMM">The z in mm.</param>
        /// <param name="timeStampInMS">The time stamp in MS.</param>
        public Position(double xInMM, double yInMM, double zInMM, double timeStampInMS)
        {
            XInMM = xInMM;
            YInMM = yInMM;
            ZInMM = zInMM;
            TimeStampInMS = timeStampInMS;
        }
    
        /// <summary>
        /// Creates a new <see cref="Position"/> that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="Position" /> that is a copy of this instance.
        /// </returns>
        public Position Clone()
        {
            // Copies all four fields, so the clone is independent of later changes to this
            // instance.
            Position position = new Position();
            position.XInMM = this.XInMM;
            position.YInMM = this.YInMM;
            position.ZInMM = this.ZInMM;
            position.TimeStampInMS = this.TimeStampInMS;
            return position;
        }
    }
}
