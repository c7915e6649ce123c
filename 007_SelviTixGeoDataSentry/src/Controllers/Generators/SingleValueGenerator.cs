using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Generator for single value test data
    /// </summary>
    public class SingleValueGeneratorData : GeneratorData
    {
        /// <summary>
        /// The value that must be equal to this
        /// </summary>
        public string SingleValue { get; set; }
    }

    /// <summary>
    /// Generates a single value data set for the provided geodatabase
    /// </summary>
    public class SingleValueGenerator : ISuiteGenerator
    {
        /// <summary>
        /// Generates a <see cref="SuiteRunData"/> object based on the provided arguments
        /// </summary>
        /// <param name="gdb"></param>
        /// <param name="generatorData"></param>
        /// <returns></returns>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            // Throws InvalidCastException unless the caller passes SingleValueGeneratorData.
            var singleValueGeneratorData = (SingleValueGeneratorData)generatorData;

            var dataFromTables = CreateTestsFromTables(gdb, singleValueGeneratorData);
            var dataFromFeatureClasses = CreateTestsFromFeatureClasses(gdb, singleValueGeneratorData);

            // Table tests come before feature class tests in the suite.
            var dataSet = dataFromTables.Concat(dataFromFeatureClasses);

            // The description setting is used for both the title and the description.
            var suiteData = new SuiteRunData(ControllersSettings.Default.GeneratedSingleValueDescription,
                ControllersSettings.Default.GeneratedSingleValueDescription);

            foreach (var data in dataSet)
            {
                suiteData.Add(data);
            }

            return suiteData;
        }

        /// <summary>
        /// Creates tests from all <see cref="LhTable"/> in the provided <see cref="ILhGeodatabase"/>
        /// </summary>
        /// <param name="gdb">The <see cref="ILhGeodatabase"/> with the <see cref="LhTable"/> to create tests from</param>
        /// <param name="singleValueGeneratorData"></param>
        /// <returns>An array of <see cref="WhereClauseData"/> tests</returns>
        private static IEnumerable<WhereClauseData> CreateTestsFromTables(ILhGeodatabase gdb, SingleValueGeneratorData singleValueGeneratorData)
        {
            var tests = new List<WhereClauseData>();

            foreach (var table in gdb.Tables)
            {
                var currentTable = table.Value;
                // Only columns that are both in the dataset and selected in the generator data get
                // a test; a column listed twice in the selection yields two tests.
                foreach (var column1 in currentTable.Columns)
                {
                    foreach (var column in singleValueGeneratorData.Columns)
                    {
                        // Matching relies on LhColumn.Equals, so the selected columns must compare
                        // equal to the dataset's own column objects.
                        if (column1.Equals(column))
                        {
                            var data = CreateTestData(currentTable.Name, singleValueGeneratorData, column);
                            tests.Add(data);
                        }
                    }
                }
            }

            // An empty selection or a geodatabase with no tables gives an empty array, not null.
            return tests.ToArray();
        }

        /// <summary>
        /// Creats tests from all <see cref="LhFeatureClass"/> in the provided <see cref="ILhGeodatabase"/>
        /// </summary>
        /// <param name="gdb"></param>
        /// <param name="singleValueGeneratorData"></param>
        /// <returns></returns>
        private static IEnumerable<WhereClauseData> CreateTestsFromFeatureClasses(ILhGeodatabase gdb, SingleValueGeneratorData singleValueGeneratorData)
        {
            var tests = new List<WhereClauseData>();

            foreach (var featureClassKvp in gdb.FeatureClasses)
            {
                var currentFeatureClass = featureClassKvp.Value;
                foreach (var column1 in currentFeatureClass.Columns)
                {
                    foreach (var column in singleValueGeneratorData.Columns)
                    {
                        if (column1.Equals(column))
                        {
                            var data = CreateTestData(currentFeatureClass.Name, singleValueGeneratorData, column);
                            tests.Add(data);
                        }
                    }
                }
            }

            return tests.ToArray();
        }

        /// <summary>
        /// Creates the <see cref="WhereClauseData"/> object from the provided arguments
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="singleValueGeneratorData"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        private static WhereClauseData CreateTestData(string tableName, SingleValueGeneratorData singleValueGeneratorData, LhColumn column)
        {
            // Each test checks the one column against SingleValue and carries the locator column
            // names as reference columns.
            return new WhereClauseData(
                new TableTestData(tableName, new[] { column.Name },
                    singleValueGeneratorData.SingleValue, singleValueGeneratorData.LocatorColumns.Select(item => item.Name).ToArray()), TestDataType.SingleValue, singleValueGeneratorData.AllowNulls);
        }
    }
}
