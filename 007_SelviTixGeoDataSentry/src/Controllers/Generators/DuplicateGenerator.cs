/*
 * Builds a duplicate-check suite with one test per feature class. Each test names only its class.
 * The generator data is not read. The suite's title and description come from the controller
 * settings.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{

    using SelviTix.GeoData.Sentry.Data;
    using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
    using SelviTix.GeoData.Common.DataAccess;
    using SelviTix.GeoData.Sentry.Controllers;
    using System.Collections.Generic;
    public class DuplicateGenerator : ISuiteGenerator
    {
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            // The list holds the tests in the order of the geodatabase's feature-class collection.
            List<DuplicateTestData> dataTests = new List<DuplicateTestData>();

            AddDuplicateFromFeatureClasses(gdb, dataTests);

            SuiteRunData suiteData = new SuiteRunData(ControllersSettings.Default.GeneratedDuplicateTitle, ControllersSettings.Default.GeneratedDuplicateDescription);
            foreach (DuplicateTestData data in dataTests)
            {
                suiteData.Add(data);
            }
            return suiteData;
        }

        private void AddDuplicateFromFeatureClasses(ILhGeodatabase gdb, List<DuplicateTestData> dataTests)
        {
            // Every feature class is included, whatever its geometry or network type.
            foreach (KeyValuePair<string, LhFeatureClass> kv in gdb.FeatureClasses)
            {
                string featureClassName = kv.Value.Name;
                AddDuplicateFromFeatureClass(featureClassName, dataTests);
            }
        }

        private void AddDuplicateFromFeatureClass(string featureClassName, List<DuplicateTestData> dataTests)
        {
            // The test names only the class, with no columns or where clause.
            DuplicateTestData data = new DuplicateTestData(new TableTestData { Name = featureClassName });
            dataTests.Add(data);
        }
    }
}
