/*
 * Generates connectivity suites from the networks in network.sql and checks the tests, filters and
 * failure counts they give. A static using brings in Gdb and Run from GeneratorTests. Like that
 * class, it connects the shared session in the constructor and stays in the Geodatabase
 * collection. Geometric network suites are requested by network name. Utility network suites are
 * requested with the workspace's only UtilityNetworkDefinition and a domain network name.
 */
using ArcGIS.Core.Data.UtilityNetwork;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.Tests.GeoData;
using Xunit;
using static SelviTix.Tests.Controllers.GeneratorTests;

namespace SelviTix.Tests.Controllers
{
    /// <summary>
    /// The network generators of SuiteGeneratorFactory, called as the generate wizard calls them (SuiteGeneratorPersistor
    /// with the network the user chose), on network.sql: a geometric network definition and a utility network.
    /// </summary>
    [Collection("Geodatabase")]
    public class NetworkGeneratorTests
    {
        private static readonly Lazy<string> GdbPath =
            new(() => TestGdb.Create(Path.Combine("..", "Controllers", "network.sql"), "network"));

        private readonly SuiteGeneratorPersistor persistor = new();

        public NetworkGeneratorTests()
        {
            TestGdb.InitializeLog();
            SessionManager.Instance.GeodatabaseManager.Connect(GdbPath.Value, "");
        }

        /// <summary>
        /// Single throws unless the workspace holds exactly one utility network definition.
        /// </summary>
        private static UtilityNetworkDefinition ElectricNetwork => Gdb.Workspace.GetDefinitions<UtilityNetworkDefinition>().Single();

        /// <summary>
        /// For example, a filter on ElecLine with lifecyclestatus = 8 formats as (ElecLine
        /// lifecyclestatus = 8). Several filters are joined with spaces.
        /// </summary>
        private static string Filters(IEnumerable<ConnectivityFilter> filters) =>
            string.Join(" ", filters.Select(f => "(" + f.Table + " " + f.WhereClause + ")"));

        [Fact]
        public void JunctionToEdge_TestsEachJunctionSubtypeAgainstTheEdgesItsRulesLeaveOut()
        {
            // The final true is expected to set UseTolerance on every generated test, as the last
            // assert checks.
            var suite = persistor.GenerateSuiteData("Water_Net", TestDataType.JunctionToEdge, new LhColumn[0], true);

            Assert.Equal("Geometric Network Connectivity Suite (Junction - Edge) - Water_Net", suite.Id);
            Assert.Equal(new[]
            {
                "JunctionToEdge Valves[] SUBTYPECD = 1 ref SUBTYPECD / WaterMains[] : 0",
                "JunctionToEdge Valves[] SUBTYPECD = 1 ref SUBTYPECD / Laterals[] : 0",
                "JunctionToEdge Valves[] SUBTYPECD = 2 ref SUBTYPECD / Laterals[] : 0",
                "JunctionToEdge Valves[] SUBTYPECD = 2 ref SUBTYPECD / WaterMains[] : 1"
            }, Run(suite));
            // The second table's where clause is expected to be a SUBTYPECD NOT IN list for the
            // first and third tests, and null for the second and fourth.
            Assert.Equal(new[] { "SUBTYPECD NOT IN (1,2)", null, "SUBTYPECD NOT IN (1)", null }, suite.Tests.Select(t => t.TableTwo.WhereClause));
            Assert.All(suite.Tests, t => Assert.True(((ConnectivityTestData)t).UseTolerance));
        }

        [Fact]
        public void EdgeToEdgeWithFilters_TestsEachEdgeRuleBothWaysOnceWithItsJunctions()
        {
            var suite = persistor.GenerateSuiteData("Water_Net", TestDataType.EdgeToEdgeWithFilters, new LhColumn[0], false);

            // The Laterals and WaterMains pair is expected once in each direction, and WaterMains
            // with itself once.
            Assert.Equal(new[]
            {
                "EdgeToEdgeWithFilters Laterals[] SUBTYPECD = 1 ref SUBTYPECD / WaterMains[] : 0",
                "EdgeToEdgeWithFilters WaterMains[] SUBTYPECD = 1 ref SUBTYPECD / Laterals[] : 0",
                "EdgeToEdgeWithFilters WaterMains[] SUBTYPECD = 2 ref SUBTYPECD / WaterMains[] : 0"
            }, Run(suite));
            // Each test's filter names the Valves subtype expected between its two edges.
            Assert.Equal(new[] { "(Valves SUBTYPECD IN (2))", "(Valves SUBTYPECD IN (2))", "(Valves SUBTYPECD IN (1))" },
                suite.Tests.Select(t => Filters(((ConnectivityTestData)t).Filters)));
        }

