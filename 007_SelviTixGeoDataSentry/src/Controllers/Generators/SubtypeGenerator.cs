/*
 * Builds the subtype test suite, with one SubtypeData test for each feature class or table that
 * has a subtype field. Feature classes are scanned first and tables second, and both helpers
 * append to the same list, so the suite follows that order. Each dataset is opened through the
 * workspace cache to read its definition's subtype field. The test is keyed by the dictionary key
 * and tests only that field, and its name joins the key and the dataset's SubtypeName.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Subtype Generator data
    /// </summary>
    public class SubtypeGeneratorData : GeneratorData
    {
        /// <summary>
        /// The column set is stored in the inherited Columns property.
        /// </summary>
        public SubtypeGeneratorData(LhColumn[] columns) : base()
        {
            Columns = columns;
        }
    }

    /// <summary>
    /// Subtype Suite Generator
    /// </summary>
    public class SubtypeGenerator : SuiteGeneratorFactory, ISuiteGenerator
    {
        /// <summary>
        /// Generates a <see cref="SuiteRunData"/> object based on the provided arguments
        /// </summary>
        /// <param name="gdb"></param>
        /// <param name="generatorData"></param>
        /// <returns></returns>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            List<WhereClauseData> dataTests = [];

            // Feature class tests are added before table tests, so they come first in the suite.
            AddSubtypesFromFeatureClasses(gdb, dataTests);
            AddSubtypesFromTables(gdb, dataTests);

            SuiteRunData retVal = new SuiteRunData(ControllersSettings.Default.GeneratedSubtypeTitle,
                ControllersSettings.Default.GeneratedSubtypeDescription);
            foreach (var dataTest in dataTests)
            {
                retVal.Add(dataTest);
            }

            return retVal;
        }

        private static void AddSubtypesFromFeatureClasses(ILhGeodatabase gdb, ICollection<WhereClauseData> dataTests)
        {
            foreach (var featureClassKvp in gdb.FeatureClasses)
            {
                var featureClass = featureClassKvp.Value.OpenFeatureClass(gdb.WorkspaceCache);

                var definition = featureClass.GetDefinition();
                if (!string.IsNullOrEmpty(definition.GetSubtypeField()))
                {
                    var subtypeField = definition.GetSubtypeField();

                    // The name joins the dictionary key and SubtypeName with a dot; for example,
                    // the key "Poles" with subtype name "Type" gives "Poles.Type".
                    var name = featureClassKvp.Key + "." + featureClassKvp.Value.SubtypeName;

                    var data = new SubtypeData(
                        new TableTestData(featureClassKvp.Key, new[] { subtypeField }), name);

                    dataTests.Add(data);
                }
            }
        }

        private static void AddSubtypesFromTables(ILhGeodatabase gdb, ICollection<WhereClauseData> dataTests)
        {
            foreach (var tableKvp in gdb.Tables)
            {
                // Tables are opened through the same workspace cache as feature classes, and those
                // without a subtype field are skipped.
                var table = tableKvp.Value.OpenTable(gdb.WorkspaceCache).GetDefinition();
                if (!string.IsNullOrEmpty(table.GetSubtypeField()))
                {
                    var subtypeField = table.GetSubtypeField();

                    var name = tableKvp.Key + "." + tableKvp.Value.SubtypeName;

                    var data = new SubtypeData(
                        new TableTestData(tableKvp.Key, new[] { subtypeField }), name);

                    dataTests.Add(data);
                }
            }
        }

    }
}
