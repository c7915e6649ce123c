/*
 * Turns samples into two CSV files. Export maps each Sample through the injected factory into a
 * SampleExport, which carries details, rows, error rows and extra field values. The static
 * overload then writes the rows file at the given path and the error file beside it. Each step's
 * failure is wrapped in an LhException that names the step. The rows file is written first, so a
 * failure while writing errors leaves the rows file in place. GetDateAsString is shared with the
 * CSV and HTML writers.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;

using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.Desktop;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    public class SampleExporter : IReportExporter
    {
        private readonly ISampleExportFactory sampleExportFactory;

        public SampleExporter(ISampleExportFactory sampleExportFactory)
        {
            this.sampleExportFactory = sampleExportFactory;
        }

        /// <summary>
        /// The same additional field names go to the factory for every sample. When none are given,
        /// params supplies an empty array.
        /// </summary>
        public void Export(string path, Sample[] samples, params string[] namesOfAdditionalFields)
        {
            var sampleExports = samples
                .Select(sample => sampleExportFactory.Create(sample, namesOfAdditionalFields))
                .ToList();

            Export(sampleExports.ToArray(), path);
        }

        #region static methods

        private static void Export(SampleExport[] samples, string path)
        {
            try
            {
                var sampleRowsCsvWriter = new SampleRowsCsvWriter();
                sampleRowsCsvWriter.WriteToCsv(path, samples);
            }
            catch (Exception ex)
            {
                throw new LhException("Failed creating  sample rows CSV export.", ex);
            }

            try
            {
                // Keeps the directory and drops the extension. For out\samples.csv the error file
                // becomes out\samples_ErrorDetails.csv.
                string fileNameWithOutExtension = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));

                string errorsExportPath = fileNameWithOutExtension + "_ErrorDetails.csv";

                var sampleErrorsCsvWriter = new SampleErrorsCsvWriter();
                sampleErrorsCsvWriter.WriteToCsv(errorsExportPath, samples);
            }
            catch (Exception ex)
            {
                throw new LhException("Failed creating error details CSV export.", ex);
            }
        }

        /// <summary>
        /// A null value gives an empty string. The / and : in the custom format are replaced by the
        /// current culture's date and time separators.
        /// </summary>
        internal static string GetDateAsString(DateTime? dateTime)
        {
            string date = string.Empty;

            if (dateTime.HasValue)
            {
                date = dateTime.Value.ToString("MM/dd/yyyy HH:mm"); 
            }

            return date;
        }
        #endregion

    }

    public class SampleExport
    {
        public SampleDetails SampleDetails { get; set; }
        public ExportSampleRow[] ExportSampleRows { get; set; }
        public ExportErrorRow[] ExportErrorRows { get; set; }

        /// <summary>
        /// Defaults to an empty array instead of null, so code that reads Length works when no
        /// names are set.
        /// </summary>
        private string[] namesOfAdditionalFields = new string[0];
        public string[] NamesOfAdditionalFields 
        {
            get { return this.namesOfAdditionalFields; }
            set { this.namesOfAdditionalFields = value; }
        }

        public class ExportSampleRow
        {
            public SampleRow SampleRow { get; set; }

            /// <summary>
            /// Starts empty for the same reason; writers check AdditionalFields.Length before
            /// adding extra columns.
            /// </summary>
            private object[] additionalFields = new object[0];
            public object[] AdditionalFields
            {
                get { return additionalFields; }
                set { this.additionalFields = value; }
            }
        }

        /// <summary>
        /// Links one error to the sample row it belongs to, so the error CSV can repeat the row's
        /// columns next to each error.
        /// </summary>
        public class ExportErrorRow
        {
            public ExportSampleRow ExportSampleRow { get; set; }

            public SampleErrors.Error SampleError { get; set; }
        }
    }
}
