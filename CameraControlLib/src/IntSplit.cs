/*
 * Overlays a 32-bit integer with its four bytes, so CameraControl builds two-byte payload fields
 * by setting DataByte2 and DataByte3, then reading Data.
 */
using System;
using System.Runtime.InteropServices;

namespace CameraControlLib
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct IntSplit
    {
        [FieldOffset(0)]
        public Int32 Data;
        /// <summary>
        /// On a little-endian machine offset 0 is the low byte: DataByte2 = 0x01 and DataByte3 =
        /// 0xD0 give Data 0x01D0.
        /// </summary>
        [FieldOffset(0)]
        public byte DataByte3;
        [FieldOffset(1)]
        public byte DataByte2;
        [FieldOffset(2)]
        public byte DataByte1;
        [FieldOffset(3)]
        public byte DataByte0;
        public IntSplit(Int32 data)
            : this()
        {
            this.Data = data;
        }

    }
}
