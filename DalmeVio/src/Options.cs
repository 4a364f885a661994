using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace DalmeVio
{
    public class Options
    {
        /// <summary>
        /// Each option maps to a string value, or "" when it takes no argument; the key "" holds a
        /// string[] of loose arguments.
        /// </summary>
        private readonly Dictionary<string, object> options;

        /// <summary>
        /// The empty key is listed so that loose arguments are not reported as invalid options.
        /// </summary>
        private static readonly string[] validOptions = new string[]
        {
            "", "?", "h", "fc", "c", "d", "check", "compile", "s", "sblk", 
            "device", "v", "l", "log", "show", "i", "test"
        };

        public string ErrorMessage { get; private set; }

        public Options(IEnumerable<string> args)
        {
            this.options = new Dictionary<string, object>();
            string lastoption = "";
            List<string> lastArgList = new List<string>();
            foreach (string arg in args)
            {
                // An option followed by a plain word takes that word as its value; another option
                // or the end of the list records it with "". Where "/" is the path root, it starts
                // a path, not an option.
                if (arg.StartsWith("-") ||
                    (arg.StartsWith("/") && System.IO.Path.DirectorySeparatorChar != '/'))
                {
                    if (lastoption.Length > 0)
                    {
                        // Dictionary.Add throws ArgumentException if the same option is given
                        // twice.
                        this.options.Add(lastoption, "");
                    }
                    lastoption = arg.Substring(1).ToLower();
                }
                else
                {
                    if (lastoption.Length == 0)
                    {
                        // Words are collected as loose arguments only while no option is waiting
                        // for a value.
                        lastArgList.Add(arg.Trim(new char[] { '"' }));
                    }
                    else
                    {
                        this.options.Add(lastoption, arg.Trim(new char[] { '"' }));
                        lastoption = "";
                    }
                }
            }
            if (lastoption.Length > 0)
            {
                this.options.Add(lastoption, "");
            }
            if (lastArgList.Count > 0)
            {
                this.options.Add("", lastArgList.ToArray());
            }

            // Unknown option names, separated by spaces; empty means the options are valid.
            ErrorMessage = string.Join(" ", options.Keys.Except(validOptions));
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool Isvalid()
        {
            return ErrorMessage.Length == 0;
        }
        
        /// <summary>
        /// Gets the name of the BNT file.
        /// </summary>
        public string GetBntFileName()
        {
            // The file is taken from index 1, so index 0 of the loose arguments is skipped.
            if (!this.options.TryGetValue("", out object args) ||
                !(args is string[] strArr) ||
                strArr.Length < 2)
            {
                return string.Empty;
            }

            return strArr[1];
        }

        /// <summary>
        /// Gets the name of the file at index.
        /// </summary>
        /// <param name="index">The index.</param>
        public string GetFileNameAtIndex(int index)
        {
            if (!this.options.TryGetValue("", out object args) ||
                !(args is string[] strArr) ||
                strArr.Length <= index)
            {
                return string.Empty;
            }

            return strArr[index];
        }

        /// <summary>
        /// Gets the name of the PCD file.
        /// </summary>
        public string GetPcdFileName()
        {
            return this.GetOptionValue("s");
        }

        /// <summary>
        /// Gets the name of the log file.
        /// </summary>
        public string GetLogFileName()
        {
            return this.GetOptionValue("log");
        }

        /// <summary>
        /// Gets the name of the device file.
        /// </summary>
        public string GetDeviceFile()
        {
            return this.GetOptionValue("device");
        }

        /// <summary>
        /// Gets the name of the sblk file.
        /// </summary>
        public string GetSblkFile()
        {
            return this.GetOptionValue("sblk");
        }

        /// <summary>
        /// Determines whether help was requested.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if help was requested; otherwise, <c>false</c>.
        /// </returns>
        public bool Ishelp()
        {
            return this.options.Keys.Intersect(new string[] { "h", "?" }).Any();
        }

        /// <summary>
        /// Determines whether the specified key has option.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key has option; otherwise, <c>false</c>.
        /// </returns>
        public bool HasOption(string key)
        {
            return this.options.ContainsKey(key);
        }

        /// <summary>
        /// Gets the option value.
        /// </summary>
        /// <param name="key">The key.</param>
        public string GetOptionValue(string key)
        {
            if (!this.options.TryGetValue(key, out object value))
            {
                return string.Empty;
            }
            // Gives null rather than "" for the "" key, which holds a string[].
            return value as string;
        }

        /// <summary>
        /// Gets the arguments given on command line.
        /// </summary>
        public string[] GetArgs()
        {
            if (!this.options.TryGetValue(string.Empty, out object args))
            {
                return new string[0];
            }
            // When no loose arguments exist an empty array is returned, never null.
            return args as string[];
        }

        /// <summary>
        /// Parses the old compile CMD line.
        /// </summary>
        public string ParseOldCompileCmdLine()
        {
            if (this.options == null)
            {
                return string.Empty;
            }

            string pcdFile = string.Empty;
            if (!this.options.TryGetValue("", out object args) ||
                !(args is string[] strArr) ||
                strArr.Length < 2)
            {
                return string.Empty;
            }
            string bntFile = strArr[1];

            if (this.options.TryGetValue("s", out args))
            {
                if (args != null)
                {
                    pcdFile = args as string;
                }
            }
            else
            {
                pcdFile = string.Empty;
            }

            // Rebuilds the older command-line form: the quoted file, then -s, -v and -l when
            // present.
            var sb = new StringBuilder("\"" + bntFile + "\"");
            if (!string.IsNullOrEmpty(pcdFile))
            {
                sb.Append(" -s \"" + pcdFile + "\"");
            }
            if (this.options.ContainsKey("v"))
            {
                sb.Append(" -v");
            }
            if (this.options.ContainsKey("l"))
            {
                sb.Append(" -l");
            }

            return sb.ToString();
        }
    }
}
