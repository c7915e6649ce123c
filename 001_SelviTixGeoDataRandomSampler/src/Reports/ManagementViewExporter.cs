/*
 * Writes a CSV summary of samples under a header whose column titles come from application
 * settings. Each sample gives one row, built from its details through SampleDetailsViewObject.
 * Rows follow the order of the samples array and are all built in memory before the file is
 * opened. StreamWriter then creates or overwrites the file at the given path.
 */
using System.Collections.Generic;
using System.Text;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.ViewModels;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    public class ManagementViewExporter : IReportExporter
    {
        public void Export(string path, Sample[] samples, params string[] namesOfAdditionalFields)
        {
            var rows = new List<string>();
            foreach (var sample in samples)
            {
                rows.Add(CreateRow(sample.Details));
            }
            var tableHeader = CreateTableHeader();

            // The using block disposes the writer, which flushes the rows to disk even if a write
            // throws.
            using (System.IO.TextWriter tw = new System.IO.StreamWriter(path))
            {
                tw.WriteLine(tableHeader);

                foreach (var row in rows)
                {
                    tw.WriteLine(row);
                }
            }
        }

        private static string CreateRow(SampleDetails details)
        {
            // Each remaining value is appended in its ToString form. The row ends with a trailing
            // comma, as the header does, so both carry the same number of separators.
            var svObj = new SampleDetailsViewObject(details);
            // Only the sample name and datasets columns are CSV-escaped, because they can contain
            // commas or quotes. Column order must match CreateTableHeader.
            var csvRow = new StringBuilder().Append(SampleCsvWriter.CreateLegalCsvValue(svObj.SampleName)).Append(",")
                .Append(svObj.SampleMethod).Append(",")
                .Append(svObj.IsLocked).Append(",")
                .Append(svObj.LastEditUserId).Append(",")
                .Append(svObj.SampleSize).Append(",")
                .Append(svObj.ErrorsCount).Append(",")
                .Append(svObj.VisitedCount).Append(",")
                .Append(svObj.PercentComplete).Append(",")

                .Append(SampleCsvWriter.CreateLegalCsvValue(svObj.DatasetsAsString)).Append(",")

                .Append(svObj.Reviewer).Append(",")
                .Append(svObj.CreatedAsString).Append(",");
            return csvRow.ToString();
        }

        private static string CreateTableHeader()
        {
            // Header titles are read from Settings.Default each time a file is exported, in the
            // same column order that CreateRow uses.
            var tableHeader = new StringBuilder(Settings.Default.SampleNameHeader).Append(",")
                .Append(Settings.Default.SampleMethodHeader).Append(",")
                .Append(Settings.Default.LockedHeader).Append(",")
                .Append(Settings.Default.UserIdHeader).Append(",")
                .Append(Settings.Default.SampleSizeHeader).Append(",")
                .Append(Settings.Default.ErrorsCountHeader).Append(",")
                .Append(Settings.Default.VisitedHeader).Append(",")
                .Append(Settings.Default.PercentCompletedHeader).Append(",")
                .Append(Settings.Default.DataSetNameHeader).Append(",")
                .Append(Settings.Default.ReviewerHeader).Append(",")
                .Append(Settings.Default.CreatedDateHeader).Append(",");
            return tableHeader.ToString();
        }
    }
}
