/*
 * String extension helpers for parenthesized expressions: stripping or peeling outer brackets,
 * checking that parentheses nest, splitting out top-level bracket groups, removing whitespace and
 * removing surrounding quotes. ReduceParenthesis relies on IsBalanced so that it only peels
 * brackets enclosing the whole string, and CleanSpaces uses the shared regex field.
 */
namespace SolviNor
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public static class Utils
    {
        public static string RemoveOuterParenthesis(this string expr)
        {
            // Strips one pair without checking that the brackets match each other, so "(a)+(b)"
            // becomes "a)+(b".
            if (expr.StartsWith("(") && expr.EndsWith(")"))
            {
                expr = expr.Substring(1, expr.Length - 2);
            }

            return expr;
        }

        public static string ReduceParenthesis(this string expr)
        {
            // The inner-balance check stops peeling when the first "(" closes early, so "(a)+(b)"
            // stays whole while "((a))" reduces to "a".
            while (expr.StartsWith("(") && expr.EndsWith(")") && expr.IsBalanced() && expr.Substring(1, expr.Length-2).IsBalanced())
            {
                expr = expr.Substring(1, expr.Length - 2);
                // An empty result ends the peeling, so "(())" gives "".
                if (expr == string.Empty)
                {
                    return expr;
                }
            }

            return expr;
        }

        public static string CleanSpaces(this string expr)
        {
            return cleanEx.Replace(expr, string.Empty);
        }

        public static bool IsBalanced(this string input)
        {
            int level = 0;
            foreach (char c in input)
            {
                if (c == '(')
                    level++;
                if (c == ')')
                    level--;
                // A closer before its opener fails at once even when counts match, as in ")(".
                if (level < 0)
                    return false;
            }

            return (level == 0);
        }

        public static string[] ParenthesisSplitter(this string input)
        {
            List<string> result = new List<string>();

            int level = 0;
            int start = 0;

            for (int i = 0; i < input.Length; ++i)
            {
                if (input[i] == '(')
                {
                    // Only top-level openers set the start, so nested groups stay inside one
                    // piece: "(a(b))c(d)" gives "(a(b))" and "(d)", and text outside groups is
                    // dropped.
                    if (level++ == 0)
                    {
                        start = i;
                    }
                }

                if (input[i] == ')')
                {
                    if (--level == 0)
                    {
                        result.Add(input.Substring(start, i - start + 1));
                    }
                }

                // level is < 0
                // Unequal parenthesis start.length != end.length
                if (level < 0)
                {
                    return new string[0];
                }
            }

            // more parenthesis
            // Unequal parenthesis start.length != end.length
            if (level > 0)
            {
                return new string[0];
            }

            return result.ToArray();
        }

        /// <summary>
        /// This will strip outside quotes
        /// "\"my quote\" is missing another \" yo \"" -> "my quote" is missing another \" yo "
        /// </summary>
        public static string RemoveQuotes(this string input)
        {
            if (input == null
                || input.Length <= 1
                || !(input.StartsWith("\"") && input.EndsWith("\""))
                && !(input.StartsWith("'") && input.EndsWith("'")))
                return input;
            // Both ends must carry the same quote kind, and inner quotes are kept.
            return input.Substring(1, input.Length - 2);
        }

        /// <summary>
        /// Matches runs of any whitespace, including tabs and newlines.
        /// </summary>
        private static readonly Regex cleanEx = new Regex(@"\s+");
    }
}
