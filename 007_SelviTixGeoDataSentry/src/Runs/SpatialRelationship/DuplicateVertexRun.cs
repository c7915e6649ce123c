/*
 * Flags line features whose shape has two consecutive vertices within the layer's XY tolerance of
 * each other, and reports them as test failures. Execute opens the feature class named by the
 * test's first table and hands it to ExecuteRun. ExecuteRun counts and scans the rows matching the
 * where clause and collects the object IDs of offending features. Those IDs drive a second search
 * through ProcessErrors, which builds ResultRow entries with reference column values, drops rows
 * carrying the configured exception value and caps the kept list at MaxErrors. The Table-based
 * ProcessErrors and ProcessErrorsFile overloads follow the same reporting pattern but report every
 * row their filter returns, and the entity builders turn one feature into a point, polygon,
 * annotation or polyline summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship
{
    /// <summary>
    /// Summary of one polygon feature: extent center, area, optional point entities and object ID,
    /// compared through the Equals override below.
    /// </summary>
    internal class PolygonClassEntity : IObjectClassEntity
    {
        public double CentroidX { get; set; }
        public double CentroidY { get; set; }
        public double Area { get; set; }
        public PointClassEntity[] Points { get; set; }
        public long Oid { get; set; }

        public override bool Equals(object obj)
        {
            // A null argument casts to null and then throws NullReferenceException on row.Area; an
            // object of another type throws InvalidCastException here.
            var row = (PolygonClassEntity)obj;
            var flag = false;

            if (Area == row.Area)
            {
                // Areas must match exactly, but one matching center coordinate is enough: areas
                // 50.0 and 50.0 with centers (10, 20) and (10, 99) compare equal because X
                // matches.
                if (CentroidX == row.CentroidX || CentroidY == row.CentroidY)
                {
                    return true;
                }
            }

            return flag;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Test run that checks the first table's line features for repeated vertices and turns hits
    /// into a RunResult.
    /// </summary>
    public class DuplicateVertexRun : ProgressableTestRun
    {
        public DuplicateVertexRun(DuplicateVertexTestData data) : base(data)
        {
        }

        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            // Resets progress before the feature class is opened and scanned.
            SetProgress(null);
            // The feature class is looked up by the first table's name in the geodatabase's
            // FeatureClasses and opened through its workspace cache.
            var reportFeatureClass = geodatabase.FeatureClasses[((DuplicateVertexTestData)Data).TableOne.Name].OpenFeatureClass(geodatabase.WorkspaceCache);
            ExecuteRun((DuplicateVertexTestData)Data, reportFeatureClass, geodatabase, ref result);
        }

        protected virtual void ExecuteRun(DuplicateVertexTestData duplicateData, FeatureClass reportFeatureClass, ILhGeodatabase geodatabase, ref RunResult result)
        {
            var lhFeatureClassDefinition = reportFeatureClass.GetDefinition();
            var subfields = EsriUtil.GetSubfields(duplicateData.TableOne.Columns, duplicateData.TableOne.ReferenceColumns, reportFeatureClass, geodatabase.GetDataset(reportFeatureClass.DatasetName()), SentrySettings.Default.IsExceptionEnabled, SentrySettings.Default.ExceptionColumn, null);
            // This one filter is used for the count, the vertex scan and the later error search,
            // so all three see the same rows.
            var queryFilter = EsriUtil.CreateQueryFilter(duplicateData.TableOne.WhereClause, subfields);

            // The filtered count is the denominator for progress and the reported number of rows
            // tested.
            result.TotalRowsTested = reportFeatureClass.FeatureCountSafe(queryFilter);
            LogDebug("Total rows to be tested: " + result.TotalRowsTested);

            var rowCount = result.TotalRowsTested;
            // Without a spatial reference the tolerance stays 0, so only vertices with exactly
            // equal coordinates count as repeats.
            var tolerance = 0.0;
            if (lhFeatureClassDefinition.GetSpatialReference() != null)
            {
                tolerance = lhFeatureClassDefinition.GetSpatialReference().XYTolerance;
            }

            // Object IDs of features with at least one repeated vertex; the break below keeps each
            // feature's ID in here at most once.
            var duplicates = new List<long>();
            var i = 0;

            using (var rows = EsriUtil.Search(reportFeatureClass, queryFilter))
            {
                var progressManager = GetProgressManager(100);
                while (rows.MoveNext())
                {
                    var row = (Feature)rows.Current;

                    var geometry = row.GetShape();
                    if (geometry != null && !geometry.IsEmpty)
                    {
                        // The shape is cast without a type check, so a non-polyline shape throws
                        // InvalidCastException and ends the run.
                        var line = (Polyline)geometry;

                        MapPoint previous = null;
                        // Walks the shape's point collection in order, comparing each point only
                        // with the one just before it; the first point only sets previous.
                        foreach (var current in line.Points)
                        {
                            if (previous != null)
                            {
                                // Both axes must be within tolerance: with tolerance 0.001, points
                                // (10.0, 5.0) and (10.0005, 5.0002) match, while (10.0, 5.0) and
                                // (10.002, 5.0) do not.
                                if (Math.Abs(current.X - previous.X) <= tolerance && Math.Abs(current.Y - previous.Y) <= tolerance)
                                {
                                    duplicates.Add(row.GetObjectID());
                                    // One hit is enough to flag the feature, so the rest of its
                                    // vertices are not checked.
                                    break;
                                }
                            }

                            previous = current;
                        }
                    }

                    // Every row moves progress forward, including rows with a null or empty shape,
                    // so i reaches rowCount when the scan finishes.
                    i++;
                    progressManager.SetProgress(i, rowCount);
                }
            }

            Results results = null;
            var numberOfErrors = duplicates.Count;
            // The second search over the feature class runs only when the scan found something.
            if (numberOfErrors > 0)
            {
                results = GetListOfRows(duplicateData, duplicates, numberOfErrors, reportFeatureClass, queryFilter);
            }

            if (results != null && results.NumberOfErrors > 0)
            {
                // The failure count is the number of flagged features from the scan, not the size
                // of the reported row list, which can be smaller after exceptions and the
                // MaxErrors cap.
                result.FailuresCount = numberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = results.Rows;
                return;
            }

            // Passes when no feature was flagged, or when the returned Results reports no errors.
            result.CompletionCode = CompletionCode.Passed;
        }

        /// <summary>
        /// For each entity in duplicateObjects, collects every entity in allObjects that Equals
        /// reports equal to it and returns their object IDs. An entity that matches several
        /// duplicates is added once per match.
        /// </summary>
        private List<long> CleanUpDuplicates(List<IObjectClassEntity> allObjects, List<IObjectClassEntity> duplicateObjects)
        {
            var t = new List<long>();
            var errors = new List<IObjectClassEntity>();

            foreach (var item in duplicateObjects)
            {
                var row1 = item;
                errors.AddRange(allObjects.Where(item => item.Equals(row1)).ToArray());
            }

            foreach (var row2 in errors)
            {
                t.Add(row2.Oid);
            }

            return t;
        }

        /// <summary>
        /// Builds a point entity from the feature's MapPoint shape; a null shape returns null and
        /// discards the entity, while a non-point shape throws InvalidCastException.
        /// </summary>
        private PointClassEntity GetPointClassEntity(Feature feature)
        {
            var pointRow = new PointClassEntity();

            pointRow.Oid = feature.GetObjectID();
            var geometry = (MapPoint)feature.GetShape();

            if (geometry != null)
            {
                double returnXCoord = geometry.X;
                double returnYCoord = geometry.Y;
                pointRow.XCoord = returnXCoord;
                pointRow.YCoord = returnYCoord;
            }
            else
            {
                return null;
            }

            return pointRow;
        }

        /// <summary>
        /// Uses the extent center rather than a true centroid, plus the polygon area; a null shape
        /// returns null.
        /// </summary>
        private AnnoClassEntity GetAnnoClassEntity(Feature feature)
        {
            var annoRow = new AnnoClassEntity();

            annoRow.Oid = feature.GetObjectID();

            try
            {
                var geometry = (Polygon)feature.GetShape();
                if (geometry != null)
                {
                    double returnXCoord = geometry.Extent.Center.X;
                    double returnYCoord = geometry.Extent.Center.Y;
                    annoRow.CentroidX = returnXCoord;
                    annoRow.CentroidY = returnYCoord;
                    annoRow.Area = geometry.Area;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                throw new SentryException("Failed to create anno entity class.");
            }

            return annoRow;
        }

        /// <summary>
        /// Same steps as GetAnnoClassEntity, producing a PolygonClassEntity used by that class's
        /// Equals comparison.
        /// </summary>
        private PolygonClassEntity GetPolygonClassEntity(Feature feature)
        {
            var polyRow = new PolygonClassEntity();

            polyRow.Oid = feature.GetObjectID();

            try
            {
                var geometry = (Polygon)feature.GetShape();
                if (geometry != null)
                {
                    double returnXCoord = geometry.Extent.Center.X;
                    double returnYCoord = geometry.Extent.Center.Y;
                    polyRow.CentroidX = returnXCoord;
                    polyRow.CentroidY = returnYCoord;
                    polyRow.Area = geometry.Area;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                throw new SentryException("Failed to create polygon entity class.");
            }

            return polyRow;
        }

        /// <summary>
        /// Builds a polyline entity from the shape's extent corners, total length and a copy of
        /// each segment's end points and length; a null shape returns null.
        /// </summary>
        private PolylineClassEntity GetPolylineClassEntity(Feature feature)
        {
            var line = new PolylineClassEntity();

            line.Oid = feature.GetObjectID();

            var geometry = (Polyline)feature.GetShape();

            if (geometry != null)
            {
                double returnFromXCoord = geometry.Extent.XMin;
                double returnFromYCoord = geometry.Extent.YMin;
                double returnToXCoord = geometry.Extent.XMax;
                double returnToYCoord = geometry.Extent.YMax;

                line.ToXcoord = returnFromXCoord;
                line.ToYcoord = returnFromYCoord;
                line.FromXcoord = returnToXCoord;
                line.FromYcoord = returnToYCoord;

                ICollection<Segment> segmentsArray = new List<Segment>();
                // GetAllSegments fills the list passed by reference, and its count becomes
                // SegmentCount.
                geometry.GetAllSegments(ref segmentsArray);

                line.SegmentCount = segmentsArray.Count;
                line.Length = geometry.Length;

                var segmentRows = new List<SegmentClassEntity>();
                for (int i = 0; i < segmentsArray.Count; i++)
                {
                    var segment = segmentsArray.ElementAt(i);
                    var segmentRow = new SegmentClassEntity();

                    segmentRow.FromXcoord = segment.StartPoint.X;
                    segmentRow.FromYcoord = segment.StartPoint.Y;
                    segmentRow.ToXcoord = segment.EndPoint.X;
                    segmentRow.ToYcoord = segment.EndPoint.Y;
                    segmentRow.Length = segment.Length;

                    segmentRows.Add(segmentRow);
                }

                line.Segments = segmentRows.ToArray();
            }
            else
            {
                return null;
            }

            return line;
        }

        /// <summary>
        /// Wraps ProcessErrors with debug log lines that record the error count before processing.
        /// </summary>
        private Results GetListOfRows(DuplicateVertexTestData duplicateData, List<long> duplicates, int numberOfErrors, FeatureClass reportFeatureClass, QueryFilter filter)
        {
            LogDebug($"Start process Errors -  Count: {numberOfErrors}");
            var results = ProcessErrors(duplicateData, duplicates, reportFeatureClass, filter);
            LogDebug("End process Errors");

            return results;
        }

        private Results ProcessErrors(DuplicateVertexTestData duplicateData, List<long> duplicates, FeatureClass reportFeatureClass, QueryFilter filter)
        {
            // Appends the exception column to the caller's filter itself, so the QueryFilter from
            // ExecuteRun changes too, and each further call appends the column again.
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                filter.SubFields = $"{filter.SubFields},{SentrySettings.Default.ExceptionColumn}";
            }

            // Runs the same filtered search again, so only rows inside the where clause are
            // matched against the flagged IDs.
            using (var rows = reportFeatureClass.Search(filter))
            {
                var results = new Results();

                try
                {
                    var listOfRows = new List<ResultRow>();

                    var reportId = 0;

                    while (rows.MoveNext())
                    {
                        var row = (Feature)rows.Current;

                        // The cap check uses reportId before this row is counted: with MaxErrors
                        // 2, the first three flagged rows pass, and after that rows are skipped
                        // unless ExportAllErrors is set.
                        var beyondMaxErrors = reportId > Data.MaxErrors;
                        if (beyondMaxErrors && Data.ExportAllErrors == false)
                        {

                        }
                        else
                        {
                            LogDebug($"{nameof(ProcessErrors)}({nameof(LhFeatureClass)}) : getting reportId: {row.GetObjectID()}");
                            // Rows not flagged by the scan are skipped without being counted. The
                            // Contains call scans the ID list once for each returned row.
                            if (duplicates.Contains(row.GetObjectID()) == false)
                            {
                                continue;
                            }
                            else
                            {
                                reportId++;
                            }

                            var addRow = true;
                            var resultRow = new ResultRow(Geodatabase, row);
                            // Skips rows already kept, which depends on ResultRow's own equality.
                            if (listOfRows.Contains(resultRow))
                            {
                                continue;
                            }

                            var referenceColumns = CreateReferenceColumns(duplicateData, row);

                            if (SentrySettings.Default.IsExceptionEnabled)
                            {
                                // A row is left out when its exception column's value, as a
                                // string, equals ExceptionValue; a missing column or a null value
                                // keeps the row.
                                var index = row.FindField(SentrySettings.Default.ExceptionColumn);
                                if (index != -1)
                                {
                                    var value = row[index];
                                    if (value != null)
                                    {
                                        var stringValue = value.ToString();
                                        if (SentrySettings.Default.ExceptionValue == stringValue)
                                        {
                                            addRow = false;
                                        }
                                    }
                                }
                            }

                            if (addRow)
                            {
                                resultRow = new ResultRow(Geodatabase, row, referenceColumns);
                                // The error event fires for every kept row, even past the cap when
                                // ExportAllErrors is set; only the stored list stops growing at
                                // the cap.
                                OnTestErrorFound(resultRow);
                                if (beyondMaxErrors == false)
                                {
                                    listOfRows.Add(resultRow);
                                }
                            }
                        }
                    }

                    // reportId passes the number of flagged rows counted, which stops growing once
                    // the cap skips rows.
                    GetErrorResults(reportId, listOfRows, results, Data.MaxErrors);
                }
                catch (Exception e)
                {
                    // Logs the message and rethrows with throw, so the original stack trace is
                    // kept.
                    LogDebug($"ProcessErrors Failed: {e.Message}");
                    throw;
                }

                return results;
            }
        }

        /// <summary>
        /// Builds the result from every row the filter returns on a plain table and reports failure
        /// when the Results report any errors.
        /// </summary>
        protected virtual void ProcessErrors(ILhGeodatabase geodatabase, WhereClauseData whereData, Table table, QueryFilter filter, RunResult result)
        {
            var results = ProcessErrors(whereData, table, filter);
            // Rows tested is the whole table's count, not the filtered count.
            result.TotalRowsTested = GetTotalRows(table);
            if (results != null && results.NumberOfErrors > 0)
            {
                result.FailuresCount = results.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = results.Rows;
                return;
            }

            result.CompletionCode = CompletionCode.Passed;
        }

        /// <summary>
        /// Same pattern as the Table overload of ProcessErrors, but through ProcessErrorsFile,
        /// which does not add the exception column to the filter.
        /// </summary>
        protected void ProcessErrorsFile(ILhGeodatabase geodatabase, WhereClauseData whereData, Table table, QueryFilter filter, RunResult result)
        {
            var results = ProcessErrorsFile(whereData, table, filter);
            result.TotalRowsTested = GetTotalRows(table);
            if (results != null && results.NumberOfErrors > 0)
            {
                result.FailuresCount = results.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = results.Rows;
                return;
            }

            result.CompletionCode = CompletionCode.Passed;
        }

        /// <summary>
        /// Every row returned by the filter is an error. Unlike ProcessErrors it leaves the filter
        /// unchanged, has no catch and logging block, and reads the exception column only when the
        /// filter already includes it.
        /// </summary>
        private Results ProcessErrorsFile(TestData whereData, Table table, QueryFilter filter)
        {
            LogDebug("ProcessErrorsFile");
            using (var rows = EsriUtil.Search(table, filter))
            {
                var results = new Results();
                var listOfRows = new List<ResultRow>();
                var reportId = 0;

                while (rows.MoveNext())
                {
                    var row = rows.Current;
                    // reportId counts rows before the cap check, so with MaxErrors 2 the first two
                    // rows are kept and the third is past the cap.
                    reportId++;
                    var addRow = true;

                    var beyondMaxErrors = reportId > Data.MaxErrors;
                    if (beyondMaxErrors && Data.ExportAllErrors == false)
                    {
                    }
                    else
                    {
                        LogDebug($"{nameof(ProcessErrors)}({nameof(LhFeatureClass)}) : getting reportId: {row.GetObjectID()}");

                        var resultRow = new ResultRow(Geodatabase, row);
                        if (listOfRows.Contains(resultRow))
                        {
                            continue;
                        }

                        var referenceColumns = CreateReferenceColumns(whereData, row);

                        if (SentrySettings.Default.IsExceptionEnabled)
                        {
                            var index = row.FindField(SentrySettings.Default.ExceptionColumn);
                            if (index != -1)
                            {
                                // A null field value becomes a null string, which only equals
                                // ExceptionValue if that setting is also null.
                                var value = row[index]?.ToString();
                                if (SentrySettings.Default.ExceptionValue == value)
                                {
                                    addRow = false;
                                }
                            }
                        }

                        if (addRow)
                        {
                            resultRow = new ResultRow(Geodatabase, row, referenceColumns);
                            OnTestErrorFound(resultRow);
                            if (beyondMaxErrors == false)
                            {
                                listOfRows.Add(resultRow);
                            }
                        }
                    }
                }

                GetErrorResults(reportId, listOfRows, results, Data.MaxErrors);
                return results;
            }
        }

        /// <summary>
        /// Counts each returned row before the cap check, the same as ProcessErrorsFile, but first
        /// appends the exception column to the caller's filter.
        /// </summary>
        private Results ProcessErrors(TestData testData, Table table, QueryFilter filter)
        {
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                filter.SubFields = $"{filter.SubFields},{SentrySettings.Default.ExceptionColumn}";
            }

            using (var rows = EsriUtil.Search(table, filter))
            {
                var results = new Results();
                try
                {
                    var listOfRows = new List<ResultRow>();

                    var reportId = 0;

                    while (rows.MoveNext())
                    {
                        var row = rows.Current;

                        reportId++;
                        var addRow = true;

                        var beyondMaxErrors = reportId > Data.MaxErrors;
                        if (beyondMaxErrors && Data.ExportAllErrors == false)
                        {
                        }
                        else
                        {
                            LogDebug($"{nameof(ProcessErrors)}({nameof(LhFeatureClass)}) : getting reportId: {row.GetObjectID()}");

                            var resultRow = new ResultRow(Geodatabase, row);
                            if (listOfRows.Contains(resultRow))
                            {
                                continue;
                            }

                            var referenceColumns = CreateReferenceColumns(testData, row);

                            if (SentrySettings.Default.IsExceptionEnabled)
                            {
                                var index = row.FindField(SentrySettings.Default.ExceptionColumn);
                                if (index != -1)
                                {
                                    var value = row[index];
                                    if (value != null)
                                    {
                                        var stringValue = value.ToString();
                                        if (SentrySettings.Default.ExceptionValue == stringValue)
                                        {
                                            addRow = false;
                                        }
                                    }
                                }
                            }

                            if (addRow)
                            {
                                resultRow = new ResultRow(Geodatabase, row, referenceColumns);
                                OnTestErrorFound(resultRow);
                                if (beyondMaxErrors == false)
                                {
                                    listOfRows.Add(resultRow);
                                }
                            }
                        }
                    }

                    GetErrorResults(reportId, listOfRows, results, Data.MaxErrors);
                }
                catch (Exception e)
                {
                    LogDebug($"ProcessErrors Failed: {e.Message}");
                    throw;
                }

                return results;
            }
        }

        /// <summary>
        /// Only the first table's columns are read; the row is expected to come from that table.
        /// </summary>
        private static ResultRow.ReferenceColumn[] CreateReferenceColumns(TestData data, ArcGIS.Core.Data.Row featureClassOneRow)
        {
            var listOfReferenceColumns = new List<ResultRow.ReferenceColumn>();
            AddReferenceColumns(featureClassOneRow, data.TableOne, listOfReferenceColumns);
            return listOfReferenceColumns.ToArray();
        }

        /// <summary>
        /// Regular columns come first, then reference columns; a name listed in both is added
        /// twice.
        /// </summary>
        private static void AddReferenceColumns(ArcGIS.Core.Data.Row row, TableTestData table, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
        {
            foreach (var column in table.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }

            foreach (var column in table.ReferenceColumns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }
        }

        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, string referenceColumn, ArcGIS.Core.Data.Row row, TableTestData table)
        {
            // A field name not found on the row is skipped without an entry; found values pass
            // through the field's domain and are labelled as table.column, for example
            // "Roads.NAME".
            var refFieldIndex = row.FindField(referenceColumn);
            if (refFieldIndex != -1)
            {
                var refColumnField = row.GetFields()[refFieldIndex];
                var returnValue = EsriUtil.GetColumnValue(row[refFieldIndex], refColumnField.GetDomain());
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{referenceColumn}", returnValue));
            }
        }

        private static long GetTotalRows(Table table)
        {
            // Counts every row in the table, with no filter applied.
            return table.GetCount();
        }
    }
}
