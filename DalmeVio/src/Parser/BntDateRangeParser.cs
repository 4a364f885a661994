/*
 * Parses a date range written "((date),(date))". It strips the outer parentheses, splits once at
 * the comma between the dates, and parses each date with BntDateParser. The error text says which
 * date failed.
 */
using System;
using System.Text.RegularExpressions;

using SolviNor;

using DrasaNo;

namespace DalmeVio.Parser
{
    public static class BntDateRangeParser
    {
        /// <summary>
        /// Splits at a comma between ")" and "(", with whitespace allowed around it.
        /// </summary>
        private static readonly Regex splitter = new Regex("(?<=\\))\\s*,\\s*(?=\\()");

        public static bool TryParse(string expr, out BacDate[] value, out string err)
        {
            // On failure value holds two null slots, or stays at this preset.
            value = new BacDate[2];
            err = string.Empty;

            expr = SolviNor.Utils.RemoveOuterParenthesis(expr);

            string[] dates = splitter.Split(expr);
            if (dates.Length != 2)
            {
                err = "Invalid date range, must be 2 dates";
                return false;
            }

            BacDate v1;
            string err2;
            if (!BntDateParser.TryParse(dates[0], out v1, out err2))
            {
                err = string.Format("Incorrect date 1 {0}", err2);
                return false;
            }

            BacDate v2;
            if (!BntDateParser.TryParse(dates[1], out v2, out err2))
            {
                err = string.Format("Incorrect date 2 {0}", err2);
                return false;
            }

            value = new[] { v1, v2 };

            return true;
        }
    }
}
