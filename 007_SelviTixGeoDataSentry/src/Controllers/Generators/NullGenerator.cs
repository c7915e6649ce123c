/*
 * Generates a null-check suite: each column of a feature class or table that equals one of the
 * selected columns gets one NullData test for that column. The checks a test carries come from the
 * Blank, Null and Zero flags of NullGeneratorData. Generate turns these flags once into a
 * NullDataType array, and that same array instance is passed to every test. Feature class tests
 * are added before table tests, and the suite title and description come from the controller
 * settings.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Stores the column selection in the base Columns property and keeps the three flags in
    /// readonly fields, which only the constructor sets.
    /// </summary>
    public class NullGeneratorData : GeneratorData
    {
        private readonly bool checkNull;
        private readonly bool checkBlank;
        private readonly bool checkZero;

        public NullGeneratorData(LhColumn[] columns, bool checkNull, bool checkBlank, bool checkZero)
        {
            Columns = columns;
            this.checkNull = checkNull;
            this.checkBlank = checkBlank;
            this.checkZero = checkZero;
        }

        public bool CheckNull => checkNull;

        public bool CheckBlank => checkBlank;

        public bool CheckZero => checkZero;
    }

    public class NullGenerator : SuiteGeneratorFactory, ISuiteGenerator
    {
        /// <summary>
        /// Expects a NullGeneratorData, or the cast throws InvalidCastException. If no flag is set,
        /// the array is empty, and tests are still created for every matching column.
        /// </summary>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var data = (NullGeneratorData)generatorData;

            var uniqueDataCollection = new List<NullData>();

            var nullDataTypes = CreateNullDataTypes(data);

            AddUniquesFromFeatureClasses(gdb, data.Columns, nullDataTypes, uniqueDataCollection);

            AddUniquesFromTables(gdb, data.Columns, nullDataTypes, uniqueDataCollection);


            var suiteRunData = new SuiteRunData(
                ControllersSettings.Default.GeneratedNullTitle,
                ControllersSettings.Default.GeneratedNullDescription);

            foreach (var uniqueData in uniqueDataCollection)
            {
                suiteRunData.Add(uniqueData);
            }

            return suiteRunData;
        }
        /// <summary>
        /// Each column that matches a selected column through LhColumn.Equals yields one test.
        /// Equal entries repeated in the selection yield repeated tests for that column. Results
        /// are gathered per class and then appended in the order the dictionary enumerates.
        /// </summary>
        private static void AddUniquesFromFeatureClasses(ILhGeodatabase gdb, IEnumerable<LhColumn> allColumns, NullDataType[] nullDataTypes, List<NullData> nullDataCollection)
        {
            foreach (var kvp in gdb.FeatureClasses)
            {
                var nullDataList = new List<NullData>();
                var fc = kvp.Value;

                foreach (var tableColumn in fc.Columns)
                {
                    foreach (var column in allColumns)
                    {
                        if (tableColumn.Equals(column))
                        {
                            // The test data names only the class and the single matched column,
                            // with no locator columns.
                            var nd =
                                new NullData(new TableTestData(fc.Name, new[] { column.Name }), nullDataTypes);
                            nullDataList.Add(nd);
                        }
                    }
                }

                nullDataCollection.AddRange(nullDataList);
            }
        }

        /// <summary>
        /// Uses the same column matching as for feature classes, but over gdb.Tables. Because
        /// Generate calls this second, these tests follow the feature class tests in the shared
        /// list.
        /// </summary>
        private static void AddUniquesFromTables(ILhGeodatabase gdb, IEnumerable<LhColumn> selectedColumns, NullDataType[] nullDataTypes,
            List<NullData> nullDataCollection)
        {
            foreach (var kvp in gdb.Tables)
            {
                var nullDataList = new List<NullData>();
                var table = kvp.Value;
                foreach (var tableColumn in table.Columns)
                {
                    foreach (var column in selectedColumns)
                    {
                        if (tableColumn.Equals(column))
                        {
                            var nd =
                                new NullData(new TableTestData(table.Name, new[] { column.Name }), nullDataTypes);
                            nullDataList.Add(nd);
                        }
                    }
                }

                nullDataCollection.AddRange(nullDataList);
            }
        }

        /// <summary>
        /// Builds the check list in the fixed order Blank, Null, Zero. For example, CheckNull and
        /// CheckZero true with CheckBlank false give [Null, Zero], and all flags false give an
        /// empty array.
        /// </summary>
        private static NullDataType[] CreateNullDataTypes(NullGeneratorData data)
        {
            var list = new List<NullDataType>();

            if (data.CheckBlank)
            {
                list.Add(NullDataType.Blank);
            }

            if (data.CheckNull)
            {
                list.Add(NullDataType.Null);
            }

            if (data.CheckZero)
            {
                list.Add(NullDataType.Zero);
            }

            return list.ToArray();
        }
    }
}
