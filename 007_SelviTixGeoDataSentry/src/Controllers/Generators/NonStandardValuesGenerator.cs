/*
 * Generates a non-standard-values suite. Each column of a table or feature class that equals one
 * of the selected columns in the generator data gets a ValidListData test, built with the
 * generator's ValuesList character collection, its AllowNulls flag and the names of its locator
 * columns. Table tests come first, then feature class tests. All of them go into one SuiteRunData,
 * whose title and description are both read from the same settings entry.
 */
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    public class NonStandardValuesGeneratorData : GeneratorData
    {
        public UnicodeCharacterCollection ValuesList { get; set; }
    }

    public class NonStandardValuesGenerator: ISuiteGenerator
    {
        /// <summary>
        /// Expects a NonStandardValuesGeneratorData, or the cast throws InvalidCastException.
        /// </summary>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var data = (NonStandardValuesGeneratorData)generatorData;

            var tableListData = CreateTestsFromTables(gdb, data);
            var fcListData = CreateTestsFromFeatureClasses(gdb, data);

            // Concat is deferred, but both sources are already arrays, so it only fixes the order:
            // tables first, then feature classes.
            var generatedTestCollection = tableListData.Concat(fcListData);

            var suiteRunData = new SuiteRunData(
                ControllersSettings.Default.GeneratedNonStandardValuesDescription,
                ControllersSettings.Default.GeneratedNonStandardValuesDescription);

            foreach (var test in generatedTestCollection)
            {
                suiteRunData.Add(test);
            }

            return suiteRunData;
        }

        /// <summary>
        /// Compares every column of every feature class with every selected column through
        /// LhColumn.Equals, and each match yields one test. If the selection holds two entries that
        /// both equal the same column, that column gets two tests.
        /// </summary>
        private IEnumerable<ValidListData> CreateTestsFromFeatureClasses(ILhGeodatabase gdb, NonStandardValuesGeneratorData nonStandardValuesGeneratorData)
        {
            var listDataList = new List<ValidListData>();
            foreach (var kvp in gdb.FeatureClasses)
            {
                var fc = kvp.Value;
                foreach (var tableColumn in fc.Columns)
                {
                    foreach (var column in nonStandardValuesGeneratorData.Columns)
                    {
                        if (tableColumn.Equals(column))
                        {
                            // The locator column names are rebuilt for each match, and every test
                            // receives the same list of names.
                            var td = new TableTestData(fc.Name, new[] { column.Name },
                                nonStandardValuesGeneratorData.LocatorColumns.Select(item => item.Name).ToArray());
                            var listData = new ValidListData(td, TestDataType.NonStandardValues, ValidListDataType.NonStandardValues, nonStandardValuesGeneratorData.ValuesList, nonStandardValuesGeneratorData.AllowNulls);
                            listDataList.Add(listData);
                        }
                    }
                }
            }

            return listDataList.ToArray();
        }

        /// <summary>
        /// Uses the same matching as the feature class method, but over gdb.Tables. The result is
        /// materialised with ToArray before Generate concatenates it.
        /// </summary>
        private static IEnumerable<ValidListData> CreateTestsFromTables(ILhGeodatabase gdb, NonStandardValuesGeneratorData nonStandardValuesGeneratorData)
        {
            var listDataList = new List<ValidListData>();
            foreach (var kvp in gdb.Tables)
            {
                var table = kvp.Value;
                foreach (var tableColumn in table.Columns)
                {
                    foreach (var column in nonStandardValuesGeneratorData.Columns)
                    {
                        if (tableColumn.Equals(column))
                        {
                            var td = new TableTestData(table.Name, new[] { column.Name },
                                nonStandardValuesGeneratorData.LocatorColumns.Select(item => item.Name).ToArray());
                            var listData = new ValidListData(td, TestDataType.NonStandardValues, ValidListDataType.NonStandardValues, nonStandardValuesGeneratorData.ValuesList, nonStandardValuesGeneratorData.AllowNulls);
                            listDataList.Add(listData);
                        }
                    }
                }
            }

            return listDataList.ToArray();
        }
    }
}
