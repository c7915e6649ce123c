/*
 * Scans the features of one feature class, selected by the test's where clause, and flags each
 * feature whose shape is null, empty, or fails a type-specific validity check. Execute opens the
 * feature class and hands it to ExecuteRun. ExecuteRun walks a cursor and has
 * GetGeometryClassEntity classify each shape into a GeometryClassEntity. Failures go to
 * ProcessError, which skips features carrying the configured exception value, raises
 * OnTestErrorFound for the rest, and stores rows for the report only up to the error limit. The
 * run fails when any shape failed and passes otherwise.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship
{
    /// <summary>
    /// Checks the geometry of the featureClass  in the geodatabase.
    /// </summary>
    public class GeometryRun : TestRun
    {
        /// <summary>
        /// Constructs the <see cref="GeometryRun"/> class.
        /// </summary>
        /// <param name="data">The geometry test data.</param>
        public GeometryRun(GeometryTestData data)
            : base(data)
        {
        }

        /// <summary>
        /// Runs the test.
        /// </summary>
        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            // Data is cast to GeometryTestData, and the feature class is looked up by the name of
            // the test's first table and opened through the workspace cache.
            FeatureClass fc = geodatabase.FeatureClasses[((GeometryTestData)Data).TableOne.Name].OpenFeatureClass(geodatabase.WorkspaceCache);

            ExecuteRun((GeometryTestData)Data, fc, geodatabase, ref result);
        }

        /// <summary>
        /// Virtual, so a derived run can replace the scan while Execute still opens the feature
        /// class for it.
        /// </summary>
        protected virtual void ExecuteRun(GeometryTestData geometryTestData, FeatureClass reportFeatureClass, ILhGeodatabase geodatabase, ref RunResult result)
        {
            // The subfield list is built from the table's columns, its reference columns and the
            // exception settings, and it goes into the query filter used by both the count and the
            // cursor.
            string subFields = EsriUtil.GetSubfields(geometryTestData.TableOne.Columns, geometryTestData.TableOne.ReferenceColumns, reportFeatureClass, geodatabase.GetDataset(reportFeatureClass.GetName()),
                    SentrySettings.Default.IsExceptionEnabled, SentrySettings.Default.ExceptionColumn, null);

            QueryFilter queryFilter = EsriUtil.CreateQueryFilter(geometryTestData.TableOne.WhereClause, subFields);

            // TotalRowsTested uses the same filter as the cursor, so it matches the number of
            // features the loop visits.
            result.TotalRowsTested = reportFeatureClass.FeatureCountSafe(queryFilter);
            LogDebug("Total rows to be tested: " + result.TotalRowsTested);

            int totalCount = 0;
            int errorCount = 0;
            List<ResultRow> errorRows = new List<ResultRow>();

            using (RowCursor rows = EsriUtil.Search(reportFeatureClass, queryFilter))
            {
                while (rows.MoveNext())
                {
                    Feature feature = (Feature)rows.Current;
                    var entity = GetGeometryClassEntity(feature);

                    // Only entities whose Failure is true count as errors, that is, an invalid
                    // shape or an empty one.
                    if (entity != null && entity.Failure)
                    {
                        errorCount++;

                        // errorCount is raised before this comparison. With MaxErrors of 2, the
                        // first two failures are stored, and from the third (errorCount 3) on they
                        // only raise the event. The count also includes features that ProcessError
                        // skips for their exception value.
                        bool maxErrorsReached = errorCount > Data.MaxErrors;
                       
                        ProcessError(geometryTestData, feature, entity, errorRows, maxErrorsReached);
                    }

                    totalCount++;
                }
            }

            Results err = new Results();
            if (errorCount > 0)
            {
                // GetErrorResults fills err from the stored rows, the full error count and the
                // limit.
                GetErrorResults(errorCount, errorRows, err, Data.MaxErrors);
            }

            if (errorCount > 0)
            {
                // FailuresCount is the full count, not the number of stored rows, so it can exceed
                // MaxErrors.
                result.FailuresCount = errorCount;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = err.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        private void ProcessError(GeometryTestData geomTestData, Feature feature, GeometryClassEntity entity, List<ResultRow> errorRows, bool maxErrorsReached)
        {
            bool valid = true;

            // A feature is excused only when exception handling is on, the exception column exists
            // on the feature and its value's text equals ExceptionValue exactly. A missing column
            // or a null value leaves the feature reported.
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                int fieldNum = feature.FindField(SentrySettings.Default.ExceptionColumn);

                if (fieldNum != -1)
                {
                    var value = feature[fieldNum];

                    if (value != null)
                    {
                        string val = value.ToString();
                        if (SentrySettings.Default.ExceptionValue == val)
                        {
                            valid = false;
                        }
                    }
                }
            }

            if (valid)
            {
                ResultRow.ReferenceColumn[] referenceColumns = CreateReferenceColumns(geomTestData, feature, entity.FailureReason);
                ResultRow resultRow = new ResultRow(Geodatabase, feature, referenceColumns);

                // The event fires for every reported failure, even past the limit; only the stored
                // list is capped.
                OnTestErrorFound(resultRow);

                if (!maxErrorsReached)
                {
                    errorRows.Add(resultRow);
                }
            }
        }

        /// <summary>
        /// Reference columns come from the first table only and carry the failure reason alongside
        /// the feature's values.
        /// </summary>
        private static ResultRow.ReferenceColumn[] CreateReferenceColumns(TestData data, Row featureClassOneRow, string errorReason)
        {
            List<ResultRow.ReferenceColumn> listOfReferenceColumns = new List<ResultRow.ReferenceColumn>();

            AddReferenceColumns(featureClassOneRow, data.TableOne, listOfReferenceColumns, errorReason);
            
            return listOfReferenceColumns.ToArray();
        }

        /// <summary>
        /// The order is fixed: the table's Columns, then one "Error Reason" entry, then its
        /// ReferenceColumns.
        /// </summary>
        private static void AddReferenceColumns(Row row, TableTestData table, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, string errorReason)
        {
            foreach (string column in table.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }

            listOfReferenceColumns.Add(new ResultRow.ReferenceColumn("Error Reason", errorReason));

            foreach (string column in table.ReferenceColumns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }
        }

        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, string referenceColumn, Row row, TableTestData table)
        {
            // A column the row lacks is skipped, so the array can hold fewer entries than were
            // configured.
            int fieldNum = row.FindField(referenceColumn);
            if (fieldNum != -1)
            {
                Field field = row.GetFields()[fieldNum];
                // The raw value and the field's domain go to GetColumnValue, which gives the text
                // shown in the report.
                string val = EsriUtil.GetColumnValue(row[fieldNum], field.GetDomain());
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{referenceColumn}", val));
            }
        }

        private static long GetTotalRows(Table table)
        {
             return table.GetCount();
        }

        private GeometryClassEntity GetGeometryClassEntity(Feature feature)
        {
            // The entity starts invalid and empty, so a path that ends early, through a null shape
            // or a thrown exception, leaves Failure true.
            GeometryClassEntity entity = new GeometryClassEntity() { Oid = feature.GetObjectID(), IsValid = false, IsEmpty = true };

            try
            {
                Geometry geometry = feature.GetShape();

                if (geometry != null)
                {
                    // A shape counts as empty when the geometry or its extent is empty; such
                    // shapes return before any validity check.
                    entity.IsEmpty = geometry.IsEmpty || geometry.Extent.IsEmpty;

                    if (entity.IsEmpty)
                    {
                        entity.FailureReason = "Empty Geometry";
                        return entity;
                    }

                    string reason = "";

                    // Types other than polygon, polyline and point leave IsValid false and the
                    // reason "", so they are reported with an empty reason.
                    if (geometry.GeometryType == GeometryType.Polygon)
                    {
                        Polygon polygon = (Polygon)geometry;
                        entity.IsValid = IsPolygonValid(polygon, out reason);
                    }
                    else if (geometry.GeometryType == GeometryType.Polyline)
                    {
                        Polyline polyline = (Polyline)geometry;
                        entity.IsValid = IsPolylineValid(polyline, out reason);
                    }
                    else if (geometry.GeometryType == GeometryType.Point)
                    {
                        MapPoint point = (MapPoint)geometry;
                        entity.IsValid = IsPointValid(point, out reason);
                    }

                    if (!entity.IsValid)
                    {
                        entity.FailureReason = reason;
                        return entity;
                    }
                }
                else
                {
                    // IsEmpty keeps its initial true here, so a null shape is a failure.
                    entity.FailureReason = "Null Geometry";
                }
            }
            catch (Exception)
            {
            }

            // Reached after a null shape, a valid shape, or a caught exception. After an exception
            // IsValid is still false, so the feature is reported with whatever FailureReason was
            // set, possibly none.
            return entity;
        }

        private bool IsPointValid(MapPoint point, out string errorReason)
        {
            bool valid = false;

            errorReason = "";

            // A point only has to pass the feature-level simplicity test; otherwise the reason is
            // "Non Simple".
            if (GeometryEngine.Instance.IsSimpleAsFeature(point))
            {
                valid = true;
            }
            else
            {
                errorReason = "Non Simple";
            }

            return valid;
        }

        private bool IsPolylineValid(Polyline polyline, out string errorReason)
        {
            bool valid = false;

            errorReason = "";

            // A zero-length polyline is rejected as "Zero Length" before simplicity is tested.
            if (polyline.Length > 0)
            {
                if (GeometryEngine.Instance.IsSimpleAsFeature(polyline))
                {
                    valid = true;
                }
                else
                {
                    errorReason = "Non Simple";
                }
            }
            else
            {
                errorReason = "Zero Length";
            }

            return valid;
        }

        private bool IsPolygonValid(Polygon polygon, out string errorReason)
        {
            bool valid = false;

            errorReason = "";

            // The checks run in order and the first one that fails gives the reason. For example,
            // a ring that collapses onto a line has length > 0 but area 0, so it gets "Zero Area".
            if (polygon.Length > 0)
            {
                if (polygon.Area > 0)
                {
                    if (GeometryEngine.Instance.IsSimpleAsFeature(polygon))
                    {
                        valid = true;
                    }
                    else
                    {
                        errorReason = "Non Simple";
                    }
                }
                else
                {
                    errorReason = "Zero Area";
                }
            }
            else
            {
                errorReason = "Zero Length";
            }
            
            return valid;
        }
    }
    
    /// <summary>
    /// Contains attributes for geometry reporting.
    /// </summary>
    class GeometryClassEntity
    {
        /// <summary>
        /// The oid.
        /// </summary>
        public long Oid { get; set; }

        /// <summary>
        /// Is the shape valid?
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Is the shape is an empty geometry type with no geometry?
        /// </summary>
        public bool IsEmpty { get; set; }

        /// <summary>
        /// The reason for invalid geometry.
        /// </summary>
        public string FailureReason { get; set; }

        /// <summary>
        /// Whether there is a failure in the shape
        /// </summary>
        public bool Failure => !IsValid || IsEmpty;
    }
}
