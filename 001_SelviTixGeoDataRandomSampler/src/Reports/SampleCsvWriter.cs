using System.Collections.Generic;
using System.IO;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    /// <summary>
    /// Base for CSV exports; subclasses supply the header and the rows for each export.
    /// </summary>
    internal abstract class SampleCsvWriter : ICsvWriter
    {
        public void WriteToCsv(string path, params SampleExport[] exports)
        {
            var rows = new List<string>();
            foreach (var export in exports)
            {
                var exportRows = CreateRows(export);
                rows.AddRange(exportRows);
            }
            // The header uses the first export's extra field names, so at least one export is
            // required and all exports are assumed to share those fields. An empty array throws
            // here.
            var tableHeader = CreateTableHeader(exports[0].NamesOfAdditionalFields);

            using (TextWriter tw = new StreamWriter(path))
            {
                tw.WriteLine(tableHeader);

                foreach (var row in rows)
                {
                    tw.WriteLine(row);
                }
            }
        }

        protected abstract string CreateTableHeader(string[] additionalFields);

        protected abstract List<string> CreateRows(SampleExport export);

        /// <summary>
        /// Null becomes an empty field. For example, a"b becomes "a""b", and 1,2 becomes "1,2".
        /// </summary>
        public static string CreateLegalCsvValue(object originalValue)
        {
            var legalString = string.Empty;

            if (originalValue != null)
            {

                legalString = originalValue.ToString();
                var needsQuotes = false;

                // If the data has internal quotes, escape them and indicate that the field needs quotes.
                if (legalString.Contains("\""))
                {
                    needsQuotes = true;
                    legalString = legalString.Replace("\"", "\"\"");
                }

                // If the data has commas or line breaks, indicate that the field needs quotes.
                if (!needsQuotes && (legalString.Contains(",") || legalString.Contains("\n") || legalString.Contains("\r")))
                {
                    needsQuotes = true;
                }

                // If we need quotes, encase the data in quotes.
                if (needsQuotes)
                {
                    legalString = "\"" + legalString + "\"";
                }
            }
            return legalString;
        }


    }
}
