using System;

namespace CameraControlLib
{
    /// <summary>
    /// Defining the type of tag we are dealing with
    /// </summary>
    internal enum RCPTag
    {
        /// <summary>
        /// Default initialisation value
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Client registration
        /// </summary>
        ClientRegistration = 1,

        /// <summary>
        /// Bicom command
        /// </summary>
        BicomCommand = 2,

        /// <summary>
        /// Transfer transparent data
        /// </summary>
        TransferTransparentData = 3
    }

    /// <summary>
    /// Defining the RCP Action
    /// </summary>
    internal enum RCPAction
    {
        /// <summary>
        /// A request
        /// </summary>
        Request = 0,

        /// <summary>
        /// A reply
        /// </summary>
        Reply = 1,

        /// <summary>
        /// A message
        /// </summary>
        Message = 2,

        /// <summary>
        /// An error
        /// </summary>
        Error = 3
    }

    /// <summary>
    /// Defining the RCP data type
    /// </summary>
    internal enum RCPDataType
    {
        /// <summary>
        /// One flag / bit
        /// </summary>
        FFlag = 0,

        /// <summary>
        /// One octect (byte)
        /// </summary>
        TOctet = 1,

        /// <summary>
        /// A word (2 bytes)
        /// </summary>
        TWord = 2,

        /// <summary>
        /// 4 bytes
        /// </summary>
        TInt = 4,

        /// <summary>
        /// Double word - 8 bytes
        /// </summary>
        TDWord = 8,

        /// <summary>
        /// A 0 terminated octet string
        /// </summary>
        POctet = 12,

        /// <summary>
        /// A 0 terminated utf-8 encoded string
        /// </summary>
        PString = 16,

        /// <summary>
        /// A 0 terminated utf-16 encoded string
        /// </summary>
        PUnicode = 20
    }

    /// <summary>
    /// Defining RCP eror codes
    /// </summary>
    internal enum RCPError
    {
        /// <summary>
        /// RCP version mis match
        /// </summary>
        RCPErrorInvalidVersion = 0x10,

        /// <summary>
        /// Missing client registration
        /// </summary>
        RCPErrorNotRegisteres = 0x20,

        /// <summary>
        /// Client regisatration doesn't match
        /// </summary>
        RCPErrorInvalidClientID = 0x21,

        /// <summary>
        /// Reply in error but method is unknown
        /// </summary>
        RCPErrorInvalidMethod = 0x30,

        /// <summary>
        /// This RCP Interface doesnt support the triplet
        /// </summary>
        RCPErrorInvalidCMD = 0x40,

        /// <summary>
        /// This command can not be executed with this access type
        /// </summary>
        RCPErrorInvalidAccessType = 0x50,

        /// <summary>
        /// Invalid Data Type
        /// </summary>
        RCPErrorInvalidDataType = 0x60,

        /// <summary>
        /// An error occurred during writing
        /// </summary>
        RCPErrorWriteError = 0x70,

        /// <summary>
        /// The request was smaller than expected or too large
        /// </summary>
        RCPErrorPacketSize = 0x80,

        /// <summary>
        /// This received datatype can not be mapped to a getUNIV.
        /// </summary>
        RCPErrorReadNotSupported = 0x90,

        /// <summary>
        /// The Authenication level is not as high as expected.
        /// </summary>
        RCPErrorInvalidAuthLevel = 0xA0,

        /// <summary>
        /// The session ID is not valid.
        /// </summary>
        RCPErrorInvalidSessionID = 0xB0,

        /// <summary>
        /// The interface is to busy to handle the data.
        /// </summary>
        RCPErrorTryLater = 0xC0,

        RCPErrorCommandSpecific = 0xE0,

        /// <summary>
        /// An Unknown error
        /// </summary>
        RCPErrorUnknown = 0xFF,
    }

