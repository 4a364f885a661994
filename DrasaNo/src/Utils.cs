using System;
using System.Text;
using log4net;

namespace DrasaNo
{
    /// <summary>
    /// Byte-order, error and dump helpers of the block encoder.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Reverses the byte order (host little-endian to the file's big-endian and back).
        /// </summary>
        public static uint Swap(this uint value)
        {
            return (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24);
        }

        /// <summary>
        /// Reverses the byte order of a 16-bit value.
        /// </summary>
        public static ushort Swap(this ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }

        /// <summary>
        /// Logs a failure. With no exception slot (<paramref name="ret"/> null) it throws a
        /// DrasaNoException; otherwise it hands the exception back in <paramref name="ret"/> and
        /// returns false.
        /// </summary>
        public static bool ThrowOrReturn(ref Exception ret, Exception e, string msg, ILog log)
        {
            log.Error(msg, e);
            var ex = new DrasaNoException(msg, e);
            if (ret == null)
            {
                throw ex;
            }
            ret = ex;
            return false;
        }

        /// <summary>
        /// Hex bytes separated by spaces, <paramref name="perLine"/> bytes a line.
        /// </summary>
        public static string HexDump(byte[] data, int perLine)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(data[i].ToString("X2"));
                sb.Append((i + 1) % perLine == 0 || i == data.Length - 1 ? "\n" : " ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// The bytes of a string in an encoding; null means ASCII.
        /// </summary>
        public static byte[] StringToBytes(string s, Encoding encoding)
        {
            return (encoding ?? Encoding.ASCII).GetBytes(s);
        }

        /// <summary>
        /// Mirrors the bit order of a byte (bit 0 becomes bit 7).
        /// </summary>
        public static byte BitReverse(byte value)
        {
            byte result = 0;
            for (int i = 0; i < 8; i++)
            {
                result = (byte)((result << 1) | ((value >> i) & 1));
            }
            return result;
        }
    }
}
