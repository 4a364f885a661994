/*
 * Validates or parses a parenthesized list of object references, one "((type,inst)...)" element
 * each. It splits the text between elements and hands each one to BntDevObjParser. An empty list
 * is valid.
 */
using System.Linq;
using System.Text.RegularExpressions;

using log4net;

using SolviNor;

using DalmeVio.Parser.BacTypes;

namespace DalmeVio.Parser
{
    public static class BntDevObjListParser
    {
        private static ILog log = LogManager.GetLogger(typeof(BntDevObjListParser));
        /// <summary>
        /// Splits only at a comma between "))" and "((", so the comma inside one element's pairs is
        /// kept.
        /// </summary>
        private static readonly Regex splitter = new Regex("(?<=\\)\\))\\s*,\\s*(?=\\(\\()");
        private static readonly Regex patternClean = new Regex("\\s+");

        public static bool IsValid(string expr)
        {
            if (!expr.StartsWith("(") || !expr.EndsWith(")"))
            {
                return false;
            }

            expr = SolviNor.Utils.RemoveOuterParenthesis(expr);
            string expr2 = patternClean.Replace(expr, string.Empty);
            // A list with only whitespace inside is valid and empty.
            if (expr2 == string.Empty)
            {
                return true;
            }

            string[] subExpr = splitter.Split(expr);

            return subExpr.All(BntDevObjParser.IsValid);
        }

        public static bool TryParse(string expr, out BntDevObjRef[] result, out string err)
        {
            err = string.Empty;
            result = new BntDevObjRef[0];

            if (!expr.StartsWith("(") || !expr.EndsWith(")"))
            {
                // Missing outer parentheses give false with an empty err.
                return false;
            }

            expr = SolviNor.Utils.RemoveOuterParenthesis(expr);
            string expr2 = patternClean.Replace(expr, string.Empty);
            if (expr2 == string.Empty)
            {
                return true;
            }

            string[] subExpr = splitter.Split(expr);

            BntDevObjRef[] r = new BntDevObjRef[subExpr.Length];
            for (int i = 0; i < subExpr.Length; i++)
            {
                // Stops at the first bad element; err comes from that element and result stays the
                // empty array.
                if (!BntDevObjParser.TryParse(subExpr[i], out r[i], out err))
                {
                    return false;
                }
            }

            result = r;
            return true;
        }

        /// <summary>
        /// Returns null on failure and an empty array for an empty list.
        /// </summary>
        public static BntDevObjRef[] Parse(string expr)
        {
            BntDevObjRef[] r;
            string err;

            if (!TryParse(expr, out r, out err))
            {
                return null;
            }

            return r;
        }
    }
}
