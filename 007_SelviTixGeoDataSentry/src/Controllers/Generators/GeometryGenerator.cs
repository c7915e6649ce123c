/*
 * Builds a geometry-check suite with one test per feature class in the geodatabase. Each test
 * names only its class. The generator data is not read. The suite's title and description come
 * from the controller settings.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{

    using SelviTix.GeoData.Sentry.Data;
    using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
    using SelviTix.GeoData.Common.DataAccess;
    using SelviTix.GeoData.Sentry.Controllers;
    using System.Collections.Generic;
    public class GeometryGenerator : ISuiteGenerator
    {
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            List<GeometryTestData> dataTests = new List<GeometryTestData>();

            AddGeometryFromFeatureClasses(gdb, dataTests);

            // The tests are added in the order of the feature-class collection.
            SuiteRunData suiteData = new SuiteRunData(ControllersSettings.Default.GeneratedGeometryTitle, ControllersSettings.Default.GeneratedGeometryDescription);
            foreach (GeometryTestData data in dataTests)
            {
                suiteData.Add(data);
            }
            return suiteData;
        }

        private void AddGeometryFromFeatureClasses(ILhGeodatabase gdb, List<GeometryTestData> dataTests)
        {
            // Every feature class gets a test, with no filter by geometry or network type.
            foreach (KeyValuePair<string, LhFeatureClass> kv in gdb.FeatureClasses)
            {
                string featureClassName = kv.Value.Name;
                AddGeometryFromFeatureType(featureClassName, dataTests);
            }
        }

        private void AddGeometryFromFeatureType(string featureClassName, List<GeometryTestData> dataTests)
        {
            // The test carries only the class name, with no columns or where clause.
            GeometryTestData data = new GeometryTestData(new TableTestData { Name = featureClassName });
            dataTests.Add(data);
        }
    }
}
