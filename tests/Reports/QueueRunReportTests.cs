/*
 * Runs the example suites against a geodatabase built from example.sql and checks the reports a
 * queue run writes. QueueRunner does the whole run synchronously and returns the report URL taken
 * from the item-completed event. FailedRun performs one run for the class fixture, so every report
 * test reads the same folder. QueueRunOutcomeTests make their own runs: a passing one without
 * exports, one stopped from its update handler, and one whose report folder is a file. All are in
 * the "Geodatabase" collection because they share the session's geodatabase manager and the log.
 */
using NPOI.XSSF.UserModel;
using SelviTix.GeoData.Sentry;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Reports
{
    /// <summary>
    /// What the console program does behind the licence, in its order: the example suites file is read into
    /// RunSuites, the session connects to the example geodatabase, and a QueueRun of the suites runs through
    /// RunQueue.ExecuteSynchronous, which writes the reports into reportdir/name.
    /// </summary>
    public static class QueueRunner
    {
        /// <summary>
        /// Adding a null handler to UpdateEvent leaves the event unchanged, so this overload runs
        /// with no update handler.
        /// </summary>
        public static string Run(string reportDir, string name, bool exportAllErrors, bool exportSpreadsheet, params string[] suites)
            => Run(reportDir, name, exportAllErrors, exportSpreadsheet, null, suites);

        /// <summary>As above; the update handler sees each update of the run, as the window program's queue list does.</summary>
        public static string Run(string reportDir, string name, bool exportAllErrors, bool exportSpreadsheet, RunUpdate<RunQueueData> update, params string[] suites)
        {
            TestGdb.InitializeLog();
            // Every run builds its own example.gdb from the Cli folder beside the test output.
            string gdb = TestGdb.Create(Path.Combine("..", "Cli", "example.sql"), "example");

            ISerializer serializer = new Serializer();
            var runSuites = (RunSuites)serializer.Deserialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cli", "example.lh"), typeof(RunSuites));
            // The session singleton is connected before the queue is built, so the run reads the
            // geodatabase connected last.
            SessionManager.Instance.GeodatabaseManager.Connect(gdb, "");

            string reportUrl = null;
            var queue = new RunQueue();
            // The URL is captured when the item completes; if that event never fires, the method
            // returns null.
            queue.ItemCompletedEvent += run => reportUrl = ((QueueRunResult)run.Result).ReportUrl;
            // Only suites whose Id is among the given names are queued, in the order they appear
            // in the suites file.
            var data = new RunQueueData(name, reportDir, runSuites.Data.Where(s => suites.Contains(s.Id)), 200, exportAllErrors, exportSpreadsheet);
            var run = new QueueRun(data);
            run.UpdateEvent += update;
            // The call returns only after the run and its reports are finished, so reportUrl has
            // been set by then.
            queue.ExecuteSynchronous(run);
            return reportUrl;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    /// <summary>Runs both example suites once, exporting all errors and the spreadsheet.</summary>
    public class FailedRun
    {
        public FailedRun()
        {
            // Exporting all errors and the spreadsheet makes this one run write every file that
            // QueueRunReportTests read.
            ReportUrl = QueueRunner.Run(QueueRunner.NewFolder(), "run1", true, true, "Pole attributes", "Pole owners");
            // The URL names a file inside the run folder, so its directory holds all outputs.
            Folder = Path.GetDirectoryName(ReportUrl);
        }

        public string ReportUrl { get; }

        public string Folder { get; }

        /// <summary>
        /// Path parts are joined under the run folder, e.g. Read("CSV", "x.csv") reads
        /// &lt;Folder&gt;/CSV/x.csv.
        /// </summary>
        public string Read(params string[] path) => File.ReadAllText(Path.Combine(new[] { Folder }.Concat(path).ToArray()));
    }

    [Collection("Geodatabase")]
    public class QueueRunReportTests : IClassFixture<FailedRun>
    {
        /// <summary>
        /// xUnit builds the fixture once for the class and passes the same instance to every test.
        /// </summary>
        private readonly FailedRun run;

        public QueueRunReportTests(FailedRun run)
        {
            this.run = run;
        }

        [Fact]
        public void CompletionHandler_SeesTheIndexPageOfTheRunFolder()
        {
            // The run folder is reportDir/run1, and the URL points at its index.htm frame page.
            Assert.EndsWith(Path.Combine("run1", "index.htm"), run.ReportUrl);
            Assert.Contains("src='top.htm'", run.Read("index.htm"));
        }

        [Fact]
        public void HtmlReport_NamesTheFailingTestsAndRows()
        {
            Assert.Contains("Failed", run.Read("top.htm"));
            // Pole attributes has two tests and Pole owners one, giving 3 tests.
            Assert.Contains("3 out of 3 tests", run.Read("top.htm"));

            string summary = run.Read("summary.htm");
            Assert.Contains("Pole owners", summary);
            // The errors-only summary leaves out the passing suite and links failing tests to
            // anchors in errors.htm.
            Assert.DoesNotContain("Pole owners", run.Read("errorsOnlySummary.htm"));
            Assert.Contains("errors.htm#Pole_attributes2", run.Read("errorsOnlySummary.htm"));

            string errors = run.Read("errors.htm");
            // Anchors are the suite name with underscores for spaces, followed by the test number.
            Assert.Contains("<a name=\"Pole_attributes1\">", errors);
            Assert.Contains("<a name=\"Pole_attributes2\">", errors);
            Assert.DoesNotContain("Pole_owners", errors);
            foreach (string oid in new[] { "2", "3", "4" })
            {
                // Object ids 2, 3 and 4 are the rows that failed across both failing tests.
                Assert.Contains("&nbsp;" + oid + "&nbsp;", errors);
            }
            Assert.Contains("&nbsp;Poles.OWNER&nbsp;", errors);
        }

        [Fact]
        public void CsvSummary_ListsEachTestWithItsStatus()
        {
            string[] lines = File.ReadAllLines(Path.Combine(run.Folder, "CSV", "summary.csv"));

            Assert.Contains("Completion Status:,Failed", lines);
            Assert.Contains("Failures:,2", lines);
            // Each test row starts with test number and suite and ends with the status and two
            // counts.
            Assert.Contains(lines, l => l.StartsWith("Test1,Pole attributes,") && l.EndsWith(",Failed,2,5"));
            Assert.Contains(lines, l => l.StartsWith("Test2,Pole attributes,") && l.EndsWith(",Failed,2,5"));
            Assert.Contains(lines, l => l.StartsWith("Test1,Pole owners,") && l.EndsWith(",Passed,0,5"));
        }

        [Fact]
        public void ExportAllErrors_WritesEveryErrorAndOneCsvPerFailingTest()
        {
            string[] all = File.ReadAllLines(Path.Combine(run.Folder, "CSV", "AllFeatures.csv"));
            Assert.Equal("TableName,TestNum,TestSuite,OID,GlobalID,TestDescription,TimeStamp", all[0]);
            // Column 1 is TestNum and column 3 is OID: test 1 flagged rows 2 and 3, and test 2
            // flagged rows 3 and 4.
            Assert.Equal(new[] { "1:2", "1:3", "2:3", "2:4" }, all.Skip(1).Select(l => l.Split(',')).Select(c => c[1] + ":" + c[3]));
            Assert.All(all.Skip(1), l => Assert.StartsWith("Poles,", l));

            // A per-test file lists OID and then the checked fields; row 2 has an empty POLEID and
            // row 3 a blank one.
            Assert.Equal(new[] { "OID,Poles.POLEID,Poles.OWNER", "2,,City", "3, ,Utility" },
                File.ReadAllLines(Path.Combine(run.Folder, "CSV", "Test 1 - Pole attributes.csv")));
            Assert.True(File.Exists(Path.Combine(run.Folder, "CSV", "Test 2 - Pole attributes.csv")));
            // The passing test gets no CSV of its own.
            Assert.False(File.Exists(Path.Combine(run.Folder, "CSV", "Test 1 - Pole owners.csv")));
        }

        [Fact]
        public void ExportSpreadsheet_WritesTheWorkbookAndDropsItsCache()
        {
            XSSFWorkbook workbook;
            using (var file = File.OpenRead(Path.Combine(run.Folder, "RunReport.xlsx")))
            {
                workbook = new XSSFWorkbook(file);
            }

            var testSummary = workbook.GetSheet("Test Summary");
            // LastRowNum is zero-based, so 3 means a header plus three test rows.
            Assert.Equal(3, testSummary.LastRowNum);
            Assert.Equal("Test1", testSummary.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal("Passed", testSummary.GetRow(3).GetCell(8).StringCellValue);

            var allErrors = workbook.GetSheet("All Errors");
            Assert.Equal(4, allErrors.LastRowNum);
            // Column 4 of All Errors holds the OIDs, in the same order as AllFeatures.csv.
            Assert.Equal(new[] { "2", "3", "3", "4" }, Enumerable.Range(1, 4).Select(i => allErrors.GetRow(i).GetCell(4).StringCellValue));

            Assert.Equal(new[] { "Test Summary", "Summary", "All Errors", "Null", "Coded Domain" },
                Enumerable.Range(0, workbook.NumberOfSheets).Select(workbook.GetSheetName));
            Assert.Equal(2, workbook.GetSheet("Null").LastRowNum);
            Assert.Equal(2, workbook.GetSheet("Summary").LastRowNum);

            // The .data folder is gone once the workbook has been written.
            Assert.False(Directory.Exists(Path.Combine(run.Folder, ".data")));
        }
    }

    [Collection("Geodatabase")]
    public class QueueRunOutcomeTests
    {
        [Fact]
        public void PassingRun_WithoutExports_WritesNoErrorPagesOrExports()
        {
            string url = QueueRunner.Run(QueueRunner.NewFolder(), "run2", false, false, "Pole owners");
            string folder = Path.GetDirectoryName(url);

            Assert.Contains("Passed", File.ReadAllText(Path.Combine(folder, "top.htm")));
            Assert.Contains("Completion Status:,Passed", File.ReadAllLines(Path.Combine(folder, "CSV", "summary.csv")));
            Assert.False(File.Exists(Path.Combine(folder, "errors.htm")));
            Assert.False(File.Exists(Path.Combine(folder, "CSV", "AllFeatures.csv")));
            Assert.False(File.Exists(Path.Combine(folder, "RunReport.xlsx")));
        }

        [Fact]
        public void RunStoppedWhileItRuns_IsReportedAsStopped()
        {
            // Stop is pressed while the first suite runs, after its first test.
            RunUpdate<RunQueueData> stop = run =>
            {
                // The handler sees every update; stopping as soon as the run is Running ends it
                // early, and the reports record Stopped.
                if (run.State == RunState.Running)
                    run.Stop();
            };

            string url = QueueRunner.Run(QueueRunner.NewFolder(), "run4", false, false, stop, "Pole attributes", "Pole owners");
            string folder = Path.GetDirectoryName(url);

            Assert.Contains("Completion Status:,Stopped", File.ReadAllLines(Path.Combine(folder, "CSV", "summary.csv")));
            Assert.Contains("Stopped", File.ReadAllText(Path.Combine(folder, "top.htm")));
        }

        [Fact]
        public void ReportThatCannotBeWritten_GivesTheFailedReportText()
        {
            // A file sits where the report folder should be, so the reports cannot be written
            // there.
            string notAFolder = Path.Combine(QueueRunner.NewFolder(), "file");
            File.WriteAllText(notAFolder, "");

            string url = QueueRunner.Run(notAFolder, "run3", false, false, "Pole owners");

            // In that case the returned value is the configured failure text instead of a URL.
            Assert.Equal(SentrySettings.Default.FailedReportText, url);
        }
    }
}
