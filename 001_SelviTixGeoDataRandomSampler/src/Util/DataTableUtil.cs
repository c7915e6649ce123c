/*
 * Static helpers that read values from a DataTable's extended properties or from DataRow fields.
 * When the key or column is absent or the value is DBNull, they return a default: an empty string,
 * 0, false, Guid.Empty or null. The row readers check the column on the table and then cast the
 * value directly, so a value of another type throws InvalidCastException.
 */
using System;
using System.Data;
using System.Linq;

namespace SelviTix.GeoData.RandomSampler.Util
{
    static class DataTableUtil
    {
        public static string GetValueAsString(DataTable dataTable, string key)
        {
            string result = string.Empty;

            if (dataTable.ExtendedProperties[key] != null)
            {
                result = dataTable.ExtendedProperties[key].ToString();
            }

            return result;
        }

        /// <summary>
        /// Parses the property's text; text that is not a number gives 0, because TryParse sets
        /// result to 0 when it fails, so "12" gives 12 and "abc" gives 0.
        /// </summary>
        public static int GetValueAsInt(DataTable dataTable, string key)
        {
            int result = 0;

            var resultObject = dataTable.ExtendedProperties[key];

            if (resultObject != null)
            {
                var value = resultObject.ToString();

                if (!string.IsNullOrEmpty(value))
                {
                    int.TryParse(value, out result);
                }
            }

            return result;
        }

        /// <summary>
        /// Formats the value with the current culture's default DateTime format; the value must be
        /// a DateTime.
        /// </summary>
        public static string DateAsString(DataTable table, DataRow dataRow, string key)
        {
            string result = string.Empty;

            if (table.Columns.Contains(key) &&
                dataRow[key] != DBNull.Value)
            {
                result = ((DateTime)dataRow[key]).ToString();
            }

            return result;
        }

        /// <summary>
        /// Uses an unboxing cast, so the column must hold Int32 exactly; a long or decimal value
        /// throws instead of converting.
        /// </summary>
        public static int GetValueAsInt(this DataTable table, DataRow dataRow, string key)
        {
            int result = 0;

            if (table.Columns.Contains(key) &&
                dataRow[key] != DBNull.Value)
            {
                result = (int)dataRow[key];
            }

            return result;
        }

        public static Guid GetValueAsGuid(this DataTable table, DataRow dataRow, string key)
        {
            Guid result = Guid.Empty;

            if (table.Columns.Contains(key) && dataRow[key] != DBNull.Value)
            {
                result = (Guid)dataRow[key];
            }

            return result;
        }

        /// <summary>
        /// Accepts a value of any type and returns its ToString result.
        /// </summary>
        public static string GetValueAsString(this DataTable table, DataRow dataRow, string key)
        {
            string result = string.Empty;

            if (table.Columns.Contains(key) && dataRow[key] != DBNull.Value)
            {
                result = dataRow[key].ToString();
            }

            return result;
        }

        public static bool GetValueAsBool(this DataTable table, DataRow dataRow, string key)
        {
            bool result = false;

            if (table.Columns.Contains(key) && dataRow[key] != DBNull.Value)
            {
                result = (bool)dataRow[key];
            }

            return result;
        }

        /// <summary>
        /// Returns null for a missing column or DBNull, so callers can tell these apart from a real
        /// date.
        /// </summary>
        public static DateTime? GetValueAsNullableDateTime(this DataTable table, DataRow dataRow, string key)
        {
            DateTime? result = null;

            if (table.Columns.Contains(key) && dataRow[key] != DBNull.Value)
            {
                result = (DateTime)dataRow[key];
            }

            return result;
        }

    }

        
}
