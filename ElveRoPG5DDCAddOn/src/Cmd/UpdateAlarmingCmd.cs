/*
 * Copies alarm texts from a DDC alarming file into an S-Web text file of ';'-separated key/value
 * lines, after checking that every alarm list fits. DoAction runs the steps in a fixed order:
 * validate both paths, read the DDC texts through AlarmingReader, read the S-Web file, compare
 * list sizes, overwrite values, then rewrite the S-Web file. Each step relies on the dictionaries
 * filled by the steps before it. Any failure reports a classified message and stops with Failed.
 * Alarm lists are recognised by keys of the form A.Alarm.<list>.MyName_<number>.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ElveRo.PG5.Alarming;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Common.Validator;

namespace ElveRo.PG5.DDC_Add_On.Cmd
{
    internal class UpdateAlarmingCmd : AbstractCmd
    {
        internal const string DefaultSWebFile = "SWebText.csv";
        private readonly string _ddcAlarmingFile;
        private readonly string _sWebTextFile;
        /// <summary>
        /// Alarm texts from the DDC file, keyed the same way as the S-Web keys; filled in DoAction
        /// before any comparison.
        /// </summary>
        private Dictionary<string, string> _ddcalarmingDict;
        /// <summary>
        /// S-Web keys mapped to their second field, or to null when the line is not exactly two
        /// fields; filled by ReadSWebText and written back by WriteSWebTextFile.
        /// </summary>
        private Dictionary<string, string> _sWebDict;

        private const int NbWebParts = 2;
        /// <summary>
        /// Group 1 is the list name and group 2 the alarm number, e.g. A.Alarm.Pumps.MyName_12
        /// gives list "Pumps" and number 12; the pattern is anchored, so keys with extra text
        /// before or after it do not match.
        /// </summary>
        private static readonly Regex NumberListRe = new Regex(@"^A\.Alarm\.(.*)\.MyName_([0-9]+)$");

        protected override ClassifiedMessageText StartText
        {
            get { return new ClassifiedMessageText("@StartAlarmUpdate"); }
        }

        /// <summary>
        /// Gives only the file name, without its folder, for use in messages; it is empty when no
        /// path was given.
        /// </summary>
        internal string AlarmingFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_ddcAlarmingFile))
                    return string.Empty;
                return Path.GetFileName(_ddcAlarmingFile);
            }
        }

        internal string SWebFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_sWebTextFile))
                    return string.Empty;
                return Path.GetFileName(_sWebTextFile);
            }
        }

        internal UpdateAlarmingCmd(AlarmingParams param)
        {
            _ddcAlarmingFile = param.AlarmingFile;
            _sWebTextFile = param.SWebPath;
        }

        protected override TaskResult DoAction()
        {
            bool success;
            try
            {
                success = FilesExist();
                if (success == false)
                    return TaskResult.Failed;

                AlarmingReader ddcAlarmingReader = new AlarmingReader(_ddcAlarmingFile);
                _ddcalarmingDict = ddcAlarmingReader.RetrieveAlarmTexts();

                ReadSWebText();

                success = CheckAlarmCnt();
                if (success == false)
                    return TaskResult.Failed;

                UpdateSWebText();

                success = WriteSWebTextFile();
                return success ? TaskResult.Success : TaskResult.Failed;
            }
            catch (Exception ex)
            {
                // Any exception from reading, parsing or updating ends the command here with its
                // message, so it does not reach the worker.
                ClassifiedMessageText classifiedText = new ClassifiedMessageText("@ErrorDuringUpdate", new object[] { ex.Message }, ClassifiedMessageText.Level.Error);
                OnInform(new InformEventArgs(classifiedText));
                return TaskResult.Failed;
            }
        }

        private void ReadSWebText()
        {
            // Encoding.Default is used both here and in WriteSWebTextFile, so the file is read and
            // written with the same code page.
            string[] sWebLines = File.ReadAllLines(_sWebTextFile, Encoding.Default);
            _sWebDict = new Dictionary<string, string>();
            foreach (string line in sWebLines)
            {
                string[] parts = line.Split(';');
                string option = parts[0];
                string value = null;
                // A line with no ';' or with more than one keeps a null value, which
                // WriteSWebTextFile writes back as the bare key.
                if (parts.Length == NbWebParts)
                {
                    value = parts[1];
                }

                // Only the first line for a key is kept; later lines with the same key are dropped
                // and not written back.
                if (_sWebDict.ContainsKey(option) == false)
                {
                    _sWebDict.Add(option, value);
                }
            }
        }

        /// <summary>
        /// Each DDC alarm list must exist in the S-Web file, and neither its highest alarm number
        /// nor its entry count may exceed the S-Web list's. Every problem is reported before false
        /// is returned, so all mismatches show at once. E.g. a DDC list Pumps reaching MyName_12
        /// against S-Web Pumps reaching MyName_10 fails the maximum check.
        /// </summary>
        private bool CheckAlarmCnt()
        {
            Dictionary<string, ListOption> ddcListOptions = GetListOptions(_ddcalarmingDict);
            Dictionary<string, ListOption> swebListOptions = GetListOptions(_sWebDict);

            bool result = true;
            foreach (var ddcList in ddcListOptions)
            {
                string listName = ddcList.Key;
                ListOption ddcOption = ddcList.Value;

                if (swebListOptions.ContainsKey(listName))
                {
                    if (ddcOption.Max > swebListOptions[listName].Max)
                    {
                        object[] args = { listName, AlarmingFileName, ddcOption.Max, SWebFileName, swebListOptions[listName].Max };
                        ClassifiedMessageText classifiedText = new ClassifiedMessageText("@Alarming_TooHighAlramNumber", args, ClassifiedMessageText.Level.Error);
                        OnInform(new InformEventArgs(classifiedText));
                        result = false;
                    }
                    if (ddcOption.Count > swebListOptions[listName].Count)
                    {
                        object[] args = { listName, AlarmingFileName, ddcOption.Count, SWebFileName, swebListOptions[listName].Count };
                        ClassifiedMessageText classifiedText = new ClassifiedMessageText("@Alarming_ListTooMuchEntries", args, ClassifiedMessageText.Level.Error);
                        OnInform(new InformEventArgs(classifiedText));
                        result = false;
                    }
                }
                else
                { // list not in swebTxt
                    object[] args = { listName, AlarmingFileName, SWebFileName };
                    ClassifiedMessageText classifiedText = new ClassifiedMessageText("@Alarming_UnknownList", args, ClassifiedMessageText.Level.Error);
                    OnInform(new InformEventArgs(classifiedText));
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Only keys already in the S-Web file are updated, and DDC texts with other keys are not
        /// added. Alarm-name keys with no DDC text become "-", and all other keys keep their value.
        /// </summary>
        private void UpdateSWebText()
        {
            // The keys are copied first so the dictionary is not changed while it is being
            // enumerated.
            List<string> keys = _sWebDict.Keys.ToList();
            for (int index = 0; index < keys.Count; index++)
            {
                string myKey = keys[index];
                if (_ddcalarmingDict.ContainsKey(myKey))
                {
                    _sWebDict[myKey] = _ddcalarmingDict[myKey];
                }
                else if (NumberListRe.IsMatch(myKey))
                {
                    _sWebDict[myKey] = "-";
                }
            }
        }

        private bool WriteSWebTextFile()
        {
            try
            {
                // Passing false for append means the file is overwritten in place; a write failure
                // is reported with the file name and returns false instead of throwing.
                using (StreamWriter writer = new StreamWriter(_sWebTextFile, false, Encoding.Default))
                {
                    foreach (var myLine in _sWebDict)
                    {
                        if (myLine.Value == null)
                        {
                            writer.WriteLine(myLine.Key);
                        }
                        else
                        {
                            writer.WriteLine("{0};{1}", myLine.Key, myLine.Value);
                        }
                    }
                }
            }
            catch
            {
                ClassifiedMessageText classifiedText = new ClassifiedMessageText("@Alarming_ErrorWriteSWebText", new object[] { SWebFileName }, ClassifiedMessageText.Level.Error);
                OnInform(new InformEventArgs(classifiedText));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the DDC path with FileValidator and the S-Web path with SWebTextFileValidator and
        /// stops at the first invalid one; the S-Web message shows the given path, or an empty
        /// string when it is null.
        /// </summary>
        private bool FilesExist()
        {
            #region DDC_Alarming.csv

            FileValidator fileValidator = new FileValidator(_ddcAlarmingFile);
            if (fileValidator.IsValid() == false)
            {
                ClassifiedMessageText classifiedText = new ClassifiedMessageText("@Alarming_InvalidAlarmingPath", new object[] { "DDC_Alarming.csv" }, ClassifiedMessageText.Level.Error);
                OnInform(new InformEventArgs(classifiedText));
                return false;
            }
            #endregion

            #region SWebText

            fileValidator = new SWebTextFileValidator(_sWebTextFile);
            if (fileValidator.IsValid() == false)
            {
                ClassifiedMessageText classifiedText = new ClassifiedMessageText("@Alarming_InvalidSWebPath", new object[] { _sWebTextFile ?? string.Empty }, ClassifiedMessageText.Level.Error);
                OnInform(new InformEventArgs(classifiedText));
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Groups alarm-name keys by list and keeps each list's highest alarm number and a count of
        /// its keys; other keys are skipped. The first key of a list starts Count at 0 and each
        /// later key adds one, e.g. MyName_3 and MyName_7 in list X give Count 1 and Max 7. Both
        /// dictionaries are counted the same way, so CheckAlarmCnt compares like with like.
        /// </summary>
        private static Dictionary<string, ListOption> GetListOptions(Dictionary<string, string> dict)
        {
            Dictionary<string, ListOption> listOptions = new Dictionary<string, ListOption>();
            foreach (var element in dict)
            {
                Match match = NumberListRe.Match(element.Key);
                if (match.Success == false || match.Groups.Count <= 2)
                    continue;

                string listName = match.Groups[1].Value;
                // The group holds only digits, but a number too large for int throws
                // OverflowException, which DoAction's handler reports.
                int alarmCnt = int.Parse(match.Groups[2].Value);
                if (listOptions.ContainsKey(listName))
                {
                    listOptions[listName].Count++;
                    if (listOptions[listName].Max < alarmCnt)
                    {
                        listOptions[listName].Max = alarmCnt;
                    }
                }
                else
                {
                    listOptions.Add(listName, new ListOption(0, alarmCnt));
                }
            }
            return listOptions;
        }

        /// <summary>
        /// Per-list figures built by GetListOptions; Count and Max are changed in place as keys are
        /// scanned.
        /// </summary>
        protected class ListOption
        {
            internal int Count { get; set; }
            internal int Max { get; set; }
            internal ListOption(int count, int max)
            {
                Count = count;
                Max = max;
            }
        }
    }
}
