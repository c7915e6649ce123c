/*
 * Wraps another generator and post-processes the suite it returns with the caller's settings.
 * Generate runs the inner generator first, then appends the requested locator columns to each
 * test's TableOne and TableTwo and copies AllowNulls onto every WhereClauseData test.
 * FillLocatorColumns looks each table up by name in the geodatabase so that only locator columns
 * the table has are added.
 */
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Suite Generator
    /// </summary>
    public class SuiteGenerator : ISuiteGenerator
    {
        private readonly ISuiteGenerator internalSuiteGenerator;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="internalSuiteGenerator"></param>
        public SuiteGenerator(ISuiteGenerator internalSuiteGenerator)
        {
            this.internalSuiteGenerator = internalSuiteGenerator;
        }
        /// <summary>
        /// Generates a <see cref="SuiteRunData"/> object based on the provided arguments
        /// </summary>
        /// <param name="gdb"></param>
        /// <param name="generatorData"></param>
        /// <returns></returns>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            var result = internalSuiteGenerator.Generate(gdb, generatorData);
            var columnNames = generatorData.LocatorColumns.Select(column => column.Name).ToArray();
            // When there are no locator columns and AllowNulls is false, the inner result is
            // returned untouched, and AllowNull keeps whatever value the inner generator set.
            if (columnNames.Length != 0 || generatorData.AllowNulls)
            {
                foreach (var data in result.Tests)
                {
                    if (columnNames.Length != 0)
                    {
                        if (data.TableOne != null)
                        {
                            FillLocatorColumns(gdb, data.TableOne, columnNames);
                        }

                        if (data.TableTwo != null)
                        {
                            FillLocatorColumns(gdb, data.TableTwo, columnNames);
                        }
                    }

                    if (data is WhereClauseData clauseData)
                    {
                        clauseData.AllowNull = generatorData.AllowNulls;
                    }
                }
            }

            return result;
        }

        private static void FillLocatorColumns(ILhGeodatabase gdb, TableTestData data, IEnumerable<string> columnNames)
        {
            var lhDataset = gdb.GetDataset(data.Name);

            if (lhDataset != null)
            {
                // Existing reference columns are kept and matching locators are appended without a
                // duplicate check; for example, ["A"] with locators ["ID","Zone"] on a table that
                // has only ID becomes ["A","ID"].
                var columns = new List<string>(data.ReferenceColumns);
                foreach (string columnName in columnNames)
                {
                    var lhColumn =lhDataset.Columns.FirstOrDefault(column => column.Name == columnName);
                    if (lhColumn != null)
                    {
                        columns.Add(columnName);
                    }
                }

                data.ReferenceColumns = columns.ToArray();
            }
            else
            {
                // When no dataset is found by that name, the existing reference columns are
                // replaced by all locator column names.
                data.ReferenceColumns = columnNames.ToArray();
            }
        }
    }
}
