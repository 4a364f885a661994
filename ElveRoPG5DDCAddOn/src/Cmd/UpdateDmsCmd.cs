/*
 * Builds the DMS output file from the DMS input file, replacing placeholders and BACnet object ids
 * in each line. When the input file is missing, the method only reports this and still succeeds.
 * Otherwise it deletes any old output file and builds an id replacement map from the relation
 * table, which it reads as old id to new id. An empty table leaves ids unchanged. Each input line
 * is then trimmed: lines starting with # are dropped, !Replace-BMO= lines set the bmo strings used
 * by the lines after them, and all other lines get their placeholders and ids replaced.
 */
namespace ElveRo.PG5.DDC_Add_On.Cmd
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;
    using Bacnet;
    using Bacnet.Types;
    using Cmd.Params;
    using Common.Events;
    using Common.Validator;

    /// <summary>
    /// Client logic to update dms file.
    /// </summary>
    internal class UpdateDmsCmd : AbstractCmd
    {
        private readonly string inFile;
        private readonly string outFile;
        
        private readonly BacnetTypes types;
        private readonly Dictionary<BacnetId, BacnetId> relationTable;
        
        /// <summary>
        /// Both fields are null until RetrieveBmoStrings succeeds on a line; String.Replace with a
        /// null replacement removes the placeholder instead of inserting text.
        /// </summary>
        private string bmo;
        private string bmoName;
        
        protected override ClassifiedMessageText StartText
        {
            get
            {
                return new ClassifiedMessageText("@StartDmsUpdate");
            }
        }

        public UpdateDmsCmd(BacnetParams param)
        {
            this.types = param.Types;
            this.relationTable = param.RelationTable;
            this.outFile = param.DmsOutFile;
            this.inFile = param.DmsInFile;
        }

        protected override TaskResult DoAction()
        {
            var dmsFile = new FileValidator(this.inFile); 

            if (!dmsFile.IsValid())
            {
                var msg = new ClassifiedMessageText("@DmsNoInFile", ClassifiedMessageText.Level.Info);
                
                OnInform(new InformEventArgs(msg));

                return TaskResult.Success;
            }

            // The deletion happens before any input is read, so a locked output file fails the
            // task before any lines are processed.
            if (!DeleteOutputFile())
            {
                return TaskResult.Failed;
            }

            var bacnetReplaceMap = BacnetObjsToReplace();

            var escapedKeys = new List<string>();
            foreach (var key in bacnetReplaceMap.Keys)
            {
                escapedKeys.Add(Regex.Escape(key));
            }

            // The escaped keys are joined into one alternation, so "(F,3)" and "(F,5)" become a
            // pattern that matches either literal.
            var bacnetPattern = string.Join("|", escapedKeys.ToArray());

            var dms = new List<string>();
            
            // The same default encoding is used for writing, so the text keeps the encoding it was
            // read with.
            var lines = File.ReadAllLines(this.inFile, System.Text.Encoding.Default);

            foreach (var line in lines)
            {
                var normalised = line.Trim();
                
                if (normalised.StartsWith("#"))
                {
                    continue;
                }

                if (normalised.StartsWith("!Replace-BMO="))
                {
                    RetrieveBmoStrings(normalised);
                    continue;
                }
                
                normalised = normalised.Replace("//Replace-(a)//", "@")
                                        .Replace("//Replace-BMO//", this.bmo)
                                        .Replace("//Replace-BMO-Name//", this.bmoName);

                // Every line gets all id replacements in a single pass, so replaced text is not
                // replaced again.
                if (bacnetReplaceMap.Count > 0)
                {
                    // Each match is looked up in the map and replaced in a single pass. With
                    // mappings (F,3)→(F,7) and (F,7)→(F,3), a line that holds both ids swaps them
                    // instead of turning both into (F,3).
                    normalised = Regex.Replace(normalised, bacnetPattern, m => bacnetReplaceMap[m.Value]);
                }

                dms.Add(normalised);
            }

            File.WriteAllLines(this.outFile, dms, System.Text.Encoding.Default);

            return TaskResult.Success;
        }

        private bool DeleteOutputFile()
        {
            if(File.Exists(outFile))
            {
                try
                {
                    File.Delete(outFile);
                }
                catch (Exception)
                {
                    var msg = new ClassifiedMessageText(
                                "@DmsCannotDelete", new object[] { outFile }, ClassifiedMessageText.Level.Error);
                        
                    OnInform(new InformEventArgs(msg));
                    
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The family name comes from the new id's type and is used for both the key and the value.
        /// A pair whose new type is unknown gets an empty family name and is skipped.
        /// </summary>
        private Dictionary<string,string> BacnetObjsToReplace()
        {
            var result = new Dictionary<string, string>();

            foreach (var pair in this.relationTable)
            {
                var oldId = pair.Key;
                var newId = this.relationTable[oldId];

                var familyName = this.types.GetFullFamilyname(newId.Type);

                if (string.IsNullOrEmpty(familyName))
                {
                    continue;
                }

                var key = string.Format("({0},{1})", familyName, oldId.Index);
                var val = string.Format("({0},{1})", familyName, newId.Index);

                result.Add(key, val);
            }

            return result;
        }

        /// <summary>
        /// For "!Replace-BMO=A.B.C", the value "A.B.C" contains '.', so its last segment is cut to
        /// give "A.B", then bmo becomes "A:B" and bmoName "A B". An underscore value such as "A_B"
        /// is not cut. A value with neither separator leaves both fields unchanged.
        /// </summary>
        private void RetrieveBmoStrings(string bmoLine)
        {
            // Splitting into at most two parts keeps any further '=' inside the value.
            var split = bmoLine.Split(new[] {'='}, 2); 
            
            if (split.Length <= 1)
            {
                return;
            }

            var bmoComplete = split[1];

            string sep;

            if (bmoComplete.Contains("."))
            {
                sep = ".";

                bmoComplete = bmoComplete.Substring(0 , bmoComplete.LastIndexOf('.'));
            }
            else if (bmoComplete.Contains("_"))
            {
                sep = "_";
            }
            else
            {
                return;
            }

            this.bmo = bmoComplete.Replace(sep , ":");
            this.bmoName = bmoComplete.Replace(sep , " ");
        }
    }
}
