// Stand-in for the maker's ElveRo.PG5.SaiaLib (saialib52.dll): a standard CRC-32 and the
// suite's application and local folders.
using System;
using System.IO;

namespace ElveRo.PG5
{
    public static class SaiaLib
    {
        private static readonly uint[] table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                t[i] = c;
            }
            return t;
        }

        /// <summary>
        /// CRC-32 (IEEE) of the first <paramref name="length"/> bytes of <paramref name="data"/>.
        /// </summary>
        public static uint Crc32(byte[] data, int length)
        {
            return ~Crc32Partial(0xFFFFFFFFu, data, length);
        }

        /// <summary>
        /// Runs the CRC-32 register <paramref name="crc"/> (start with 0xFFFFFFFF) over the first
        /// <paramref name="length"/> bytes of <paramref name="data"/>; no final inversion.
        /// </summary>
        public static uint Crc32Partial(uint crc, byte[] data, int length)
        {
            for (int i = 0; i < length; i++)
            {
                crc = table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        /// <summary>
        /// The suite's application folder: the folder that holds this library.
        /// </summary>
        public static string GetSaiaPG5ApplicationDirectory()
        {
            return Path.GetDirectoryName(typeof(SaiaLib).Assembly.Location);
        }

        /// <summary>
        /// The user's local folder of the suite (created on first use).
        /// </summary>
        public static string GetSaiaPG5LocalDirectory()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PG5");
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// The same CRC under the library's second name.
    /// </summary>
    public static class LanverexLib
    {
        public static uint Crc32(byte[] data, int length)
        {
            return SaiaLib.Crc32(data, length);
        }
    }
}
