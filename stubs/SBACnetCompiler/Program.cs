// Stand-in for the suite's old BACnet compiler SBACnetCompiler.exe, which DalmeVio runs for .bnt
// files of an older BACnet standard with the command line "x.bnt" [-s "program"] [-v] [-l]. It
// checks the arguments and the input file (it must exist and hold a [header] section), says what
// it found, and answers with its exit code: 0 when all is well, 1 otherwise. It writes nothing.
using System;
using System.IO;
using System.Linq;

namespace SBACnetCompiler
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: SBACnetCompiler bntfilename [-s pcdfile] [-v] [-l]");
                return 1;
            }
            string bntFile = args[0];
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "-s" && i + 1 < args.Length)
                {
                    string pcdFile = args[++i];
                    if (!File.Exists(pcdFile))
                    {
                        Console.WriteLine("Error: {0} not found", pcdFile);
                        return 1;
                    }
                }
                else if (args[i] != "-v" && args[i] != "-l")
                {
                    Console.WriteLine("Error: invalid option {0}", args[i]);
                    return 1;
                }
            }
            if (!File.Exists(bntFile))
            {
                Console.WriteLine("Error: {0} not found", bntFile);
                return 1;
            }
            if (!File.ReadLines(bntFile).Any(line => line.Trim().Equals("[header]", StringComparison.OrdinalIgnoreCase)))
            {
                Console.WriteLine("Error: {0} has no [header] section", bntFile);
                return 1;
            }
            Console.WriteLine("{0}: checked", bntFile);
            return 0;
        }
    }
}
