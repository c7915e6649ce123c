/*
 * Builds a new file geodatabase from water.sql for each test and checks what GeodatabaseFactory
 * loads from it. That covers feature classes, tables, columns, domains, subtypes, network types,
 * network definitions in the gdb items and the grid split of a layer's extent. It also covers
 * reconnecting to the same path, a missing path, where-clause searches, domain lookups by a row's
 * subtype and the process-wide Logger. The "Geodatabase" collection keeps these tests from running
 * at the same time as the report tests, which use the same log and session.
 */
using ArcGIS.Core.Geometry;
using System.Reflection;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using Xunit;

namespace SelviTix.Tests.GeoData
{
    /// <summary>
    /// Connecting to a file geodatabase through GeodatabaseFactory and reading it through 004's classes.
    /// </summary>
    [Collection("Geodatabase")]
    public class GeodatabaseTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so the log is started before each one; the
        /// geodatabase code writes to it, including the details the connect-failure message refers
        /// to.
        /// </summary>
        public GeodatabaseTests()
        {
            TestGdb.InitializeLog();
        }

        /// <summary>
        /// Every call builds a new temporary .gdb, so tests connecting this way never share a file.
        /// </summary>
        private static LhGeodatabase Connect() => GeodatabaseFactory.Create(TestGdb.Create("water.sql"), "");

        [Fact]
        public void Create_LoadsFeatureClassesTablesDomainsAndSubtypes()
        {
            using var gdb = Connect();

            Assert.Equal(GeodatabaseType.File, gdb.GeodatabaseType);
            // The keys are sorted because the dictionary's order is not part of what is checked.
            Assert.Equal(new[] { "Mains", "Valves" }, gdb.FeatureClasses.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "Inspections" }, gdb.Tables.Keys);

            var mains = gdb.FeatureClasses["Mains"];
            Assert.Equal(new[] { "OBJECTID", "GLOBALID", "SUBTYPECD", "MATERIAL", "DIAMETER", "STREET" }, mains.Columns.Select(c => c.Name));
            // Mains are polylines and edges of the network, while Valves are junctions.
            Assert.Equal((GeometryType.Polyline, LhNetworkType.Edge, "SHAPE"), (mains.ShapeType, mains.NetworkType, mains.ShapeField));
            Assert.Equal(LhNetworkType.Junction, gdb.FeatureClasses["Valves"].NetworkType);
            Assert.Equal(new[] { "Distribution", "Transmission" }, mains.SubtypeDescriptionList);
            // MATERIAL takes a different coded domain per subtype: Material for subtype 1 and
            // PlasticMaterial for subtype 2.
            Assert.Equal(new[] { "Material:1", "PlasticMaterial:2" },
                mains.GetColumn("MATERIAL").SubtypedDomains.Select(d => d.DomainName + ":" + d.SubtypeCode));

