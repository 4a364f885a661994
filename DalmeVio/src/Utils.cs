/*
 * Static helpers used while turning parsed BNT objects into mapping data. GetMediaInfo resolves a
 * property's media text into a ParsedMedia, either through a SymbolTable lookup or from a literal
 * address, and appends error lines to the caller's Output list when it fails. IsMediaMappingvalid
 * then checks that media kind against what the property expects, and GetMappinObjectInfo builds
 * the object key. The remaining helpers handle paths, file lookup, bracketed expressions, numbers,
 * enumerated values and hex bytes.
 */
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DalmeVio
{
    static public class Utils
    {
        /// <summary>
        /// Drops the first fields2Strip separator-delimited fields and rejoins the rest. With
        /// "a.b.c" and 1 the result is "b.c". A count at or above the number of fields yields an
        /// empty string, and a negative count returns empty before any splitting.
        /// </summary>
        public static string StripArgs(string args, int fields2Strip, char separator = '.')
        {
            if (fields2Strip < 0)
                return string.Empty;

            string[] splittedStr = args.Split(separator);

            return string.Join(Convert.ToString(separator, CultureInfo.InvariantCulture), splittedStr.Skip(fields2Strip));
        }

        /// <summary>
        /// Returns the directory part of str with a trailing platform separator, accepting either
        /// separator char on input. On Windows "a/b/c.txt" gives "a\b\", a name with no separator
        /// gives just "\", and null or empty input gives an empty string.
        /// </summary>
        public static string MakePath(string str)
        {
            string pathNoLastBit = string.Empty;

            if (!string.IsNullOrEmpty(str))
            {
                char[] sp = new char[2] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
                string[] strings = str.Split(sp);

                if (strings.GetLength(0) == 0)
                    return string.Empty;

                pathNoLastBit = string.Join(Convert.ToString(Path.DirectorySeparatorChar, CultureInfo.InvariantCulture), strings, 0, strings.Length - 1) +
                    Convert.ToString(Path.DirectorySeparatorChar, CultureInfo.InvariantCulture);
            }

            return pathNoLastBit;
        }

        public static ParsedMedia GetMediaInfo(BACnetBntObject bntObject, string bntPropertyName, SymbolTable symbolTable, string value, ref List<string> Output)
        {
            string media;
            uint deviceId, instNum;
            string s;

            ParsedMedia mediaInfo = null;
            BntMediaParser.mediaType pctype;
            string report;

            // On a parse failure, the parser's report is formatted with the object's file name and
            // the object itself, appended to Output, and null is returned.
            if (!BntMediaParser.TryParse(value, out media, out deviceId, out instNum, out s, out pctype, out report))
            {
                Output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntPropertyName, report));
                return null;
            }

            uint address;
            switch (pctype)
            {
                // A symbol missing from the table returns null without adding anything to Output.
                // A symbol that is found must hold an unsigned integer value, which becomes the
                // address alongside the symbol's type and size.
                case BntMediaParser.mediaType.isSymbol:
                    Symbol symbol = symbolTable.Find(s);
                    if (symbol == null)
                    {
                        return null;
                    }
                    else if (!uint.TryParse(symbol.SymValue, out address))
                    {
                        Output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntPropertyName, string.Format("{0} is not a valid address", symbol.SymValue)));
                        return null;
                    }

                    mediaInfo = new ParsedMedia(symbol.SymType, address, (uint)symbol.Size);
                    break;
                // A literal address keeps the parsed media kind, device id and instance number
                // unchanged.
                case BntMediaParser.mediaType.isAddress:
                    mediaInfo = new ParsedMedia(media, deviceId, instNum);
                    break;
                default:
                    Output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntPropertyName, string.Format("{0} is not a valid media", value)));
                    return null;
            }

            return mediaInfo;
        }

        public static MappingObjectInfo GetMappinObjectInfo(uint serverDeviceId, BACnetBntObject bntObject, BACnetBntProperty bntProperty, ref List<string> Output)
        {
            // The ids are typed as object because each can hold either a number or a BacString
            // built from a name.
            object deviceId = 0;
            object objectId = 0;

            // Server-side objects use uint.MaxValue as the device id and their own instance
            // number. Other objects prefer the numeric device and object instances, and fall back
            // to the names encoded with the object's character set.
            if (bntObject.ObjectInfo.IsServer)
            {
                deviceId = uint.MaxValue;
                objectId = (uint)bntObject.ObjectInfo.ObjInstanceNumber;
            }
            else
            {
                if (bntObject.ObjectInfo.DevInstanceNumber != null)
                    deviceId = (uint)bntObject.ObjectInfo.DevInstanceNumber;
                else
                    deviceId = BacString.Create(bntObject.VersionInfo.CharSet, bntObject.ObjectInfo.DevInstanceName, 0u);

                if (bntObject.ObjectInfo.ObjInstanceNumber != null)
                    objectId = bntObject.ObjectInfo.ObjInstanceNumber.Value;
                else
                    objectId = BacString.Create(bntObject.VersionInfo.CharSet, bntObject.ObjectInfo.ObjInstanceName, 0u);
            }

            return new MappingObjectInfo(serverDeviceId, deviceId, bntObject.RefObject.Id, objectId, bntProperty.Id);
        }

        public static bool IsMediaMappingvalid(ParsedMedia info, bool expectRegister, out string errMessage)
        {
            errMessage = string.Empty;

            // R and C are accepted as registers and F as a flag. Any other kind, or a kind that
            // does not match expectRegister, falls through to the error text, e.g. "Expecting a
            // flag, got a R".
            switch (info.MediaType)
            {
                case "R":
                case "C":
                    if (expectRegister)
                        return true;
                    break;

                case "F":
                    if (!expectRegister)
                        return true;
                    break;
            }

            var expecting = expectRegister ? "register" : "flag";

            errMessage = string.Format("Expecting a {0}, got a {1}", expecting, info.MediaType);

            return false; // bad media
        }

        /// <summary>
        /// Searches the directory of filename, or the startup directory when filename is empty, and
        /// returns the first file whose extension equals ext exactly. ext must therefore include
        /// the leading dot and match case. Any exception during the lookup results in an empty
        /// string.
        /// </summary>
        public static string FindFile(string filename, string ext)
        {
            try
            {
                string folder = string.IsNullOrEmpty(filename) ? Program.DirectoryAtStartup : Path.GetDirectoryName(filename);
                // Path.GetDirectoryName yields null for a root path, so there is no folder to
                // search.
                if (null == folder)
                    return string.Empty;

                foreach (var file in (from file in Directory.EnumerateFiles(folder)
                                      where ext == Path.GetExtension(file)
                                      select file))
                    return file;
            }
            catch (Exception)
            {
                // File not found
            }

            return string.Empty;
        }

        /// <summary>
        /// Requires the expression to be wrapped in parentheses, then removes that outer pair and
        /// all whitespace, so "( a + b )" becomes "a+b". Otherwise err is set and null is returned.
        /// </summary>
        public static string Sanitise(string expr, out string err)
        {
            Regex regex = new Regex(@"\s+");
            err = string.Empty;

            if (!expr.StartsWith("(") || !expr.EndsWith(")"))
            {
                err = "Expression must start with \"(\" and end with \")\"";
                return null;
            }

            string expression = expr.Substring(1, expr.Length - 2);

            return regex.Replace(expression, string.Empty);
        }

        /// <summary>
        /// A "0x" prefix selects hex parsing of the rest, so "0x1F" yields 31. Other text is parsed
        /// with NumberStyles.Number in the current culture, and invalid or out-of-range input makes
        /// ulong.Parse throw.
        /// </summary>
        public static ulong ParseUlongNumber(string number)
        {
            string num = number.ToLower();

            NumberStyles numberStyle;
            if (num.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
            {
                numberStyle = NumberStyles.HexNumber;
                num = num.Substring(2);
            }
            else
                numberStyle = NumberStyles.Number;

            return ulong.Parse(num, numberStyle);
        }

        private static Func<int, bool> ft;

        /// <summary>
        /// "?" gives -1 and an integer string gives its own value. Otherwise the result is the
        /// 1-based position of a case-insensitive match in permittedValues, or 0 when nothing
        /// matches; with {"low","high"}, "HIGH" gives 2.
        /// </summary>
        public static int GetIndex(string[] permittedValues, string strValue)
        {
            int result = 0;
            if (strValue == "?")
                result = -1;
            else if (!int.TryParse(strValue, out result))
                result = Array.FindIndex(permittedValues, x => System.String.Equals(x, strValue, StringComparison.CurrentCultureIgnoreCase)) + 1;

            return result;
        }

        /// <summary>
        /// Accepts plain hex, 0x-prefixed hex or the quoted X'..' form. "X'0A1B'" first loses its
        /// closing quote, then its prefix, and "0A1B" becomes {0x0A, 0x1B}, one byte for each pair
        /// of digits read at even offsets.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            if (hex.Length > 2 && hex.StartsWith("X'", StringComparison.InvariantCultureIgnoreCase) && hex.EndsWith("'"))
                hex = hex.Substring(0, hex.Length - 1);

            if (hex.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase) ||
                hex.StartsWith("X'", StringComparison.InvariantCultureIgnoreCase))
                hex = hex.Substring(2);

            return Enumerable.Range(0, hex.Length)
                 .Where(x => x % 2 == 0)
                 .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                 .ToArray();
        }
    }
}