        [Fact]
        public void UNConnectivity_TestsEachJunctionAssetTypeWithTheEdgesItsRulesAllow()
        {
            // Elec names the domain network. The expected tests are one per junction asset group
            // and asset type, each given as a where clause.
            var suite = persistor.GenerateSuiteData(ElectricNetwork, "Elec", TestDataType.UNConnectivity, new LhColumn[0], true);

            Assert.Equal(new[]
            {
                "UNConnectivity ElecJunction[] assetgroup = 1 and assettype = 1 : 0",
                "UNConnectivity ElecJunction[] assetgroup = 2 and assettype = 1 : 0"
            }, Run(suite));
            var tap = (UNConnectivityTestData)suite.Tests[0];
            // The first junction test is expected to carry one junction-to-edge filter on ElecLine
            // and no edge-to-edge pairs. The second is expected to carry the reverse: no
            // junction-to-edge filter and one ElecLine pair.
            Assert.Equal("(ElecLine (assetgroup = 1 and assettype in (1,2)))", Filters(tap.JunctionEdgeFilters));
            Assert.Empty(tap.EdgeEdgeFilters);
            var splice = (UNConnectivityTestData)suite.Tests[1];
            Assert.Empty(splice.JunctionEdgeFilters);
            Assert.Equal(new[] { "(ElecLine assetgroup = 1 and assettype = 1) (ElecLine assetgroup = 1 and assettype = 2)" },
                splice.EdgeEdgeFilters.Select(p => Filters(new[] { p.Filter1, p.Filter2 })));
            Assert.Equal(new[] { "ElecLine" }, splice.EdgeFeatureClasses);
        }

        [Fact]
        public void DisconnectedEdge_TestsTheLinesOfTheDomainNetwork()
        {
            var suite = persistor.GenerateSuiteData(ElectricNetwork, "Elec", TestDataType.DisconnectedEdge, new LhColumn[0], false);

            Assert.Equal("Disconnected Edge Suite - Electric_UN (Elec)", suite.Id);
            var test = (DisconnectedEdgeTestData)Assert.Single(suite.Tests);
            Assert.Equal("(ElecLine lifecyclestatus = 8)", Filters(test.Filters));
            // A DisconnectedEdge test has an empty table name, so Describe prints only [].
            Assert.Equal(new[] { "DisconnectedEdge [] : 1" }, Run(suite));
        }

        [Fact]
        public void DisconnectedEdge_OnAGeometricNetwork_TestsItsEnabledEdges()
        {
            var suite = persistor.GenerateSuiteData("Water_Net", TestDataType.DisconnectedEdge, new LhColumn[0], true);

            Assert.Equal("Disconnected Edge Suite - Water_Net", suite.Id);
            var test = (DisconnectedEdgeTestData)Assert.Single(suite.Tests);
            // On the geometric network each edge class is filtered to ENABLED = 1, and the true
            // argument sets UseTolerance.
            Assert.Equal("(WaterMains ENABLED = 1) (Laterals ENABLED = 1)", Filters(test.Filters));
            Assert.True(test.UseTolerance);
            Assert.Equal(new[] { "DisconnectedEdge [] : 0" }, Run(suite));
        }

        [Fact]
        public void DisconnectedEdge_ForAnUnknownDomainNetwork_GivesAnEmptySuite()
        {
            // Gas is not a domain network of this utility network. The suite is still named after
            // it but is expected to hold no tests.
            var suite = persistor.GenerateSuiteData(ElectricNetwork, "Gas", TestDataType.DisconnectedEdge, new LhColumn[0], false);

            Assert.Equal("Disconnected Edge Suite - Electric_UN (Gas)", suite.Id);
            Assert.Empty(suite.Tests);
        }
    }
}
