/*
 * Builds a change report for the BACnet .bnt file in memory and writes it to the log file path
 * taken from DeviceInfo. A session starts with NewBacnetFile or UpdatedBacnetFile, which clear
 * every buffer and counter and write the header text. NewObject, UpdatedObject and RemovedObject
 * then append entries to separate buffers and increment their counters. WriteLogFile joins the
 * removed, added and updated sections, a footer with the counts and any earlier log content, then
 * overwrites the file, so the newest session is always at the top. All state lives in one lazily
 * created shared instance, and file errors are silently ignored.
 */
#region Using Directives

using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.Generic;
using ElveRo.PG5.DDC_Add_On.Bacnet.Entities;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using ElveRo.PG5.DDC_Add_On.Common;

#endregion

namespace ElveRo.PG5.DDC_Add_On.Bacnet
{
    class BacnetLogger
    {
        #region Private Fields

        // Creates a instance of a BacnetLogger object.
        private static readonly object CrationLock = new object();
        /// <summary>
        /// Volatile so that a thread that sees a non-null value in the double-checked getter also
        /// sees a fully constructed object.
        /// </summary>
        private static volatile BacnetLogger _instance;
    
        // Counters to keep count on number of different entries.
        private int _nbAddedObjs = 0;
        private int _nbUpdatedObjs = 0;
        private int _nbRemovedObjs = 0;

        /// <summary>
        /// Holds the previous log text from its first "====" line onward, preceded by two blank
        /// lines; it is appended last so older sessions end up below the new one.
        /// </summary>
        private readonly StringBuilder _existingEntries= new StringBuilder();
        /// <summary>
        /// Receives the headers at session start and everything else only in WriteLogFile.
        /// </summary>
        private readonly StringBuilder _newLogfileData = new StringBuilder();
        private readonly StringBuilder _addedObjs      = new StringBuilder();
        private readonly StringBuilder _removedObjs    = new StringBuilder();
        private readonly StringBuilder _updatedObjs    = new StringBuilder();
        #endregion

        #region Instance

