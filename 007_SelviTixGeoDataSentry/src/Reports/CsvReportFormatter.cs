/*
 * Writes a run's results as summary.csv inside a CSV subfolder of the report location. The file
 * starts with label,value header lines describing the run. Three blank lines follow, then a table
 * with one row per test across all suites. Each data row pulls summary info from the geodatabase
 * given at construction. AddColumn quotes each data cell and appends its separator.
 */
namespace SelviTix.GeoData.Sentry.Reports
{
    using System.IO;
    using System.Text;
    using Common;
    using SelviTix.GeoData.Common.DataAccess;
    using Data;

    public class CsvReportFormatter : AbstractReportFormatter
    {
        public const string CsvFileName = "summary.csv";

        /// <summary>
        /// This geodatabase is passed to every per-test summary lookup in WriteTestOutput.
        /// </summary>
        private ILhGeodatabase _gdb;
        
        public CsvReportFormatter(ILhGeodatabase db)
        {
            _gdb = db;
        }

        public override void Write(Report report)
        {
            QueueRunResult runResult = report.RunResult;
            var runQueueData = (RunQueueData) runResult.Data;
            // Output goes to a CSV subfolder of the report location, which is created when it does
            // not yet exist.
            string location = CreateFileLocation(report, "CSV");
            if (!Directory.Exists(location))
            {
                Directory.CreateDirectory(location);
            }

            // StreamWriter opened on a path overwrites any existing summary.csv. The using block
            // closes the file even if a write throws.
            using (TextWriter writer = new StreamWriter(Path.Combine(location, CsvFileName)))
            {
                // Header values are written raw, without the quoting that AddColumn applies to the
                // table cells.
                writer.WriteLine("Test Results for," +
                                 SessionManager.Instance.GeodatabaseManager.FullLastConnectionString);
                writer.WriteLine("Run Name:," + runQueueData.Id);
                writer.WriteLine("Report Location:," + report.Location);
                writer.WriteLine("Run Date:," + report.Date.ToLongDateString() + " " +
                                 report.Date.ToLongTimeString());
                writer.WriteLine("Run Time:," + report.RunResult.RunTimeAsString);
                writer.WriteLine("Completed:," + report.RunResult.NumTestsCompleted + " out of " +
                                 runQueueData.TestCount + " tests");
                // Only Failed adds a Failures line. A completion code not listed here writes no
                // status line at all.
                switch (runResult.CompletionCode)
                {
                    case CompletionCode.Failed:
                        writer.WriteLine("Completion Status:,Failed");
                        writer.WriteLine("Failures:," + report.RunResult.FailuresCount);
                        break;
                    case CompletionCode.Passed:
                        writer.WriteLine("Completion Status:,Passed");
                        break;
                    case CompletionCode.ErrorOccured:
                        writer.WriteLine("Completion Status:,Errors Occured");
                        break;
                    case CompletionCode.Stopped:
                        writer.WriteLine("Completion Status:,Stopped");
                        break;
                }

                // These three blank lines separate the run summary from the per-test table.
                writer.WriteLine();
                writer.WriteLine();
                writer.WriteLine();

                WriteTestOutput(runResult, writer, _gdb);
            }
        }

        private static void WriteTestOutput(QueueRunResult runResult,
            TextWriter writer,
            ILhGeodatabase geodatabase)
        {
            // The header row, like each data row, ends on Rows without a trailing comma, because
            // that last cell bypasses AddColumn.
            writer.WriteLine(AddColumn(TestId) + AddColumn(Suite) + AddColumn(Test) + AddColumn(FeatureDataset) +
                             AddColumn(GeometricNetwork) + AddColumn(FeatureClass) + AddColumn(Column) +
                             AddColumn(TestTypeAndBasic) + AddColumn(CompletionStatus) + AddColumn(Failures) + Rows);

            // Writes one CSV row per test, walking suites in order and the tests within each
            // suite.
            foreach (SuiteRunResult suiteResult in runResult.Results)
            {
                string suiteTitle = suiteResult.Data.Id;
                foreach (RunResult result in suiteResult.Results)
                {
                    var runData = (TestData) result.Data;
                    CompletionCode completionCode = result.CompletionCode;
                    
                    // Summary info is fetched from the geodatabase separately for every test row.
                    ReportParametersFactory.SummaryInfo summaryInfo = GetSummaryInfo(runData, geodatabase);
                    // The Test ID cell is the word Test followed directly by the id, so an id of 7
                    // reads Test7.
                    writer.Write(AddColumn(Test + runData.Id));
                    writer.Write(AddColumn(suiteTitle));
                    writer.Write(AddColumn(runData.PresentationName));
                    writer.Write(AddColumn(summaryInfo.FeatureDataset));
                    writer.Write(AddColumn(summaryInfo.GeometricNetwork));
                    // AddColumn calls Contains on its argument, so a null feature class is
                    // replaced by an empty string first.
                    writer.Write(AddColumn(summaryInfo.FeatureClass ?? ""));
                    writer.Write(AddColumn(summaryInfo.Column));

                    // For a PresentationName of Valence with one parameter Edge Filter = X, the
                    // cell reads 'Valence Parameters:Edge Filter: X '.
                    var runParameters =
                        new StringBuilder(runData.PresentationName).Append(" Parameters:")
                            .Append(GetReportParameters(runData));
                    writer.Write(AddColumn(runParameters.ToString()));
                    // A completion code other than these four writes no status cell for the row.
                    switch (completionCode)
                    {
                        case CompletionCode.Failed:
                            writer.Write(AddColumn("Failed"));
                            break;
                        case CompletionCode.ErrorOccured:
                            writer.Write(AddColumn("Failed due to errors."));
                            break;
                        case CompletionCode.Passed:
                            writer.Write(AddColumn("Passed"));
                            break;
                        case CompletionCode.Stopped:
                            writer.Write(AddColumn("Stopped"));
                            break;
                    }

                    writer.Write(AddColumn(result.FailuresCount.ToString()));
                    writer.Write(result.TotalRowsTested);
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Doubles every quote, wraps the cell in quotes only when the original item holds a comma,
        /// and always appends a comma. For example, a,b becomes "a,b", while say "hi" becomes say
        /// ""hi"", and stays unwrapped.
        /// </summary>
        private static string AddColumn(string item)
        {
            var str = new StringBuilder(item);
            str.Replace("\"", "\"\"");
            if (item.Contains(","))
            {
                str.Insert(0, '"');
                str.Append('"');
            }

            str.Append(',');
            return str.ToString();
        }
    }
}
