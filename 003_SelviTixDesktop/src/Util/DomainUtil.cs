/*
 * Turns raw field values into display text. For a coded value domain, a code is shown with its
 * description when one matches, and a null or DBNull value is always rendered as "<null>".
 */
using System;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.Util
{
    public static class DomainUtil
    {
        /// <summary>
        /// Scans the codes in order, comparing ToString forms, so an integer 1 matches a string
        /// code "1". The result is null when the value is null or no code matches.
        /// </summary>
        public static string GetDescriptiveValue(ICodedValueDomain domain, object value)
        {
            string description = null;

            for (int i = 0; i < domain.CodeCount; i++)
            {
                object domainValue = domain.Value[i];

                if (value != null && domainValue.ToString() == value.ToString())
                {
                    description = domain.Name[i];
                    break;
                }
            }

            return description;
        }

        public static string GetColumnValue(object columnValue, IDomain domain)
        {
            string columnValueString;

            if (domain != null && domain.Type == esriDomainType.esriDTCodedValue)
            {
                ICodedValueDomain codedDomain = (ICodedValueDomain)domain;
                string description = GetDescriptiveValue(codedDomain, columnValue);

                if (!string.IsNullOrEmpty(description))
                {
                    // For example, code 2 with description "Paved" is shown as "Paved (2)". A code
                    // with no description is shown bare.
                    columnValueString = description + " (" + FormatColumnValue(columnValue) + ")";
                }
                else
                {
                    columnValueString = FormatColumnValue(columnValue);
                }
            }
            else
            {
                columnValueString = FormatColumnValue(columnValue);
            }
            return columnValueString;
        }

        public static string FormatColumnValue(object columnValue)
        {
            string columnValueString;
            if (columnValue == null || columnValue == DBNull.Value)
            {
                columnValueString = "<null>";
            }
            else
            {
                columnValueString = columnValue.ToString();
            }
            return columnValueString;
        }
    }
}
