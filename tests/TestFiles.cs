using System.IO;

namespace Tests
{
    /// <summary>
    /// Files the tests write, each in a fresh folder of its own.
    /// </summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bacnet-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Write(string name, string text)
        {
            string path = Path.Combine(NewFolder(), name);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
