/*
 * Reads a binary persistence archive of Property and Command records into a map keyed by device
 * instance and object id. It then merges that map with SRAM values and an existing bnt text file,
 * and writes a new bnt file. GetValidFileName uses IsValid to pick an input path by checking a
 * 20-byte trailer at the end of the stream. Process fills DeviceMap in file order, and GenOutput
 * reads it. Process must therefore run before GenOutput, or DeviceMap is null and the
 * FirstOrDefault call in GenOutput throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using SolviNor;
using DrasaNo;
using DrasaNo.DataEncoding;

namespace DalmeVio.Decompiler {
    public class SBDecompiler {
        /// <summary>
        /// Read only in GenOutput, where GetBntFileName locates the original bnt file.
        /// </summary>
        private Options options;
        /// <summary>
        /// Optional; every use below checks it for null first.
        /// </summary>
        private readonly BACnetUserLogger userLogger;

        protected readonly ILog Log = LogManager.GetLogger(typeof(SBDecompiler));

        /// <summary>
        /// Outer key is the device instance number; inner key is the object id of each record. An
        /// object known only from a Command record has an empty list, which GenOutput turns into an
        /// entry with property id uint.MaxValue.
        /// </summary>
        public Dictionary<uint, Dictionary<uint, List<Prop>>> DeviceMap { get; private set; }


        public SBDecompiler(Options options, BACnetUserLogger userLog = null){
            this.options = options;
            userLogger = userLog;
        }

        /// <summary>
        /// Check if inputbase is valid filename and return "inputBase". Check if inputbase+".sbnp" is valid filenname and return this, or check if inputBase+".sbpp" is valid filename and return this
        /// Otherwise return empty string. 
        /// </summary>
        /// <returns></returns>
        public string GetValidFileName(string baseName){
            // An existing exact path is the only candidate; otherwise both extensions are tried in
            // order, so a valid .sbnp wins over .sbpp. Example: a missing base "plant" tries
            // "plant.sbnp" and then "plant.sbpp".
            var itemsToCheck = File.Exists(baseName)
                                   ? new string[] { baseName }
                                   : new string[] { baseName + ".sbnp", baseName + ".sbpp" };

            foreach (string fileName in itemsToCheck) {
                try {
                    FileStream fp = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    if (IsValid(fp)) {
                        return fileName;
                    }
                }
                catch (Exception e) {
                    // A candidate that cannot be opened or read is logged, and the loop continues
                    // with the next one.
                    Log.ErrorFormat("Cannot read {0}, {1}", fileName, e.Message);
                }
                // Reached both after an exception and after a failed IsValid, so an unreadable
                // candidate logs two errors.
                Log.ErrorFormat("{0} is not a valid persistence file", fileName);
            }
            // An empty string, not null, signals that no candidate passed.
            return string.Empty;
        }

        /// <summary>
        /// Decompile input-file "iFile" and fill deviceMap
        /// </summary>
        /// <param name="iFile"></param>
        /// <returns></returns>
        public int Process(string iFile){
            if (userLogger != null) { userLogger.Write(Log, "Decompiling {0}", iFile); }

            // Replaced on every call, so a second Process discards the previous file's map. An
            // empty name yields an empty map rather than null.
            DeviceMap = new Dictionary<uint, Dictionary<uint, List<Prop>>>();
            if (string.IsNullOrEmpty(iFile)) {
                return 0;
            }

            
            FileStream fp = new FileStream(iFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            var binReader = new BinaryReader(fp);
            // Read persistence file.
            while (binReader.BaseStream.Position < binReader.BaseStream.Length) {
                Exception exp = new Exception();
                Header header;
                byte[] data;
                // readAll reports failure through its return value; a false stops the scan and
                // keeps every record read so far.
                if (!Header.readAll(binReader, out header, out data, ref exp)) {
                    break;
                }

                // Property records carry a full block with property id, data type, data and flags;
                // any other record type except Command is ignored.
                if ((uint)header.RecType == (uint)RecordType.Property) {
                    Pblock pblk = new Pblock();
                    pblk.init(data, header.RecFlags);
                    Log.Info(pblk.dump());

                    Dictionary<uint, List<Prop>> commandList;
                    // Gets or creates the per-device dictionary, so records of one device from
                    // anywhere in the file share one map.
                    if (!DeviceMap.ContainsKey(pblk.DeviceInstanceNumber)) {
                        commandList = new Dictionary<uint, List<Prop>>();
                        DeviceMap.Add(pblk.DeviceInstanceNumber, commandList);
                    }
                    else {
                        commandList = DeviceMap[pblk.DeviceInstanceNumber];
                    }

                    List<Prop> propertyList;
                    // Several Property records for one object append to one list in file order;
                    // repeated property ids are all kept.
                    if (!commandList.ContainsKey(pblk.ObjectId)) {
                        propertyList = new List<Prop>();
                        commandList.Add(pblk.ObjectId, propertyList);
                    }
                    else {
                        propertyList = commandList[pblk.ObjectId];
                    }
                    propertyList.Add(new Prop(pblk.PropertyId, pblk.DataType, pblk.Data, pblk.Flags));
                }
                else if ((uint)header.RecType == (uint)RecordType.Command) {
                    Pblock pblk = new Pblock();
                    // Command records carry only the object identity, so initObjectOnly is used
                    // and no property is stored.
                    pblk.initObjectOnly(data, header.RecFlags);
                    Log.Info(pblk.dump());

                    Dictionary<uint, List<Prop>> commandList;
                    if (!DeviceMap.ContainsKey(pblk.DeviceInstanceNumber)) {
                        commandList = new Dictionary<uint, List<Prop>>();
                        DeviceMap.Add(pblk.DeviceInstanceNumber, commandList);
                    }
                    else {
                        commandList = DeviceMap[pblk.DeviceInstanceNumber];
                    }

                    var propertyList = new List<Prop>();
                    // Dictionary.Add throws ArgumentException if this device already has the
                    // object id, for example from an earlier Property record or a repeated Command
                    // record.
                    commandList.Add(pblk.ObjectId, propertyList);
                }
            }

            fp.Close();
            // Always 0; failures surface as exceptions rather than through the return value.
            return 0;
        }

        /// <summary>
        /// Convert the deviceMap to bnt and write to file "outputFile"
        /// </summary>
        /// <param name="outputFile"></param>
        public void GenOutput(string outputFile, string standard, string charset, string originalInputFileName,
                              Dictionary<uint, Dictionary<uint, List<PropSram>>> fpDeviceMap){
            if (userLogger != null) { userLogger.Write(Log, "Create {0}", outputFile); }

            // Generate bnt-format
            var decoder = new ZalrivoDecoder();
            var pair = fpDeviceMap.FirstOrDefault();
            var pair2 = DeviceMap.FirstOrDefault();
            // Each map is read only through its first device. When SRAM data exists, its device
            // instance labels every output entry; otherwise the persistence file's instance does.
            // With both maps empty the key is the default 0, and both Value checks below skip
            // their blocks.
            var deviceInstance = fpDeviceMap.Count > 0 ? pair.Key : pair2.Key;

            var entries = new List<entry>();
            var entries2 = new List<entry>();

            if (pair2.Value != null) {
                foreach (var kvp in pair2.Value) {
                    if (kvp.Value.Count == 0) {
                        // An object with no properties gets a placeholder entry with property id
                        // uint.MaxValue, which keeps the object in the output without a property
                        // line.
                        entries.Add(new entry(Pblock.GetType(kvp.Key), Pblock.GetInstance(kvp.Key), uint.MaxValue,
                                              string.Empty));
                    }
                    else {
                        foreach (var prop in kvp.Value) {
                            if (new[] { 131, 371 }.Contains((int)prop.PropId)) {
                                Log.WarnFormat("Skip {0}", BACnetPropertyMap.GetLongNameFromId(prop.PropId));
                                continue;
                            }
                            var value = DataDecompiler.Decompile(decoder, prop.PropId, prop.DataType, prop.Data,
                                                                 prop.Flags);
                            entries.Add(new entry(Pblock.GetType(kvp.Key), Pblock.GetInstance(kvp.Key), prop.PropId,
                                                  value));
                        }
                    }
                }
            }

            // Add settings from sram
            if (pair.Value != null) {
                foreach (var kvp in pair.Value) {
                    var objType = Pblock.GetType(kvp.Key);
                    var objInst = Pblock.GetInstance(kvp.Key);
                    foreach (var prop in kvp.Value) {
                        // SRAM values are already text; the suffix marks them in the written bnt.
                        entries2.Add(new entry(objType, objInst, prop.PropId, prop.Data + " # SRAM"));
                    }
                }
            }

            var combinedEntries =
                from x in entries2.Concat(entries)
                group x by new
                    {
                        x.ObjType,
                        x.ObjInst,
                        x.PropType,
                    }
                into g
                select g.First();

            // ToArray runs the grouping query once, so the loop below does not re-evaluate it.
            var combined = combinedEntries.ToArray();

            // Create bnt-file
            string path = Path.GetDirectoryName(options.GetBntFileName());
            string filename = Path.GetFileNameWithoutExtension(options.GetBntFileName());
            // GetDirectoryName returns null for a root path or a null name, and
            // GetFileNameWithoutExtension returns null for a null name; either case only logs and
            // writes nothing.
            if (path == null || filename == null) {
                if (userLogger != null) { userLogger.Write(Log, "Cannot find original bnt \"{0}\"", options.GetBntFileName()); }
                return;
            }

            // ZALRIVO files: The current folder is also checked for a BNT file.
            string bntname = Path.Combine(path, "..", filename) + ".bnt";
            // The parent of the named folder is tried first, then the folder itself. Example: a
            // name "C:\proj\out\plant.x" tries "C:\proj\plant.bnt" and then
            // "C:\proj\out\plant.bnt".
            if (!File.Exists(bntname)) {
                bntname = Path.Combine(path, filename) + ".bnt";
                if (!File.Exists(bntname)) {
                    // A missing original bnt shows a modal error dialog and writes no output.
                    System.Windows.Forms.MessageBox.Show(String.Format("File {0}.bnt not found", filename), "Error", 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
            }

            var original = BntReader.Read(bntname, System.Text.Encoding.UTF8);
            var myOwnBntEntries = new List<BntEntry>();

            foreach (var e in combined) {
                // Converts the numeric property id to the long name used in bnt lines and for
                // IsSame matching.
                var prop = BACnetPropertyMap.GetLongNameFromId(e.PropType);
                new DalmeVio.BACnetProperties.acked_transitions(null);
                // Skip priority-array
                if (e.PropType != 87) {
                    var objInstance = e.ObjInst;
                    var shortobjName = BACnetObjectMap.GetShortNamefromId(e.ObjType);

                    // SC objects take the exact short name used in the original. This works only
                    // when exactly one object-name row in the original has a short name starting
                    // with "SC" and the same instance. With zero or several matches the name
                    // becomes null, and the entry is dropped at the check below.
                    if (shortobjName == "SC") {
                        var objNames = original.Where(x => x.ObjectShortName.StartsWith("SC") && x.ObjInst == objInstance && x.PropertyName == "object-name");
                        if (objNames != null && objNames.Count() == 1) {
                            shortobjName = objNames.ElementAt(0).ObjectShortName;
                        }
                        else {
                            shortobjName = null;
                        }
                    }

                    if (shortobjName != null) {
                        myOwnBntEntries.Add(new BntEntry(deviceInstance, shortobjName, objInstance, prop, e.Value));
                    }
                }
            }

            // Look for the special entries, that cannot be decompiled and make an mapping between these and the entries from the original bnt
            var specialEntriesFromOriginal =
                original.Where(x => x.Value.StartsWith("$(") || x.Value.StartsWith("%(") || x.Value.StartsWith("&(")).ToArray();

            var nonMappedEntries = new List<BntEntry>();
            foreach (var entry in myOwnBntEntries) {
                var found = specialEntriesFromOriginal.FirstOrDefault(x => x.IsSame(entry));
                if (found == null) {
                    nonMappedEntries.Add(entry);
                }
            }

            var prioName = BACnetPropertyMap.GetLongNameFromId(87);
            var prios = Enumerable.Range(1, 16).Select(x => string.Format("{0}-{1:D2}", prioName, x)).ToArray();

            var combined2 = new List<BntEntry>();

            // First add nonmapped entries from original bnt-file to achive the same order in the bnt.
            foreach (var bntentry in original) {
                var found = nonMappedEntries.FirstOrDefault(x => x.IsSame(bntentry));
                BntEntry newEntry;
                if (found == null) {
                    newEntry = new BntEntry(bntentry, bntentry.Value);
                }
                else {
                    newEntry = new BntEntry(bntentry, found.Value);
                }
                combined2.Add(newEntry);
            }

            var newones =
                nonMappedEntries.Where(
                    z =>
                    !original.Select(
                        y => new Tuple<uint, string, uint>(y.DeviceInst, y.ObjectShortName, y.ObjInst)).ToArray().Contains(
                            new Tuple<uint, string, uint>(z.DeviceInst, z.ObjectShortName, z.ObjInst)));

            // The output is the original's rows in their order, followed by rows for objects the
            // original lacks.
            var combined3 = combined2.Concat(newones);

            // Holds the last section header written, so consecutive rows of one object share a
            // header. The same object appearing again after a different one gets a repeated
            // header.
            var lastWriteEntry = string.Empty;
            try {
                // FileMode.Create truncates an existing output file before writing.
                using(FileStream fp2 = new FileStream(outputFile, FileMode.Create, FileAccess.Write, FileShare.Read))
                using(StreamWriter strm = new StreamWriter(fp2, System.Text.Encoding.UTF8)) {
                        BntFile.CreateHeader(strm, standard, charset, originalInputFileName);

                        foreach (BntEntry fl in combined3) {
                            // The leading "\n" plus WriteLine leaves a blank line before each
                            // "[short-name instance]" header.
                            string newEntry2 = string.Format("\n[{0} {1}]", fl.ObjectShortName, fl.ObjInst);
                            if (!newEntry2.Equals(lastWriteEntry)) {
                                strm.WriteLine(newEntry2);
                                lastWriteEntry = newEntry2;
                            }

                            // A row whose property name is the text of uint.MaxValue writes only
                            // its section header, with no "name = value" line.
                            if (!uint.MaxValue.ToString().Equals(fl.PropertyName)) {
                                strm.WriteLine("{0} = {1}", fl.PropertyName, fl.Value);
                            }
                        }
                    }
            }
            catch (Exception) {
                    // Any exception while writing is reported only through userLogger; with no
                    // logger nothing is reported, and whatever was written stays on disk.
                    if (userLogger != null) { userLogger.Write(Log, "Cannot create bnt \"{0}\"", outputFile); }
                }
        }

        /// <summary>
        /// Make a check if the file pointed by the filePointer is a abc/zalrivo-file by comparing trailercookie
        /// </summary>
        /// <param name="fp"></param>
        /// <returns></returns>
        public bool IsValid(Stream fp){
            Header trailerHeader = new Header();
            Exception exp = new Exception();
            BinaryReader arfp = new BinaryReader(fp);
            // After seeking to the end, Position equals the stream length; fewer than 20 bytes
            // cannot hold the trailer.
            arfp.BaseStream.Seek(0, SeekOrigin.End);
            if (arfp.BaseStream.Position < 20) {
                return false;
            }
            // The trailer is read as a Header from the last 20 bytes. It is valid only when its
            // RecID equals the fixed constant and its type is Archive. The stream is left just
            // after the trailer, so a caller that reuses it must seek back.
            arfp.BaseStream.Seek(-20, SeekOrigin.End);
            trailerHeader.read(arfp, ref exp);
            if (trailerHeader.RecID != 1396787521 || (uint)trailerHeader.RecType != (uint)RecordType.Archive) {
                return false;
            }
            return true;
        }
    }
}
