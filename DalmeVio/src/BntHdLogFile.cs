/*
 * Writes trend-log descriptor sections in an INI-like text layout to a file named BACnet.hdf
 * inside the folder given to the constructor. The first successful Process call after construction
 * creates or truncates the file; every later call appends a new section after a blank line. Each
 * section holds the fixed header, an FboxName built from the parent object's instance number, a
 * record count and one block per entry. Both overloads share the inUse flag, and the array
 * overload also shares the running record counter, which is never reset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

using log4net;

using DalmeVio.Parser.BacTypes;

namespace DalmeVio
{
    public class BntHdLogFile
    {

        #region Fields

        /// <summary>
        /// Logger for this class; used only to report a file that cannot be opened.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The embedded line breaks make this one WriteLine call emit six header lines.
        /// </summary>
        private const String HEADER = "[HDLogFile]\nVersion=2\nMemory=BACnet\nFolder=S.BNT.TrendlogPath\nFolderContent=Day\nMailbox=S.BNT.TrendlogMailbox";
        private const String FILENAME = "BACnet.hdf";
        private readonly String filePath;

        /// <summary>
        /// False until a file open succeeds; it chooses Create for the first write and Append for
        /// every later write.
        /// </summary>
        private bool inUse;
        /// <summary>
        /// Starts at 1 and is advanced only by the array overload, so numbering carries across
        /// calls: two calls with 2 entries each write Record 1, 2, then Record 3, 4.
        /// </summary>
        private int recordNumber;

        #endregion

        public BntHdLogFile(string path)
        {
            filePath = Path.Combine(path, FILENAME);
            inUse = false;
            recordNumber = 1;
        }

        public void Process(HdLogEntry entry, BACnetBntProperty prop)
        {
            // If the open below fails, inUse keeps its old value, so the next call tries the same
            // mode again.
            var fmode = (inUse) ? FileMode.Append : FileMode.Create;
            FileStream fstream;
            try
            {
                // FileShare.Read lets other readers open the file while it is being written.
                fstream = new FileStream(filePath, fmode, FileAccess.Write, FileShare.Read);
                inUse = true;
            }
            catch (System.Exception e)
            {
                log.ErrorFormat("HdLogEntry error {0}", e.Message);
                return;
            }

            TextWriter writer = new StreamWriter(fstream, Encoding.Default);
            // Separates this section from the previous one in the file.
            if (fmode == FileMode.Append) writer.WriteLine();
            writer.WriteLine(HEADER);
            // The 000 format pads to at least three digits: instance 7 gives T_007, 1234 gives
            // T_1234.
            writer.WriteLine("FboxName=T_{0:000}", prop.ParentObject.ObjectInfo.ObjInstanceNumber);
            // The embedded line break plus WriteLine leaves a blank line before the record block.
            writer.WriteLine("Records=1\n");
            // This overload always writes its single record as Record 1 and leaves recordNumber
            // untouched.
            writer.WriteLine("[Record 1]");
            // Only an exactly empty name falls back to the property name; a null name is written
            // as nothing after the equals sign.
            writer.WriteLine("Name={0}", (entry.Name == String.Empty) ? prop.Name : entry.Name);
            writer.WriteLine("Format={0}", entry.Format);
            writer.WriteLine("Unit={0}", entry.Unit);
            writer.WriteLine("Colour={0},{1},{2}", entry.ColorR, entry.ColorG, entry.ColorB);
            // A missing bound is still written as a key with an empty value.
            writer.WriteLine(entry.Ymin.HasValue
                                     ? String.Format("Y-Axis min={0}", entry.Ymin.Value)
                                     : "Y-Axis min=");
            writer.WriteLine(entry.Ymax.HasValue
                                     ? String.Format("Y-Axis max={0}", entry.Ymax.Value)
                                     : "Y-Axis max=");

            // Closing the writer also closes the underlying FileStream.
            writer.Close();
        }

        public void Process(HdLogEntry[] entries, BACnetBntProperty prop)
        {
            FileMode fmode = (inUse) ? FileMode.Append : FileMode.Create;
            FileStream fstream;
            try
            {
                fstream = new FileStream(filePath, fmode, FileAccess.Write, FileShare.Read);
                inUse = true;
            }
            catch (System.Exception e)
            {
                log.ErrorFormat("HdLogEntry error {0}", e.Message);
                return;
            }

            TextWriter writer = new StreamWriter(fstream, Encoding.Default);
            if (fmode == FileMode.Append) writer.WriteLine();
            writer.WriteLine(HEADER);
            // The M_ prefix distinguishes multi-entry sections from the T_ prefix of the
            // single-entry overload.
            writer.WriteLine("FboxName=M_{0:000}", prop.ParentObject.ObjectInfo.ObjInstanceNumber);
            // The count is this call's entry count, while the record numbers below continue from
            // earlier calls.
            writer.WriteLine("Records={0}\n", entries.Length);

            foreach (HdLogEntry entry in entries)
            {
                writer.WriteLine("[Record {0}]", recordNumber++);
                writer.WriteLine("Name={0}", (entry.Name == String.Empty) ? prop.Name : entry.Name);
                writer.WriteLine("Format={0}", entry.Format);
                writer.WriteLine("Unit={0}", entry.Unit);
                writer.WriteLine("Colour={0},{1},{2}", entry.ColorR, entry.ColorG, entry.ColorB);
                writer.WriteLine(entry.Ymin.HasValue
                                         ? String.Format("Y-Axis min={0}", entry.Ymin.Value)
                                         : "Y-Axis min=");
                writer.WriteLine(entry.Ymax.HasValue
                                         ? String.Format("Y-Axis max={0}", entry.Ymax.Value)
                                         : "Y-Axis max=");
            }
            writer.Close();
        }

    }
}
