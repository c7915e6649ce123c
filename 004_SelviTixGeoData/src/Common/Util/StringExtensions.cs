using System.Collections.Generic;

namespace SelviTix.GeoData.Common.Util
{
    public static class StringExtensions
    {
        /// <summary>
        /// Joins the strings with the separator, e.g. ["A", "B"] and "," give "A,B".
        /// </summary>
        public static string Join(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
