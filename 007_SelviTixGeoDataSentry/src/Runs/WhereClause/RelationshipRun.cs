/*
 * Finds rows in the first table of a relationship test that have no matching row in the second
 * table, using a LEFT JOIN query filtered on the second table's key being NULL. Execute opens the
 * first table, and ExecuteRun picks a forward pass, a backward pass or both from the test's
 * Direction. A backward pass builds a second RelationshipData with the tables swapped and goes
 * back through ExecuteRun on the second table. Each forward pass builds a QueryDef, evaluates it
 * against the workspace and turns unmatched rows into ResultRow objects, skipping rows marked with
 * the exception value. The forward and backward RunResults are combined into one
 * RelationshipResult.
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
using ResultRow = SelviTix.GeoData.Sentry.Data.ResultRow;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class RelationshipRun : TestRun
    {
        /// <summary>
        /// Execute and ExecuteRun cast Data, so the data given here must be a RelationshipData, or
        /// those casts throw InvalidCastException.
        /// </summary>
        public RelationshipRun(RelationshipData data) : base(data)
        {
        }


        /// <summary>
        /// The table opened here is the run's TableOne, which is the source side for the forward
        /// pass.
        /// </summary>
        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            var dataset = geodatabase.GetDataset(((WhereClauseData)Data).TableOne.Name);
            var table = dataset.OpenTable(geodatabase.WorkspaceCache);

            ExecuteRun((WhereClauseData)Data, table,dataset,geodatabase, ref result);
        }


        /// <summary>
        /// The incoming overallResult is never read. It is replaced by a RelationshipResult, so a
        /// caller passing its own RunResult receives a different object back.
        /// </summary>
        protected void ExecuteRun(WhereClauseData whereData, Table table,LhDataset dataset, ILhGeodatabase geodatabase, ref RunResult overallResult)
        {
            var data = (RelationshipData)whereData;
            var result = new RelationshipResult(data);
            RunResult forwardResults = null;
            RunResult backwardResults = null;

            if (data.Direction == RelationshipDirection.SourceToDestination)
            {
                forwardResults = ExecuteForward(data, table, dataset, geodatabase);    
            }
            else if (data.Direction == RelationshipDirection.DestinationToSource)
            {
                backwardResults = ExecuteBackwards(data,dataset,geodatabase);
            }
            else
            {

                // The clone is given SourceToDestination so that the run's own Data keeps its
                // original Direction.
                var forwardData = (RelationshipData)data.Clone();
                forwardData.Direction = RelationshipDirection.SourceToDestination;
                forwardResults = ExecuteForward(forwardData, table, dataset, geodatabase);
                backwardResults = ExecuteBackwards(data,dataset,geodatabase);

            }

            // When only one direction ran, the other argument is null.
            result.SetResults(forwardResults,backwardResults);
            overallResult = result;
        }

        /// <summary>
        /// Need to reverse the direction to source to destination, and also reverse the source and destination tables. 
        /// </summary>
        private RunResult ExecuteBackwards(RelationshipData relationshipData, LhDataset dataset, ILhGeodatabase geodatabase)
        {
            // The direction is set to SourceToDestination so that the nested ExecuteRun takes the
            // forward branch only and does not recurse again.
            RelationshipData backwardData = new RelationshipData(relationshipData.DestinationTable, relationshipData.SourceTable, RelationshipDirection.SourceToDestination);

            // The original Id is copied so that backward results stay tied to the same test.
            backwardData.Id = relationshipData.Id;
            var queryResult = new RunResult(backwardData);
            // The backward query starts from the run's TableTwo, which is the swapped source
            // table.
            var queryDataset = geodatabase.GetDataset(((WhereClauseData)Data).TableTwo.Name);
            var queryTable = queryDataset.OpenTable(geodatabase.WorkspaceCache);
            // ExecuteRun replaces queryResult with a RelationshipResult that holds only a forward
            // result.
            ExecuteRun(backwardData,queryTable,queryDataset,geodatabase, ref queryResult);
            return queryResult;
        }

        private RunResult ExecuteForward(RelationshipData relationshipData, Table table, LhDataset dataset, ILhGeodatabase geodatabase)
        {
            var queryResult = new RunResult(relationshipData);
            ExecuteRelationshipRun(relationshipData, table, dataset, geodatabase, ref queryResult);
            return queryResult;
        }

        /// <summary>
        /// Builds the owner-qualified column name that the joined query exposes, for example owner
        /// GIS, table A and column OID give "GIS.A.OID". With no owner, only the bare column name
        /// is returned.
        /// </summary>
        private static string ConcatTableAndOwner( ILhGeodatabase gdb,string tableName, string value)
        {
            var result = value;
            if (!String.IsNullOrEmpty(gdb.DbOwner))
            {
                return gdb.DbOwner + "." + tableName + "." + value;
            }
            return result;
        }

        /// <summary>
        /// Prefixes a table name with the database owner when one is set, for example "GIS.A";
        /// otherwise the name is returned unchanged.
        /// </summary>
        public static string ConcatOwner(ILhGeodatabase gdb,string value)
        {
            var result = value;
            if (!String.IsNullOrEmpty(gdb.DbOwner))
            {
                return gdb.DbOwner + "." + value;
            }
            return result;
        }

        private void ExecuteRelationshipRun(WhereClauseData whereData, Table table, LhDataset dataset, ILhGeodatabase geodatabase, ref RunResult result)
        {
            var whereClauseGenerator = WhereGeneratorFactory.CreateGenerator(whereData, geodatabase);

            // Only the first column of each table is used as the join key. With owner GIS this
            // gives "GIS.A LEFT JOIN GIS.B ON GIS.A.K1 = GIS.B.K2".
            string tables = $"{ConcatOwner(geodatabase,whereData.TableOne.Name)} LEFT JOIN {ConcatOwner(geodatabase,whereData.TableTwo.Name)} ON {ConcatOwner(geodatabase,whereData.TableOne.Name)}.{whereData.TableOne.Columns[0]} = {ConcatOwner(geodatabase,whereData.TableTwo.Name)}.{whereData.TableTwo.Columns[0]}";
            
            // A LEFT JOIN fills the second table's columns with NULL when no match exists, so this
            // filter keeps only orphaned first-table rows.
            string where = $"{whereData.TableTwo.Name}.{whereData.TableTwo.Columns[0]} IS NULL";

            string subfields = EsriUtil.GetSubfields(whereData.TableOne.Columns, whereData.TableOne.ReferenceColumns, table,geodatabase.GetDataset(table.DatasetName()),
                SentrySettings.Default.IsExceptionEnabled
                , SentrySettings.Default.ExceptionColumn);
            // Duplicate field names are dropped case-insensitively and each name is prefixed with
            // TableOne's name, so "OID,Name,oid" becomes "A.OID,A.Name". The prefix keeps the
            // columns unambiguous in the join.
            subfields = string.Join(",", subfields.Split(',').Distinct(StringComparer.OrdinalIgnoreCase).Select(w => whereData.TableOne.Name + "." + w));

            QueryDef qd = new()
            {
                Tables = tables,
                SubFields = subfields,
                WhereClause = where
            };

            LogDebug("tables: " + tables);
            LogDebug("sub fields: " + subfields);
            LogDebug("where clause: " + where);

            // The exception column is added after the debug logging, so the logged subfields do
            // not include it.
            if (SentrySettings.Default.IsExceptionEnabled)
                qd.SubFields =
                    $"{qd.SubFields},{ConcatTableAndOwner(geodatabase,whereData.TableOne.Name,SentrySettings.Default.ExceptionColumn)}";

            ProcessErrors(geodatabase, whereData, dataset, table, qd, result);
        }

        /// <summary>
        /// TotalRowsTested is the whole table's row count, not just the joined rows. The run fails
        /// when at least one error was counted.
        /// </summary>
        protected virtual void ProcessErrors(ILhGeodatabase geodatabase, WhereClauseData whereData, LhDataset dataset, Table table,QueryDef qd,RunResult result)
        {
            Results results =  ProcessErrors(whereData, geodatabase, dataset,table,qd);
            result.TotalRowsTested = GetTotalRows(table);
            if (results != null && results.NumberOfErrors > 0)
            { 

                result.FailuresCount = results.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = results.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        private Results ProcessErrors(TestData whereData, ILhGeodatabase gdb, LhDataset dataset, Table table,QueryDef qd)
        {
            Results results;
            // The using block disposes the cursor even when processing throws.
            using (var cursor = gdb.Workspace.Evaluate(qd, true))
            {

                results = new Results();

                try
                {

                    List<ResultRow> reportRowKeys = new List<ResultRow>();


                    int count = 0;
                    while (cursor.MoveNext())
                    {
                        Row queryRow = cursor.Current;
                        count++;
                        bool isCountAdded = true;
                        // count includes every returned row, including exception rows. Rows past
                        // MaxErrors are skipped entirely unless ExportAllErrors is set. In that
                        // case they still raise OnTestErrorFound but are not stored.
                        bool isAboveMax = count > this.Data.MaxErrors;
                        if (isAboveMax && this.Data.ExportAllErrors == false)
                        {
                            continue;
                        }


                        // The object id and gid are read by their owner-qualified names, because
                        // the joined rows expose fields under those names.
                        int reportId = (int)queryRow.GetValue(ConcatTableAndOwner(gdb, whereData.TableOne.Name, dataset.OidFieldName));
                        string gid = "";
                        if (!String.IsNullOrEmpty(dataset.GidFieldName))
                        {
                            gid = (string)queryRow.GetValue(ConcatTableAndOwner(gdb, whereData.TableOne.Name,dataset.GidFieldName));
                        }


                            LogDebug("ProcessErrors(LhFeatureClass) : getting reportId: " + reportId);

                            // Rows already reported are skipped. The probe row has no reference
                            // columns, so whether it matches depends on how ResultRow compares its
                            // other values.
                            if (!reportRowKeys.Contains(new ResultRow(reportId.ToString(), gid, new ResultRow.ReferenceColumn[0], whereData.TableOne.Name)))
                            {
                                var referenceColumns = CreateReferenceColumns(whereData, table, queryRow, gdb);

                                if (SentrySettings.Default.IsExceptionEnabled)
                                {
                                    // A row whose exception column holds exactly ExceptionValue,
                                    // compared as a string, is not reported, although it has
                                    // already been counted.
                                    int value = queryRow.FindField(ConcatTableAndOwner(gdb,whereData.TableOne.Name ,
                                        SentrySettings.Default.ExceptionColumn));
                                    if (value != -1)
                                    {
                                        var colValue = queryRow[value];
                                        if (colValue != null)
                                        {
                                            var fieldValue = colValue.ToString();
                                            if (SentrySettings.Default.ExceptionValue == fieldValue)
                                            {

                                                isCountAdded = false;
                                            }
                                        }
                                    }
                                }

                                if (isCountAdded)
                                {
                                    ResultRow resultRow = new ResultRow(reportId.ToString(), gid, referenceColumns, whereData.TableOne.Name);
                                    OnTestErrorFound(resultRow);
                                    if (!isAboveMax)
                                    {
                                        reportRowKeys.Add(resultRow);
                                    }
                                }
                            }                
                    }
                    // The count passed here includes rows that were skipped for the exception
                    // value or for exceeding the maximum.
                    GetErrorResults(count, reportRowKeys, results, Data.MaxErrors);                    

                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown with its original stack trace.
                    LogDebug("ProcessErrors Failed: " + ex.Message);
                    throw;
                }
            }

            return results;
        }

        /// <summary>
        /// Reference columns are gathered only from TableOne, because the orphaned rows have no
        /// values from the second table.
        /// </summary>
        private static ResultRow.ReferenceColumn[] CreateReferenceColumns(TestData data, Table table,
            Row featureClassOneRow, ILhGeodatabase gdb)
        {
            var listOfReferenceColumns = new List<ResultRow.ReferenceColumn>();
            AddReferenceColumns(featureClassOneRow, table, data.TableOne,gdb, listOfReferenceColumns);
            return listOfReferenceColumns.ToArray();
        }

        private static void AddReferenceColumns(Row row, Table table, TableTestData tableTestData, ILhGeodatabase gdb, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
        {

            // Test columns are added before reference columns, and this order is kept in the
            // resulting array.
            foreach (var column in tableTestData.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, table, row, tableTestData,gdb);
            }

            foreach (var column in tableTestData.ReferenceColumns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, table, row, tableTestData,gdb);
            }
        }

        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, string referenceColumn,
            Table table, Row row, TableTestData tableTestData, ILhGeodatabase gdb)
        {
            // Columns that the query row does not contain are silently left out.
            int index = row.FindField(ConcatTableAndOwner(gdb,tableTestData.Name, referenceColumn));
            if (index != -1)
            {
                var tableDef = table.GetDefinition();
                var value = row[index];
                // The table definition is searched by the bare column name. If that name is not
                // found, the query row's index is used to pick the field instead.
                var fieldIndex = tableDef.FindField(referenceColumn);
                var field = tableDef.GetFields()[fieldIndex != -1 ? fieldIndex : index];
                // The raw value is turned into a string using the field's domain.
                var stringValue = EsriUtil.GetColumnValue(value, field.GetDomain());
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn(tableTestData.Name+"."+referenceColumn, stringValue));
            }
        }

        private static long GetTotalRows(Table table)
        {
            // The count is taken with no filter, so it covers every row in the table.
            return table.GetCount();
        }
    }
}
