/*
 * Builds the error-details CSV by overriding the row and header hooks of SampleCsvWriter. Each
 * ExportErrorRow becomes one line that joins the sample name, the sample row's dataset, custom
 * column and object id, and one error's type and comment, followed by any additional field values.
 * One sample row linked to several errors therefore appears once per error. The header has seven
 * fixed columns plus the additional field names, in the same order as each line.
 */
using System;
using System.Text;
using System.Collections.Generic;

using SelviTix.GeoData.RandomSampler.Domain;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    class SampleErrorsCsvWriter : SampleCsvWriter
    {
        protected override List<string> CreateRows(SampleExport export)
        {
            SampleDetails details = export.SampleDetails;
            var errorRows = new List<string>();

            foreach (var errorRow in export.ExportErrorRows)
            {
                // If building a line throws, for example on a null nested reference, a literal
                // Corrupt Row line is added and the loop goes on to the next error.
                try
                {
                    // The dataset name, object id and error type are added as they are. Only the
                    // sample name, custom column name and value, and comment go through
                    // CreateLegalCsvValue.
                    StringBuilder csvRow = new StringBuilder().Append(CreateLegalCsvValue(details.SampleName))
                        .Append(",").Append(errorRow.ExportSampleRow.SampleRow.DatasetName)
                        .Append(",").Append(CreateLegalCsvValue(errorRow.ExportSampleRow.SampleRow.CustomColumnName))
                        .Append(",").Append(CreateLegalCsvValue(errorRow.ExportSampleRow.SampleRow.CustomColumnValue))
                        .Append(",").Append(errorRow.ExportSampleRow.SampleRow.ObjectId)
                        .Append(",").Append(errorRow.SampleError.ErrorType)                        
                        .Append(",").Append(CreateLegalCsvValue(errorRow.SampleError.Comment));

                    // Additional values follow the seven fixed columns in array order. They line
                    // up with the header only if they match the names passed to CreateTableHeader.
                    if (errorRow.ExportSampleRow.AdditionalFields.Length > 0)
                    {
                        foreach (object additionalField in errorRow.ExportSampleRow.AdditionalFields)
                        {
                            csvRow.Append(",").Append(CreateLegalCsvValue(additionalField));
                        }
                    }

                    errorRows.Add(csvRow.ToString());
                }
                catch
                {
                    errorRows.Add("Corrupt Row");
                }
            }

            return errorRows;
        }

        /// <summary>
        /// The order of the fixed header names matches the row layout: the UniqueIdentifier headers
        /// stand above the custom column name and value.
        /// </summary>
        protected override string CreateTableHeader(string[] additionalFields)
        {
            StringBuilder header = new StringBuilder(Settings.Default.SampleNameHeader)
               .Append(",").Append(Settings.Default.DataSetNameHeader)
               .Append(",").Append(Settings.Default.UniqueIdentifierNameHeader)
               .Append(",").Append(Settings.Default.UniqueIdentifierHeader)
               .Append(",").Append(Settings.Default.ObjectIdHeader)
               .Append(",").Append(Settings.Default.ErrorTypeHeader)
               .Append(",").Append(Settings.Default.ErrorCommentsHeader);

            if (additionalFields.Length > 0)
            {
                foreach (String addField in additionalFields)
                {
                    header.Append(",").Append(addField);
                }
            }

            return header.ToString();
        }
    }
}
