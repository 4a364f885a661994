/*
 * Tests the SolviNor helpers that read .bnt configuration files and look up BACnet names. They
 * cover header keys, finding a .bnp profile from the standard, reading property entries per
 * device, the agreement between the name/id maps and enum tables, string helpers for bracketed
 * expressions, and missing-file errors. The test files are written to disk through TestFiles.
 */
using System.IO;
using System.Linq;
using System.Text;
using SolviNor;
using Xunit;

namespace Tests
{
    public class SolviNorTests
    {
        [Fact]
        public void HeaderKeysAreReadFromTheBnt()
        {
            // Section and key names match regardless of case, the quotes around "2014" are
            // dropped, T reads as true, and the standard key under [DE 1] does not override the
            // header's.
            string bnt = TestFiles.Write("header.bnt", "[HEADER]\nStandard = \"2014\"\ncharacter_set=utf-8\nfix-fbox-ids=T\n[DE 1]\nstandard=2004\n");
            Assert.Equal("2014", BntUtils.GetStandard(bnt));
            Assert.Equal("utf-8", BntUtils.GetCharacterSet(bnt));
            Assert.True(BntUtils.GetFixFboxIds(bnt));
        }

        [Fact]
        public void ProfileOfTheBntStandardIsFoundInTheBACnetFolder()
        {
            // "rev 14" must resolve to the profile whose name ends in _1.14.bnp in the BACnet
            // subfolder.
            string bnt = TestFiles.Write("p.bnt", "[header]\nstandard=rev 14\n");
            string apps = Path.GetDirectoryName(bnt);
            Directory.CreateDirectory(Path.Combine(apps, "BACnet"));
            string bnp = Path.Combine(apps, "BACnet", "GalraRourator_1.14.bnp");
            File.WriteAllText(bnp, "<PropertySetup />");

            Assert.Equal(bnp, BnpUtils.GetBnpFilePathFromBnt(bnt, apps));
            // When no profile exists for a standard, the lookup returns an empty string rather
            // than throwing.
            Assert.Equal(string.Empty, BnpUtils.GetBnpFilePathFromStandard("2004", apps));
        }

        [Fact]
        public void BntReaderListsObjectEntriesUnderTheirDevice()
        {
            // The # comment line and both header sections yield no entries.
            string bnt = TestFiles.Write("r.bnt", "[header]\nstandard=2014\n[DE 4399]\nobject-name=\"Dev\"\n# note\n[AI 1]\npresent-value=R 100\n[header]\nx=1\n");
            var entries = BntReader.Read(bnt, Encoding.UTF8);

            // The value is kept exactly as written, with its quotes and the "R " prefix.
            Assert.Equal(new[] { "DE 4399 object-name \"Dev\"", "AI 1 present-value R 100" },
                entries.Select(e => $"{e.ObjectShortName} {e.ObjInst} {e.PropertyName} {e.Value}"));
            // The AI entry carries the instance 4399 of the device section before it.
            Assert.All(entries, e => Assert.Equal(4399u, e.DeviceInst));
        }

        [Fact]
        public void MapsAgreeOnNamesAndIds()
        {
            Assert.Equal(85u, BACnetPropertyMap.LongName2Id["present-value"]);
            Assert.Equal("AI", BACnetObjectMap.GetShortNamefromId(BACnetObjectMap.LongName2Id["analog-input"]));
            Assert.Equal(TagType.TAG_CHAR_STRING, BACnetTypeMap.Type2Tag[112]);
            Assert.Equal("fault-state", BacPropertyEnum.GetEnumvalue(4, BacPropertyEnum.BACnetFaultType));
            // Every property-class selector names the id of the same name in the map.
            foreach (string name in System.Enum.GetNames(typeof(BACnetPropertyMap.PropertyIdentifiers)).Where(n => n != "INTERVAL"))
            {
                uint id = (uint)System.Enum.Parse(typeof(BACnetPropertyMap.PropertyIdentifiers), name);
                // Long names are turned into enum names by upper-casing and replacing hyphens,
                // e.g. present-value becomes PRESENT_VALUE.
                Assert.Equal(name, BACnetPropertyMap.Id2LongName[id].ToUpper().Replace('-', '_'));
            }
        }

        [Fact]
        public void BackupStateNamesFollowTheStandardCodes()
        {
            Assert.Equal("performing-a-backup", BacPropertyEnum.GetEnumvalue(3, BacPropertyEnum.BACnetBackupState));
            // The reverse table maps names back to their numeric codes.
            Assert.Equal(4u, BacPropertyEnum.BACnetBackupStateRev["performing-a-restore"]);
            Assert.Equal(6u, BacPropertyEnum.BACnetBackupStateRev["restore-failure"]);
        }

        [Fact]
        public void ExpressionUtilitiesStripAndSplit()
        {
            // CleanSpaces removes all spaces, giving "((a,(b)))", and ReduceParenthesis then
            // strips both enclosing pairs.
            Assert.Equal("a,(b)", "(( a, (b) ))".CleanSpaces().ReduceParenthesis());
            // Left unchanged, because neither pair encloses the whole expression.
            Assert.Equal("(a)+(b)", "(a)+(b)".ReduceParenthesis());
            // Only the top-level bracketed groups are returned; the text between them is dropped.
            Assert.Equal(new[] { "(a)", "(b,(c))" }, "(a)x(b,(c))".ParenthesisSplitter());
            // Unbalanced input yields no groups.
            Assert.Empty("(a))(".ParenthesisSplitter());
            Assert.Equal("Dev", "'Dev'".RemoveQuotes());
        }

        [Fact]
        public void MissingBntFile()
        {
            // The fresh folder holds no file, so both readers must throw FileNotFoundException.
            string bnt = Path.Combine(TestFiles.NewFolder(), "none.bnt");
            Assert.Throws<FileNotFoundException>(() => BntUtils.GetStandard(bnt));
            Assert.Throws<FileNotFoundException>(() => BntReader.Read(bnt, Encoding.UTF8));
        }
    }
}
