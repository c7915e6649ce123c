/*
 * Generates suites on a shared test geodatabase and runs them, comparing each generated test and
 * its failure count with fixed expectations. GdbPath builds the geodatabase from attributes.sql
 * once, on first use, and every test instance connects the session singleton to it. That shared
 * singleton is why the class sits in the Geodatabase collection, whose tests xUnit runs one at a
 * time. GenerateAndRun passes a generator type and its options to SuiteGeneratorPersistor. Run
 * executes the suite through a QueueRun and pairs the results with the tests by index, and
 * Describe turns each test into a short line the asserts can compare.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Controllers.Generators;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Controllers
{
    /// <summary>
    /// Each generator of SuiteGeneratorFactory, called as the generate wizard calls it (SuiteGeneratorPersistor on the
    /// session's geodatabase), on attributes.sql; then the suite it made is run there.
    /// </summary>
    [Collection("Geodatabase")]
    public class GeneratorTests
    {
        private static readonly Lazy<string> GdbPath =
            new(() => TestGdb.Create(Path.Combine("..", "Controllers", "attributes.sql"), "attributes"));

        public GeneratorTests()
        {
            TestGdb.InitializeLog();
            // xUnit creates a new instance for each test, so each test starts with the session
            // connected to this geodatabase, even if another class in the collection connected it
            // elsewhere.
            SessionManager.Instance.GeodatabaseManager.Connect(GdbPath.Value, "");
        }

        internal static ILhGeodatabase Gdb => SessionManager.Instance.GeodatabaseManager.Db;

        /// <summary>
        /// Looks up each name among all the columns of the geodatabase. Single throws if no column,
        /// or more than one column, carries that name.
        /// </summary>
        private static LhColumn[] Columns(params string[] names) =>
            names.Select(name => Gdb.AllColumns.Single(column => column.Name == name)).ToArray();

        /// <summary>Generates the suite, runs it and returns each test with its failures, as "Type Table[columns] ... : failures".</summary>
        private static string[] GenerateAndRun(TestDataType type, GeneratorData data, out SuiteRunData suite)
        {
            suite = new SuiteGeneratorPersistor().GenerateSuiteData(type, data);
            return Run(suite);
        }

        /// <summary>Runs the suite on the session's geodatabase as the run queue does.</summary>
        internal static string[] Run(SuiteRunData suite)
        {
            // Each run writes to a fresh folder under the temp path, named with a new GUID, so no
            // two runs share output.
            string location = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"));
            var run = new QueueRun(new RunQueueData("generated", location, new[] { suite }, 100, false, false));
            run.Start(Gdb);
            // The queue holds one suite, so Single takes its only suite result. The per-test
            // results are paired by index with suite.Tests below.
            var results = ((QueueRunResult)run.Result).Results.Single().Results.ToList();
            Assert.Equal(suite.Tests.Count, results.Count);
            // Every test must have run without an error message, so a failure count of 0 means
            // nothing was found, not that the test broke.
            Assert.All(results, r => Assert.Null(r.ErrorMessage));
            return suite.Tests.Select((t, i) => Describe(t) + " : " + results[i].FailuresCount).ToArray();
        }

        private static string Describe(TestData test)
        {
            var table = test.TableOne;
            // For example, a Null test on Mains with column STREET and reference column ASSETID
            // becomes Null Mains[STREET] ref ASSETID. An empty column list prints as [].
            string text = test.TestDataType + " " + table.Name + "[" + string.Join(",", table.Columns) + "]";
            if (!string.IsNullOrEmpty(table.WhereClause))
                text += " " + table.WhereClause;
            if (table.ReferenceColumns.Length > 0)
                text += " ref " + string.Join(",", table.ReferenceColumns);
            if (test.TableTwo != null)
                text += " / " + test.TableTwo.Name + "[" + string.Join(",", test.TableTwo.Columns) + "]";
            return text;
        }

        [Fact]
        public void CodedDomain_TestsEachFieldWithADomain()
        {
            // A default GeneratorData carries no options. The domain generator is expected to
            // produce both the coded domain test and the range domain test.
            var tests = GenerateAndRun(TestDataType.CodedDomain, new GeneratorData(), out var suite);

            Assert.Equal("Generated Domains Suite", suite.Id);
            Assert.Equal(new[] { "CodedDomain Mains[MATERIAL] : 2", "RangeDomain Mains[DIAMETER] : 1" }, tests);
        }

        [Fact]
        public void Null_TestsTheChosenColumnsWithTheLocatorColumns()
        {
            // Only ASSETID is given as a locator column, so only the tables that have ASSETID get
            // it as a reference column; Inspections gets none.
            var data = new NullGeneratorData(Columns("STREET", "ASSETID"), true, true, false) { LocatorColumns = Columns("ASSETID") };

            var tests = GenerateAndRun(TestDataType.Null, data, out var suite);

            Assert.Equal("Generated Null Suite", suite.Id);
            // The order is checked too: on Mains, ASSETID comes before STREET even though STREET
            // was chosen first.
            Assert.Equal(new[]
            {
                "Null Mains[ASSETID] ref ASSETID : 0", "Null Mains[STREET] ref ASSETID : 2", "Null Hydrants[ASSETID] ref ASSETID : 0",
                "Null Inspections[STREET] : 1"
            }, tests);
            // The first test is expected to check for both blank values and null values.
            Assert.Equal(new[] { NullDataType.Blank, NullDataType.Null }, ((NullData)suite.Tests[0]).NullType);
        }

        [Fact]
        public void Subtype_TestsTheSubtypeField()
        {
            var tests = GenerateAndRun(TestDataType.Subtype, new GeneratorData(), out var suite);

            Assert.Equal(new[] { "Subtype Mains[SUBTYPECD] : 0" }, tests);
        }

        [Fact]
        public void SubtypeDependency_TestsEachSubtypeDomainOfAColumn()
        {
            var tests = GenerateAndRun(TestDataType.SubtypeDependency, new GeneratorData(), out var suite);

            Assert.Equal(new[]
            {
                "SubtypeDependency Mains[MATERIAL,SUBTYPECD] : 1", "SubtypeDependency Mains[MATERIAL,SUBTYPECD] : 0",
                "SubtypeDependency Mains[DIAMETER,SUBTYPECD] : 1", "SubtypeDependency Mains[DIAMETER,SUBTYPECD] : 0"
            }, tests);
            Assert.Equal(new[] { "1 Distribution Material", "2 Transmission PlasticMaterial", "1 Distribution Diameter", "2 Transmission Diameter" },
                suite.Tests.Cast<SubtypeDependencyData>().Select(t => t.SubtypeCode + " " + t.SubtypeDescription + " " + t.DomainName));
        }

        [Fact]
        public void UniqueValues_TestsTheChosenColumns()
        {
            // Asked for UniqueMultipleColumn with one column, the generator is expected to give a
            // single-column test for each table that has ASSETID.
            var tests = GenerateAndRun(TestDataType.UniqueMultipleColumn, new UniqueValuesGeneratorData(Columns("ASSETID")), out _);

            Assert.Equal(new[] { "UniqueSingleColumn Mains[ASSETID] : 2", "UniqueSingleColumn Hydrants[ASSETID] : 0" }, tests);
        }

        [Fact]
        public void Relationship_TestsTheCompositeRelationships()
        {
            var data = new RelationshipGeneratorData(RelationshipGeneratorData.RelationshipValue.Composite, RelationshipDirection.SourceToDestination);

            var tests = GenerateAndRun(TestDataType.Relationship, data, out var suite);

            // The expected suite name ends in a space.
            Assert.Equal("Generated Composite Relationship Suite ", suite.Id);
            Assert.Equal(new[] { "Relationship Mains[OBJECTID] / Inspections[MAIN_ID] : 3" }, tests);
        }

        [Fact]
        public void CustomQuery_TestsEachLineOfTheTsvFile()
        {
            string tsv = Path.Combine(Path.GetDirectoryName(GdbPath.Value), "queries.tsv");
            // Each line holds a table, a where clause and a reference column, separated by tabs.
            // The quotes around the second where clause are expected to be dropped.
            File.WriteAllLines(tsv, new[] { "Mains\tDIAMETER > 600\tASSETID", "Inspections\t\"MAIN_ID IS NULL\"\tOBJECTID" });

            var tests = GenerateAndRun(TestDataType.CustomQuery, new TsvGeneratorData { TsvFilePath = tsv }, out _);

            // Custom queries have no columns, so Describe prints Mains[] followed by the where
            // clause.
            Assert.Equal(new[] { "CustomQuery Mains[] DIAMETER > 600 ref ASSETID : 1", "CustomQuery Inspections[] MAIN_ID IS NULL ref OBJECTID : 1" }, tests);
        }

        [Fact]
        public void ColumnLength_TestsTheLengthOfTheChosenColumns()
        {
            var data = new ColumnLengthGeneratorData { ColumnLength = "6", Columns = Columns("ASSETID") };

            var tests = GenerateAndRun(TestDataType.ColumnLength, data, out _);

            // The length 6 appears where Describe prints the where clause, so the generated test
            // carries it in TableOne.WhereClause.
            Assert.Equal(new[] { "ColumnLength Mains[ASSETID] 6 : 1", "ColumnLength Hydrants[ASSETID] 6 : 0" }, tests);
        }

        [Fact]
        public void SingleValue_TestsTheChosenColumnsAgainstTheValue()
        {
            var data = new SingleValueGeneratorData { SingleValue = "High Street", Columns = Columns("STREET"), AllowNulls = true };

            var tests = GenerateAndRun(TestDataType.SingleValue, data, out _);

            // Inspections is expected before Mains here, unlike the order the Null and
            // ColumnLength generators give.
            Assert.Equal(new[] { "SingleValue Inspections[STREET] High Street : 1", "SingleValue Mains[STREET] High Street : 2" }, tests);
        }

        [Fact]
        public void NonStandardValues_TestsTheChosenColumnsForTheCharacters()
        {
            var data = new NonStandardValuesGeneratorData
            {
                ValuesList = new UnicodeCharacterCollection { new("35", "#", "Number sign") }, Columns = Columns("STREET"), AllowNulls = true
            };

            var tests = GenerateAndRun(TestDataType.NonStandardValues, data, out _);

            // One character entry is chosen, and only Mains is expected to contain it.
            Assert.Equal(new[] { "NonStandardValues Inspections[STREET] : 0", "NonStandardValues Mains[STREET] : 1" }, tests);
        }

        [Fact]
        public void GeometryAndDuplicate_TestEachFeatureClass()
        {
            // Each feature class is expected to get one Geometry test and one Duplicate test, and
            // Inspections gets none.
            Assert.Equal(new[] { "Geometry Mains[] : 2", "Geometry Hydrants[] : 0" },
                GenerateAndRun(TestDataType.Geometry, new GeneratorData(), out _));
            Assert.Equal(new[] { "Duplicate Mains[] : 2", "Duplicate Hydrants[] : 0" },
                GenerateAndRun(TestDataType.Duplicate, new GeneratorData(), out _));
        }

        [Fact]
        public void DuplicateVertexMinimumLengthAndCutback_TestEachLineFeatureClass()
        {
            Assert.Equal(new[] { "DuplicateVertex Mains[] : 2" }, GenerateAndRun(TestDataType.DuplicateVertex, new GeneratorData(), out _));
            // The MinimumLength and Cutback options are expected to be copied onto each generated
            // test, as the casts below check.
            var tests = GenerateAndRun(TestDataType.MinimumLength, new MinimumLengthGeneratorData { MinimumLength = 1 }, out var suite);
            Assert.Equal(new[] { "MinimumLength Mains[] : 1" }, tests);
            Assert.Equal(1, ((MinimumLengthTestData)suite.Tests[0]).MinimumLength);
            tests = GenerateAndRun(TestDataType.Cutback, new CutbackGeneratorData { MinimumAngle = 100 }, out suite);
            Assert.Equal(new[] { "Cutback Mains[] : 1" }, tests);
            Assert.Equal(100, ((CutbackTestData)suite.Tests[0]).MinimumAngle);
        }
    }
}
