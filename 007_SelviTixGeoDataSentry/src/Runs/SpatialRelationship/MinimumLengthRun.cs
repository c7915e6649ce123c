/*
 * Flags line features shorter than a configured minimum length in one feature class and records
 * them as test failures. Execute opens the class named by TableOne and hands it to ExecuteRun.
 * ExecuteRun queries it with the table's where clause, measures each feature's polyline and passes
 * each short one to ProcessError. ProcessError turns the feature into a ResultRow, with reference
 * columns built by CreateReferenceColumns, raises the error event and keeps the row unless the
 * error cap is passed. The collected rows, the failure count and the completion code are then
 * written into the shared RunResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;

namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship
{
    public class MinimumLengthRun:TestRun
    {
        public MinimumLengthRun(MinimumLengthTestData data) : base(data)
        {

        }


        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {

            // The feature class is looked up by TableOne's name, so that name must be a key in
            // geodatabase.FeatureClasses.
            FeatureClass reportFeatureClass = geodatabase.FeatureClasses[((MinimumLengthTestData)Data).TableOne.Name].OpenFeatureClass(geodatabase.WorkspaceCache);
            ExecuteRun((MinimumLengthTestData)Data, reportFeatureClass, geodatabase, ref result);
        }

        protected virtual void ExecuteRun(MinimumLengthTestData minLenData,
            FeatureClass reportFeatureClass, ILhGeodatabase geodatabase, ref RunResult result)
        {
            LhDataset ds = geodatabase.GetDataset(reportFeatureClass.DatasetName());

            // The subfield list is built from the tested and reference columns, plus the exception
            // column when exceptions are enabled, so ProcessError can read those fields from each
            // feature.
            string fieldNames =
                EsriUtil.GetSubfields(
                    minLenData.TableOne.Columns,
                    minLenData.TableOne.ReferenceColumns, 
                    reportFeatureClass, ds,
                    SentrySettings.Default.IsExceptionEnabled,
                    SentrySettings.Default.ExceptionColumn);
            QueryFilter queryFilter = 
                EsriUtil.CreateQueryFilter(minLenData.TableOne.WhereClause, fieldNames);

            // This count uses the same filter as the cursor, so it also includes features whose
            // shape is null or empty, which the loop skips without measuring.
            result.TotalRowsTested = reportFeatureClass.FeatureCountSafe(queryFilter);

            this.LogDebug("Total rows to be tested: " + result.TotalRowsTested.ToString());

            int featureCount = 0;
            int errorCount = 0;
            List<ResultRow> errorRows=new List<ResultRow>();
            using (RowCursor cursor = reportFeatureClass.Search(queryFilter, true))
            {
                while (cursor.MoveNext())
                {
                    var feature = (Feature)cursor.Current;
                    var geo = feature.GetShape();
                    // Null or empty shapes are neither measured nor counted as errors.
                    if (geo != null && !geo.IsEmpty)
                    {
                        // The cast requires polyline geometry; any other shape type throws
                        // InvalidCastException here.
                        var polyline = (Polyline)geo;
                        // The comparison is strict: with a minimum of 5, a length of 5 passes and
                        // 4.9 fails.
                        if (polyline.Length < minLenData.MinimumLength)
                        {
                            errorCount++;
                            // errorCount is incremented before this check. With MaxErrors 10,
                            // errors 1 to 10 are kept and error 11 onward is not stored, though it
                            // still raises the error event.
                            bool maxErrorReached = errorCount > this.Data.MaxErrors;
                            ProcessError(minLenData, ds,
                                feature, polyline.Length,
                                errorRows, maxErrorReached);
                        }
                    }
                    featureCount++;
                }
            }

            Results lrResults = new Results();

            if (errorCount > 0)
            {
                // This runs only when errors exist. GetErrorResults fills lrResults from the
                // capped errorRows.
                GetErrorResults(errorCount, errorRows, lrResults, this.Data.MaxErrors);
            }


            if (errorCount > 0)
            {
                // FailuresCount includes every short line, even capped or exception-marked ones,
                // so it can exceed the number of rows in result.Rows.
                result.FailuresCount = errorCount;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = lrResults.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        private void ProcessError(MinimumLengthTestData minLenData,
            LhDataset dataset,
            Feature feature,
            double length,
            List<ResultRow> errorRows,
            bool maxErrorsReached
        )
        {
            bool addToResults = true;

            // When exceptions are enabled, short lines whose exception column holds ExceptionValue
            // still add to errorCount and fail the run, but no result row is built and no error
            // event fires.
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                int exceptionIndex = feature.FindField(SentrySettings.Default.ExceptionColumn);
                if (exceptionIndex != -1)
                {
                    object exceptionValue = feature[exceptionIndex];
                    // The match compares the value's ToString() with ExceptionValue using ordinal,
                    // case-sensitive string equality. If the exception column is absent, FindField
                    // returns -1 and the feature is reported as a normal error.
                    if (exceptionValue != null && exceptionValue != DBNull.Value &&
                        SentrySettings.Default.ExceptionValue == exceptionValue.ToString())
                    {
                        addToResults = false;
                    }
                }
            }

            if(addToResults)
            {
                ResultRow.ReferenceColumn[] referenceColumns = CreateReferenceColumns(minLenData, feature, length);

                ResultRow testRow = new ResultRow(dataset, feature, referenceColumns);

                this.OnTestErrorFound(testRow);

                // Rows past the cap still reach OnTestErrorFound above and are only left out of
                // the returned list.
                if (!maxErrorsReached)
                {
                    errorRows.Add(testRow);
                }
            }
        }

        private static ResultRow.ReferenceColumn[] CreateReferenceColumns(TestData data, Row featureClassOneRow, double length)
        {
            List<ResultRow.ReferenceColumn> listOfReferenceColumns = new List<ResultRow.ReferenceColumn>();

            AddReferenceColumns(featureClassOneRow, length, data.TableOne, listOfReferenceColumns);

            return listOfReferenceColumns.ToArray();
        }

        private static void AddReferenceColumns(Row row, double length, TableTestData table, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
        {
            foreach (var referenceColumn in table.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, referenceColumn, row, table);
            }

            // The row's columns come in a fixed order: the tested columns, then Length, then the
            // reference columns. Only Length has no table-name prefix, and its value is formatted
            // with the current culture.
            listOfReferenceColumns.Add(new ResultRow.ReferenceColumn("Length", length.ToString()));

            foreach (var referenceColumn in table.ReferenceColumns)
            {
                AddReferenceColumn(listOfReferenceColumns, referenceColumn, row, table);
            }
        }

        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, string referenceColumn, Row row,
            TableTestData table)
        {
            // Columns not found on the row are skipped silently, so the output can have fewer
            // entries than configured.
            var fieldIndex = row.FindField(referenceColumn);
            if (fieldIndex != -1)
            {
                var field = 
                    row.GetFields()[fieldIndex];
                // The raw value is converted together with the field's domain, which is obtained
                // from GetFields() at the same index.
                var columnValue = EsriUtil.GetColumnValue(
                    row[fieldIndex],
                    field.GetDomain());
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + @"." + referenceColumn, columnValue));
            }
        }

        private static long GetTotalRows(Table table)
        {
            // A null filter counts every row, so TableOne's WhereClause is not applied here,
            // unlike the filtered count in ExecuteRun.
            return table.GetCount(null);
        }
    }
}
