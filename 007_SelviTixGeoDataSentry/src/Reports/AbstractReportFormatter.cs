/*
 * Shared base for report writers. A subclass implements Write for a whole Report. It inherits
 * column-title constants and helpers that ask a test's parameter factory for its parameter text
 * and summary info.
 */
namespace SelviTix.GeoData.Sentry.Reports
{
    using System.Text;
    using SelviTix.GeoData.Common.DataAccess;
    using Data;

    public abstract class AbstractReportFormatter
    {
        protected const string TestId = "Test ID";
        protected const string Suite = "Suite";
        protected const string Test = "Test";
        protected const string FeatureDataset = "Feature Dataset";
        protected const string GeometricNetwork = "Geometric Network";
        protected const string FeatureClass = "Feature Class";
        protected const string Column = "Column";
        protected const string TestTypeAndBasic = "Test Type and Basic Parameters";
        protected const string CompletionStatus = "Completion Status";
        protected const string Failures = "Failures";
        protected const string Rows = "Rows";

        public abstract void Write(Report report);

        /// <summary>
        /// Joins the parts with a backslash and does not check for an existing separator, so a
        /// Location of out and a filename of CSV give out\CSV.
        /// </summary>
        public static string CreateFileLocation(Report report, string filename)
        {
            return report.Location + @"\" + filename;
        }

        protected static string GetReportParameters(TestData testData)
        {
            var parms = new StringBuilder();
            ReportParametersFactory.ReportParameter[] reportParameters = testData.CreateReportParametersFactory()
                .CreateReportParameters();
            foreach (ReportParametersFactory.ReportParameter reportParameter in reportParameters)
            {
                // A parameter whose name or value is null is dropped. Each kept one adds 'Name:
                // Value ' with a trailing space, so A=1 and B=2 give 'A: 1 B: 2 ', and no
                // parameters give an empty string.
                if (reportParameter.Name != null && reportParameter.Value != null)
                {
                    parms.Append(reportParameter.Name + ": " + reportParameter.Value + " ");
                }
            }

            return parms.ToString();
        }

        protected static ReportParametersFactory.SummaryInfo GetSummaryInfo(TestData testData,
            ILhGeodatabase geodatabase)
        {
            // Each call builds a fresh factory from the test data, the same way
            // GetReportParameters does.
            return testData.CreateReportParametersFactory().CreateSummaryInfo(geodatabase);
        }
    }
}
