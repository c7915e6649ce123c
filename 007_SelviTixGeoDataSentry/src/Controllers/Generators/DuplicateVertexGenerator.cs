/*
 * Builds a duplicate-vertex suite for the edge feature classes of the geodatabase. It adds one
 * test per edge class, naming only the class, and ignores the generator data. The suite's title
 * and description come from the controller settings.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    using SelviTix.GeoData.Sentry.Data;
    using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
    using SelviTix.GeoData.Common.DataAccess;
    using SelviTix.GeoData.Sentry.Controllers;
    using System.Collections.Generic;

    public class DuplicateVertexGenerator : ISuiteGenerator
    {
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            List<DuplicateVertexTestData> dataTests = new List<DuplicateVertexTestData>();

            AddDuplicateFromFeatureClasses(gdb, dataTests);

            // The tests are added in the order of the feature-class collection.
            SuiteRunData suiteData =
                new SuiteRunData(ControllersSettings.Default.GeneratedDuplicateVertexTitle, ControllersSettings.Default.GeneratedDuplicateVertexDescription);
            foreach (DuplicateVertexTestData data in dataTests)
            {
                suiteData.Add(data);
            }
            return suiteData;
        }

        private void AddDuplicateFromFeatureClasses(ILhGeodatabase gdb, List<DuplicateVertexTestData> dataTests)
        {
            foreach (KeyValuePair<string, LhFeatureClass> kv in gdb.FeatureClasses)
            {
                string featureClassName = kv.Value.Name;
                // Only classes whose network type is Edge get a test. Junctions and classes with
                // any other network type are skipped.
                if (kv.Value.NetworkType == LhNetworkType.Edge)
                {
                    AddDuplicateFromFeatureClass(featureClassName, dataTests);
                }
            }
        }

        private void AddDuplicateFromFeatureClass(string featureClassName, List<DuplicateVertexTestData> dataTests)
        {
            // Each test names its class only and carries no columns or filter.
            DuplicateVertexTestData data = new DuplicateVertexTestData(new TableTestData { Name = featureClassName });
            dataTests.Add(data);
        }
    }
}
