/*
 * Holds a character string together with its BACnet encoding and maximum buffer size. Instances
 * come only from Create, which turns the value into a string and maps a charset name to an
 * encoding.
 */
using System;
using SolviNor;

namespace DrasaNo {
    public class BacString {
        public BacStringEncoding BacEncoding { get; private set; }
        public string Str { get; private set; }
        public uint BufferSize { get; private set; }

        private BacString(string str, BacStringEncoding bacencoding, uint bufferSize) {
            Str = str;
            BufferSize = bufferSize;
            BacEncoding = bacencoding;
        }

        /// <summary>
        /// A null value becomes an empty string before RemoveQuotes. The charset match ignores
        /// case: "iso" gives STRING_ISO_8859_1, and "ansi" or "utf8" give STRING_ANSI_X34. Any
        /// other name, including null, returns null, which FormatProperty then encodes as no data.
        /// </summary>
        public static BacString Create(string charset, object value, uint bufferSize = 0) {
            var val = value != null ? Convert.ToString(value) : string.Empty;
            val = val.RemoveQuotes();
            if (string.Compare(charset, "ISO", StringComparison.CurrentCultureIgnoreCase) == 0) {
                return new BacString(val, BacStringEncoding.STRING_ISO_8859_1, bufferSize);
            }
            if (string.Compare(charset, "ANSI", StringComparison.CurrentCultureIgnoreCase) == 0 ||
                string.Compare(charset, "UTF8", StringComparison.CurrentCultureIgnoreCase) == 0) {
                return new BacString(val, BacStringEncoding.STRING_ANSI_X34, bufferSize);
            }

            return null;
        }

        /// <summary>
        /// Used when a BacString is logged; for example, it prints Enc=STRING_ISO_8859_1 Max=32
        /// "abc".
        /// </summary>
        public override string ToString() {
            return $"Enc={BacEncoding} Max={BufferSize} \"{Str}\"";
        }
    }
}
