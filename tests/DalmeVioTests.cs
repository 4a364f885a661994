/*
 * Tests the compiler by running it as a separate mono process on a fresh copy of the example
 * device folder, then checking its exit code, its console text and the block file it writes. Root
 * is found once by walking up from the test assembly. CopyExample makes the working copy and can
 * edit file texts. Compile supplies the standard arguments to Run. ReadRecords splits a block
 * file, or a record payload, into header and payload pairs, so tests can check record order, CRCs
 * and mapping bytes. The action-list test calls the parser directly instead of starting the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using DrasaNo;
using ElveRo.PG5;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The compiler DalmeVio.exe started the README's way (mono bin/BACnet/DalmeVio.exe ...) on
    /// copies of examples/device1.
    /// </summary>
    public class DalmeVioTests
    {
        /// <summary>
        /// Computed once when the class is first used. Every test that starts the compiler or
        /// copies the example resolves its paths from this value.
        /// </summary>
        private static readonly string Root = FindRoot();

        private static string FindRoot()
        {
            string dir = Path.GetDirectoryName(typeof(DalmeVioTests).Assembly.Location);
            // The solution file marks the repository root. Each pass moves up one directory. If no
            // ancestor holds the file, GetDirectoryName eventually returns null and Path.Combine
            // throws, so the type fails to initialise.
            while (!File.Exists(Path.Combine(dir, "BACnetSuite.slnx")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        /// <summary>
        /// Runs the compiler; returns its exit code (-1 read as 255) and its console output.
        /// </summary>
        internal static int Run(out string output, params string[] args)
        {
            // The plain overload never sends key presses, so it suits runs that end without
            // showing a message box.
            return Run(false, out output, args);
        }

        /// <summary>
        /// Runs the compiler; with <paramref name="pressEnter"/> a key press of Enter goes to the
        /// X display every second, closing the message box the program waits at.
        /// </summary>
        internal static int Run(bool pressEnter, out string output, params string[] args)
        {
            // mono receives the compiler path first, then every argument. Each one is wrapped in
            // double quotes so that a path with spaces stays a single argument.
            var start = new ProcessStartInfo("mono")
            {
                Arguments = string.Join(" ", new[] { Path.Combine(Root, "bin", "BACnet", "DalmeVio.exe") }.Concat(args).Select(a => "\"" + a + "\"")),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                // Both redirected streams start reading before any wait. Otherwise the child could
                // block on a full pipe while the test waits for it to exit.
                var error = process.StandardError.ReadToEndAsync();
                var standard = process.StandardOutput.ReadToEndAsync();
                // Runs only with pressEnter. Each pass waits one second and presses Enter if the
                // process is still running, for at most 30 passes (about 30 seconds). After that,
                // the unbounded wait below takes over.
                for (int i = 0; pressEnter && i < 30 && !process.WaitForExit(1000); i++)
                {
                    XDisplay.PressEnter();
                }
                // The parameterless wait also lets the asynchronous reads of redirected output
                // finish, so both Result calls below have all the text.
                process.WaitForExit();
                // Standard output comes first, then standard error. Contains checks therefore find
                // a message whichever stream carried it.
                output = standard.Result + error.Result;
                return process.ExitCode;
            }
        }

        /// <summary>
        /// A fresh copy of examples/device1; <paramref name="edit"/> changes file texts by name.
        /// </summary>
        internal static string CopyExample(Func<string, string, string> edit = null)
        {
            string dir = TestFiles.NewFolder();
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "examples", "device1")))
            {
                // Generated outputs are left out. The File.Exists checks on .sbnt and .badspcd can
                // then only see files made by the test's own run.
                if (new[] { ".sbnt", ".badspcd", ".log" }.Contains(Path.GetExtension(file)))
                {
                    continue;
                }
                string name = Path.GetFileName(file);
                string text = File.ReadAllText(file);
                // The edit receives the bare file name and the whole text, and its result replaces
                // the text. Without an edit the file is copied unchanged.
                File.WriteAllText(Path.Combine(dir, name), edit == null ? text : edit(name, text));
            }
            return dir;
        }

        private static int Compile(string dir, out string output, params string[] options)
        {
            // The block source comes first as the positional argument, followed by the program
            // file after -s and the hardware file after -device. Test-specific options are added
            // after -i.
            var args = new List<string> { Path.Combine(dir, "Device1.bnt"), "-s", Path.Combine(dir, "Device1.pcd"), "-device", Path.Combine(dir, "Device1.5hw"), "-i" };
            args.AddRange(options);
            return Run(out output, args.ToArray());
        }

        /// <summary>
        /// Reads records one after another until the end of the buffer. Any record that fails to
        /// read fails the test through Assert.True, and so does trailing data that does not form a
        /// whole record.
        /// </summary>
        private static List<Tuple<Header, byte[]>> ReadRecords(byte[] bytes, int offset = 0)
        {
            var records = new List<Tuple<Header, byte[]>>();
            // A non-zero offset lets the same routine walk nested records inside a payload. For
            // example, the server block is read past its 4-byte object count.
            using (var reader = new BinaryReader(new MemoryStream(bytes, offset, bytes.Length - offset)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    Header header;
                    byte[] data;
                    var ex = new Exception();
                    Assert.True(Header.readAll(reader, out header, out data, ref ex));
                    records.Add(Tuple.Create(header, data));
                }
            }
            return records;
        }

        [Fact]
        public void HelpPrintsUsage()
        {
            string output;
            // -h prints the usage and exits 0 without needing any input file.
            Assert.Equal(0, Run(out output, "-h"));
            Assert.Contains("Usage: DalmeVio bntfilename [options]", output);
            Assert.Contains("-check", output);

            // An unknown option shows the usage in a message box (closed here) and exits -1.
            Assert.Equal(255, Run(true, out output, "x.bnt", "-zzz"));
        }

        [Fact]
        public void CheckReportsFaultAndCountsErrors()
        {
            // Removing the whole line, newline included, leaves AV 1 without its cov-increment.
            // With -check, the exit code is the error count: 2 here, matching the summary line. No
            // block file is written.
            string dir = CopyExample((name, text) => text.Replace("cov-increment = 0.5\n", ""));
            string output;
            Assert.Equal(2, Compile(dir, out output, "-check"));
            Assert.Contains("Error: " + Path.Combine(dir, "Device1.bnt") + " [AV 1] cov-increment: must be defined", output);
            Assert.Contains("Verification complete found 2 errors", output);
            Assert.False(File.Exists(Path.Combine(dir, "Device1.sbnt")));
        }

        [Fact]
        public void CompileWritesBlockFileWithHeaderCrcAndMappings()
        {
            string dir = CopyExample();
            string output;
            Assert.Equal(0, Compile(dir, out output));
            // Four mappings, matching the four mapping records checked below.
            Assert.Contains("Mapping count = 4", output);
            string blockFile = Path.Combine(dir, "Device1.sbnt");
            byte[] all = File.ReadAllBytes(blockFile);
            var records = ReadRecords(all);

            // Header: its CRC covers every byte after the header record.
            Assert.Equal(RecType.BacHeader, records[0].Item1.RecType);
            string header = Encoding.UTF8.GetString(records[0].Item2);
            Assert.Contains("ProgId=0x1A2B3C4D", header);
            // A record header is 20 bytes, so the header record's length plus 20 gives the offset
            // of the second record. The CRC runs from there to the end of the file, seeded with
            // uint.MaxValue. It appears in the header text as eight hex digits.
            int rest = 20 + records[0].Item2.Length;
            uint crc = SaiaLib.Crc32Partial(uint.MaxValue, all.Skip(rest).ToArray(), all.Length - rest);
            Assert.Contains(string.Format("BacNetCrc={0:X8}", crc), header);

            // Server device block: the object count, then the four server objects; then the
            // block of client device 1200 and the four mappings.
            Assert.Equal(
                new[] { RecType.BacHeader, RecType.BACNET_SERVER_DEVICE_BLOCK, RecType.BACNET_CLIENT_DEVICE_BLOCK }
                    .Concat(Enumerable.Repeat(RecType.BACNET_PROPERTY_MAPPING, 4)),
                records.Select(r => r.Item1.RecType));
            // The server payload starts with a big-endian object count (4), and the object records
            // follow it.
            byte[] server = records[1].Item2;
            Assert.Equal(4u, BitConverter.ToUInt32(server, 0).Swap());
            var objects = ReadRecords(server, 4);
            Assert.Equal(4, objects.Count(r => r.Item1.RecType == RecType.BACNET_SERVER_OBJECT_BLOCK_DESCRIPTOR));
            // Object ids are type shifted left by 22 bits, OR'd with the instance. In file order:
            // device 1001 (type 8), then instance 1 of types 2, 0 and 5.
            Assert.Equal(new uint[] { 8u << 22 | 1001, 2u << 22 | 1, 0u << 22 | 1, 5u << 22 | 1 },
                objects.Select(o => BitConverter.ToUInt32(o.Item2, 0).Swap()));

            // Mapping records: media type byte and 24-bit address before the 4-byte scale; the
            // symbols RoomTemp (R 101) and PumpOn (F 10) come from the program file.
            var media = records.Where(r => r.Item1.RecType == RecType.BACNET_PROPERTY_MAPPING)
                .Select(r => r.Item2.Skip(r.Item2.Length - 8).Take(4).ToArray())
                .Select(w => string.Format("{0} {1}", (PcdMediaType)w[0], (w[1] << 16) | (w[2] << 8) | w[3]))
                .OrderBy(x => x).ToArray();
            // The four mappings, sorted so their order in the file does not matter. Each is taken
            // from the 8-byte tail: the media byte plus address bytes 00 00 65 give "REGISTER
            // 101".
            Assert.Equal(new[] { "FLAG 10", "REGISTER 100", "REGISTER 101", "REGISTER 200" }, media);
        }

        [Theory]
        [InlineData("Device1.5hw", "RF64K=1", "RF64K=0", "16 bits Register and Flag addressing")]
        [InlineData("Device1.5hw", "ChkFwVer=1.28.0", "ChkFwVer=1.26.5", "Target FW version must be at least")]
        [InlineData("Device1.5hw", "ChkFwVer=1.28.0", "ChkFwVer=1.27.9", "Target FW version must be at least 1.28")]
        [InlineData("PCD.SCFG", "NCEnable=1", "NCEnable=0", "BACnet must be enabled")]
        [InlineData("Device1.5hw", "BacnetSRamSize=65536", "BacnetSRamSize=64", "Requires 100 bytes but has only 64")]
        public void GateRefusesCompile(string file, string from, string to, string message)
        {
            // Only the named file is edited. Each case breaks one gate setting in the hardware or
            // configuration file.
            string dir = CopyExample((name, text) => name == file ? text.Replace(from, to) : text);
            string output;
            // A gate failure exits with -1 (read as 255) and leaves no block file.
            Assert.Equal(255, Compile(dir, out output));
            Assert.Contains(message, output);
            Assert.False(File.Exists(Path.Combine(dir, "Device1.sbnt")));

            // -test skips the project gates (not the 16-bit addressing).
            if (from != "RF64K=1")
            {
                // Reruns on the same edited copy. The 16-bit addressing case is skipped because it
                // still fails under -test.
                Assert.Equal(0, Compile(dir, out output, "-test"));
            }
        }

        [Fact]
        public void ForceCompileKeepsFileWithCheckerErrors()
        {
            string dir = CopyExample((name, text) => text.Replace("cov-increment = 0.5\n", ""));
            string output;
            // The same missing cov-increment as the -check test. Without -fc, the checker error
            // stops the compile and no file is written.
            Assert.Equal(255, Compile(dir, out output));
            Assert.False(File.Exists(Path.Combine(dir, "Device1.sbnt")));
            // -fc keeps going despite the checker error, writes the block file and exits 0.
            Assert.Equal(0, Compile(dir, out output, "-fc"));
            Assert.True(File.Exists(Path.Combine(dir, "Device1.sbnt")));
        }

        [Fact]
        public void FailedCompileRenamesToBadspcd()
        {
            // A block file name over 24 characters cannot be downloaded: the compile fails.
            string dir = CopyExample();
            // Compile always uses Device1.bnt, so this test renames the source and passes the
            // arguments to Run itself.
            string longName = Path.Combine(dir, "Device1WithAVeryLongName.bnt");
            File.Move(Path.Combine(dir, "Device1.bnt"), longName);
            string output;
            Assert.Equal(255, Run(out output, longName, "-s", Path.Combine(dir, "Device1.pcd"), "-device", Path.Combine(dir, "Device1.5hw"), "-i"));
            Assert.Contains("cannot be downloaded", output);
            Assert.False(File.Exists(Path.Combine(dir, "Device1WithAVeryLongName.sbnt")));
            // A failed compile leaves a .badspcd file named after the source, not a .sbnt.
            Assert.True(File.Exists(Path.Combine(dir, "Device1WithAVeryLongName.badspcd")));
        }

        [Fact]
        public void CheckReportsInvalidLoopReferences()
        {
            // Adds a loop object whose three references are all invalid. The exit code is ignored;
            // only the three messages are checked.
            string dir = CopyExample((name, text) => name != "Device1.bnt" ? text : text
                + "\n[LO 1]\nobject-name = \"Loop\"\nmanipulated-variable-reference = garbage\n"
                + "controlled-variable-reference = garbage\nsetpoint-reference = garbage\n");
            string output;
            Compile(dir, out output, "-check");
            foreach (string property in new[] { "manipulated-variable-reference", "controlled-variable-reference", "setpoint-reference" })
            {
                Assert.Contains("Error: " + Path.Combine(dir, "Device1.bnt") + " [LO 1] " + property + ": Property contain invalid value garbage", output);
            }
        }

        [Fact]
        public void CheckAcceptsMappedCovPeriod()
        {
            // cov-period is given as a controller mapping $(R 310) marked W. The checker still
            // reports the missing present-value but says nothing about cov-period.
            string dir = CopyExample((name, text) => name != "Device1.bnt" ? text : text
                + "\n[PC 1]\nobject-name = \"Pulse\"\ncov-period = $(R 310) || W\n");
            string output;
            Compile(dir, out output, "-check");
            Assert.Contains("[PC 1] present-value: property must be defined", output);
            Assert.DoesNotContain("[PC 1] cov-period", output);
        }

        [Fact]
        public void CheckAppliesLogIntervalRuleToNamedOrMappedLoggingType()
        {
            // TR 1 names a polled logging type and has a read-only log-interval, which draws "must
            // be writable". TR 2 takes its logging type from a mapping and has a writable
            // log-interval, so nothing is reported for it.
            string dir = CopyExample((name, text) => name != "Device1.bnt" ? text : text
                + "\n[TR 1]\nobject-name = \"Log1\"\nlogging-type = polled\nlog-interval = 60 || R\n"
                + "\n[TR 2]\nobject-name = \"Log2\"\nlogging-type = $(R 320)\nlog-interval = 60 || W\n");
            string output;
            Compile(dir, out output, "-check");
            Assert.Contains("[TR 1] log-interval: property must be writable", output);
            Assert.DoesNotContain("[TR 2] log-interval", output);
        }

        [Fact]
        public void AveragingMinimumAndMaximumMapFromController()
        {
            string dir = CopyExample((name, text) => name != "Device1.bnt" ? text : text
                + "\n[AG 1]\nobject-name = \"Avg\"\nminimum-value = $(R 300) || R\nmaximum-value = $(R 302) || R\n");
            string output;
            // -fc makes sure the block file exists even if the added object draws checker errors.
            Compile(dir, out output, "-fc");
            var records = ReadRecords(File.ReadAllBytes(Path.Combine(dir, "Device1.sbnt")));

            // Mapping record tail: direction byte, two zero bytes, media word, 4-byte scale.
            var directions = records.Where(r => r.Item1.RecType == RecType.BACNET_PROPERTY_MAPPING)
                .Select(r => r.Item2.Skip(r.Item2.Length - 11).Take(7).ToArray())
                .Where(t => t[3] == (byte)PcdMediaType.REGISTER && ((t[4] << 16) | (t[5] << 8) | t[6]) >= 300)
                .Select(t => (PcdDataDirection)t[0]).ToArray();
            // Registers 300 and 302 are the only mapped registers at or above 300. Both mappings
            // come out as OUTPUT.
            Assert.Equal(new[] { PcdDataDirection.OUTPUT, PcdDataDirection.OUTPUT }, directions);
        }

        [Fact]
        public void SymbolMissingFromProgramIsAnError()
        {
            // PumpOff is not a symbol in the program file. That makes the only error, so -check
            // exits with 1.
            string dir = CopyExample((name, text) => text.Replace("%(PumpOn)", "%(PumpOff)"));
            string output;
            Assert.Equal(1, Compile(dir, out output, "-check"));
            Assert.Contains("[BV 1] present-value: symbol PumpOff not found in Device1.pcd", output);
        }

        #region Action list parser

        /// <summary>
        /// The property fields may be given in their own parentheses; a tagged value that does
        /// not parse makes the whole list invalid.
        /// </summary>
        [Theory]
        [InlineData("((((analog-output,1),(present-value,-,[4] 10,-,-,F,T))))", true)]
        [InlineData("((((analog-output,1),present-value,-,[4] ten,-,-,F,T)))", false)]
        public void ActionListParserChecksEveryField(string expr, bool valid)
        {
            DrasaNo.BACEncoder.BacActionRefEntry[][] result;
            string err;
            // Runs in process, so the parser's result is checked directly without starting the
            // compiler.
            Assert.Equal(valid, DalmeVio.Parser.BntActionListParser.TryParse(expr, out result, out err));
        }

        #endregion
    }
}
