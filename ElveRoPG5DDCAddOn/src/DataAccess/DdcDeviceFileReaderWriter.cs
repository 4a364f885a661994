/*
 * Loads and saves a device's ini file holding a documentation path, a ReassignIds option, a table
 * mapping old BACnet ids to new ones, the next free id per name, and a blacklist. Read and Write
 * both first load the file into the shared iniFile field, and every private helper then works on
 * that field, so the helpers are only valid after that load. Write changes the loaded content and
 * saves it back under the same name.
 */
using System.IO;
using System.Globalization;
using System.Linq;
using ElveRo.PG5.DDC_Add_On.Bacnet;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Properties;

namespace ElveRo.PG5.DDC_Add_On.DataAccess
{
    public class DdcDeviceFileReaderWriter : IReader<DeviceData, string>, IWriter<string, DeviceData>
	{
		private const string DOCU_PATH_SECTION = "DocumentPath";
		private const string DOCU_PATH_ENTRY = "Path";
		private const string INI_FILE_TABLE_SECTION = "IndexTable";
		private const string TRANSLATED_INDICES_SECTION = "NextFreeIds";
		private const string OPTION_SECTION = "Options";
		private const string REASSIGN_ID_ENTRY = "ReassignIds";
		/// <summary>
		/// Replaced on each Read or Write call; holds the parsed file that the helper methods read
		/// from and change.
		/// </summary>
		private IniFile iniFile;
		private readonly BlacklistReaderWriter blacklistRw = new BlacklistReaderWriter();

		/// <summary>
		/// Reads the BACnetId relation table from file
		/// </summary>
		/// <param name="filename">Name of ini-file (full filename)</param>
		/// <returns>empty relation table on error</returns>
		public DeviceData Read(string filename)
		{
			var deviceData = new DeviceData();

			// A missing file, or one IniFile cannot read, yields a DeviceData with its constructor
			// defaults rather than an error.
			if (!File.Exists(filename))
			{
				return deviceData;
			}

			iniFile = new IniFile();

			if (!iniFile.Read(filename))
			{
				return deviceData;
			}

			ReadDocuPath(deviceData);
			ReadReassignIds(deviceData);
			ReadRealationTable(deviceData);
			ReadTranslatedIndices(deviceData);
			deviceData.BlackList = blacklistRw.Read(iniFile);

			return deviceData;
		}


		private void ReadDocuPath(DeviceData deviceData)
		{
			deviceData.DocuPath = iniFile.GetEntryValue(DOCU_PATH_SECTION, DOCU_PATH_ENTRY);
		}

		private void ReadReassignIds(DeviceData deviceData)
		{
			var reassignIds = iniFile.GetEntryValue(OPTION_SECTION, REASSIGN_ID_ENTRY);
			// Missing or empty means true; only "0", "false" or "f" in any letter case mean false.
			// Example: "False" gives false, "no" gives true.
			deviceData.ReassignIds = string.IsNullOrEmpty(reassignIds) || !(reassignIds == "0" || reassignIds.ToLower() == "false" || reassignIds.ToLower() == "f");
		}

		private void ReadRealationTable(DeviceData deviceData)
		{
			deviceData.RelationTable.Clear();
			int sectionIndex = iniFile.GetSectionIndex(INI_FILE_TABLE_SECTION);

			if (sectionIndex == -1)
			{
				return;
			}

			var numIniFileTableSection = iniFile.GetNumEntries(sectionIndex);

			for (int iniFileTableEntryIndex = 0; iniFileTableEntryIndex < numIniFileTableSection; iniFileTableEntryIndex++)
			{
				var oldId = iniFile.GetEntryName(sectionIndex, iniFileTableEntryIndex);
				var newId = iniFile.GetEntryValue(sectionIndex, iniFileTableEntryIndex);

				// Each entry name is the old id and its value the new id; Dictionary.Add throws if
				// two entries parse to equal keys.
				var key = BacnetId.Parse(oldId);
				var value = BacnetId.Parse(newId);

				deviceData.RelationTable.Add(key, value);
			}
		}

