/*
 * Runs a where-clause test against TableOne and fills a RunResult. Execute opens the table, and
 * ExecuteRun gets a where clause from the generator that WhereGeneratorFactory picks. It builds a
 * filter over the test, reference and optional exception columns and sends it down one of three
 * paths. On a file geodatabase, unique tests look for repeated value combinations in memory, and
 * other tests report each returned row while skipping rows marked with the exception value. Other
 * geodatabases report each returned row through the virtual ProcessErrors. On every path rows
 * beyond MaxErrors are counted and, with ExportAllErrors, still raised through OnTestErrorFound,
 * but they are not kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class WhereClauseRun : TestRun
    {
        public WhereClauseRun(WhereClauseData data) : base(data) { }

        /// <summary>
        /// Data must be WhereClauseData; otherwise the cast throws InvalidCastException before any
        /// table is opened.
        /// </summary>
        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            LhDataset dataset = geodatabase.GetDataset(((WhereClauseData)Data).TableOne.Name);
            Table table = dataset.OpenTable(geodatabase.WorkspaceCache);
            ExecuteRun((WhereClauseData)Data, table, dataset, geodatabase, ref result);
        }

        /// <summary>
        /// Virtual so that a subclass can build its own filters; ValidListRun replaces this method
        /// entirely and never uses the generated where clause.
        /// </summary>
        protected virtual void ExecuteRun(
            WhereClauseData whereData, Table table, LhDataset dataset,
            ILhGeodatabase geodatabase, ref RunResult result)
        {
            // The factory throws SentryException when the test type has no generator, which ends
            // the run before any query.
            string whereClause = WhereGeneratorFactory.CreateGenerator(whereData, geodatabase).GenerateWhereClause();
            LogDebug($"where clause: {whereClause}");

            table.GetDefinition();

            string subfields = EsriUtil.GetSubfields(whereData.TableOne.Columns, whereData.TableOne.ReferenceColumns,
                                                     table, geodatabase.GetDataset(table.DatasetName()),
                                                     SentrySettings.Default.IsExceptionEnabled,
                                                     SentrySettings.Default.ExceptionColumn);
            QueryFilter filter = EsriUtil.CreateQueryFilter(whereClause, subfields);

            if (SentrySettings.Default.IsExceptionEnabled)
            {
                // Appends the exception column so the file-geodatabase paths can find it with
                // FindField and skip rows marked with the exception value.
                filter.SubFields = string.Format("{0},{1}", filter.SubFields, SentrySettings.Default.ExceptionColumn);
            }

            if (geodatabase.GeodatabaseType == GeodatabaseType.File)
            {
                // Unique tests cannot be expressed as a plain filter here, so the filter's rows
                // are compared in memory instead.
                if(whereData.TestDataType == TestDataType.UniqueSingleColumn || whereData.TestDataType == TestDataType.UniqueMultipleColumn)
                {
                    ProcessErrorsFileUnique(whereData, table, dataset, filter, result, geodatabase);
                    // Returning stops these rows from also being processed by ProcessErrorsFile
                    // below.
                    return;
                }
            }

            if (geodatabase.GeodatabaseType == GeodatabaseType.File)
            {
                // The file path leaves out rows marked with the exception value; the path below
                // does not.
                ProcessErrorsFile(geodatabase, whereData, table, filter, result);
            }
            else
            {
                ProcessErrors(geodatabase, whereData, table, filter, result);
            }
        }

        /// <summary>
        /// Sets TotalRowsTested to the whole table's count, not the filtered count. FailuresCount
        /// and Rows are set only on failure, so on a pass they keep whatever values the caller's
        /// result already held.
        /// </summary>
        protected virtual void ProcessErrors(ILhGeodatabase geodatabase, WhereClauseData whereData, Table table,
                                             QueryFilter filter, RunResult result)
        {

            Results errors = ProcessErrors(whereData, table, filter);
            result.TotalRowsTested = GetTotalRows(table);

            if (errors != null && errors.NumberOfErrors > 0)
            {
                result.FailuresCount = errors.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = errors.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// Same filling rule as ProcessErrors. A null from the duplicate search, which comes from a
        /// missing test column, counts as a pass.
        /// </summary>
        protected void ProcessErrorsFileUnique(WhereClauseData whereData, Table table, LhDataset dataset, QueryFilter filter, RunResult result, ILhGeodatabase geodatabase)
        {
            Results errors = ProcessErrorsFileUnique(whereData, table, filter);

            result.TotalRowsTested = GetTotalRows(table);

            if (errors != null && errors.NumberOfErrors > 0)
            {
                result.FailuresCount = errors.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = errors.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// Same filling rule as ProcessErrors, using the file path that skips rows marked with the
        /// exception value.
        /// </summary>
        protected void ProcessErrorsFile(ILhGeodatabase geodatabase,
                                        WhereClauseData whereData, Table table, QueryFilter filter,
                                        RunResult result)
        {
            Results errors = ProcessErrorsFile(whereData, table, filter);

            result.TotalRowsTested = GetTotalRows(table);

            if (errors != null && errors.NumberOfErrors > 0)
            {
                result.FailuresCount = errors.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = errors.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// One row's object ID plus its test-column values in TableOne.Columns order, compared by
        /// value in the duplicate search.
        /// </summary>
        internal class UniqueRunRow {
            public long Oid { get; set; }
            public List<object> ColumnValues { get { return columnValues; } }
            private readonly List<object> columnValues = new List<object> { };

            /// <summary>
            /// Two rows are equal when they hold the same number of values and each pair is either
            /// both null or equal. The object ID is ignored. The cast throws if obj
            /// is not a UniqueRunRow.
            /// </summary>
            public override bool Equals(object? obj)
            {
                UniqueRunRow other = (UniqueRunRow)obj;
                bool result = true;
                if(columnValues.Count != other.ColumnValues.Count)
                {
                    result = false;
                }
                else
                {
                    for(int i = 0;  i < columnValues.Count; i++)
                    {
                        object columnValue = columnValues[i];
                        object otherColumnValue = other.ColumnValues[i];
                        if(columnValue != null && otherColumnValue != null)
                        {
                            if (!columnValue.Equals(otherColumnValue))
                            {
                                result = false;
                                break;
                            }
                        }
                        else if(columnValue != null || otherColumnValue != null)
                        {
                            result = false;
                            break;
                        }
                    }
                }

                return result;
            }

            public override int GetHashCode()
            {
                return columnValues.GetHashCode();
            }
        }

        /// <summary>
        /// Reads each row the filter returns, finds value combinations that occur more than once,
        /// then reads those rows again by object ID to report them.
        /// </summary>
        private Results ProcessErrorsFileUnique(TestData data, Table table, QueryFilter filter)
        {
            Results errors = new Results();
            List<UniqueRunRow> cursorRunRows = new List<UniqueRunRow>();
            List<UniqueRunRow> duplicatedRows = new List<UniqueRunRow>();
            using (RowCursor rowCursor = table.Search(filter))
            {
                
                while (rowCursor.MoveNext())
                {
                    Row row = rowCursor.Current;
                    UniqueRunRow runRow = new UniqueRunRow { Oid = row.GetObjectID() };
                    foreach (string column in data.TableOne.Columns)
                    {
                        int index = row.FindField(column);
                        if (index < 0)
                        {
                            // A test column absent from the row aborts the whole search with null.
                            return null;
                        }
                        object value = row[index];

                        runRow.ColumnValues.Add(value);

                    }
                    // List.Contains calls Equals, so rows match on values alone. Example: A, B and
                    // C share values. A goes to cursorRunRows; B equals A, so it goes to
                    // duplicatedRows. C equals B, which is already in duplicatedRows, so C goes to
                    // cursorRunRows. That leaves A and C in cursorRunRows and B in duplicatedRows.
                    if (cursorRunRows.Contains(runRow) && !duplicatedRows.Contains(runRow))
                    {
                        duplicatedRows.Add(runRow);
                    }
                    else
                    {
                        cursorRunRows.Add(runRow);
                    }
                }
            }

            var finalMatchedRows = new List<UniqueRunRow>();

            foreach (var row in duplicatedRows)
            {
                finalMatchedRows.Add(row);
                // Adds each duplicate and every first-seen row equal to it. In the A, B, C example
                // this gives B, A and C, so all three object IDs are reported.
                finalMatchedRows.AddRange(cursorRunRows.Where(item => item.Equals(row)).ToArray());
            }

            var output = new List<ResultRow>();
            var errorCounter = 0;
            if (finalMatchedRows.Count > 0)
            {
                var oids = finalMatchedRows.Select(item => item.Oid).ToArray();
                // Reads the matched rows again by object ID so that reference columns and the
                // exception column come from full rows.
                using (RowCursor compareCursor = table.GetRows(oids, true))
                {
                    while (compareCursor.MoveNext())
                    {
                        Row compareRow = compareCursor.Current;
                        LogDebug("ProcessErrors: getting reportId: " + compareRow.GetObjectID());
                        errorCounter++;
                        bool addRow = true;
                        // Example: with MaxErrors 100 the 101st row is past the limit. It is
                        // raised only when ExportAllErrors is set and is never added to output.
                        bool limitReached = errorCounter > Data.MaxErrors;
                        if (!limitReached || Data.ExportAllErrors)
                        {
                            // Don't add same row twice if table had two of same results
                            if (output.FirstOrDefault(item => item.RowId == compareRow.GetObjectID().ToString()) == null)
                            {
                                ResultRow.ReferenceColumn[] referenceColumns = CreateReferenceColumns(data, compareRow);


                                if (SentrySettings.Default.IsExceptionEnabled)
                                {
                                    int exceptionIndex = compareRow.FindField(SentrySettings.Default.ExceptionColumn);
                                    if (exceptionIndex != -1)
                                    {
                                        string val = compareRow[exceptionIndex]?.ToString();
                                        if (SentrySettings.Default.ExceptionValue == val)
                                        {
                                            // A row marked with the exception value is left out
                                            // but still counts in errorCounter.
                                            addRow = false;
                                        }
                                    }
                                }

                                if (addRow)
                                {
                                    var resultRow = new ResultRow(Geodatabase, compareRow, referenceColumns);
                                    OnTestErrorFound(resultRow);
                                    if (!limitReached)
                                    {
                                        output.Add(resultRow);
                                    }
                                }
                                
                            }
                            
                        }
                        // Called once per row, so once the loop ends errors reflects the final
                        // count. When nothing matched it is never called and errors stays a new
                        // Results.
                        GetErrorResults(errorCounter, output, errors, Data.MaxErrors);
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Treats every row the filter returns as an error; the clause from the generator selects
        /// the failing rows.
        /// </summary>
        private Results ProcessErrorsFile(TestData whereData, Table table,
                                             QueryFilter filter)
        {
            LogDebug("ProcessErrorsFile");
            using (RowCursor cursor = EsriUtil.Search(table, filter))
            {
                Results errors = new Results();
                List<ResultRow> output = new List<ResultRow>();
                int errorCounter = 0;

                while (cursor.MoveNext())
                {
                    // Counts every returned row, including rows later left out for the exception
                    // value or as repeats.
                    errorCounter++;
                    bool addRow = true;
                    Row row = cursor.Current;

                    bool limitReached = errorCounter > Data.MaxErrors;
                    if ((!limitReached || Data.ExportAllErrors))
                    {
                        LogDebug("ProcessErrors(LhFeatureClass) : getting reportId: " + row.GetObjectID());
                        // Builds a throwaway ResultRow without reference columns only to test
                        // whether output already holds an equal row.
                        if (!output.Contains(new ResultRow(Geodatabase, row, new ResultRow.ReferenceColumn[] { })))
                        {
                            ResultRow.ReferenceColumn[] referenceColumns = CreateReferenceColumns(whereData, row);


                            if (SentrySettings.Default.IsExceptionEnabled)
                            {
                                int exceptionIndex = row.FindField(SentrySettings.Default.ExceptionColumn);
                                if (exceptionIndex != -1)
                                {
                                    string val = row[exceptionIndex]?.ToString();
                                    if (SentrySettings.Default.ExceptionValue == val)
                                    {
                                        addRow = false;
                                    }
                                }
                            }

                            if (addRow)
                            {
                                var resultRow = new ResultRow(Geodatabase, row, referenceColumns);
                                OnTestErrorFound(resultRow);
                                if (!limitReached)
                                {
                                    output.Add(resultRow);
                                }
                            }
                        }
                    }
                }
                // Passes the full count and the kept rows, at most MaxErrors of them, to build the
                // Results.
                GetErrorResults(errorCounter, output, errors, Data.MaxErrors);
                return errors;
            }
        }

        /// <summary>
        /// Reports every row the filter returns. This path appends the exception column to the
        /// subfields but never skips rows by the exception value.
        /// </summary>
        private Results ProcessErrors(TestData whereData, Table table,
                                             QueryFilter filter)
        {
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                // When the filter comes from ExecuteRun, the exception column is already in the
                // subfields, so it appears there twice.
                filter.SubFields = string.Format("{0},{1}", filter.SubFields, SentrySettings.Default.ExceptionColumn);
            }

            // Recycling reuses the same Row object on each MoveNext, so each row's values are read
            // within its own iteration.
            using (RowCursor cursor = table.Search(filter, true))
            {
                Results errors = new Results();
                try
                {
                    List<ResultRow> output = new List<ResultRow>();

                    int errorCounter = 0;
                    while (cursor.MoveNext())
                    {
                        Row row = cursor.Current;
                        errorCounter++;
                        bool limitReached = errorCounter > Data.MaxErrors;

                        if ((!limitReached || Data.ExportAllErrors))
                        {

                            LogDebug("ProcessErrors(LhFeatureClass) : getting reportId: " + row.GetObjectID());
                            if (!output.Contains(new ResultRow(Geodatabase, row, new ResultRow.ReferenceColumn[] { })))
                            {
                                ResultRow.ReferenceColumn[] referenceColumns = CreateReferenceColumns(whereData, row);

                                var resultRow = new ResultRow(Geodatabase, row, referenceColumns);
                                OnTestErrorFound(resultRow);

                                if (!limitReached)
                                {
                                    output.Add(resultRow);
                                }

                            }
                        }

                    }
                    //Construct result metadata.
                    GetErrorResults(errorCounter, output, errors, Data.MaxErrors);
                }
                catch (Exception e)
                {
                    LogDebug("ProcessErrors Failed: " + e.Message);
                    // A bare throw rethrows the exception with its original stack trace after the
                    // message is logged.
                    throw;
                }

                return errors;

            }
        }

        /// <summary>
        /// Lists TableOne's test columns first and then its reference columns, each as a
        /// table-qualified name with a display value.
        /// </summary>
        private static ResultRow.ReferenceColumn[] CreateReferenceColumns(TestData data,
                                                                                 Row featureClassOneRow)
        {
            List<ResultRow.ReferenceColumn> listOfReferenceColumns = new List<ResultRow.ReferenceColumn>();
            AddReferenceColumns(featureClassOneRow, data.TableOne,
                listOfReferenceColumns);
            return listOfReferenceColumns.ToArray();
        }


        private static void AddReferenceColumns(Row row, TableTestData table,
                                                      ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
        {
            foreach (string referenceColumn in table.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, referenceColumn, row, table);
            }
            foreach (string referenceColumn in table.ReferenceColumns)
            {
                AddReferenceColumn(listOfReferenceColumns, referenceColumn, row, table);
            }
        }

        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns,
                                               string referenceColumn, Row row, TableTestData table)
        {
            int columnIndex = row.FindField(referenceColumn);
            // Columns missing from the row's fields are skipped without error.
            if (columnIndex != -1)
            {
                Field field = row.GetFields()[columnIndex];
                // The raw value is formatted together with the field's domain, which may be null
                // when the field has none.
                string outputValue = EsriUtil.GetColumnValue(row[columnIndex], field.GetDomain());
                // Example: table Roads and column NAME give the label Roads.NAME.
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, outputValue));
            }
        }

        private static long GetTotalRows(Table table)
        {
            // Counts the whole table, ignoring the test's filter.
            return table.GetCount();
        }
    }
}
