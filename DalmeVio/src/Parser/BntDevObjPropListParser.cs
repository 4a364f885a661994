/*
 * Validates or parses a parenthesized list of property references, using BntDevObjPropParser for
 * each element. An empty list is valid. A second TryParse overload parses a single reference after
 * removing all whitespace. The overloads are picked by the type of the result argument.
 */
using System.Linq;
using System.Text.RegularExpressions;

using log4net;

using SolviNor;

using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser
{
    public static class BntDevObjPropListParser
    {
        private static ILog log = LogManager.GetLogger(typeof(BntDevObjPropListParser));
        /// <summary>
        /// Uses single parentheses on each side, so it splits at every comma between ")" and "(",
        /// unlike the object-list splitter, which needs two.
        /// </summary>
        private static readonly Regex splitter = new Regex("(?<=\\))\\s*,\\s*(?=\\()");
        private static readonly Regex patternClean = new Regex("\\s+");

        public static bool IsValid(string expr)
        {
            // Both ends must be parentheses before one layer is removed.
            if (!expr.StartsWith("(") || !expr.EndsWith(")"))
            {
                return false;
            }

            expr = SolviNor.Utils.RemoveOuterParenthesis(expr);
            string expr2 = patternClean.Replace(expr, string.Empty);
            if (expr2 == string.Empty)
            {
                return true;
            }

            string[] subExpr = splitter.Split(expr);
            // Valid only when every split piece is a valid property reference.
            return subExpr.All(BntDevObjPropParser.IsValid);
        }

        public static bool TryParse(string expr, out BntDevObjPropRef[] result, out string err)
        {
            err = string.Empty;
            result = new BntDevObjPropRef[0];

            if (!expr.StartsWith("(") || !expr.EndsWith(")"))
            {
                return false;
            }

            expr = SolviNor.Utils.RemoveOuterParenthesis(expr);
            string expr2 = patternClean.Replace(expr, string.Empty);
            if (expr2 == string.Empty)
            {
                return true;
            }

            string[] subExpr = splitter.Split(expr);

            BntDevObjPropRef[] r = new BntDevObjPropRef[subExpr.Length];
            for (int i = 0; i < subExpr.Length; i++)
            {
                // Stops at the first bad element; err comes from that element and result stays the
                // empty array.
                if (!BntDevObjPropParser.TryParse(subExpr[i], out r[i], out err))
                {
                    return false;
                }
            }

            result = r;
            return true;
        }

        /// <summary>
        /// Removes all whitespace, not only repeated spaces, before parsing one reference; input
        /// that is only whitespace gives false with an empty err.
        /// </summary>
        public static bool TryParse(string expr, out BntDevObjPropRef result, out string err)
        {
            err = string.Empty;
            result = null;

            string expr2 = patternClean.Replace(expr, string.Empty);
            if (expr2 == string.Empty)
            {
                return false;
            }

            if (!BntDevObjPropParser.TryParse(expr2, out result, out err))
            {
                return false;
            }

            return true;
        }
    }
}
