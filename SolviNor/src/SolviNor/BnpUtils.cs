/*
 * Resolves the path of a .bnp file from a standard string, which is either passed in directly or
 * read from a .bnt file's header through BntUtils.GetStandard. The standard picks one of two file
 * names. That name is looked for first directly in the application directory and then in its
 * "BACnet" subfolder. The first path that exists is returned, or an empty string if neither
 * exists.
 */
using System;
using System.IO;

namespace SolviNor
{
    public class BnpUtils
    {
        /// <summary>
        /// The first name is the default, and the second is chosen only for the standards "2014"
        /// and "rev 14".
        /// </summary>
        static string[] filenames =
            {
                "GalraRourator.bnp",
                "GalraRourator_1.14.bnp",
            };


        /// <summary>
        /// <param name="appsDir">applicationDirectory</param>
        /// </summary>
        public static string GetBnpFilePathFromBnt(
                string bntFileName,
                string appsDir = null)
        {
            return GetBnpFilePathFromStandard(
                    BntUtils.GetStandard(bntFileName),
                    appsDir);
        }


        /// <summary>
        /// <para>standardは .bntに指定すれば良い。
        ///       WorkBenchの .ansに指定されたstandardである。</para>
        /// <para>standardは"2014"または"rev 14"である。</para>
        /// <para>空欄または未指定の場合は"2004"を想定する。</para>
        /// <param name="appsDir">applicationDirectory</param>
        /// </summary>
        public static string GetBnpFilePathFromStandard(
                string standard,
                string appsDir = null)
        {
            // A null or empty appsDir falls back to the running application's base directory.
            string appDir = string.IsNullOrEmpty(appsDir)
                    ? AppDomain.CurrentDomain.BaseDirectory
                    : appsDir;

            string fileName = filenames[0];
            if(!string.IsNullOrEmpty(standard)){
                // Lowercasing lets "REV 14" match, while any other text, such as "2004" or "rev
                // 12", keeps the default name.
                switch(standard.ToLower()){
                    case "2014":
                    case "rev 14":
                        fileName = filenames[1];
                        break;

                    default:
                        fileName = filenames[0];
                        break;
                }
            }

            string tmp = Path.Combine(appDir, fileName);
            if(File.Exists(tmp)){
                return tmp;
            }

            // This is reached only when the file is not directly under appDir.
            tmp = Path.Combine(appDir, "BACnet", fileName);
            if(File.Exists(tmp)){
                return tmp;
            }

            // Not finding the file is reported by this empty string rather than by an exception,
            // so callers must check for it.
            return string.Empty;
        }
    }
}
