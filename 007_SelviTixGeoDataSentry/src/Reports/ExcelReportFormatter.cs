/*
 * Writes a run's results to RunReport.xlsx in the report's folder. A "Test Summary" sheet gets one
 * row per test in each suite, built from the queue run result plus summary info and parameter text
 * from base class helpers. A "Summary" sheet is always created. When error details were passed in,
 * an "All Errors" sheet and one sheet per distinct test type follow, and the per-type counts are
 * written to the Summary sheet. The workbook is saved only at the end, and an exception is logged
 * and swallowed.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;

using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Sqlite;
using SelviTix.GeoData.Sentry.Utilities;

using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SelviTix.GeoData.Sentry.Reports
{
    public class ExcelReportFormatter : AbstractReportFormatter
    {
        private ILhGeodatabase _gdb;
        private IEnumerable<ErrorInfo> _errorDetails;

        public ExcelReportFormatter(ILhGeodatabase gdb, IEnumerable<ErrorInfo> errorDetails)
        {
            _gdb = gdb;
            _errorDetails = errorDetails;
        }

        public override void Write(Report report)
        {
            string excelFile = Path.Combine(report.Location, "RunReport.xlsx");
            WriteReport(report, excelFile);
        }

        private void WriteReport(Report report, string outputLocation)
        {
            try
            {
                QueueRunResult queueResult = report.RunResult;
                RunQueueData queueData = (RunQueueData)queueResult.Data;

                IWorkbook wb = SpreadsheetUtils.CreateSWorkbook();
                string[] summarySheetColumnNames = { TestId, Suite, Test, FeatureDataset, GeometricNetwork,
                    FeatureClass, Column, TestTypeAndBasic, CompletionStatus, Failures, Rows };
                // "Test Summary" is the sheet name that ExcelReportComparer reads back.
                SpreadsheetUtils.SSheetWrapper wsTestSummary = SpreadsheetUtils.CreateSWorksheet(wb, "Test Summary", summarySheetColumnNames);

                foreach (SuiteRunResult suiteRunResults in queueResult.Results)
                {
                    string suiteName = suiteRunResults.Data.Id;

                    foreach (RunResult runResult in suiteRunResults.Results)
                    {
                        TestData runData = (TestData)runResult.Data;
                        CompletionCode completionCode = runResult.CompletionCode;

                        ReportParametersFactory.SummaryInfo info = GetSummaryInfo(runData, _gdb);

                        // Values must be added in the order of summarySheetColumnNames so each one
                        // lands under its own header: ID, suite, test name, dataset, network,
                        // feature class, column, parameter text, status, failures and rows.
                        List<object> parameters = new List<object>();

                        parameters.Add(Test + runData.Id);
                        parameters.Add(suiteName);
                        parameters.Add(runData.PresentationName);
                        parameters.Add(info.FeatureDataset);
                        parameters.Add(info.GeometricNetwork);
                        parameters.Add(info.FeatureClass);
                        parameters.Add(info.Column);

                        // The parameter cell holds the test's presentation name, then "
                        // Parameters:", then the text the base class builds from the run data.
                        var testParametesBuilder = new StringBuilder(runData.PresentationName).Append(" Parameters:");

                        testParametesBuilder.Append(GetReportParameters(runData));

                        parameters.Add(testParametesBuilder.ToString());

                        string completed = "";
                        // Completion codes not listed here leave the status cell empty.
                        switch (completionCode)
                        {
                            case CompletionCode.Failed:
                                completed = "Failed";
                                break;
                            case CompletionCode.ErrorOccured:
                                completed = "Failed due to errors.";
                                break;
                            case CompletionCode.Passed:
                                completed = "Passed";
                                break;
                            case CompletionCode.Stopped:
                                completed = "Stopped";
                                break;
                        }
                        parameters.Add(completed);
                        parameters.Add(runResult.FailuresCount);
                        parameters.Add(runResult.TotalRowsTested);

                        wsTestSummary.AddRow(parameters);
                    }
                }

                wsTestSummary.SetAutoFilter();
                wsTestSummary.AutosizeColumns();

                var errors = _errorDetails;
                ISheet wsSummary = SpreadsheetUtils.CreateSheet(wb, "Summary", new string[] { "Sheet", "Count" });

                // With no error details, the saved workbook holds only the Test Summary and the
                // unfilled Summary sheet.
                if (errors != null && errors.Any())
                {
                    string[] allColumns = { "TableName", "TestNum", "Test Type", "TestSuite", "OID", "GlobalID", "Subtype/Asset Group", "Asset Type", "TestDescription", "TimeStamp" };

                    SpreadsheetUtils.SSheetWrapper allErrorsSheet = SpreadsheetUtils.CreateSWorksheet(wb, "All Errors", allColumns);

                    foreach (var error in errors)
                    {
                        allErrorsSheet.AddRow(new object[] {
                            error.TableName, error.TestNum, error.TestType, error.TestSuite, error.OID, error.GlobalID, error.Subtype, error.AssetType, error.TestDescription, error.TimeStamp });
                    }

                    allErrorsSheet.SetAutoFilter();
                    allErrorsSheet.AutosizeColumns();
                }

                var summaryList = new Dictionary<string, int>();

                if (errors != null && errors.Any())
                {
                    foreach (var testType in errors.Select(w => w.TestType).Distinct())
                    {
                        string[] columns = { "TableName", "TestNum", "Test Type", "TestSuite", "OID", "GlobalID", "Subtype/Asset Group", "Asset Type", "TestDescription", "TimeStamp" };
                        // Excel sheet names may not contain /, \, * or ? and are limited to 31
                        // characters, so these characters are stripped and the name cut; for
                        // example "Connectivity/Edge" becomes "ConnectivityEdge".
                        string worksheetName = testType.Replace("/", "").Replace("\\", "").Replace("*", "").Replace("?", "");
                        worksheetName = worksheetName.Substring(0, Math.Min(worksheetName.Length, 31));

                        SpreadsheetUtils.SSheetWrapper worksheet = SpreadsheetUtils.CreateSWorksheet(
                            wb, worksheetName, columns);

                        // Keys come from Distinct, so Add never meets a duplicate test type here.
                        // The value is the number of errors of that type; three errors of one type
                        // give 3.
                        summaryList.Add(testType, errors.Count(w => w.TestType == testType));

                        foreach (var error in errors.Where(w => w.TestType == testType))
                        {
                            worksheet.AddRow(new object[] {
                                error.TableName, error.TestNum, error.TestType, error.TestSuite, error.OID, error.GlobalID, error.Subtype, error.AssetType, error.TestDescription, error.TimeStamp });
                        }

                        worksheet.SetAutoFilter();
                        worksheet.AutosizeColumns();
                    }

                    // The Summary sheet is filled only after the count for every test type has
                    // been collected.
                    SpreadsheetUtils.CreateSummarySheet(wsSummary, summaryList);
                }

                SpreadsheetUtils.SaveWorkbook(wb, outputLocation);
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so a failure anywhere above leaves no
                // saved workbook and Write still returns normally.
                Logger.Error("Error writing excel report", ex);
            }
        }
    }
}
