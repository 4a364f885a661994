using System;
using System.Collections.Generic;
using System.Text;

namespace GalraRo
{
    /// <summary>
    /// Splits a command line into arguments by the rules of the Windows CommandLineToArgvW: blanks
    /// separate arguments, double quotes group blanks into one argument, 2n backslashes before a
    /// quote give n backslashes and a quote mark, 2n+1 give n backslashes and a literal quote, other
    /// backslashes stay as they are.
    /// </summary>
    internal static class CmdLineToArgvW
    {
        /// <exception cref="ArgumentException">an opened quote is never closed</exception>
        public static string[] SplitArgs(string commandLine)
        {
            List<string> args = new List<string>();
            StringBuilder arg = new StringBuilder();
            bool inQuotes = false;
            bool hasArg = false;
            int i = 0;
            while (i < commandLine.Length)
            {
                char c = commandLine[i];
                if (c == '\\')
                {
                    int n = 0;
                    while (i < commandLine.Length && commandLine[i] == '\\')
                    {
                        n++;
                        i++;
                    }
                    if (i < commandLine.Length && commandLine[i] == '"')
                    {
                        arg.Append('\\', n / 2);
                        if (n % 2 == 1)
                        {
                            arg.Append('"');
                            i++;
                        }
                    }
                    else
                        arg.Append('\\', n);
                    hasArg = true;
                    continue;
                }
                if (c == '"')
                {
                    // "" inside quotes stands for one quote
                    if (inQuotes && i + 1 < commandLine.Length && commandLine[i + 1] == '"')
                    {
                        arg.Append('"');
                        i++;
                    }
                    else
                        inQuotes = !inQuotes;
                    hasArg = true;
                }
                else if ((c == ' ' || c == '\t') && !inQuotes)
                {
                    if (hasArg)
                        args.Add(arg.ToString());
                    arg.Length = 0;
                    hasArg = false;
                }
                else
                {
                    arg.Append(c);
                    hasArg = true;
                }
                i++;
            }
            if (inQuotes)
                throw new ArgumentException("Unterminated quote in command line", "commandLine");
            if (hasArg)
                args.Add(arg.ToString());
            return args.ToArray();
        }
    }
}
