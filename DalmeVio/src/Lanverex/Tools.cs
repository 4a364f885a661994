/*
 * Reads a program file as plain text, one Key=Value per line, and copies five known keys into a
 * PcdProgramInfo. A CRC it cannot parse is logged as a warning.
 */
using System;
using System.Globalization;
using System.IO;
using log4net;

namespace DalmeVio.Lanverex
{
    /// <summary>
    /// Helpers around the compiled controller program.
    /// </summary>
    public static class Tools
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Tools));

        /// <summary>
        /// The identity of the program (the "Key=Value" lines of the program file, see Sasm52):
        /// ProgId, ProgCrc (decimal or 0x hex), BuildDateTime, ProjectName, DeviceName. A missing
        /// file or key leaves the value empty (0 for the CRC); never null.
        /// </summary>
        public static PcdProgramInfo GetPcdProgramInfo(string pcdFileName)
        {
            PcdProgramInfo info = new PcdProgramInfo
            {
                ProgId = string.Empty,
                BuildDateTime = string.Empty,
                ProjectName = string.Empty,
                DeviceName = string.Empty
            };
            // A null, blank or missing path returns the preset empty values instead of throwing.
            if (string.IsNullOrWhiteSpace(pcdFileName) || !File.Exists(pcdFileName))
            {
                return info;
            }

            foreach (string raw in File.ReadAllLines(pcdFileName))
            {
                string line = raw.Trim();
                int equal = line.IndexOf('=');
                // The equal <= 0 test drops lines with no '=' (-1) and lines whose key would be
                // empty (0). Lines starting with ';' or '#' are comments.
                if (equal <= 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }
                string key = line.Substring(0, equal).Trim();
                string value = line.Substring(equal + 1).Trim();
                // Keys match case-sensitively, unknown keys are ignored, and a repeated key keeps
                // its last value.
                switch (key)
                {
                    case "ProgId":
                        info.ProgId = value;
                        break;
                    case "ProgCrc":
                        uint crc;
                        bool hex = value.StartsWith("0x", StringComparison.OrdinalIgnoreCase);
                        // For example, "0x1A2B" parses "1A2B" as hex to 6699, and "6699" parses as
                        // decimal. NumberStyles.None rejects signs and spaces, so "-1", a bare
                        // "0x" or a value above uint.MaxValue leaves ProgCrc as it was and logs a
                        // warning.
                        if (uint.TryParse(hex ? value.Substring(2) : value, hex ? NumberStyles.HexNumber : NumberStyles.None, CultureInfo.InvariantCulture, out crc))
                        {
                            info.ProgCrc = crc;
                        }
                        else
                        {
                            log.WarnFormat("Invalid ProgCrc \"{0}\" in {1}", value, pcdFileName);
                        }
                        break;
                    case "BuildDateTime":
                        info.BuildDateTime = value;
                        break;
                    case "ProjectName":
                        info.ProjectName = value;
                        break;
                    case "DeviceName":
                        info.DeviceName = value;
                        break;
                }
            }
            return info;
        }
    }
}