    /// <summary>
    /// Class encapsulating an RCP packet and its (10) headers
    /// </summary>
    class RCPPacket
    {
        /// <summary>
        /// An array containing the header + fixed payload
        /// </summary>
        private byte[] _data;

        /// <summary>
        /// The variable payload which is to be added
        /// </summary>
        private byte[] _payload;

        /// <summary>
        /// Construct and initialise headers
        /// </summary>
        public RCPPacket()
        {
            // Header and fixed fields occupy bytes 0 to 15: tag 0-1, data type 2, version/write 3,
            // action/continuation 4, client ID 6-7, session ID 8-11, numeric descriptor 12-13,
            // payload length 14-15.
            _data = new byte[16];
            // The payload buffer has a fixed size of 256 bytes, separate from _data, and
            // PayloadLength is not checked against it.
            _payload = new byte[256];

            // Version lives in the upper nibble of byte 3, so a new packet starts with 0x30 there
            // and the write flag clear.
            Version = 3;
        }

        /// <summary>
        /// Enum for the three different types of packets which can be transmitted
        /// </summary>
        public RCPTag Tag
        {
            get 
            {
                // Bytes 0 and 1 are loaded as the two highest-numbered IntSplit bytes, giving a
                // value of at most 16 bits that is matched against the tag codes below.
                IntSplit intSplit = new IntSplit();
                intSplit.DataByte2 = _data[0];
                intSplit.DataByte3 = _data[1];

                switch (intSplit.Data)
                {
                    case 0x0000:
                        return RCPTag.NotSet;
                    // The order of the bytes matters: setting ClientRegistration writes 0xFF then
                    // 0x00, and the getter must read that back as 0xFF00.
                    case 0xFF00:
                        return RCPTag.ClientRegistration;
                    case 0x09A5:
                        return RCPTag.BicomCommand;
                    case 0xFFDD:
                        return RCPTag.TransferTransparentData;
                    default:
                        // Any unrecognised pair of tag bytes reads back as NotSet, so a received
                        // packet with an unknown tag cannot be told apart from an empty one.
                        return RCPTag.NotSet;
                }
            }

            set 
            {
                switch (value)
                {
                    case RCPTag.ClientRegistration:
                        _data[0] = 0xFF;
                        _data[1] = 0x00;
                        break;

                    case RCPTag.BicomCommand:
                        _data[0] = 0x09;
                        _data[1] = 0xA5;
                        break;

                    case RCPTag.TransferTransparentData:
                        _data[0] = 0xFF;
                        _data[1] = 0xDD;
                        break;

                    case RCPTag.NotSet:
                        _data[0] = 0x00;
                        _data[1] = 0x00;
                        break;

                    // A value outside the enum leaves bytes 0 and 1 unchanged.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Get/set the client ID
        /// </summary>
        public int ClientID
        {
            get
            {
                // Only bytes 6 and 7 are used, so the client ID holds 16 bits; bytes 5 and 6 of
                // the header frame are not both used, and byte 5 is never written.
                IntSplit intSplit = new IntSplit();
                intSplit.DataByte2 = _data[6];
                intSplit.DataByte3 = _data[7];
                return intSplit.Data;
            }

            set
            {
                IntSplit intSplit = new IntSplit();
                // Setting a value above 0xFFFF keeps only the two low-order bytes held in
                // DataByte2 and DataByte3; for example, 0x12345 is read back as 0x2345.
                intSplit.Data = value;
                _data[6] = intSplit.DataByte2;
                _data[7] = intSplit.DataByte3;
            }
        }

        /// <summary>
        /// Get/set the session ID
        /// </summary>
        public int SessionID
        {
            get
            {
                // The session ID is the only 4-byte field and uses all four IntSplit bytes, so the
                // full int round-trips.
                IntSplit intSplit = new IntSplit();
                intSplit.DataByte0 = _data[8];
                intSplit.DataByte1 = _data[9];
                intSplit.DataByte2 = _data[10];
                intSplit.DataByte3 = _data[11];
                return intSplit.Data;
            }

            set
            {
                IntSplit intSplit = new IntSplit();
                intSplit.Data = value;
                _data[8]  = intSplit.DataByte0;
                _data[9]  = intSplit.DataByte1;
                _data[10] = intSplit.DataByte2;
                _data[11] = intSplit.DataByte3;
            }
        }

        /// <summary>
        /// Get/set if there is a continuation at byte 4 of the data
        /// </summary>
        public bool Continuation
        {
            get
            {
                // Bit 7 of byte 4 is the continuation flag and bits 0 to 6 hold the action, so
                // both properties share one byte.
                if ((_data[4] & 0x80) != 0)
                    return true;

                return false;
            }

            set
            {
                if (value)
                    _data[4] = (byte)(_data[4] | 0x80);
                else
                    _data[4] = (byte)(_data[4] & 0x7F);
            }
        }

        /// <summary>
        /// Get/set the RCP action
        /// </summary>
        public RCPAction Action
        {
            // The continuation bit is masked off so that Action still reads correctly when
            // Continuation is set.
            get { return (RCPAction)(_data[4] & 0x7F); }
            // The continuation bit is kept and the action is ORed in; an action value above 0x7F
            // would overwrite that bit.
            set { _data[4] = (byte)((_data[4] & 0x80) | (byte)value); }
        }

        /// <summary>
        /// Get/set the numeric descriptor
        /// </summary>
        public int NumericDescriptor
        {
            get
            {
                IntSplit intSplit = new IntSplit();
                // Like ClientID, this is a 2-byte field in bytes 12 and 13, and values above 16
                // bits are truncated when set.
                intSplit.DataByte2 = _data[12];
                intSplit.DataByte3 = _data[13];
                return intSplit.Data;
            }
            set
            {
                IntSplit intSplit = new IntSplit();
                intSplit.Data = value;
                _data[12] = intSplit.DataByte2;
                _data[13] = intSplit.DataByte3;
            }
        }

        /// <summary>
        /// Get/set the payload length
        /// </summary>
        public int PayloadLength
        {
            get
            {
                IntSplit intSplit = new IntSplit();
                // The payload length uses 16 bits in bytes 14 and 15, so the largest value it can
                // hold is 65535.
                intSplit.DataByte2 = _data[14];
                intSplit.DataByte3 = _data[15];
                return intSplit.Data;
            }
            set
            {
                IntSplit intSplit = new IntSplit();
                intSplit.Data = value;
                _data[14] = intSplit.DataByte2;
                _data[15] = intSplit.DataByte3;
            }
        }

        /// <summary>
        /// Get/set whether this packet data is read (false) or a write (true) request
        /// </summary>
        public bool Write
        {
            // The getter tests the whole low nibble, while the setter only touches bit 0, so any
            // low-nibble bit reads as a write.
            get { return (_data[3] & 0xF) > 0; }

            set
            {
                if (value)
                    _data[3] = (byte)(_data[3] | 0x01);
                else
                    _data[3] = (byte)(_data[3] & 0xFE);
            }
        }

        /// <summary>
        /// Get/set the header version
        /// </summary>
        public byte Version
        {
            get { return (byte)((_data[3] & 0xF0) >> 4); }
            // Values above 15 are shifted past bit 7 and lost when cast to byte; the low nibble,
            // which holds the write flag, is kept.
            set { _data[3] = (byte)((_data[3] & 0xF) | (value << 4)); }
        }

        /// <summary>
        /// Get/set the data type
        /// </summary>
        public RCPDataType DataType
        {
            // This is a raw cast, so a byte that is not a defined RCPDataType still produces an
            // enum value without any error.
            get { return (RCPDataType)_data[2]; }
            set { _data[2] = (byte)value; }
        }

        /// <summary>
        /// Get the payload
        /// </summary>
        public byte[] Payload
        {
            get { return _payload; }
        }

        /// <summary>
        /// Get the RCP packet data
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
        }
    }
}