            // The subtype field's domain is looked up by "class.field" and lists the subtype codes
            // as strings.
            Assert.Equal(new[] { "1", "2" }, gdb.Domains.GetSubtypeDomain("Mains.SUBTYPECD").Values);
            Assert.Equal(new[] { "1", "2" }, gdb.Domains.CodedDomains["Material"].Values);
            Assert.Equal(new[] { "BALL", "GATE" }, gdb.Domains.CodedDomains["ValveType"].Values);
            // Range bounds come back boxed in the field's type: doubles for Diameter and a
            // DateTime for InspectionDate.
            Assert.Equal(new object[] { 50.0, 600.0 },
                new[] { gdb.Domains.RangeDomains["Diameter"].MinAsObj, gdb.Domains.RangeDomains["Diameter"].MaxAsObj });
            Assert.Equal(new DateTime(2000, 1, 1), gdb.Domains.RangeDomains["InspectionDate"].MinAsObj);
        }

        [Fact]
        public void Create_AgainForTheSameGdb_ReconnectsWithACopyOfTheLoadedProperties()
        {
            string path = TestGdb.Create("water.sql");

            using var first = GeodatabaseFactory.Create(path, "");
            // Connecting twice to one path marks the second connection as a reconnect and gives it
            // separate feature class objects whose columns equal the first's.
            using var second = GeodatabaseFactory.Create(path, "");

            Assert.Equal((false, true), (first.IsReconnect, second.IsReconnect));
            Assert.NotSame(first.FeatureClasses["Mains"], second.FeatureClasses["Mains"]);
            Assert.Equal(first.FeatureClasses["Mains"].Columns, second.FeatureClasses["Mains"].Columns);
            Assert.Equal(new[] { "Inspections" }, second.Tables.Keys);
        }

        [Fact]
        public void Create_WithAMissingGdb_FailsToConnect()
        {
            // The random parent folder is never created, so this path cannot exist.
            string path = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"), "missing.gdb");

            var ex = Assert.Throws<LhGdbException>(() => GeodatabaseFactory.Create(path, ""));

            // The message refers to the log instead of carrying the cause.
            Assert.Equal("Failed to connect to " + path + ". See log for details.", ex.Message);
        }

        [Fact]
        public void WhereClauseSearch_ReturnsTheMatchingFeatures()
        {
            using var gdb = Connect();
            var mains = gdb.FeatureClasses["Mains"].OpenFeatureClass(gdb.WorkspaceCache);

            // water.sql holds four mains, and the subtype-2 filter matches object ids 3 and 4.
            Assert.Equal(4, mains.FeatureCountSafe());
            Assert.Equal(new long[] { 3, 4 }, EsriUtil.GetIds(mains, "SUBTYPECD = 2"));
            Assert.Equal("{5D8E2A10-0000-4000-8000-000000000002}", mains.GetFeature(2).GlobalID());
        }

        [Fact]
        public void GetFieldDomainValue_UsesTheSubtypeDomainOfTheRow()
        {
            using var gdb = Connect();
            var mains = gdb.FeatureClasses["Mains"].OpenFeatureClass(gdb.WorkspaceCache);

            // The description comes from the domain of the row's subtype. Feature 1 is subtype 1
            // and reads Material, feature 3 is subtype 2 and reads PlasticMaterial, and the
            // subtype field itself maps to the subtype's description.
            Assert.Equal("Steel", GdbExtensions.GetFieldDomainValue(mains.GetFeature(1), "MATERIAL"));
            Assert.Equal("PE", GdbExtensions.GetFieldDomainValue(mains.GetFeature(3), "MATERIAL"));
            Assert.Equal("Transmission", GdbExtensions.GetFieldDomainValue(mains.GetFeature(3), "SUBTYPECD"));
        }

        [Fact]
        public void GetGridInfo_SplitsTheExtentUntilEachCellHoldsFewerThanTheCutoff()
        {
            using var gdb = Connect();

            // With a cutoff of 3, cells are split until each holds fewer than 3 mains; the counts
            // add up to 7 for four mains, so a line crossing cells is counted in each of them.
            var grids = gdb.GetGridInfo("Mains", "", 3);

            Assert.Equal(new long[] { 2, 2, 2, 1 }, grids.Select(g => g.count));
            // The first cell starts at the origin and spans 150 by 75.
            Assert.Equal((0.0, 0.0, 150.0, 75.0), (grids[0].Extent.XMin, grids[0].Extent.YMin, grids[0].Extent.XMax, grids[0].Extent.YMax));

            // Valves on one point can't be split apart, so they stay in one cell.
            string path = TestGdb.Create("water.sql");
            // The table is changed through the store before connecting, which moves every valve to
            // one point.
            using (var store = GdbStorage.GdbStore.Open(path))
                store.Execute("UPDATE Valves SET SHAPE = 'POINT (100 0)'");
            using var valves = GeodatabaseFactory.Create(path, "");
            // Both valves lie on that point, so no split can bring a cell below the cutoff of 2
            // and the result stays one cell counting 2.
            Assert.Equal(new long[] { 2 }, valves.GetGridInfo("Valves", "", 2).Select(g => g.count));
        }

        [Fact]
        public void GDBDefinitionManager_ReadsNetworkDefinitionsFromGdbItems()
        {
            using var gdb = Connect();
            // The manager reads definitions through the connected workspace rather than through
            // the LhGeodatabase.
            var manager = new SelviTix.GeoData.Sentry.GDBDefinition.GDBDefinitionManager(gdb.Workspace);

            Assert.Equal(new[] { "Water_Net" }, gdb.GetDatasetsOfType("Geometric Network"));
            var network = manager.GetGeometricNetworkInfo("Water_Net");
            Assert.Equal(new[] { "Mains", "Valves" }, network.FeatureClassNames);
            Assert.Equal("Water_Net_Junctions", network.OrphanJunctionFeatureClassName);
            var rule = Assert.Single(network.ConnectivityRules);
            // The single rule connects class 2 subtype 1 to class 2 subtype 2 through junction
            // class 3, which is the DSID of Valves asserted below.
            Assert.Equal((2, 1, 2, 2), (rule.FromClassID, rule.FromEdgeSubtypeCode, rule.ToClassID, rule.ToEdgeSubtypeCode));
            Assert.Equal(3, Assert.Single(rule.JunctionSubtypes).ClassID);
            Assert.Equal(("esriFTSimpleJunction", 3), (manager.GetFeatureClassInfo("Valves").FeatureType, manager.GetFeatureClassInfo("Valves").DSID));

            // Utility network definitions come from the same gdb items, alongside the geometric
            // network.
            var domainNetwork = Assert.Single(manager.GetUtilityNetworkInfo("Electric_UN").DomainNetworks);
            Assert.Equal("ElectricDistribution", domainNetwork.DomainNetworkName);
            Assert.Equal("Radial", Assert.Single(domainNetwork.TierGroups).Name);
            Assert.Equal(new[] { "SUBNETWORKNAME", "LVSUBNETWORK" }, domainNetwork.Tiers.Select(t => t.SubnetworkFieldName));
        }

        [Fact]
        public void LoggerInfo_WritesToTheLogFile()
        {
            // Logger configures log4net once per process, and other tests reconfigure log4net: start from scratch.
            typeof(Logger).GetField("logger", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            string folder = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"));
            string message = "GeoData log test " + Guid.NewGuid();

            // The file goes in the new folder with a size of 1024 and info level; console output
            // is turned off only after Initialize.
            Logger.Initialize(folder, "sentry.log", 1024, Logger.LogLevelInfo);
            Logger.LogToConsole = false;
            Logger.Info(message);

            // Read and Delete sharing are needed because the logger still holds the file open for
            // writing.
            using var reader = new StreamReader(new FileStream(Path.Combine(folder, "sentry.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
            Assert.Contains(message, reader.ReadToEnd());
        }
    }
}