        internal static BacnetLogger Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (CrationLock)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance between the outer check and taking the lock.
                        if (_instance == null)
                        {
                            _instance = new BacnetLogger();
                        }
                    }
                }
                return _instance;
            }
        }

        private BacnetLogger() { }

        #endregion

        #region Required Functions

        /// <summary>
        /// Starts a session for a newly created .bnt file. The old log is deleted and
        /// _existingEntries stays empty, so no earlier history is carried over.
        /// </summary>
        internal void NewBacnetFile()
        {
            Reset();
            AddHeader();
            AddUpdateHeader(true);

            try
            {
                string logFile = DeviceInfo.Instance.LogFilePath;
                if (File.Exists(logFile))
                {
                    File.Delete(logFile);
                }
            }
            catch
            {
                // Do nothing
            }
        }
        /// <summary>
        /// Starts a session for an updated .bnt file and keeps the existing log history so it can
        /// be appended beneath the new entries.
        /// </summary>
        internal void UpdatedBacnetFile()
        {
            Reset();
            AddHeader();
            AddUpdateHeader(false);

            if (File.Exists(DeviceInfo.Instance.LogFilePath))
            {
                ReadExistingLogEntries();
            }
        }

        private void ReadExistingLogEntries()
        {
            try
            {
                List<string> prevEntries = File.ReadAllLines(DeviceInfo.Instance.LogFilePath).ToList();
                // Finds the first session block; its update header begins with a line of '='. For
                // example, after the five star lines and two blank lines the match is at index 7,
                // and RemoveRange(0, 7) drops the old star header so it is not repeated.
                int startIndex = prevEntries.FindIndex(entry => entry.StartsWith("===="));
                if (startIndex >= 0)
                {
                    prevEntries.RemoveRange(0, startIndex);
                    _existingEntries.AppendLine();
                    _existingEntries.AppendLine();
                    // Joined without a trailing newline, so the file ends at the last old line.
                    _existingEntries.Append(string.Join(Environment.NewLine, prevEntries));
                }
            }
            catch
            {
                // Do Nothing
            }
        }

        /// <summary>
        /// The sections are concatenated in the order removed, added, updated, followed by the
        /// footer and then the old history. One of the session-start methods must run first,
        /// because it writes the headers and clears the buffers.
        /// </summary>
        internal void WriteLogFile()
        {
            _newLogfileData.Append(_removedObjs);
            _newLogfileData.Append(_addedObjs);
            _newLogfileData.Append(_updatedObjs);
            AddFooter();
            _newLogfileData.Append(_existingEntries);

            try
            {
                // With the append flag set to false, the file is truncated and fully rewritten
                // with the system default encoding.
                using (var writer = new StreamWriter(DeviceInfo.Instance.LogFilePath, false, Encoding.Default))
                {
                    writer.Write(_newLogfileData.ToString());
                }
            }
            catch
            {
                // Do nothing
            }
        }

        #endregion

        #region Logging Entry Functions

        /// <summary>
        /// oldIndex is the object's index in DDC_Bacnet.bnt, and obj.Index is its new index. For a
        /// type that prints as "AI" with index 5 and oldIndex 2, the entry reads "ADDED : [AI 5]
        /// (in DDC_Bacnet.bnt [AI 2])".
        /// </summary>
        internal void NewObject(ObjectEntry obj, uint oldIndex)
        {
            if (obj == null || obj.Type == null || obj.Properties == null)
                return;

            string fromFile = string.Format("(in DDC_Bacnet.bnt [{0} {1}])", obj.Type, oldIndex);
            string entry = string.Format("ADDED : [{0} {1}] {2}", obj.Type, obj.Index, fromFile);

            _addedObjs.AppendLine(entry);
            _addedObjs.AppendLine();
            _nbAddedObjs++;
        }

        internal void UpdatedObject(BacnetTypes types, ObjectEntry obj, string newKey, string oldKey, string newValue, string oldValue)
        {
            // The change is skipped when either key is a reference property of the object's type
            // according to the given BacnetTypes.
            if (obj.Type == null || (newKey != null && types.IsRefProperty(obj.Type, newKey)) || (oldKey != null && types.IsRefProperty(obj.Type, oldKey)))
                return;

            string line1 = string.Format("UPDATED : [{0} {1}]", obj.Type, obj.Index);
            _updatedObjs.AppendLine(line1);

            // Both values present means a changed value; a null old value is treated as a new
            // property (even when the new value is also null); otherwise the property was removed.
            if (oldValue != null && newValue != null)
                UpdatedProperty(newKey, oldKey, newValue, oldValue);

            else if (oldValue == null)
                AddedProperty(newKey, newValue);

            else
                RemovedProperty(oldKey, oldValue);

            _updatedObjs.AppendLine();
            // Counts one update per call, so several property changes on one object add several to
            // the total.
            _nbUpdatedObjs++;
        }

        private void UpdatedProperty(string newKey, string oldKey, string newValue, string oldValue)
        {
            string line2 = string.Format("\tFROM : {0} = {1}", oldKey, oldValue);
            string line3 = string.Format("\tTO : {0} = {1}", newKey, newValue);

            _updatedObjs.AppendLine(line2);
            _updatedObjs.AppendLine(line3);
        }

        private void AddedProperty(string newKey, string newValue)
        {
            string line = string.Format("\tNEW PROPERTY : {0} = {1}", newKey, newValue);
            _updatedObjs.AppendLine(line);
        }

        private void RemovedProperty(string oldKey, string oldValue)
        {
            string line = string.Format("\tREMOVED PROPERTY : {0} = {1}", oldKey, oldValue);
            _updatedObjs.AppendLine(line);
        }

        internal void RemovedObject(BacnetObject obj)
        {
            if (obj == null || obj.Type == null)
                return;

            // Unlike NewObject, only the object's current type and index are logged.
            string entry = string.Format("REMOVED : [{0} {1}]", obj.Type, obj.Index);
            _removedObjs.AppendLine(entry);
            _removedObjs.AppendLine();
            _nbRemovedObjs++;
        }

        #endregion

        #region Header Helper Methods

        /// <summary>
        /// Writes the session banner; creation selects the "created on" title instead of "changes
        /// from", followed by the local time as abbreviated month, day, year and hours:minutes.
        /// </summary>
        private void AddUpdateHeader(bool creation)
        {
            string line3 = "====   Changes on the BACnet.bnt file from:    =====";
            if (creation)
                line3 = "====        BACnet.bnt file created on:        =====";

            _newLogfileData.AppendLine();
            _newLogfileData.AppendLine();
            // These three Appends and the following AppendLine produce a single long line of '=';
            // its leading "====" is what ReadExistingLogEntries searches for.
            _newLogfileData.Append("====================================================");
            _newLogfileData.Append("====================================================");
            _newLogfileData.Append("====================================================");
            _newLogfileData.AppendLine("====================================================");
            _newLogfileData.AppendLine(line3);
            _newLogfileData.AppendLine(string.Format("====           {0}            =====", DateTime.Now.ToString("MMM dd, yyyy (HH:mm)")));
            _newLogfileData.AppendLine("====================================================");
            _newLogfileData.AppendLine();
        }

        private void AddHeader()
        {
            _newLogfileData.AppendLine("****************************************************");
            _newLogfileData.AppendLine("****************************************************");
            _newLogfileData.AppendLine("********        DDC_Add-on LogFile      ************");
            _newLogfileData.AppendLine("****************************************************");
            _newLogfileData.AppendLine("****************************************************");
        }

        private void AddFooter()
        {
            _newLogfileData.AppendLine("====================================================");
            // The counts gathered since the last Reset, e.g. "========= 3 added / 1 updated / 0
            // removed ==========".
            _newLogfileData.AppendLine(string.Format("========= {0} added / {1} updated / {2} removed ==========", _nbAddedObjs, _nbUpdatedObjs, _nbRemovedObjs));
            _newLogfileData.Append("====================================================");
            _newLogfileData.Append("====================================================");
            _newLogfileData.Append("====================================================");
            _newLogfileData.AppendLine("====================================================");
        }

        /// <summary>
        /// Clears all buffers and counters so that state from one session cannot leak into the
        /// next.
        /// </summary>
        private void Reset()
        {
            _existingEntries.Clear();
            _newLogfileData.Clear();
            _addedObjs.Clear();
            _removedObjs.Clear();
            _updatedObjs.Clear();

            _nbAddedObjs = 0;
            _nbUpdatedObjs = 0;
            _nbRemovedObjs = 0;
        }
        #endregion
    }
}