		/// <summary>
		/// Read NextFreeIds
		/// </summary>
		/// <param name="deviceData"></param>
		private void ReadTranslatedIndices(DeviceData deviceData)
		{
			deviceData.TranslatedIndices.Clear();
			var numIniFileTableSection = iniFile.GetNumEntries(TRANSLATED_INDICES_SECTION);
			var sectionIndex = iniFile.GetSectionIndex(TRANSLATED_INDICES_SECTION);

			for (var iniFileTableEntryIndex = 0; iniFileTableEntryIndex < numIniFileTableSection; iniFileTableEntryIndex++)
			{
				var name = iniFile.GetEntryName(sectionIndex, iniFileTableEntryIndex);
				uint id;
				// A value that is not an unsigned integer, such as "-1" or "abc", aborts the whole
				// Read with a FormatException.
				if (uint.TryParse(iniFile.GetEntryValue(sectionIndex, iniFileTableEntryIndex), out id))
				{
					deviceData.TranslatedIndices.Add(name, id);
				}
				else
				{
					throw new System.FormatException("NextFreeIds: id is not an unsigned integer");
				}
			}
		}


		/// <summary>
		/// Writes the tables to ini-file
		/// </summary>
		/// <param name="filename">Name of ini-file</param>
		/// <param name="deviceData"> </param>
		public void Write(string filename, DeviceData deviceData)
		{
			iniFile = new IniFile(); 
			// If IniFile cannot read the file, Write returns without saving anything.
			if (!iniFile.Read(filename))
			{
				return;
			}

			WriteDocuPath(deviceData.DocuPath);
			WriteReassignIds(deviceData.ReassignIds);
			WriteRelationTable(deviceData.RelationTable);
			WriteTranslatedIndices(deviceData.TranslatedIndices);
			blacklistRw.Write(iniFile, deviceData.BlackList);

			iniFile.Write(filename);
		}

		private void WriteDocuPath(string docuPath)
		{
			int index = iniFile.GetSectionIndex(DOCU_PATH_SECTION);
			// A missing section with an empty path is left out, so files without a documentation
			// path stay unchanged.
			if (index == -1 && string.IsNullOrEmpty(docuPath))
			{
				return;
			}
			iniFile.SetEntryValue(DOCU_PATH_SECTION, DOCU_PATH_ENTRY, docuPath);
		}

		private void WriteReassignIds(bool reassignIds)
		{
			int index = iniFile.GetSectionIndex(OPTION_SECTION);
			// True is the default Read gives for a missing entry, so it is only written when the
			// Options section already exists; false is always written.
			if (index == -1 && reassignIds)
			{
				return;
			}
			iniFile.SetEntryValue(OPTION_SECTION, REASSIGN_ID_ENTRY, reassignIds ? "true" : "false");
		}

		private void WriteRelationTable(System.Collections.Generic.Dictionary<BacnetId, BacnetId> relationTable)
		{
			// Removing and re-adding the section drops entries whose keys are no longer in the
			// table.
			iniFile.RemoveSection(INI_FILE_TABLE_SECTION);

			iniFile.AddSection(INI_FILE_TABLE_SECTION);

			// Entries are ordered by the new id's type, then its index, so the file lists them
			// grouped by type.
			var sortedDdcTable = from pair in relationTable orderby pair.Value.Type, pair.Value.Index select pair;

			foreach (var pair in sortedDdcTable)
			{
				var oldId = pair.Key.ToString();
				var newId = pair.Value.ToString();

				iniFile.SetEntryValue(INI_FILE_TABLE_SECTION, oldId, newId);
			}
		}

		private void WriteTranslatedIndices(System.Collections.Generic.Dictionary<string, uint> translatedIndices)
		{
			iniFile.RemoveSection(TRANSLATED_INDICES_SECTION);

			iniFile.AddSection(TRANSLATED_INDICES_SECTION);

			foreach (var pair in translatedIndices)
			{
				iniFile.SetEntryValue(TRANSLATED_INDICES_SECTION, pair.Key, pair.Value.ToString(CultureInfo.InvariantCulture));
			}
		}

	}
}
