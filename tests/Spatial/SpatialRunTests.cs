/*
 * Runs GeoData Sentry spatial and network tests against one file geodatabase and checks which rows
 * each test reports. Run caps the errors, forwards each OnErrorFound row to an optional list,
 * opens the geodatabase only while the run works, and hands back the result. AssertFailed checks
 * for a failed run on exactly the expected object IDs and returns those rows keyed by ID. Column
 * then reads a named reference column from a row. Every test reads the same geodatabase, so none
 * may change its data.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Spatial
{
    /// <summary>
    /// The spatial and network tests of GeoData Sentry, each made by TestData.CreateRun() and started on spatial.sql.
    /// </summary>
    [Collection("Geodatabase")]
    public class SpatialRunTests
    {
        /// <summary>
        /// Lazy builds the geodatabase once for the whole class, and only when the first test asks
        /// for its path.
        /// </summary>
        private static readonly Lazy<string> GdbPath = new(() => TestGdb.Create(Path.Combine("..", "Spatial", "spatial.sql"), "spatial"));

        public SpatialRunTests()
        {
            // xUnit creates a new instance for each test, so this runs before every test.
            TestGdb.InitializeLog();
        }

        private static RunResult Run(TestData data, List<ResultRow> errorsFound = null)
        {
            // The cap is well above the at most four failures these tests expect, so it does not
            // cut short the rows they count.
            data.MaxErrors = 100;
            var run = data.CreateRun();
            // errorsFound is optional; the null-conditional call drops the events when no list is
            // passed, and only the valence test passes one.
            run.OnErrorFound += (sender, e) => errorsFound?.Add(e.ResultRow);
            // The geodatabase is disposed as soon as Start returns, so run.Result is read after
            // the connection has closed.
            using (var gdb = GeodatabaseFactory.Create(GdbPath.Value, ""))
            {
                run.Start(gdb);
            }
            return run.Result;
        }

        private static TableTestData Table(string name, string where = null, params string[] referenceColumns) =>
            new(name, new string[0], where, referenceColumns);

        /// <summary>Checks that the test failed on exactly these object IDs and returns their rows by ID.</summary>
        private static Dictionary<string, ResultRow> AssertFailed(RunResult result, params int[] oids)
        {
            Assert.Null(result.ErrorMessage);
            Assert.Equal(CompletionCode.Failed, result.CompletionCode);
            // Row IDs are parsed as integers and sorted, so oids must be given in ascending order;
            // a non-numeric RowId throws here.
            Assert.Equal(oids, result.Rows.Select(r => int.Parse(r.RowId)).OrderBy(id => id));
            // FailuresCount must agree with the number of rows, so a failure counted but not
            // returned as a row is caught.
            Assert.Equal(oids.Length, result.FailuresCount);
            // ToDictionary throws on a repeated RowId, so a row reported twice fails the test.
            return result.Rows.ToDictionary(r => r.RowId);
        }

        /// <summary>
        /// Single throws when the column is missing or appears more than once on the row.
        /// </summary>
        private static string Column(ResultRow row, string name) => row.ReferenceColumns.Single(c => c.Name == name).Value;

        [Fact]
        public void Geometry_ReportsNullEmptyZeroLengthAndNonSimpleShapes()
        {
            var rows = AssertFailed(Run(new GeometryTestData(Table("Shapes"))), 2, 3, 4, 5);

            // The reasons line up with IDs 2 to 5 in order: null, empty, zero length, non simple.
            Assert.Equal(new[] { "Null Geometry", "Empty Geometry", "Zero Length", "Non Simple" },
                new[] { "2", "3", "4", "5" }.Select(id => Column(rows[id], "Error Reason")));
        }

        [Fact]
        public void MinimumLength_ReportsShorterLinesWithTheirLength()
        {
            // With MinimumLength 5 only road 2 is reported, and its Length column reads 3.
            var rows = AssertFailed(Run(new MinimumLengthTestData(Table("Roads")) { MinimumLength = 5 }), 2);

            Assert.Equal("3", Column(rows["2"], "Length"));
        }

        [Fact]
        public void Cutback_ReportsTurnsSharperThanTheMinimumAngle()
        {
            var rows = AssertFailed(Run(new CutbackTestData(Table("Roads")) { MinimumAngle = 10 }), 3);

            // Road 3 turns at 1.1 degrees, which is below the minimum of 10.
            Assert.Equal(1.1, double.Parse(Column(rows["3"], "Angle")));
        }

        [Fact]
        public void MinimumLengthAndCutback_LeaveOutOnlyTheLinesMarkedAsExceptions()
        {
            // SentrySettings.Default is changed here for both runs, and the finally block restores
            // it so later tests run with exceptions off.
            var settings = SentrySettings.Default;
            settings.IsExceptionEnabled = true;
            settings.ExceptionColumn = "NAME";
            settings.ExceptionValue = "Short Lane";
            try
            {
                // With exceptions on, the run on a 61 minimum reports only road 5, and the cutback
                // run still reports road 3.
                Assert.Equal(new[] { "5" }, Run(new MinimumLengthTestData(Table("Roads")) { MinimumLength = 61 }).Rows.Select(r => r.RowId));
                Assert.Equal(new[] { "3" }, Run(new CutbackTestData(Table("Roads")) { MinimumAngle = 10 }).Rows.Select(r => r.RowId));
            }
            finally
            {
                settings.IsExceptionEnabled = false;
                settings.ExceptionColumn = "";
                settings.ExceptionValue = "";
            }
        }

        [Fact]
        public void DuplicateVertex_ReportsLinesWithConsecutiveVerticesWithinTheTolerance()
        {
            AssertFailed(Run(new DuplicateVertexTestData(Table("Roads"))), 5);
        }

        [Fact]
        public void Duplicate_ReportsEveryCopyOfARepeatedShape()
        {
            // Both copies of a repeated shape are reported: roads 1 and 6, and pipes 1 and 2.
            AssertFailed(Run(new DuplicateTestData(Table("Roads"))), 1, 6);
            AssertFailed(Run(new DuplicateTestData(Table("Pipes"))), 1, 2);
        }

        [Fact]
        public void Intersect_ReportsFeaturesSharingNoVertexWithAFilter()
        {
            // With UseTolerance on, valve 2 is still the only valve sharing no vertex with a main.
            var data = new IntersectTestData(Table("Valves"), new[] { new ConnectivityFilter("Mains", null) }) { UseTolerance = true };

            AssertFailed(Run(data), 2);
        }

        [Theory]
        [InlineData(true, new[] { 4 })]
        [InlineData(false, new[] { 4, 5 })]
        public void DisconnectedEdge_ReportsEdgesTouchingNoOtherEdge_GapsWithinTheToleranceJoinOnlyWithTolerance(bool useTolerance, int[] oids)
        {
            // Table(null) names no table, so the edges come from the filter. With tolerance only
            // main 4 is reported; without it main 5 is reported as well, because its gap falls
            // within the tolerance.
            var data = new DisconnectedEdgeTestData(Table(null), new[] { new ConnectivityFilter("Mains", null) }) { UseTolerance = useTolerance };

            var rows = AssertFailed(Run(data), oids);

            Assert.All(rows.Values, row => Assert.Equal("Mains", Column(row, "Feature Class Name")));
        }

        [Fact]
        public void DisconnectedEdge_PassesOverLinesWithoutAShape()
        {
            // OBJECTID < 3 takes in Shapes row 2, which the geometry test reports as Null
            // Geometry; the run must end without an error message.
            var data = new DisconnectedEdgeTestData(Table(null), new[] { new ConnectivityFilter("Shapes", "OBJECTID < 3") });

            Assert.Null(Run(data).ErrorMessage);
        }

        [Fact]
        public void EdgeToEdge_ReportsTheFirstTablesEdgesMeetingEdgesOfTheSecond()
        {
            // One table is split into two by KIND, and the reference columns are named with the
            // table prefix, as in "Mains.KIND".
            var data = new ConnectivityTestData(Table("Mains", "KIND = 'A'", "KIND"), Table("Mains", "KIND = 'B'", "KIND"), TestDataType.EdgeToEdge, true);

            var rows = AssertFailed(Run(data), 1, 3);

            // First takes the first matching column, which holds the first table's value, "A".
            Assert.Equal("A", rows["3"].ReferenceColumns.First(c => c.Name == "Mains.KIND").Value);
        }

        [Fact]
        public void EdgeToEdgeWithFilters_ExemptsMeetingsAtAFilterJunction()
        {
            // Adding Valves as a filter exempts a meeting at a valve, so main 1 drops out and only
            // main 3 remains.
            var data = new ConnectivityTestData(Table("Mains", "KIND = 'A'"), Table("Mains", "KIND = 'B'"), TestDataType.EdgeToEdgeWithFilters,
                new[] { new ConnectivityFilter("Valves", null) }, true);

            AssertFailed(Run(data), 3);
        }

        [Fact]
        public void JunctionToEdge_ReportsJunctionsOnEdgesOfTheSecondTableWithTheEdgesColumns()
        {
            var data = new ConnectivityTestData(Table("Valves", null, "NAME"), Table("Mains", "KIND = 'B'", "KIND"), TestDataType.JunctionToEdge, true);

            var rows = AssertFailed(Run(data), 1, 3);

            // The junction's own column comes first, followed by the column of the edge it lies
            // on.
            Assert.Equal(new[] { "Valves.NAME=V1", "Mains.KIND=B" }, rows["1"].ReferenceColumns.Select(c => c.Name + "=" + c.Value));
        }

        [Fact]
        public void Valence_ReportsJunctionsWhoseEdgeCountBreaksTheFilter_AndRaisesEachError()
        {
            // EqualTo 2 reports every valve whose count of Mains edges is not exactly 2: valves 2
            // and 3.
            var data = new ValenceTestData(Table("Valves"), TestDataType.JunctionWithValentFilters,
                new[] { new ValenceFilter("Mains", null, TestEqualityType.EqualTo, 2) });
            var errorsFound = new List<ResultRow>();

            AssertFailed(Run(data, errorsFound), 2, 3);

            // OnErrorFound fires once per reported row, in the same order as the result rows.
            Assert.Equal(new[] { "2", "3" }, errorsFound.Select(r => r.RowId));

            var badFilter = new ValenceTestData(Table("Valves"), TestDataType.JunctionWithValentFilters,
                new[] { new ValenceFilter("Mains", "NOSUCH = 1", TestEqualityType.EqualTo, 2) });
            // A where clause naming a column Mains does not have ends the run as ErrorOccured, not
            // Failed.
            Assert.Equal(CompletionCode.ErrorOccured, Run(badFilter).CompletionCode);
        }

        [Fact]
        public void Overshoot_ReportsLineEndsWithinTheGapOfAnotherLine()
        {
            // Street 2 ends within a gap of 1 of street 1, whose OID appears in the "Streets.OID"
            // column.
            var rows = AssertFailed(Run(new OvershootData { TableOne = Table("Streets"), GapTolerance = 1 }), 2);

            Assert.Equal("1", Column(rows["2"], "Streets.OID"));
            // Lanes needs the smaller gap of 0.25 to report only lane 2.
            AssertFailed(Run(new OvershootData { TableOne = Table("Lanes"), GapTolerance = 0.25 }), 2);
        }

        [Fact]
        public void Overlap_ReportsTheSecondTablesLinesRunningAlongTheFirstsWithBothRowsColumns()
        {
            var data = new OverlapData { TableOne = Table("Rails", null, "NAME"), TableTwo = Table("Trams", null, "NAME"), GapTolerance = 0.5 };

            var rows = AssertFailed(Run(data), 1);

            // The first table's OID comes first, then each table's NAME column.
            Assert.Equal(new[] { "Rails.OID=1", "Rails.NAME=R1", "Trams.NAME=T1" }, rows["1"].ReferenceColumns.Select(c => c.Name + "=" + c.Value));
            // The reported row belongs to the second table, Trams.
            Assert.Equal("Trams", rows["1"].TableName);
        }

        [Fact]
        public void UNConnectivity_ReportsJunctionsWithEdgesNoRuleAllows()
        {
            // The cache is cleared first so the result does not depend on anything earlier tests
            // left in it.
            LhDataCacheManager.Clear();
            var data = new UNConnectivityTestData(Table("ElecDevice", "ASSETGROUP = 1"),
                new[] { new TerminalConnectivityFilter("ElecLine", "ASSETGROUP = 10", 0) }, new ConnectivityFilterPair[0],
                new[] { "ElecLine" }, true);

            var rows = AssertFailed(Run(data), 1);

            // The reference columns name the edge class and the OID of the edge that no rule
            // allows.
            Assert.Equal(new[] { "Edge Feature Class=ElecLine", "Edge OID=2" }, rows["1"].ReferenceColumns.Select(c => c.Name + "=" + c.Value));
        }
    }
}
