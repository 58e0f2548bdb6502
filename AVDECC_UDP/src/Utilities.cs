/*
 * Reads and writes the fixed-width fields of IEEE 1722.1 frames: integers of 1, 2, 4, 6 and 8
 * bytes, floats and strings. jdksavdecc_validate_range is the bounds check that the frame readers
 * and writers call first; the accessors themselves check nothing.
 */
using System;
using System.Text;

namespace AVDECC_UDP
{
    /// <summary>
    /// Big-endian (network order) field access on byte buffers. pos is the offset of the field.
    /// Strings are the 64-byte UTF-8 fields of IEEE 1722.1, NUL-padded.
    /// </summary>
    static class Utilities
    {
        const int StringLength = 64;

        /// <summary>
        /// Returns the offset just past an element of size bytes at pos, or -1 when it does not
        /// fit within len.
        /// </summary>
        public static int jdksavdecc_validate_range(int pos, uint len, int size)
        {
            // Example: pos 4, size 12, len 16 gives 16, and len 15 gives -1. Because a success is
            // the end offset, it can be passed on as the next pos.
            return (pos + size <= len) ? pos + size : -1;
        }

        public static byte jdksavdecc_uint8_get(byte[] buf, int pos)
        {
            return buf[pos];
        }

        public static ushort jdksavdecc_uint16_get(byte[] buf, int pos)
        {
            return (ushort)((buf[pos] << 8) | buf[pos + 1]);
        }

        public static void jdksavdecc_uint16_set(ushort v, ref byte[] buf, int pos)
        {
            buf[pos] = (byte)(v >> 8);
            buf[pos + 1] = (byte)v;
        }

        public static uint jdksavdecc_uint32_get(byte[] buf, int pos)
        {
            return ((uint)jdksavdecc_uint16_get(buf, pos) << 16) | jdksavdecc_uint16_get(buf, pos + 2);
        }

        public static void jdksavdecc_uint32_set(uint v, ref byte[] buf, int pos)
        {
            jdksavdecc_uint16_set((ushort)(v >> 16), ref buf, pos);
            jdksavdecc_uint16_set((ushort)v, ref buf, pos + 2);
        }

        public static float jdksavdecc_float_get(byte[] buf, int pos)
        {
            // GetBytes and ToSingle use the same machine byte order, so the 32 bits read
            // big-endian become the float's bit pattern unchanged.
            return BitConverter.ToSingle(BitConverter.GetBytes(jdksavdecc_uint32_get(buf, pos)), 0);
        }

        public static string jdksavdecc_string_get(byte[] buf, int pos)
        {
            // The length stops at the first NUL or at 64 bytes, so a field filled to the end
            // without a NUL still reads as 64 bytes.
            int n = 0;
            while (n < StringLength && buf[pos + n] != 0) n++;
            return Encoding.UTF8.GetString(buf, pos, n);
        }

        public static void jdksavdecc_string_set(string v, ref byte[] buf, int pos)
        {
            byte[] text = Encoding.UTF8.GetBytes(v);
            // All 64 bytes are written: text past 64 bytes is cut and the rest is padded with
            // zeros, which also clears any earlier name.
            for (int i = 0; i < StringLength; i++)
            {
                buf[pos + i] = i < text.Length ? text[i] : (byte)0;
            }
        }

        static ulong uint_get(byte[] buf, int pos, int size)
        {
            ulong v = 0;
            // Most significant byte first: bytes 01 02 03 read with size 3 give 0x010203.
            for (int i = 0; i < size; i++) v = (v << 8) | buf[pos + i];
            return v;
        }

        static void uint_set(ulong v, byte[] buf, int pos, int size)
        {
            // Fills from the last byte backwards, shifting v down 8 bits each step, so bits above
            // size bytes are dropped.
            for (int i = size - 1; i >= 0; i--, v >>= 8) buf[pos + i] = (byte)v;
        }

        public static jdksavdecc_eui48 jdksavdecc_eui48_get(byte[] buf, int pos)
        {
            return new jdksavdecc_eui48 { value = uint_get(buf, pos, 6) };
        }

        public static void jdksavdecc_eui48_set(jdksavdecc_eui48 v, ref byte[] buf, int pos)
        {
            uint_set(v.value, buf, pos, 6);
        }

        public static void jdksavdecc_eui48_init_from_uint64(ref jdksavdecc_eui48 v, ulong id)
        {
            // Keeps the low 48 bits: 0x1122334455667788 becomes 0x334455667788.
            v.value = id & 0xFFFFFFFFFFFF;
        }

        public static ulong jdksavdecc_eui48_convert_to_uint64(jdksavdecc_eui48 v)
        {
            return v.value;
        }

        public static jdksavdecc_eui64 jdksavdecc_eui64_get(byte[] buf, int pos)
        {
            return new jdksavdecc_eui64 { value = uint_get(buf, pos, 8) };
        }

        public static void jdksavdecc_eui64_set(jdksavdecc_eui64 v, ref byte[] buf, int pos)
        {
            uint_set(v.value, buf, pos, 8);
        }

        public static void jdksavdecc_eui64_init_from_uint64(ref jdksavdecc_eui64 v, ulong id)
        {
            v.value = id;
        }
    }
}
