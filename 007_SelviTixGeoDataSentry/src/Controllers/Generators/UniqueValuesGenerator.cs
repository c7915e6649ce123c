/*
 * Generates a suite of single-column uniqueness tests: every column of every feature class, and
 * then of every table, that equals one of the selected columns yields a UniqueSingleColumn test
 * for that table and column.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    public class UniqueValuesGeneratorData : GeneratorData
    {
        /// <summary>
        /// Stores the selected columns in the inherited Columns for Generate to read.
        /// </summary>
        public UniqueValuesGeneratorData(LhColumn[] columns)
        {
            Columns = columns;
        }
    }
    public class UniqueValuesGenerator : SuiteGeneratorFactory, ISuiteGenerator
    {
        public UniqueValuesGenerator()
        {
        }

        /// <summary>
        /// generatorData must be a UniqueValuesGeneratorData, or the cast throws; feature class
        /// tests come before table tests in the suite, in the order the scans produce them.
        /// </summary>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var data = (UniqueValuesGeneratorData)generatorData;

            var whereClauseData = new List<WhereClauseData>();

            AddUniquesFromFeatureClasses(gdb, data.Columns, whereClauseData);
            AddUniquesFromTables(gdb, data.Columns, whereClauseData);

            // The suite title and description come from application settings rather than from the
            // data.
            var suiteTestData = new SuiteRunData(ControllersSettings.Default.GeneratedUniqueValuesTitle, ControllersSettings.Default.GeneratedUniqueValuesDescription);

            foreach (var t in  whereClauseData)
            {
                suiteTestData.Add(t);
            }
               
            

            return suiteTestData;
        }

        private static void AddUniquesFromFeatureClasses(ILhGeodatabase gdb, IEnumerable<LhColumn> allColumns,
            ICollection<WhereClauseData> whereClauseDatas)
        {
            foreach (var f in gdb.FeatureClasses)
            {
                foreach (var c in f.Value.Columns)
                {
                    foreach (var s in allColumns)
                    {
                        // Matching relies on LhColumn.Equals; a selected column that appears twice
                        // in the list produces two identical tests.
                        if (c.Equals(s))
                        {
                            var wh = new WhereClauseData(new TableTestData(f.Value.Name,
                                new[] {s.Name}), TestDataType.UniqueSingleColumn);
                            whereClauseDatas.Add(wh);
                        }
                    }
                }
            }
        }

        private static void AddUniquesFromTables(ILhGeodatabase gdb, IEnumerable<LhColumn> selectedColumns, 
            ICollection<WhereClauseData> whereClauseDatas)
        {
            foreach (var t in gdb.Tables)
            {
                var table = t.Value;
                foreach (var c in table.Columns)
                {
                    // Same nested scan as for feature classes, so the cost grows with tables times
                    // columns times selected columns.
                    foreach (var s in selectedColumns)
                    {
                        if (c.Equals(s))
                        {
                            var wh = new WhereClauseData(new TableTestData(table.Name,
                                new[] { s.Name }), TestDataType.UniqueSingleColumn);
                            whereClauseDatas.Add(wh);
                        }
                    }
                }
            }
        }
    }

}
