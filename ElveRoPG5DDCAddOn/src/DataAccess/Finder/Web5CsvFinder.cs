/*
 * Looks in the device's WEB subdirectory for a file whose full path equals defaultSWebFile, else
 * takes the last .csv file listed, else returns devicePath itself.
 */
using System;
using System.IO;

namespace ElveRo.PG5.DDC_Add_On.DataAccess.Finder
{
	public class Web5CsvFinder
	{
		public static string Find(string devicePath, string defaultSWebFile)
		{
			string webPath = Path.Combine(devicePath, "WEB");
			if (!Directory.Exists(webPath))
			{
				return devicePath;
			}

			string result = devicePath;
			var files = Directory.GetFiles(webPath);

			foreach (var file in files)
			{
				var name = Path.GetFileName(file);
				// The match uses the full path and is case-sensitive.
				if (name != null && file.Equals(defaultSWebFile))
				{
					return file;
				}

				var ext = Path.GetExtension(file);
				if (ext != null && ext.ToLower().Equals(".csv"))
				{
					result = file;
				}
			}

			return result;
		}
	}
}
