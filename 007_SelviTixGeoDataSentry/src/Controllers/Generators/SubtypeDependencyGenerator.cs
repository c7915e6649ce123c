/*
 * Builds the subtype dependency suite by running SubtypeDependencyFactory over every feature class
 * and table in the geodatabase. Each dataset's entries are flattened into one array and added to a
 * suite titled from settings.
 */
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Subtype Dependency Suite Generator
    /// </summary>
    public class SubtypeDependencyGenerator : SuiteGeneratorFactory, ISuiteGenerator
    {
        /// <summary>
        /// Generates <see cref="SuiteRunData"/>
        /// </summary>
        /// <param name="gdb"></param>
        /// <param name="generatorData"></param>
        /// <returns></returns>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            // Feature classes come before tables, which fixes the order of the tests in the suite.
            List<LhDataset> datasets =
            [
                .. gdb.FeatureClasses.Values.ToArray(),
                .. gdb.Tables.Values.ToArray()
            ];

            SuiteRunData suiteData =
                new SuiteRunData(ControllersSettings.Default.GeneratedSubtypeDependencyTitle,
                    ControllersSettings.Default.GeneratedSubtypeDependencyDescription);

            var data = GenerateData(new SubtypeDependencyFactory(gdb), datasets);

            foreach (var subtypeDependencyData in data)
            {
                suiteData.Add(subtypeDependencyData);
            }

            return suiteData;
        }

        private static SubtypeDependencyData[] GenerateData(ISubtypeDependencyFactory factory, IEnumerable<LhDataset> datasets)
        {
            // SelectMany concatenates each dataset's array in list order, and datasets that yield
            // empty arrays add nothing.
            return datasets.SelectMany(
                dataset => factory.CreateData(dataset)).ToArray();
        }
    }
}
