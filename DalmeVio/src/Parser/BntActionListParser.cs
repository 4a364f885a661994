/*
 * Turns a nested action-list text into a jagged array of BacActionRefEntry, one inner array per
 * list. Regex splitters peel the text apart level by level. First they split it into lists, then
 * into entries, then each entry into an optional device part, an object part and a seven-field
 * property part. Leaf fields are split on plain commas and handed to the entry's setters. A
 * malformed structure aborts the parse with an empty result. A setter that rejects its field only
 * adds to a failure count, so parsing goes on and the partly filled result is kept.
 */
using System;
using System.Text.RegularExpressions;

using log4net;

using SolviNor;

namespace DalmeVio.Parser
{
    using global::System.IO;

    using DrasaNo;
    using DrasaNo.BACEncoder;

    public class BntActionListParser
    {
        /// <summary>
        /// Splits only at a comma with two closing parentheses just before it and three opening
        /// ones just after it, which is the boundary between lists.
        /// </summary>
        private static readonly Regex splitter1 = new Regex("(?<=\\){2}),(?=\\({3})");
        /// <summary>
        /// Splits at a comma between ")" and "((", which is the boundary between entries of one
        /// list.
        /// </summary>
        private static readonly Regex splitter2 = new Regex("(?<=\\){1}),(?=\\({2})");
        /// <summary>
        /// Splits after every ")" followed by a comma, separating the device, object and property
        /// parts of one entry.
        /// </summary>
        private static readonly Regex splitter3 = new Regex("(?<=\\){1}),");
        private static readonly Regex splitter4 = new Regex(",");

        private static ILog log = LogManager.GetLogger(typeof(BntActionListParser));

        /// <summary>
        /// Returns whatever TryParse left in the result, even when it failed: an empty array for a
        /// structural error, or a partly filled one when only setters failed.
        /// </summary>
        public static BacActionRefEntry[][] Parse(string expr, out string err)
        {
            BacActionRefEntry[][] a;
            TryParse(expr, out a, out err);
            return a;
        }

        public static bool TryParse(string expr, out BacActionRefEntry[][] result, out string err)
        {
            // Preset so the early true return for an empty expression yields no entries.
            result = new BacActionRefEntry[0][];
            // Spaces are cleaned and one layer of outer parentheses is removed before the first
            // split.
            expr = SolviNor.Utils.RemoveOuterParenthesis(SolviNor.Utils.CleanSpaces(expr));
            //empty expression is valid
            if (expr == string.Empty)
            {
                err = string.Empty;
                return true;
            }

            // Set before parsing so every structural failure below reports this message.
            err = "Invalid expression";

            string[] subExpr1 = splitter1.Split(expr);
            if (subExpr1.Length == 0)
            {
                return false;
            }

            // Counts rejected fields across all entries, and the final return depends on it.
            int fail = 0;

            result = new BacActionRefEntry[subExpr1.Length][];
            for (int i = 0; i < subExpr1.Length; i++)
            {
                string f = subExpr1[i];

                string[] subExpr2 = splitter2.Split(SolviNor.Utils.RemoveOuterParenthesis(f));
                result[i] = new BacActionRefEntry[subExpr2.Length];
                for (int j = 0; j < subExpr2.Length; j++)
                {
                    string g = subExpr2[j];

                    string[] subExpr3 = splitter3.Split(SolviNor.Utils.RemoveOuterParenthesis(g));
                    
                    result[i][j] = new BacActionRefEntry();

                    BacActionRefEntry entry = result[i][j];
                    // Index into subExpr3 of the object part: 0 without a device part and 1 with
                    // one.
                    int m = 0;
                    // Two parts mean there is no device part, so the device is set to null.
                    if (subExpr3.Length == 2)
                    {
                        if (!entry.setDeviceInst(null))
                        {
                            fail++;
                        }
                    }
                    else if (subExpr3.Length == 3)
                    {
                        // The device part is split on commas and only its second field is used as
                        // the device instance.
                        string[] subExpr4 = splitter4.Split(SolviNor.Utils.RemoveOuterParenthesis(subExpr3[0]));
                        if (!entry.setDeviceInst(subExpr4[1]))
                        {
                            fail++;
                        }
                        m = 1;
                    }
                    else
                    {
                        // Any other part count drops everything parsed so far and returns an empty
                        // result.
                        result = new BacActionRefEntry[0][];
                        return false;
                    }

                    // m++ reads the object part and moves m on to the property part.
                    string[] subExpr5 = splitter4.Split(SolviNor.Utils.RemoveOuterParenthesis(subExpr3[m++]));
                    
                    if (subExpr5.Length != 2)
                    {
                        result = new BacActionRefEntry[0][];
                        return false;
                    }

                    if (!entry.setObjType(subExpr5[0], BACnetObjectMap.LongName2Id))
                    {
                        fail++;
                    }

                    if (!entry.setObjInst(subExpr5[1]))
                    {
                        fail++;
                    }

                    string[] subExpr6 = splitter4.Split(SolviNor.Utils.RemoveOuterParenthesis(subExpr3[m]));
                    // Seven fields in this order: property, index, value, priority, post delay,
                    // quit and write success.
                    if (subExpr6.Length != 7)
                    {
                        result = new BacActionRefEntry[0][];
                        return false;
                    }

                    if (!entry.setPropType(subExpr6[0], BACnetPropertyMap.LongName2Id))
                    {
                        fail++;
                    }

                    if (!entry.setPropIndex(subExpr6[1]))
                    {
                        fail++;
                    }

                    BacTaggedValue tv;
                    // A failure of this call is added to fail; its message can overwrite err.
                    if (!BntTaggedValueParser.TryParse(subExpr6[2], out tv, out err))
                    {
                        fail++;
                    }
                    // Assigned even when the value parse failed.
                    entry.taggedValue = tv;

                    if (!entry.setPrio(subExpr6[3]))
                    {
                        fail++;
                    }

                    if (!entry.setPostDelay(subExpr6[4]))
                    {
                        fail++;
                    }

                    if (!entry.setQuit(subExpr6[5]))
                    {
                        fail++;
                    }

                    if (!entry.setWriteSucess(subExpr6[6]))
                    {
                        fail++;
                    }
                }
            }

            // True only when no field was rejected; when false, result still holds the entries
            // that were built.
            return fail == 0;
        }
    }
}
