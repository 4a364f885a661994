using System;
using System.IO;
using System.Linq;
using DrasaNo;
using Xunit;
using P = Tests.DalmeVioPersistence;

namespace Tests
{
    /// <summary>
    /// The compiler's decompiler (-d) and old-compiler path, run the README's way.
    /// </summary>
    public class DalmeVioDecompileTests
    {
        /// <summary>
        /// A copy of examples/device1 with the example persistence files in persist/.
        /// </summary>
        private static string Persisted(out string basePath)
        {
            string dir = DalmeVioTests.CopyExample();
            Directory.CreateDirectory(Path.Combine(dir, "persist"));
            basePath = Path.Combine(dir, "persist", "Device1");
            // Both persistence files share this base path, and the tests delete or overwrite one
            // of them by appending .sbfp or .sbnp to it.
            P.WriteExample(basePath);
            return dir;
        }

        private static string Decompile(string basePath, string dir, int expectedExit, bool pressEnter = false)
        {
            string output;
            // The output goes to out.bnt rather than over Device1.bnt, so the original stays in
            // place for the tool to read.
            string bnt = Path.Combine(dir, "out.bnt");
            Assert.Equal(expectedExit, DalmeVioTests.Run(pressEnter, out output, basePath, bnt, "-d"));
            // Null means the tool wrote no .bnt; only the two cases run with pressEnter expect
            // that.
            return File.Exists(bnt) ? File.ReadAllText(bnt) : null;
        }

        [Fact]
        public void DecompileWritesPersistedValuesIntoOriginalBnt()
        {
            string basePath;
            string dir = Persisted(out basePath);
            string bnt = Decompile(basePath, dir, 0);
            // Trim also drops the \r of CRLF line ends, so the exact-line asserts below hold for
            // either line ending.
            string[] lines = bnt.Split('\n').Select(l => l.Trim()).ToArray();
            // The original's order, its mapped values kept, the persisted values in place.
            string[] sections = lines.Where(l => l.StartsWith("[")).ToArray();
            Assert.Equal(new[] { "[header]", "[DE 1001]", "[AV 1]", "[AI 1]", "[BV 1]", "[1200.AI 3]" }, sections);
            Assert.Contains("database-revision = 7 || P", lines);
            Assert.Contains("last-restart-reason = 3 # SRAM", lines);
            Assert.Contains("cov-increment = 1.5 || WP", lines);
            Assert.Contains("object-name = RoomTemperature || WP", lines);
            Assert.Contains("present-value = $(R 100)", lines);
            Assert.Contains("object-name = \"Setpoint\"", lines);
        }

        [Theory]
        [InlineData(".sbfp", "cov-increment = 1.5 || WP", "# SRAM")]
        [InlineData(".sbnp", "last-restart-reason = 3 # SRAM", "cov-increment = 1.5 || WP")]
        public void OneMissingPersistenceFileUsesTheOther(string missing, string kept, string lost)
        {
            string basePath;
            string dir = Persisted(out basePath);
            // With .sbfp gone only the parameter value remains, and with .sbnp gone only the SRAM
            // value, as the two data rows show.
            File.Delete(basePath + missing);
            string bnt = Decompile(basePath, dir, 0);
            Assert.Contains(kept, bnt);
            Assert.DoesNotContain(lost, bnt);
        }

        [Fact]
        public void BothPersistenceFilesMissingExitsOne()
        {
            string basePath;
            string dir = Persisted(out basePath);
            File.Delete(basePath + ".sbfp");
            File.Delete(basePath + ".sbnp");
            Assert.Null(Decompile(basePath, dir, 1, pressEnter: true));
        }

        [Fact]
        public void OriginalBntMissingWritesNothing()
        {
            string basePath;
            string dir = Persisted(out basePath);
            File.Delete(Path.Combine(dir, "Device1.bnt"));
            Assert.Null(Decompile(basePath, dir, 0, pressEnter: true));
        }

        [Fact]
        public void RecordWithBadHeaderEndsReading()
        {
            string basePath;
            string dir = Persisted(out basePath);
            File.Delete(basePath + ".sbfp");
            byte[] file = File.ReadAllBytes(basePath + ".sbnp");
            // The second record's magic (after the first record: 20-byte header + 20-byte body).
            file[40] = 0;
            File.WriteAllBytes(basePath + ".sbnp", file);
            string bnt = Decompile(basePath, dir, 0);
            Assert.Contains("cov-increment = 1.5 || WP", bnt);
            Assert.DoesNotContain("RoomTemperature", bnt);
            Assert.DoesNotContain("database-revision = 7", bnt);
        }

        [Fact]
        public void TimeStampShowsBacnetWeekdayAnd24HourClock()
        {
            string basePath;
            string dir = Persisted(out basePath);
            // AI 2 (not in the original, so appended) with its first event time stamp set:
            // 2021-01-03 15:30:00 UTC, a Sunday afternoon.
            const uint stamp = 1609687800;
            // This overwrites the example SRAM file, so the device's restart-reason record is no
            // longer in it.
            P.WriteSram(basePath + ".sbfp", 1001, P.SramRecord(P.ObjectId(0, 2), 2, 0, stamp, 0, 0));
            string bnt = Decompile(basePath, dir, 0);

            // Shown in local time; BACnet numbers Monday 1 to Sunday 7.
            DateTime local = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(stamp).ToLocalTime();
            // DayOfWeek counts Sunday as 0, so Sunday gives (0+6)%7+1 = 7 and Monday gives
            // (1+6)%7+1 = 1. Taking the day from local time keeps the check right in time zones
            // where the stamp falls on another day.
            int weekday = ((int)local.DayOfWeek + 6) % 7 + 1;
            Assert.Contains(string.Format("event-time-stamps = (([2] (({0},{1:dd-MM-yyyy}),{1:HH:mm:ss}.0)),", weekday, local), bnt);
        }

        [Fact]
        public void OldStandardGoesToOldCompiler()
        {
            // Lowering the standard to 2004 sends the file to the old compiler, which only checks
            // it and writes no .sbnt.
            string dir = DalmeVioTests.CopyExample((name, text) => text.Replace("standard = 2014", "standard = 2004"));
            string bnt = Path.Combine(dir, "Device1.bnt");
            string device = Path.Combine(dir, "Device1.5hw");
            string output;
            Assert.Equal(0, DalmeVioTests.Run(out output, bnt, "-s", Path.Combine(dir, "Device1.pcd"), "-device", device, "-i"));
            Assert.Contains(bnt + ": checked", output);
            Assert.False(File.Exists(Path.Combine(dir, "Device1.sbnt")));

            // The old compiler's failure (here: a program file it cannot find) is passed on.
            Assert.Equal(255, DalmeVioTests.Run(out output, bnt, "-s", Path.Combine(dir, "Missing.pcd"), "-device", device, "-i"));

            // -compile takes the same file through the new compiler.
            Assert.Equal(0, DalmeVioTests.Run(out output, bnt, "-s", Path.Combine(dir, "Device1.pcd"), "-device", device, "-i", "-compile"));
            // Only the -compile run leaves a Device1.sbnt next to the .bnt.
            Assert.True(File.Exists(Path.Combine(dir, "Device1.sbnt")));
        }
    }
}
