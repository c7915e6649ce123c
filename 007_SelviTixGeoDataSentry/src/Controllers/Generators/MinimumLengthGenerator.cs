/*
 * Generates a minimum-length suite: one MinimumLengthTestData for every line feature class in the
 * geodatabase, all sharing the single MinimumLength from the generator data, under a title and
 * description read from the controller settings.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    public class MinimumLengthGeneratorData : GeneratorData
    {
        public double MinimumLength { get; set; }
    }

    public class MinimumLengthGenerator : ISuiteGenerator
    {
        /// <summary>
        /// Expects a MinimumLengthGeneratorData, or the cast throws InvalidCastException. A
        /// geodatabase with no line feature classes yields an empty suite.
        /// </summary>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var data = (MinimumLengthGeneratorData)generatorData;
           

            var minLengthTestsSet = new List<MinimumLengthTestData>();

            AddMinLengthFromFeatureClasses(gdb, minLengthTestsSet, data.MinimumLength);
           
            var suiteRunData = new SuiteRunData(
                ControllersSettings.Default.GeneratedMinimumLengthTitle,
                ControllersSettings.Default.GeneratedMinimumLengthDescription);

            foreach (var minLengthTest in minLengthTestsSet)
            {
                suiteRunData.Add(minLengthTest);
            }

            return suiteRunData;
        }

        private void AddMinLengthFromFeatureClasses(ILhGeodatabase gdb, List<MinimumLengthTestData> duplicateTestsSet,
            double minLength)
        {
            // Only classes whose NetworkType is LineFeatureClass get a test; every other
            // NetworkType is skipped.
            foreach (var kvp in gdb.FeatureClasses)
            {
                var featureClassName = kvp.Value.Name;
                if (kvp.Value.NetworkType == LhNetworkType.LineFeatureClass)
                {
                    AddDuplicateFromFeatureClass(featureClassName, duplicateTestsSet, minLength);
                }
            }
        }

        private void AddDuplicateFromFeatureClass(string featureClassName,
            List<MinimumLengthTestData> dataTests, double minLength)
        {
            // The test data carries only the class name, and the minimum length is set on the test
            // object itself, so each test gets the same value.
            var data = new TableTestData {Name = featureClassName};

            var duplicateTestData = new MinimumLengthTestData(data) {MinimumLength = minLength};
            dataTests.Add(duplicateTestData);
        }
    }
}
