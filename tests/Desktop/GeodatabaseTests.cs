/*
 * Checks the desktop geodatabase helpers against a small parcels geodatabase. Each test opens
 * Parcels (and Roads where needed) from its own workspace, builds a filter with FilterUtil,
 * searches through SearchUtil and compares the object IDs the cursor yields, in cursor order.
 * Other tests cover field lookup by name, finding a map layer by its dataset name, and LhComObject
 * releasing what it wraps when its using block ends.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using SelviTix.Desktop;
using SelviTix.Desktop.Map.Util;
using SelviTix.Desktop.Util;
using SelviTix.Desktop.WorkspaceFactories;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Desktop
{
    /// <summary>
    /// SelviTix.Desktop's geodatabase helpers as the Random Sampler calls them, on a .gdb made from parcels.sql
    /// (parcels 1 and 3 Residential, 2 and 4 Rural; parcel 2 owned by O'Brien).
    /// </summary>
    public class GeodatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own
        /// freshly made .gdb in a new temporary folder and never sees rows changed by another test.
        /// </summary>
        private readonly IFeatureWorkspace workspace = new FeatureWorkspaceFactory().Create(TestGdb.Create("../Desktop/parcels.sql", "parcels"));

        /// <summary>
        /// Opens the table anew on each access rather than holding one feature class for the whole
        /// test.
        /// </summary>
        private IFeatureClass Parcels => (IFeatureClass)workspace.OpenTable("Parcels");

        [Fact]
        public void FeatureWorkspaceFactoryOpensAGdbFolderAndSendsOtherConnectionsToTheEnterpriseOpener()
        {
            Assert.Equal(4, Parcels.FeatureCount(null));
            // A path that is not a .gdb folder goes to the enterprise opener, which here fails
            // with a COMException instead of returning a workspace.
            Assert.Throws<COMException>(() => new FeatureWorkspaceFactory().Create("/data/production.sde"));
        }

        [Fact]
        public void SearchUtilSearchesAFeatureClassWithAWhereClause()
        {
            using (var cursor = SearchUtil.Instance.Search(Parcels, FilterUtil.CreateQueryFilter("ZONE = 'Residential'")))
            {
                Assert.Equal(new[] { 1, 3 }, Oids(cursor.Item));
            }
        }

        [Fact]
        public void SearchUtilSearchesOnlyTheSelectionSetWithAWhereClause()
        {
            ISelectionSet selection = SearchUtil.Instance.Select(Parcels, FilterUtil.CreateQueryFilter("OBJECTID > 1"));

            // The second search sees only selected rows: the selection from OBJECTID > 1 is {2, 3,
            // 4}, Residential parcels are {1, 3}, so only 3 comes back.
            using (var cursor = SearchUtil.Instance.Search(selection, FilterUtil.CreateQueryFilter("ZONE = 'Residential'")))
            {
                Assert.Equal(new[] { 3 }, Oids((IFeatureCursor)cursor.Item));
            }
        }

        [Fact]
        public void CreateQueryFilterGivesNoFilterForAnEmptyClauseSoEveryRowMatches()
        {
            // An empty clause gives a null filter, and a search with a null filter returns every
            // row, so all four parcels come back.
            Assert.Null(FilterUtil.CreateQueryFilter(""));

            using (var cursor = SearchUtil.Instance.Search(Parcels, FilterUtil.CreateQueryFilter(null)))
            {
                Assert.Equal(new[] { 1, 2, 3, 4 }, Oids(cursor.Item));
            }
        }

        [Fact]
        public void CreateSimpleWhereClauseQuotesTheValueAndSkipsShapeFields()
        {
            string whereClause = FilterUtil.CreateSimpleWhereClause(Parcels, "OWNER", "O'Brien");

            using (var cursor = SearchUtil.Instance.Search(Parcels, FilterUtil.CreateQueryFilter(whereClause)))
            {
                Assert.Equal(new[] { 2 }, Oids(cursor.Item));
            }
            // Asking for a clause on the shape field gives an empty string rather than a clause.
            Assert.Equal("", FilterUtil.CreateSimpleWhereClause(Parcels, "SHAPE", "POINT (1 1)"));

            var roads = (IFeatureClass)workspace.OpenTable("Roads");
            // A DateTime value is also turned into a clause the store accepts; only road 1 matches
            // it.
            using (var cursor = SearchUtil.Instance.Search(roads, FilterUtil.CreateQueryFilter(FilterUtil.CreateSimpleWhereClause(roads, "BUILT", new DateTime(2024, 3, 5)))))
            {
                Assert.Equal(new[] { 1 }, Oids(cursor.Item));
            }
        }

        [Fact]
        public void EsriFieldsUtilListsTheValidFieldsAndReadsValuesByName()
        {
            IFeature parcel = Parcels.GetFeature(2);

            // SHAPE is missing from the list, so the geometry field does not count as a valid
            // field here.
            Assert.Equal(new[] { "OBJECTID", "OWNER", "ZONE" }, EsriFieldsUtil.Instance.GetNamesOfValidFields(Parcels));
            // The lookup ignores case, so "owner" finds OWNER; a name that is no field throws
            // LhException instead of returning null.
            Assert.Equal("O'Brien", EsriFieldsUtil.Instance.GetFieldValue(parcel, "owner"));
            Assert.Throws<LhException>(() => EsriFieldsUtil.Instance.GetFieldValue(parcel, "AREA"));
        }

        [Fact]
        public void FindFeatureLayerByDatasetNameFindsALayerInsideAGroupLayer()
        {
            var property = new FeatureLayerClass { Name = "Property", FeatureClass = Parcels };
            var cadastre = new GroupLayerClass { Name = "Cadastre" };
            cadastre.Add(property);
            var map = new MapClass();
            map.AddLayer(new FeatureLayerClass { Name = "Roads", FeatureClass = (IFeatureClass)workspace.OpenTable("Roads") });
            map.AddLayer(cadastre);

            // The match is on the feature class's dataset name and reaches into the Cadastre group
            // layer; the layer's own name, "Property", finds nothing.
            Assert.Same(property, MapUtil.FindFeatureLayerByDatasetName(map, "parcels"));
            Assert.Null(MapUtil.FindFeatureLayerByDatasetName(map, "Property"));
        }

        [Fact]
        public void LhComObjectDisposesACursorAndEmptiesAGeometry()
        {
            IGeometry shape;
            // The cursor is released when this block ends, yet the shape read through it is still
            // used afterwards.
            using (var cursor = new LhComObject<IFeatureCursor>(Parcels.Search(null, false)))
            {
                shape = cursor.Item.NextFeature().Shape;
            }
            using (new LhComObject<IGeometry>(shape))
            {
                Assert.False(shape.IsEmpty);
            }
            // Disposing the wrapper empties the geometry it holds, so the same object reports
            // IsEmpty once the block is left.
            Assert.True(shape.IsEmpty);
        }

        /// <summary>
        /// Reads until NextFeature returns null and gives the object IDs in the order the cursor
        /// returned them; the cursor is left exhausted.
        /// </summary>
        private static int[] Oids(IFeatureCursor cursor)
        {
            var oids = new List<int>();
            for (IFeature feature = cursor.NextFeature(); feature != null; feature = cursor.NextFeature())
            {
                oids.Add(feature.OID);
            }
            return oids.ToArray();
        }
    }
}
