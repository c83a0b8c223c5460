using System;

namespace CameraControlLib
{
    /// <summary>
    /// This manages the TCP packet header which encapsulates the RCP packet
    /// </summary>
    class TcpHeader
    {
        /// <summary>
        /// array containing the TCP header
        /// </summary>
        private byte[] _tcpHeader;

        /// <summary>
        /// Default constructor; initialises the header fields
        /// </summary>
        public TcpHeader()
        {
            // The header is 4 bytes: version in byte 0, byte 1 unused, and the packet length in
            // bytes 2 and 3.
            _tcpHeader = new byte[4];
            Reset();
        }

        /// <summary>
        /// Get/set the packet length
        /// </summary>
        public int PacketLength
        {
            get
            {
                IntSplit intSplit = new IntSplit();
                // As with the RCP fields, only the two IntSplit bytes 2 and 3 are used, so the
                // length is limited to 16 bits.
                intSplit.DataByte2 = _tcpHeader[2];
                intSplit.DataByte3 = _tcpHeader[3];
                return intSplit.Data;
            }

            set
            {
                IntSplit intSplit = new IntSplit();
                intSplit.Data = value;
                _tcpHeader[2] = intSplit.DataByte2;
                _tcpHeader[3] = intSplit.DataByte3;
            }
        }

        /// <summary>
        /// Get/set the version
        /// </summary>
        public byte Version
        {
            get { return _tcpHeader[0]; }
            set { _tcpHeader[0] = value; }
        }

        /// <summary>
        /// Get the TCP header
        /// </summary>
        public byte[] Header
        {
            // This returns the live array, so changing it afterwards changes this header directly.
            get { return _tcpHeader; }
        }

        /// <summary>
        /// Reset the TCP header parameters
        /// </summary>
        public void Reset()
        {
            //ALL Camera should support version 3
            Version = 0x03;
            // The length starts at 0 and has to be set for each packet before the header is sent.
            PacketLength = 0;
        }
    }
}
