using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ElveRo.PG5.CSV;
using GalraRo.Strings;
using log4net;

namespace GalraRo
{
    /// <summary>
    /// Export and import of the configuration as CSV (separator ';', quote '"'). The first row
    /// names the columns; then one row per property of each device and object:
    /// <code>device;object;property;value;flags</code>
    /// device: "DE 1001" (server), "2001.DE" or "\"name\".DE" (client); object: empty for the
    /// device's own properties, else "AI 3" or "AI \"name\""; property: its bnt key
    /// ("object-name" stands for the name); value as in the .bnt ("---" = empty); flags as in
    /// the .bnt after "||". The import sets the values and flags of the devices, objects and
    /// properties that exist in the configuration.
    /// </summary>
    public class CsvFile
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CsvFile));
        private const char Sep = ';';
        private const char Quote = '"';
        private static readonly string[] Columns = { "device", "object", "property", "value", "flags" };
        private readonly PCD3Config pcd3Config;

        public CsvFile(PCD3Config config)
        {
            pcd3Config = config;
        }

        /// <summary>
        /// The file written or read last.
        /// </summary>
        public string Pathname { get; private set; } = "";

        private static string DeviceKey(PCD3Device dev)
        {
            if (dev.IsServer())
                return dev.sShortcut + " " + dev.nID;
            return (dev.sID != string.Empty ? "\"" + dev.sID + "\"" : dev.nID.ToString()) + "." + dev.sShortcut;
        }

        private static string ObjectKey(PCD3Object obj)
        {
            return obj.ObjTypeShortCut + " " + (obj.sID != string.Empty ? "\"" + obj.sID + "\"" : obj.nID.ToString());
        }

        private static string Flags(PCD3Property prop, bool bServer)
        {
            string flags = BACNetFile.BuildPropFlagsString(prop, bServer, false);
            return flags.StartsWith("|| ") ? flags.Substring(3) : flags;
        }

        /// <summary>
        /// Writes the configuration to the project's file with the extension .csv.
        /// </summary>
        public bool Export(IWin32Window owner)
        {
            Pathname = Path.ChangeExtension(pcd3Config.sPrjFile, ".csv");
            try
            {
                using (StreamWriter sw = new StreamWriter(Pathname, false, PCD3Config.CsvOutEncoding))
                {
                    sw.WriteLine(CSV.Output(Columns, Sep, Quote, false));
                    foreach (PCD3Device dev in pcd3Config.DeviceList)
                    {
                        string dk = DeviceKey(dev);
                        sw.WriteLine(CSV.Output(new[] { dk, "", "object-name", dev.sName, "" }, Sep, Quote, false));
                        foreach (PCD3Property prop in dev.PropList)
                            WriteProperty(sw, dk, "", prop, dev.IsServer());
                        foreach (PCD3Object obj in dev.ObjList)
                        {
                            string ok = ObjectKey(obj);
                            sw.WriteLine(CSV.Output(new[] { dk, ok, "object-name", obj.sName, "" }, Sep, Quote, false));
                            foreach (PCD3Property prop in obj.GblPropList)
                                WriteProperty(sw, dk, ok, prop, dev.IsServer());
                            foreach (PCD3Property prop in obj.PropList)
                                WriteProperty(sw, dk, ok, prop, dev.IsServer());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Export {0}", Pathname), ex);
                MessageBox.Show(owner, ex.Message, PcdStrings.ERR_FILE_SAVE_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private static void WriteProperty(StreamWriter sw, string dk, string ok, PCD3Property prop, bool bServer)
        {
            if (prop.DefinitionList.Count == 0)
                return;
            sw.WriteLine(CSV.Output(new[] { dk, ok, prop.DefinitionList[0].ToString(), prop.oValue.ToString(), Flags(prop, bServer) }, Sep, Quote, false));
        }

        /// <summary>
        /// Reads <paramref name="path"/> (asks for the file when it is empty) and sets the values
        /// and flags it holds. Rows that cannot be read or that name a device, object or property
        /// not in the configuration are listed to the user; false if there were any.
        /// </summary>
        public bool Import(IWin32Window owner, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                using (OpenFileDialog dlg = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv", CheckFileExists = true })
                {
                    if (dlg.ShowDialog(owner) != DialogResult.OK)
                        return false;
                    path = dlg.FileName;
                }
            }
            Pathname = path;
            List<string> errors = new List<string>();
            BACNetFile bnt = new BACNetFile(pcd3Config);
            try
            {
                string[] lines = File.ReadAllLines(path, PCD3Config.CsvInEncoding);
                for (int n = 1; n < lines.Length; n++)
                {
                    if (lines[n].Trim() == "")
                        continue;
                    string[] row = CSV.ParseLine(lines[n], Sep, Quote);
                    if (row.Length < Columns.Length)
                    {
                        errors.Add(string.Format(PcdStrings.CSV_IMP_ERROR, n + 1, lines[n]));
                        continue;
                    }
                    if (!ImportRow(bnt, row))
                        errors.Add(string.Format(PcdStrings.CSV_IMP_NOTFOUND, n + 1, string.Join(" ", row, 0, 3)));
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Import {0}", path), ex);
                errors.Add(ex.Message);
            }
            if (errors.Count > 0)
            {
                foreach (string e in errors)
                    Program.OutputLog.Add(e + "\n", System.Drawing.Color.Red);
                new DisplayListOfString("Import CSV", errors.ToArray()).ShowDialog(owner);
            }
            return errors.Count == 0;
        }

        private bool ImportRow(BACNetFile bnt, string[] row)
        {
            PCD3Device dev = null;
            foreach (PCD3Device d in pcd3Config.DeviceList)
            {
                if (DeviceKey(d) == row[0])
                    dev = d;
            }
            if (dev == null)
                return false;
            PCD3Object obj = null;
            if (row[1] != "")
            {
                foreach (PCD3Object o in dev.ObjList)
                {
                    if (ObjectKey(o) == row[1])
                        obj = o;
                }
                if (obj == null)
                    return false;
            }
            if (row[2] == "object-name")
            {
                if (obj != null) obj.sName = row[3];
                else dev.sName = row[3];
                return true;
            }
            PCD3Property prop = obj != null ? obj.GetProperty(row[2]) : dev.GetProperty(row[2]);
            if (prop == null)
                return false;
            prop.oValue = row[3];
            if (dev.IsServer())
                bnt.SetPropFlags(prop, row[4]);
            else
                bnt.SetClPropFlags(prop, row[4]);
            return true;
        }
    }
}
