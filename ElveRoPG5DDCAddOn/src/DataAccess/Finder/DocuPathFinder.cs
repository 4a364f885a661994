/*
 * Collects directories holding HTML documentation for a PG5 device by walking the project tree,
 * and puts a saved path first. Find resets the shared list and the lower-cased filter paths, then
 * DoSearch recurses and fills the list. Find returns that same list instance and reuses it on the
 * next call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElveRo.PG5.DDC_Add_On.DataAccess.Finder
{
	public class DocuPathFinder
	{
		/// <summary>
		/// The project directory is searched at depth 5, so it and four levels below it are
		/// examined.
		/// </summary>
		private const int SEARCH_DEPTH = 5;
        
		private string ddcVersion27ProjectAddonDirLowerCase;
		private string devicePathLowerCase;

		private readonly List<string> collectedHtmlDirectories = new List<string>();

		/// <summary>
		/// </summary>
		/// <param name="projectPath">Path of current PG5-project (DDC_Version-2_7)</param>
		/// <param name="devicePath">Path of current section</param>
		/// <param name="savedDocuPath">Path of documentation</param>
		public List<string> Find(string projectPath, string devicePath, string savedDocuPath = null)
		{
			collectedHtmlDirectories.Clear();

			ddcVersion27ProjectAddonDirLowerCase = Path.Combine(projectPath, "addon").ToLower();
			devicePathLowerCase = devicePath.ToLower();

			DoSearch(projectPath, SEARCH_DEPTH);

			if (!string.IsNullOrEmpty(savedDocuPath))
			{
				int i = collectedHtmlDirectories.FindIndex((entry) => string.Equals(entry, savedDocuPath, StringComparison.CurrentCultureIgnoreCase));
				if (i >= 0)
				{
					collectedHtmlDirectories.RemoveAt(i);
				}
				// The saved path goes first even when the search did not find it.
				collectedHtmlDirectories.Insert(0, savedDocuPath);
			}
			return collectedHtmlDirectories;
		}


		private void DoSearch(string path, int depth)
		{
			if (string.IsNullOrEmpty(path))
			{
				return;
			}

			var directoryPath = new DirectoryInfo(path);
			if (!directoryPath.Exists)
			{
				return;
			}

			if (depth <= 0)
			{
				return;
			}

			// A directory qualifies when any file name contains "_Main.htm"; one named "html"
			// counts only if its path starts with the project's addon directory or the device
			// path, compared case-insensitively.
			if (directoryPath.GetFiles().Any(finfo => finfo.Name.Contains("_Main.htm")))  
			{
				if (directoryPath.Name.ToLower() == "html")
				{
					if (directoryPath.FullName.ToLower().StartsWith(ddcVersion27ProjectAddonDirLowerCase) ||
						directoryPath.FullName.ToLower().StartsWith(devicePathLowerCase)
						)
					{
						collectedHtmlDirectories.Insert(0, directoryPath.FullName);
					}
				}
				else
				{
					collectedHtmlDirectories.Insert(0, directoryPath.FullName);
				}
			}

			foreach (var childDirectory in directoryPath.GetDirectories())
			{
				DoSearch(childDirectory.FullName, depth - 1);
			}
		}
	}
}
