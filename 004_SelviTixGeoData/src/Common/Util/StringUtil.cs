/*
 * Small static string helpers for yes/no text and character-level number checks.
 */
using System;

namespace SelviTix.GeoData.Common.Util
{
    public class StringUtil
    {
        /// <summary>
        /// Private constructor, so the class is used only through its static members.
        /// </summary>
        private StringUtil()
        {
        }

        public static string ConvertBool(bool val)
        {
            string result = "No";
            if (val == true)
            {
                result = "Yes";
            }

            return result;
        }

        public static bool IsNumeric(string s)
        {
            bool result = true;
            // Checks only which characters appear, not their order or count, so "1-2.3." passes
            // and "1e5" fails. An empty string returns true and null throws
            // NullReferenceException. Char.IsDigit also accepts non-ASCII decimal digits.
            for (int i = 0; i < s.Length; i++)
            {
                if (Char.IsDigit(s[i]) == true)
                {
                    result &= true;
                }
                else
                {
                    result &= (s[i].Equals('.') || s[i].Equals('-'));
                }

                if (result == false)
                {
                    break;
                }
            }

            return result;
        }

        public static bool IsInteger(string s)
        {
            bool result = true;
            // Same scan as IsNumeric except that '.' fails, e.g. "-12" passes and "1.0" does not.
            for (int i = 0; i < s.Length; i++)
            {
                if (Char.IsDigit(s[i]) == true)
                {
                    result &= true;
                }
                else
                {
                    result &= (s[i].Equals('-'));
                }

                if (result == false)
                {
                    break;
                }
            }

            return result;
        }

        public static bool IsNotEmpty(string whereClause)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
