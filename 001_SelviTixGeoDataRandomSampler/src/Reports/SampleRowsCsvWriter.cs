/*
 * Builds the sample-rows CSV by overriding the row and header hooks of SampleCsvWriter. CreateRows
 * turns each ExportSampleRow of one SampleExport into a line of eleven fixed fields followed by
 * its additional field values. CreateTableHeader writes the matching eleven labels plus the
 * additional field names. A line that fails to build is replaced by a marker, and the export goes
 * on. The two methods must keep their column order in step, or the values will sit under the wrong
 * labels.
 */
using System.Text;
using System.Collections.Generic;

using SelviTix.GeoData.RandomSampler.Domain;
using System;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    class SampleRowsCsvWriter : SampleCsvWriter
    {
        protected override List<string> CreateRows(SampleExport export)
        {
            SampleDetails details = export.SampleDetails;
            IEnumerable<SampleExport.ExportSampleRow> rows = export.ExportSampleRows;

            var csvRows = new List<string>();

            foreach (var sampleRow in rows)
            {
                // Any exception while building a line adds the literal Corrupt Row instead. That
                // line has one field, not the header's column count.
                try
                {
                    // Only the sample name, comments, the custom column value and additional fields
                    // pass through CreateLegalCsvValue. The other values are appended as they are,
                    // and booleans come out as True or False.
                    StringBuilder csvRow = new StringBuilder().Append(CreateLegalCsvValue(details.SampleName))
                        .Append(",").Append(sampleRow.SampleRow.DatasetName)
                        .Append(",").Append(sampleRow.SampleRow.ErrorsCount)
                        .Append(",").Append(sampleRow.SampleRow.HasBeenVisited)
                        .Append(",").Append(sampleRow.SampleRow.IsFurtherActionRequired)
                        .Append(",").Append(sampleRow.SampleRow.UserId)
                        .Append(",").Append(SampleExporter.GetDateAsString(sampleRow.SampleRow.LastEditedDateTime))
                        .Append(",").Append(CreateLegalCsvValue(sampleRow.SampleRow.Comments))
                        .Append(",").Append(sampleRow.SampleRow.CustomColumnName)
                        .Append(",").Append(CreateLegalCsvValue(sampleRow.SampleRow.CustomColumnValue))
                        .Append(",").Append(sampleRow.SampleRow.ObjectId);

                    // Additional values are written in array order after the object id. With two
                    // names such as Owner and Zone, header and line each have 13 columns.
                    if (sampleRow.AdditionalFields.Length > 0)
                    {
                        foreach (object additionalField in sampleRow.AdditionalFields)
                        {
                            csvRow.Append(",").Append(CreateLegalCsvValue(additionalField));
                        }                        
                    }
                    csvRows.Add(csvRow.ToString());
                }
                catch
                {
                    csvRows.Add("Corrupt Row");
                }
            }

            // Lines are returned in the same order as ExportSampleRows.
            return csvRows;
        }

        protected override string CreateTableHeader(string[] additionalFields)
        {
            // The fixed labels follow the line layout in CreateRows. The UniqueIdentifier name and
            // value labels stand above the custom column name and value, and ObjectIdHeader comes
            // last.
            StringBuilder header = new StringBuilder(Settings.Default.SampleNameHeader)
            .Append(",").Append(Settings.Default.DataSetNameHeader)
            .Append(",").Append(Settings.Default.ErrorsCountHeader)
            .Append(",").Append(Settings.Default.VisitedHeader)
            .Append(",").Append(Settings.Default.FurtherActionHeader)
            .Append(",").Append(Settings.Default.UserIdHeader)
            .Append(",").Append(Settings.Default.DateHeader)
            .Append(",").Append(Settings.Default.CommentsHeader)
            .Append(",").Append(Settings.Default.UniqueIdentifierNameHeader)
            .Append(",").Append(Settings.Default.UniqueIdentifierHeader)
            .Append(",").Append(Settings.Default.ObjectIdHeader);
            if(additionalFields.Length >0)
            {
                foreach(String addField in additionalFields)
                {
                    header.Append(",").Append(addField);
                }
            }

            return header.ToString();
        }
    }
}
