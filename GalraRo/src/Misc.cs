/*
 * Small helpers that split a path into its root and name segments, join such segments back, and
 * switch a file's read-only attribute on or off, reporting failures as false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GalraRo
{
    static class Misc
    {
        /// <summary>
        /// Example: C:\Proj\Dev\a.src gives ["C:\", "Proj", "Dev", "a.src"]; a null or blank name
        /// gives an empty list.
        /// </summary>
        public static List<string> SplitFileName(string fileName)
        {
            var paths = new List<string>();
            if (String.IsNullOrWhiteSpace(fileName))
                return paths;
            string root = System.IO.Path.GetPathRoot(fileName);
            paths.Add(root);
            string file = fileName.Substring(root.Length);
            paths.AddRange(file.Split(System.IO.Path.DirectorySeparatorChar));
            return paths;
        }

        /// <summary>
        /// Removes the first entry from the caller's own list and appends the remaining entries,
        /// joined by the separator, to it; the root keeps its own trailing separator. An empty list
        /// throws.
        /// </summary>
        public static string MergeFileName(List<string> paths)
        {
            string fileName = paths[0];
            paths.RemoveAt(0);
            fileName += string.Join(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture), paths.ToArray());
            return fileName;
        }

        public static bool MakeReadOnly(string filename)
        {
            try
            {
                FileAttributes attr = File.GetAttributes(filename);
                if (!attr.HasFlag(FileAttributes.ReadOnly))
                    File.SetAttributes(filename, FileAttributes.ReadOnly);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool MakeNormal(string filename)
        {
            try
            {
                FileAttributes attr = File.GetAttributes(filename);
                if (attr.HasFlag(FileAttributes.ReadOnly))
                    File.SetAttributes(filename, FileAttributes.Normal);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
