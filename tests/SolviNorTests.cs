using System.IO;
using SolviNor;
using Xunit;

namespace Tests
{
    public class SolviNorTests
    {
        [Fact]
        public void HeaderKeysAreReadFromTheBnt()
        {
            string bnt = TestFiles.Write("header.bnt", "[HEADER]\nStandard = \"2014\"\ncharacter_set=utf-8\nfix-fbox-ids=T\n[DE 1]\nstandard=2004\n");
            Assert.Equal("2014", BntUtils.GetStandard(bnt));
            Assert.Equal("utf-8", BntUtils.GetCharacterSet(bnt));
            Assert.True(BntUtils.GetFixFboxIds(bnt));
        }
    }
}
