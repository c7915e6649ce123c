/*
 * Runs each GeoData Sentry attribute test against one shared poles geodatabase and checks its
 * RunResult: completion code, the reported row IDs in order, the failure count and, for some
 * tests, reference columns, global IDs or exported CSV files. A test is built as a TestData
 * object, given its error limit, turned into a run by CreateRun and started with the geodatabase
 * that Connect returns after connecting the session. The last tests go through a run queue or a
 * suite, and one changes the shared default settings and puts them back.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.WhereClause;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Sentry
{
    /// <summary>
    /// The attribute tests of GeoData Sentry, each made by TestData.CreateRun() and started on poles.sql, the way a
    /// suite runs them once the program has connected its session.
    /// </summary>
    [Collection("Geodatabase")]
    public class WhereClauseRunTests
    {
        /// <summary>
        /// Static and lazy, so the poles .gdb is built once, on the first Connect, and every test
        /// in the class runs on that same data.
        /// </summary>
        private static readonly Lazy<string> GdbPath = new(() => TestGdb.Create(Path.Combine("..", "Sentry", "poles.sql"), "poles"));

        public WhereClauseRunTests()
        {
            TestGdb.InitializeLog();
        }

        /// <summary>Connects the session as the program does (coded domain and subtype tests read its domains).</summary>
        private static ILhGeodatabase Connect()
        {
            // Connects again on every run; the session's Db is what each run is started with.
            SessionManager.Instance.GeodatabaseManager.Connect(GdbPath.Value, "");
            return SessionManager.Instance.GeodatabaseManager.Db;
        }

        /// <summary>
        /// MaxErrors must be set before CreateRun. The default of 100 is far above the six rows
        /// tested, so no reported row is cut.
        /// </summary>
        private static RunResult Run(TestData data, int maxErrors = 100)
        {
            data.MaxErrors = maxErrors;
            var run = data.CreateRun();
            run.Start(Connect());
            return run.Result;
        }

        private static TableTestData Poles(params string[] columns) => new("Poles", columns);

        /// <summary>
        /// Appends the OID to a fixed prefix of eleven zeros, so "2" gives
        /// {00000000-0000-4000-8000-000000000002}; only a one-digit OID fills the twelve-digit last
        /// group.
        /// </summary>
        private static string PoleGlobalId(string oid) => "{00000000-0000-4000-8000-00000000000" + oid + "}";

        /// <summary>
        /// Besides the Failed code, the reported rows must be exactly these OIDs in this order and
        /// their count must equal FailuresCount, so no row may have been dropped.
        /// </summary>
        private static void AssertFailed(RunResult result, params string[] oids)
        {
            Assert.Null(result.ErrorMessage);
            Assert.Equal(CompletionCode.Failed, result.CompletionCode);
            Assert.Equal(oids, result.Rows.Select(r => r.RowId));
            Assert.Equal(oids.Length, result.FailuresCount);
        }

        [Fact]
        public void Null_ReportsNullBlankAndZeroValues()
        {
            // Rows 2 and 6 have a null NAME, row 3 a single space and row 4 "0" (see the exported
            // CSV below), so four of the six rows tested fail.
            var result = Run(new NullData(Poles("NAME"), new[] { NullDataType.Null, NullDataType.Blank, NullDataType.Zero }));

            AssertFailed(result, "2", "3", "4", "6");
            Assert.Equal(6, result.TotalRowsTested);
        }

        [Fact]
        public void SubtypeNull_ReportsTheNullsOfThatSubtypeOnly()
        {
            // Row 6's NAME is null as well, but only row 2 is reported because the test is limited
            // to rows whose KIND is 2.
            var result = Run(new SubtypeNullData { TableOne = Poles("NAME"), SubtypeField = "KIND", SubtypeCode = 2 });

            AssertFailed(result, "2");
        }

        [Fact]
        public void CodedDomain_ReportsValuesOutsideTheDomainAndNulls()
        {
            var result = Run(new CodedDomainData(Poles("MATERIAL"), "Material", false));

            AssertFailed(result, "4", "5");
        }

        [Fact]
        public void RangeDomain_ReportsNumbersOutsideTheDomainRange()
        {
            // Only row 3's HEIGHT falls outside the Height domain's range.
            var result = Run(new RangeDomainData(Poles("HEIGHT"), "Height", true));

            AssertFailed(result, "3");
        }

        [Fact]
        public void RangeDomain_ReportsDatesOutsideTheRangeAndNulls()
        {
            // The bounds are given directly rather than through a domain name; row 3's date lies
            // outside 2000-01-01 to 2020-12-31 and row 5's is null.
            var result = Run(new RangeDomainData(Poles("INSTALLED"), new DateTime(2000, 1, 1), new DateTime(2020, 12, 31), false));

            AssertFailed(result, "3", "5");
        }

        [Fact]
        public void Subtype_ReportsCodesThatAreNoSubtypeAndNulls()
        {
            var result = Run(new SubtypeData(Poles("KIND"), "Poles.KIND"));

            AssertFailed(result, "5", "6");
            // Rows[1] is row 6; its failing code has no subtype description, so the field stays
            // null.
            Assert.Null(result.Rows[1].SubtypeDescription);
        }

        [Fact]
        public void SubtypeDependency_ChecksTheDomainWithinItsSubtypeOnly()
        {
            // The WoodHeight domain is applied only to rows whose subtype is 1, so row 3 is the
            // only failure.
            var data = new SubtypeDependencyData { TableOne = Poles("HEIGHT", "KIND"), DomainName = "WoodHeight", SubtypeCode = 1, AllowNull = true };

            AssertFailed(Run(data), "3");
        }

        [Fact]
        public void NonStandardValues_ReportsValuesHoldingPunctuation()
        {
            var data = new ValidListData(Poles("TAG"), TestDataType.NonStandardValues, ValidListDataType.NonStandardValues,
                UnicodeCharacter.NonStandardSymbols, true);

            // Rows 3 and 6 have a TAG that contains one of the listed symbols.
            AssertFailed(Run(data), "3", "6");
        }

        [Fact]
        public void ValidList_ReportsEachRowOnceWhicheverListedCharactersItHolds()
        {
            var data = new ValidListData(Poles("NAME"), TestDataType.NonStandardValues, ValidListDataType.NonNumeric,
                UnicodeCharacter.UpperCaseLetters, true);

            // Rows 1 and 5 have upper-case letters in NAME; each is reported once, however many
            // such letters it holds.
            AssertFailed(Run(data), "1", "5");
        }

        [Fact]
        public void SingleValue_ReportsOtherValuesWithTheirReferenceColumns()
        {
            // The arguments are the table, the tested column, the expected value "1" and the
            // reference column NAME, which is reported alongside each failing row.
            var table = new TableTestData("Poles", new[] { "MATERIAL" }, "1", new[] { "NAME" });

            var result = Run(new WhereClauseData(table, TestDataType.SingleValue, true));

            AssertFailed(result, "2", "4", "6");
            Assert.Equal(PoleGlobalId("2"), result.Rows[0].GlobalId);
            // Row 2's MATERIAL appears as "Steel (2)" while row 4's appears as a bare "3"; a null
            // NAME is written as the text NULL.
            Assert.Equal(new[] { "Poles.MATERIAL=Steel (2)", "Poles.NAME=NULL" },
                result.Rows[0].ReferenceColumns.Select(c => c.Name + "=" + c.Value));
            Assert.Equal("Poles.MATERIAL=3", result.Rows[1].ReferenceColumns[0].Name + "=" + result.Rows[1].ReferenceColumns[0].Value);
            // A value with a quote in it is compared as it is.
            AssertFailed(Run(new WhereClauseData(new TableTestData("Poles", new[] { "TAG" }, "O'B"), TestDataType.SingleValue, true)),
                "1", "2", "3", "4", "5");
        }

        [Fact]
        public void ColumnLength_ReportsValuesOfAnotherLength()
        {
            // Rows 3 (" ") and 4 ("0") hold one character instead of two; rows 2 and 6, whose NAME
            // is null, are not reported.
            var result = Run(new WhereClauseData(new TableTestData("Poles", new[] { "NAME" }, "2"), TestDataType.ColumnLength, true));

            AssertFailed(result, "3", "4");
        }

        [Theory]
        [InlineData("HEIGHT > 40", CompletionCode.Failed, new[] { "2", "3" })]
        [InlineData("HEIGHT > 1000", CompletionCode.Passed, new string[0])]
        public void CustomQuery_ReportsTheRowsItSelects(string whereClause, CompletionCode code, string[] oids)
        {
            // With no column, the where clause alone picks the failing rows; when it matches
            // nothing the test passes with an empty row list.
            var result = Run(new WhereClauseData(new TableTestData("Poles", new string[0], whereClause), TestDataType.CustomQuery));

            Assert.Equal(code, result.CompletionCode);
            Assert.Equal(oids, result.Rows.Select(r => r.RowId));
        }

        [Fact]
        public void UniqueSingleColumn_ReportsEveryRowSharingAValue()
        {
            // Rows 1 and 4 share a TAG, and both are reported, not only the second.
            AssertFailed(Run(new WhereClauseData(Poles("TAG"), TestDataType.UniqueSingleColumn)), "1", "4");
        }

        [Fact]
        public void UniqueMultipleColumn_ReportsRowsSharingTheWholeCombination()
        {
            // Only rows 1 and 3 share both MATERIAL and KIND together; sharing one of the two does
            // not count.
            AssertFailed(Run(new WhereClauseData(Poles("MATERIAL", "KIND"), TestDataType.UniqueMultipleColumn)), "1", "3");
        }

        [Theory]
        [InlineData(RelationshipDirection.SourceToDestination, new[] { "4" }, new string[0])]
        [InlineData(RelationshipDirection.DestinationToSource, new string[0], new[] { "3" })]
        [InlineData(RelationshipDirection.Both, new[] { "4" }, new[] { "3" })]
        public void Relationship_ReportsKeysWithoutAMatchInTheOtherTable(RelationshipDirection direction, string[] poles, string[] owners)
        {
            // Poles.OWNERID is the source key and Owners.OWNERID the destination key; pole 4 has
            // no owner with its key and owner 3 has no pole with its key.
            var data = new RelationshipData(Poles("OWNERID"), new TableTestData("Owners", new[] { "OWNERID" }), direction);

            var result = (RelationshipResult)Run(data);

            Assert.Equal(CompletionCode.Failed, result.CompletionCode);
            Assert.Equal(poles, result.SourceToDestinationResult.Rows.Select(r => r.RowId));
            Assert.Equal(poles.Select(PoleGlobalId), result.SourceToDestinationResult.Rows.Select(r => r.GlobalId));
            Assert.Equal(owners, result.DestinationToSourceResult.Rows.Select(r => r.RowId));
            // The combined rows list the source-side failures first, then the destination side,
            // and FailuresCount adds both sides: for Both, 1 + 1 = 2.
            Assert.Equal(poles.Concat(owners), result.Rows.Select(r => r.RowId));
            Assert.Equal(poles.Length + owners.Length, result.FailuresCount);
        }

        [Fact]
        public void RelationshipErrorsOfBothTables_AreExportedWithTheTableAndColumnsOfTheirOid()
        {
            var suite = new SuiteRunData("Owners", "");
            suite.Add(new RelationshipData(Poles("OWNERID"), new TableTestData("Owners", new[] { "OWNERID" }), RelationshipDirection.Both));
            var queue = new RunQueueData("Report", Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N")),
                new[] { suite }, 100, true, false);

            new QueueRun(queue).Start(Connect());

            // The CSV files of a queue are written under <Location>/Report/CSV.
            string csv = Path.Combine(queue.Location, "Report", "CSV");
            Assert.Equal(new[] { "Poles:4", "Owners:3" },
                File.ReadAllLines(Path.Combine(csv, "AllFeatures.csv")).Skip(1).Select(l => l.Split(',')).Select(c => c[0] + ":" + c[3]));
            // Each side gets its own header naming its table's key column, followed by the OID and
            // the key value: pole 4 holds key 3, owner 3 holds key 5.
            Assert.Equal(new[] { "OID,Poles.OWNERID", "4,3", "OID,Owners.OWNERID", "3,5" }, File.ReadAllLines(Path.Combine(csv, "Test 1 - Owners.csv")));
        }

        [Fact]
        public void AWhereClauseTheStoreRejects_EndsTheTestWithItsMessage()
        {
            // The store refuses the clause, so the run ends with ErrorOccured, carries the store's
            // message and reports no rows.
            var result = Run(new WhereClauseData(new TableTestData("Poles", new string[0], "HEIGHT >>> 1"), TestDataType.CustomQuery));

            Assert.Equal(CompletionCode.ErrorOccured, result.CompletionCode);
            Assert.Contains("invalid SQL statement", result.ErrorMessage);
            Assert.Empty(result.Rows);
        }

        [Fact]
        public void AColumnMissingFromTheTable_EndsTheTestBeforeItRuns()
        {
            // The missing column is found before any row is read, and the message names both the
            // column and the table.
            var result = Run(new NullData(Poles("COLOUR"), new[] { NullDataType.Null }));

            Assert.Equal(CompletionCode.ErrorOccured, result.CompletionCode);
            Assert.Equal("Column (COLOUR) does not exist in table Poles.", result.ErrorMessage);
        }

        [Fact]
        public void ACodedDomainTestWithoutValidValues_EndsWithAnError()
        {
            // Choosing the valid-values kind with an empty list ends the run with an error rather
            // than reporting every row.
            var data = new CodedDomainData(Poles("MATERIAL"), null, true) { CodedDomainType = CodedDomainData.DomainType.ValidValues, ValidValues = new string[0] };

            var result = Run(data);

            Assert.Equal(CompletionCode.ErrorOccured, result.CompletionCode);
            Assert.Equal("Unable to run test.  No valid values exist.", result.ErrorMessage);
        }

        [Fact]
        public void MaxErrors_KeepsThatManyRows_ButExportAllErrorsWritesEveryFailingRow()
        {
            // Location is the full path of the CSV to write, in a new temporary folder.
            string csv = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"), "CSV", "Test 1 - Poles.csv");
            var data = new NullData(Poles("NAME"), new[] { NullDataType.Null, NullDataType.Blank, NullDataType.Zero })
            {
                ExportAllErrors = true,
                Location = csv
            };

            var result = Run(data, maxErrors: 1);

            // With a limit of 1 only row 2 is kept, yet FailuresCount still counts all four, and
            // the export writes every failing row with its value: null as empty, the blank as a
            // space.
            Assert.Equal(new[] { "2" }, result.Rows.Select(r => r.RowId));
            Assert.Equal(4, result.FailuresCount);
            Assert.Equal(new[] { "OID,Poles.NAME", "2,", "3, ", "4,0", "6," }, File.ReadAllLines(csv));
        }

        [Fact]
        public void RowsMarkedAsExceptions_AreNotReported()
        {
            // Default is shared by every run, so the exception settings are put back in finally;
            // otherwise tests that run later would skip rows too.
            var settings = SentrySettings.Default;
            settings.IsExceptionEnabled = true;
            settings.ExceptionColumn = "TAG";
            settings.ExceptionValue = "A2";
            try
            {
                // Row 2's TAG equals A2, so of the two null NAMEs only row 6 is reported.
                var result = Run(new NullData(Poles("NAME"), new[] { NullDataType.Null }));

                Assert.Equal(new[] { "6" }, result.Rows.Select(r => r.RowId));
            }
            finally
            {
                settings.IsExceptionEnabled = false;
                settings.ExceptionColumn = "";
                settings.ExceptionValue = "";
            }
        }

        [Fact]
        public void ASuite_RunsItsTestsInOrderAndFailsWhenOneFails()
        {
            var suite = new SuiteRunData("Poles", "");
            suite.Add(new WhereClauseData(new TableTestData("Poles", new string[0], "HEIGHT > 1000"), TestDataType.CustomQuery));
            suite.Add(new NullData(Poles("NAME"), new[] { NullDataType.Null }));
            suite.Add(new WhereClauseData(new TableTestData("Poles", new string[0], "HEIGHT >>> 1"), TestDataType.CustomQuery));
            // The queue hands its report folder, error limit and export setting to the suite.
            _ = new RunQueueData("Report", Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N")),
                new[] { suite }, 100, false, false);

            // CreateRun is called only after the queue has been built with the suite.
            var run = suite.CreateRun();
            run.Start(Connect());

            var result = (SuiteRunResult)run.Result;
            // The suite numbers its tests 1, 2 and 3 in the order they were added.
            Assert.Equal(new[] { "1", "2", "3" }, suite.Tests.Select(t => t.Id));
            Assert.Equal(new[] { "Passed", "Failed", "ErrorOccured" }, result.Results.Select(r => r.CompletionCode.ToString()));
            Assert.Equal(CompletionCode.Failed, result.CompletionCode);
            // One test failing and another ending in an error leave the suite Failed; its two
            // failures match the two null NAMEs, rows 2 and 6.
            Assert.Equal(2, result.FailuresCount);
        }
    }
}
