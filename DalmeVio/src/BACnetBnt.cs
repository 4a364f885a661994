/*
 * Loads BACnet object definitions from an INI-style configuration file into BACnetBntObject
 * instances and then runs whole-list passes over them: a consistency check, a check that no media
 * address or symbol is claimed twice, compilation into server and client device blocks, and
 * mapping generation. ReadVersionInfo fills BntInfo, which ReadFile needs for its charset and for
 * the per-object version copies, so it has to succeed first. The static passes take the object
 * list as an argument. The check, compile and map passes gather text lines into a report, display
 * each line, and return how many lines begin with "Error:".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using log4net;
using ElveRo.PG5;

using DalmeVio.Parser;
using DalmeVio.BACnetProperties;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

using DrasaNo;
using DrasaNo.DataEncoding;

namespace DalmeVio
{
	public class BACnetBnt
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(BACnetBnt));
		/// <summary>
		/// Filled by ReadFile with one entry per accepted section; a second ReadFile call appends
		/// to the list rather than replacing it.
		/// </summary>
		public List<BACnetBntObject> Objects { get; private set; }
		/// <summary>
		/// Null after construction and set by ReadVersionInfo only when the file reads
		/// successfully.
		/// </summary>
		public BntVersionInfo BntInfo { get; set; }

		public BACnetBnt()
		{
			Objects = new List<BACnetBntObject>();
			BntInfo = null;
		}

		public bool ReadVersionInfo(string filename)
		{
			if (!File.Exists(filename))
			{
				log.ErrorFormat("File {0} not found", filename);
				return false;
			}

			BntIniFile file = new BntIniFile();
			if (!file.Read(filename))
			{
				var msgErr = string.Format("Error reading {0}", filename);
				Program.UserLog.Write(log, msgErr);
				log.ErrorFormat(msgErr);
				return false;
			}

			BntInfo = new BntVersionInfo((IniFile)file);
			log.Info(BntInfo.ToString());
			Program.UserLog.Write(log, BntInfo.ToString());
			return true;
		}

		public bool ReadFile(string filename)
		{
			if (!File.Exists(filename))
			{
				log.ErrorFormat("File {0} not found", filename);
				return false;
			}

			BntIniFile file = new BntIniFile();
			if (!file.Read(filename))
			{
				var msgErr = string.Format("Error reading {0}", filename);
				Program.UserLog.Write(log, msgErr);
				log.ErrorFormat(msgErr);
				return false;
			}

			// With zero sections the error is logged, but the loop below does nothing and the
			// method still returns true.
			int nSections = file.GetNumSections();
			if (nSections == 0)
			{
				var msgErr = string.Format("No data found in {0}", filename);
				Program.UserLog.Write(log, msgErr);
				log.ErrorFormat(msgErr);
			}

			// Dereferences BntInfo, so ReadVersionInfo must have succeeded first; the parser
			// charset is set once here, before any @cl-charset entry below is seen.
			BntTaggedValueParser.Charset = BntInfo.CharSet;
			string[] objectsImplemented = new[] { "DE", "NC", "AV", "BV", "AI", "BI",
															 "AO", "BO", "MO", "MI", "MV",
															 "TR", "TR-M", "CA", "SC", "EL",
															 "SV", "EE", "PO", "GO", "CO",
															 "AC", "PC", "LO", "SC-A", "SC-B",
															 "SC-M", "AG"};
			for (int ix = 0; ix < nSections; ix++)
			{
				string sectionName = file.GetSectionName(ix);
				if (sectionName.ToLower() == "header")
					continue;

				BntObjectInfo objectInfo;
				// Sections the name parser rejects are dropped without any log entry.
				if (!BntSectionParser.TryParse(sectionName, out objectInfo))
					continue;

				if (objectInfo.ShortName == string.Empty)
				{
					var msg = string.Format("Invalid element in {0}", sectionName);
					log.WarnFormat(msg);
					Program.UserLog.Write(log, msg);
					continue;
				}

				if (!objectsImplemented.Contains(objectInfo.ShortName))
				{
					var msg = string.Format("Skip object {0} ==> not implemented", objectInfo.ShortName);
					log.WarnFormat(msg);
					Program.UserLog.Write(log, msg);
					continue;
				}

				// Each object gets its own copy of the version info. An @cl-charset entry changes
				// this object's copy and the shared BntInfo, which objects cloned later inherit,
				// but it does not change objects already created.
				var objBNT = new BACnetBntObject(objectInfo, filename, (BntVersionInfo)BntInfo.Clone());
				Objects.Add(objBNT);

				int nEntries = file.GetNumEntries(ix);
				for (int iy = 0; iy < nEntries; iy++)
				{
					var name = file.GetEntryName(ix, iy);
					var value = file.GetEntryValue(ix, iy);
					BaseProperty refProperty;

					if (objBNT.ObjectInfo.IsServer)
					{
						// A normal name must equal a reference property name. A name starting with
						// priority-array instead matches the first reference whose name is a
						// prefix of it, so an entry name with a suffix after the reference name
						// still resolves.
						if (!name.StartsWith("priority-array"))	// special case
							refProperty = objBNT.SrvRefProperties.FirstOrDefault(x => x.Name == name);
						else
							refProperty = objBNT.SrvRefProperties.FirstOrDefault(x => name.StartsWith(x.Name));
					}
					else
					{
						if (!name.StartsWith("priority-array"))	// special case
							refProperty = objBNT.CliRefProperties.FirstOrDefault(x => x.Name == name);
						else
							refProperty = objBNT.CliRefProperties.FirstOrDefault(x => name.StartsWith(x.Name));

						// client specific
						if (name.StartsWith("@cl"))
						{
							// Every @cl entry is consumed here and never becomes a property; only
							// @cl-charset has an effect.
							if (name == "@cl-charset")
							{
								BntInfo.CharSet = value;
								objBNT.VersionInfo.CharSet = value;
							}
							continue;
						}
					}

					// A property whose value yields an empty BACnetBntProperty is dropped
					// silently; a name with no reference property is reported as not configurable.
					if (refProperty != null)
					{
						var prop = new BACnetBntProperty(objBNT, name, value);
						if (!prop.IsEmpty)
							objBNT.Add(prop);
					}
					else
					{
						var msg = string.Format("Property {0} {1} is not configurable", objectInfo.ShortName, name);
						log.WarnFormat(msg);
						Program.UserLog.Write(log, msg);
						SpmReport.DisplayFormattedMessage(
							SpmReport.WarningStr(objBNT.FileName, objBNT.ToString(),
							name, "is not configurable"), log);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Each object's RefObject checks it against the whole list and appends lines to the
		/// report. A cancel exception ends the pass; any other exception is logged and the next
		/// object is checked. The returned count is recomputed from the report, e.g. 2 "Error:"
		/// lines among 5 give 2.
		/// </summary>
		public static uint CheckBnt(List<BACnetBntObject> Objects, out string[] rep)
		{
			List<string> report = new List<string>();
			uint nErrors = 0;
			foreach (var obj in Objects)
			{
				try
				{
					nErrors += obj.RefObject.Check(Objects, obj, report);
				}
				catch (BACnetCancelException)
				{
					throw;
				}
				catch (Exception exc)
				{
					log.Error("Error while checking objects", exc);
				}
			}

			rep = report.ToArray();
			foreach (var item in report)
				SpmReport.DisplayFormattedMessage(item, log);

			nErrors = (uint)report.Count(x => x.StartsWith("Error:",
				StringComparison.InvariantCultureIgnoreCase));
			return nErrors;
		}

		/// <summary>
		/// Parses each property value with BntMediaParser. Direct addresses and symbols resolved
		/// through the PCD symbol table are both reduced to a key of upper-case type plus value,
		/// and the first property that claims a key is remembered so that a later claimant's error
		/// can name it. Unparsable media and unknown symbols also count as errors.
		/// </summary>
		public static uint CheckPcdSymbols(List<BACnetBntObject> objects, string pcdFileName)
		{
			// Keys compare case-insensitively, so "R 100" and "r 100" collide.
			Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
			string currDir = Directory.GetCurrentDirectory();
			uint nErrors = 0;

			SymbolTable st = new SymbolTable(pcdFileName);
			foreach (var obj in objects)
			{
				foreach (var prop in obj.BntProperties)
				{
					string r1;
					uint r2;
					uint r3;
					string symbol;
					BntMediaParser.mediaType type = BntMediaParser.mediaType.isNotMapped;

					var msg = string.Empty;
					if (!BntMediaParser.TryParse(prop.Value, out r1, out r2, out r3, out symbol,
						out type, out msg))
					{
						++nErrors;
						msg = string.Format("media {0} is invalid", prop.Value);
						SpmReport.DisplayFormattedMessage(
							SpmReport.ErrorStr(obj.FileName, obj.ToString(),
							prop.Name, msg), log);
						Program.UserLog.Write(log, "{0} {1} {2}",
							obj.ToString(), prop.Name, msg);
						continue;
					}

					// Unmapped media need no check and direct addresses are checked here; every
					// other media type falls through to the symbol lookup below.
					switch (type)
					{
						case BntMediaParser.mediaType.isNotMapped:
							continue;

						case BntMediaParser.mediaType.isAddress:
							// Example: r1 " r" and r2 100 give the key "R 100".
							string adr = string.Format("{0} {1}", r1.Trim().ToUpper(), r2);
							log.DebugFormat("Found {0} in {1} {2}",
								adr, obj.ToString(), prop.Name);
							if (dic.ContainsKey(adr))
							{
								++nErrors;
								msg = string.Format("{0} already in use by {1}", adr, dic[adr]);
								SpmReport.DisplayFormattedMessage(
									SpmReport.ErrorStr(obj.FileName, obj.ToString(),
									prop.Name, msg), log);
								Program.UserLog.Write(log, "{0} {1} {2}",
									obj.ToString(), prop.Name, msg);
							}
							else
								dic.Add(adr, string.Format("{0} {1}", obj.ToString(), prop.Name));
							continue;
					}

					var sym = st.Find(symbol);
					if (sym != null)
					{
						// Uses the same key form as a direct address, so a symbol and a literal
						// address naming the same location collide.
						string addr = string.Format("{0} {1}", sym.SymType.Trim().ToUpper(), sym.SymValue.Trim());
						log.DebugFormat("Found {0} in {1} {2}",
							symbol, obj.ToString(), prop.Name);
						if (dic.ContainsKey(addr))
						{
							++nErrors;
							msg = string.Format("{0} already in use by {1}", addr, dic[addr]);
							SpmReport.DisplayFormattedMessage(
								SpmReport.ErrorStr(obj.FileName, obj.ToString(),
								prop.Name, msg), log);
							Program.UserLog.Write(log, "{0} {1} {2}",
								obj.ToString(), prop.Name, msg);
						}
						else
							dic.Add(addr, string.Format("{0} {1}", obj.ToString(), prop.Name));
					}
					else
					{
						++nErrors;
						msg = string.Format("symbol {0} not found in {1}", symbol, Path.GetFileName(pcdFileName));
						SpmReport.DisplayFormattedMessage(
							SpmReport.ErrorStr(obj.FileName, obj.ToString(),
							prop.Name, msg), log);
						Program.UserLog.Write(log, "{0} {1} {2}",
								obj.ToString(), prop.Name, msg);
					}
				}
			}
			Directory.SetCurrentDirectory(currDir);
			st.Dispose();
			return nErrors;
		}

		/// <summary>
		/// Every object compiles into one server block and a client dictionary, both created here.
		/// The first server DE object's instance number is passed to all objects; if there is none,
		/// First throws, the exception is swallowed and 0 is used. Any exception other than a
		/// cancel stops the remaining objects and adds one error line.
		/// </summary>
		public static uint CompileBnt(List<BACnetBntObject> objects,
			out BacServerDeviceBlock server, out Dictionary<Object, BacClientDeviceBlock> clients,
			out string[] rep)
		{
			List<string> report = new List<string>();
			server = new BacServerDeviceBlock(new ZalrivoEncoder(), null);
			clients = new Dictionary<Object, BacClientDeviceBlock>();

			uint? inst = 0;
			try
			{
				inst = objects.Where(obj => obj.ObjectInfo.ShortName == "DE" && obj.ObjectInfo.IsServer)
					.Select(x => x.ObjectInfo.ObjInstanceNumber).First();
			}
			catch (InvalidOperationException)
			{ }

			try
			{
				foreach (var obj in objects)
				{
					obj.RefObject.Compile(obj, server, clients, (uint)inst, report);
				}
			}
			catch (BACnetCancelException)
			{
				throw;
			}
			catch (Exception exc)
			{
				log.Error("Error while compiling objects", exc);
				report.Add("Error: while compiling objects");
			}

			rep = report.ToArray();
			foreach (var item in report)
				SpmReport.DisplayFormattedMessage(item, log);

			int nErrors = report.Count(x => x.StartsWith("Error:",
				StringComparison.InvariantCultureIgnoreCase));
			return (uint)nErrors;
		}

		/// <summary>
		/// Unlike CompileBnt, a missing server device object is fatal once a server object is
		/// reached: the method returns 1 with a one-line report, and that line is not displayed.
		/// </summary>
		public static uint CompileMap(List<BACnetBntObject> objects,
			out List<DrasaNo.Mapping.BaseMapping> mappings, SymbolTable symbolTable, out string[] rep)
		{
			mappings = null;
			uint? inst = 0;
			bool foundDevice = false;

			try
			{
				inst = objects.Where(obj => obj.ObjectInfo.ShortName == "DE" && obj.ObjectInfo.IsServer)
					.Select(x => x.ObjectInfo.ObjInstanceNumber).First();
				foundDevice = true;
			}
			catch (InvalidOperationException)
			{ }

			List<string> report = new List<string>();
			mappings = new List<DrasaNo.Mapping.BaseMapping>();
			try
			{
				foreach (var obj in objects)
				{
					if (obj.ObjectInfo.IsServer && !foundDevice)
					{
						log.Error("No Device object found");
						rep = new[] { "Error: No Device object found" };
						return 1;
					}
					// Objects without a device instance number pass uint.MaxValue.
					uint localDeviceObjectInstance = obj.ObjectInfo.DevInstanceNumber ?? uint.MaxValue;
					obj.RefObject.Map(obj, (uint)inst, localDeviceObjectInstance, symbolTable, mappings, report);
				}
			}
			catch (BACnetCancelException)
			{
				throw;
			}
			catch (Exception exc)
			{
				log.Error("Error while mapping objects", exc);
				report.Add("Error: while mapping objects");
			}

			rep = report.ToArray();
			foreach (var item in report)
				SpmReport.DisplayFormattedMessage(item, log);

			int nErrors = report.Count(x => x.StartsWith("Error:",
				StringComparison.InvariantCultureIgnoreCase));
			return (uint)nErrors;
		}
	}
}
