namespace SolviNor
{
    public class BntUtils
    {
        /// <summary>
        /// <para>pieces of header. standard of .bnp file.</para>
        /// <para>[header]</para>
        /// <para>standard = 2004|rev 12|2014|rev 14</para>
        /// <para>character_set = ansi|utf-8|big5|sjis</para>
        /// </summary>
        public static string GetStandard(string bntFileName)
        {
            // An absent key or header gives "", which GetBnpFilePathFromStandard treats as the
            // default standard.
            return NativeMethods.GetPrivateProfileString(
                    "header",
                    "standard",
                    "",
                    bntFileName);
        }


        /// <summary>
        /// <para>pieces of header. character set of .bnt file.</para>
        /// <para>[header]</para>
        /// <para>standard = 2004|rev 12|2014|rev 14</para>
        /// <para>character_set = ansi|utf-8|big5|sjis</para>
        /// </summary>
        public static string GetCharacterSet(string bntFileName)
        {
            return NativeMethods.GetPrivateProfileString(
                    "header",
                    "character_set",
                    "",
                    bntFileName);
        }


        /// <summary>
        /// Reads fix-fbox-ids from the header. Only "true", "t" or "1", in any letter case, give
        /// true. A missing key or any other text gives false.
        /// </summary>
        public static bool GetFixFboxIds(string bntFileName)
        {
            string s;
            s = NativeMethods.GetPrivateProfileString(
                "header",
                "fix-fbox-ids",
                "",
                bntFileName);

            if(string.IsNullOrEmpty(s)){
                return false;
            }

            s = s.ToLower();
            switch(s){
                case "true":
                case "t":
                case "1":
                    return true;

                default:
                    break;
            }
            return false;
        }
    }
}
