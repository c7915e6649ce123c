/*
 * Finds features in one feature class whose shapes are exact duplicates and reports them as test
 * failures. DuplicateRun reads every feature that matches the test's where clause and reduces each
 * shape to a single numeric key, and features whose keys collide become candidates. A second pass
 * reads only the candidates and builds per-geometry entity objects whose Equals compares exact
 * coordinates, lengths or areas. It collects the OIDs of every entity that equals another. A third
 * pass walks the filtered rows again, turns rows in that OID list into ResultRow objects unless
 * the configured exception column marks them, and fills RunResult. The protected ProcessErrors and
 * ProcessErrorsFile overloads apply the same row reporting to every row a table filter returns,
 * with no duplicate check.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship
{
    /// <summary>
    /// Runs the duplicate-geometry test through ProgressableTestRun's Execute hook. Data must be a
    /// DuplicateTestData, because the constructor takes one and both Execute and ExecuteRun cast
    /// Data back to that type.
    /// </summary>
    public class DuplicateRun : ProgressableTestRun
    {
        public DuplicateRun(DuplicateTestData data)
            : base(data)
        {
        }

        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            SetProgress();
            // The feature class is looked up by TableOne's name in the geodatabase's collection
            // and opened with its workspace cache. The same TableOne also supplies the columns,
            // reference columns and where clause that ExecuteRun uses.
            FeatureClass reportFeatureClass = geodatabase.FeatureClasses[((DuplicateTestData)Data).TableOne.Name].OpenFeatureClass(geodatabase.WorkspaceCache);
            ExecuteRun((DuplicateTestData)Data, reportFeatureClass, geodatabase, ref result);
        }

        /// <summary>
        /// Virtual so a subclass can replace the whole test. It writes TotalRowsTested and
        /// CompletionCode into result, and on failure also FailuresCount and Rows.
        /// </summary>
        protected virtual void ExecuteRun(DuplicateTestData duplicateData, FeatureClass reportFeatureClass, ILhGeodatabase geodatabase, ref RunResult result)
        {
            FeatureClassDefinition fcDef = reportFeatureClass.GetDefinition();
            var dataset = geodatabase.GetDataset(reportFeatureClass.DatasetName());
            // The count, the first cursor and the reporting cursor in ProcessErrors all reuse the
            // filter built from this subfields list, so any column read later must be included
            // here.
            string subFields = EsriUtil.GetSubfields(duplicateData.TableOne.Columns, duplicateData.TableOne.ReferenceColumns, reportFeatureClass, dataset, SentrySettings.Default.IsExceptionEnabled, SentrySettings.Default.ExceptionColumn);
            QueryFilter filter = EsriUtil.CreateQueryFilter(duplicateData.TableOne.WhereClause, subFields);

            // Counts only rows that pass the where clause. ttl keeps this total as the denominator
            // for first-pass progress.
            result.TotalRowsTested = reportFeatureClass.FeatureCountSafe(filter);
            LogDebug("Total rows to be tested: " + result.TotalRowsTested);

            // Holds an OID and key pair only for features with a usable shape. The list is the
            // sole input to the key grouping below.
            List<ObjectEntity> objectEntities = new List<ObjectEntity>();
            long ttl = result.TotalRowsTested;
            int featureCount = 0;
            using (RowCursor cursor = EsriUtil.Search(reportFeatureClass, filter))
            {
                ProgressManager pm = GetProgressManager(99);
                while (cursor.MoveNext())
                {
                    Feature feature = (Feature)cursor.Current;

                    ObjectEntity entity = null;
                    Geometry geometry = feature.GetShape();
                    // Null or empty shapes get no entity, so they can never be reported as
                    // duplicates, but they still advance the progress count.
                    if (geometry != null && !geometry.IsEmpty)
                    {
                        if (geometry.GeometryType == GeometryType.Point)
                        {
                            MapPoint point = (MapPoint)geometry;
                            // The key is X + Y, so (3, 4) and (4, 3) both give 7. The key only
                            // nominates candidates; the second pass compares X and Y separately.
                            entity = new ObjectEntity { Oid = feature.GetObjectID(), Key = point.X + point.Y };
                        }
                        else if (geometry.GeometryType == GeometryType.Polyline)
                        {
                            Polyline line = (Polyline)geometry;
                            // The key is length plus the extent's minimum X and Y, so it does not
                            // depend on the order in which the vertices were digitised.
                            entity = new ObjectEntity { Oid = feature.GetObjectID(), Key = line.Length + line.Extent.XMin + line.Extent.YMin };
                        }
                        else if (fcDef is AnnotationFeatureClassDefinition)
                        {
                            Polygon polygon = (Polygon)geometry;
                            MapPoint centroid = polygon.Extent.Center;
                            // Area plus the extent centre's coordinates: an area of 10 with an
                            // extent centre of (2, 3) gives a key of 15.
                            entity = new ObjectEntity { Oid = feature.GetObjectID(), Key = polygon.Area + centroid.X + centroid.Y };
                        }
                        else if (geometry.GeometryType == GeometryType.Polygon)
                        {
                            Polygon polygon = (Polygon)geometry;
                            MapPoint centroid = polygon.Extent.Center;
                            entity = new ObjectEntity { Oid = feature.GetObjectID(), Key = polygon.Area + centroid.X + centroid.Y };
                        }
                    }

                    if (entity != null)
                    {
                        objectEntities.Add(entity);
                    }
                    // Counted for every feature read, including those that got no entity, so
                    // progress can reach ttl.
                    featureCount++;
                    pm.SetProgress(featureCount, ttl);
                }
            }

            // Groups entities whose keys are exactly equal, keeps groups of two or more, and
            // flattens each group to its OIDs. For keys 7, 7 and 9 on OIDs 1, 2 and 3, the result
            // is [[1, 2]].
            List<List<long>> groups = objectEntities
                .GroupBy(x => x, new ObjectEntityComparer())
                .Where(g => g.Count() > 1)
                .Select(y => y.Select(w => w.Oid).ToList())
                .ToList();

            // allObjects keeps every candidate entity in cursor order. duplicateObjects keeps one
            // entity per set of matches, added the first time an entity equals one already seen.
            List<IObjectClassEntity> allObjects = new List<IObjectClassEntity>();
            List<IObjectClassEntity> duplicateObjects = new List<IObjectClassEntity>();
            if (groups.Count > 0)
            {
                featureCount = 0;
                ProgressManager pm2 = GetProgressManager(100);
                // All groups are flattened into one OID list, so in this pass a candidate is
                // compared with candidates from every key group, not just its own.
                using (RowCursor cursor = EsriUtil.Search(reportFeatureClass, groups.SelectMany(w => w).AsEnumerable<long>()))
                {
                    // The branch is chosen from the class's shape type rather than from each
                    // feature's shape. The annotation test checks the feature class type, so
                    // annotation rows take the polygon entity.
                    GeometryType geometryType = fcDef.GetShapeType();
                    while (cursor.MoveNext())
                    {
                        Feature feature = (Feature)cursor.Current;

                        IObjectClassEntity entity = null;
                        if (geometryType == GeometryType.Point)
                        {
                            entity = GetPointClassEntity(feature);
                        }
                        else if (geometryType == GeometryType.Polyline)
                        {
                            entity = GetPolylineClassEntity(feature);
                        }
                        else if (reportFeatureClass is AnnotationFeatureClass)
                        {
                            entity = GetPolygonClassEntity(feature);
                        }
                        else if (geometryType == GeometryType.Polygon)
                        {
                            entity = GetPolygonClassEntity(feature);
                        }

                        if (entity != null)
                        {
                            // List.Contains uses the entity's overridden Equals. For OIDs 1, 2 and
                            // 5 at one point, 2 matches 1 and enters duplicateObjects. Then 5
                            // matches too, but an equal entity is already in duplicateObjects, so
                            // it is not added again.
                            if (allObjects.Contains(entity))
                            {
                                if (!duplicateObjects.Contains(entity))
                                {
                                    duplicateObjects.Add(entity);
                                }
                            }

                            allObjects.Add(entity);
                        }
                    }
                    // This sits after the while loop, so it runs once the cursor is drained and
                    // reports a count of 1 against groups.Count.
                    featureCount++;
                    pm2.SetProgress(featureCount, groups.Count);
                }
            }

            // Expands each representative in duplicateObjects back to every matching entity, so
            // the first-seen copy is reported as well.
            var objectIds = CleanUpDuplicates(allObjects, duplicateObjects);
            Results results = null;

            // The number of errors is the number of duplicate OIDs. When it is zero, no reporting
            // cursor is opened and the test passes.
            int numberOfErrors = objectIds.Count;
            if (numberOfErrors > 0)
            {
                results = GetListOfRows(duplicateData, objectIds, numberOfErrors, reportFeatureClass, filter);
            }

            if (results != null && results.NumberOfErrors > 0)
            {
                // FailuresCount takes the duplicate OID count, not results.NumberOfErrors. Rows
                // can differ from it when rows are skipped by the exception column or by the
                // MaxErrors cap.
                result.FailuresCount = numberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = results.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// For each representative, collects the OIDs of all entities in allObjects equal to it.
        /// With allObjects [1, 2, 5] and duplicateObjects [2] all at one point, the result is [1,
        /// 2, 5]. Empty duplicateObjects gives an empty list.
        /// </summary>
        private List<long> CleanUpDuplicates(List<IObjectClassEntity> allObjects, List<IObjectClassEntity> duplicateObjects)
        {
            List<long> oids = new List<long>();
            List<IObjectClassEntity> items = new List<IObjectClassEntity>();
            foreach (IObjectClassEntity row in duplicateObjects)
                items.AddRange(allObjects.Where(item => item.Equals(row)).ToArray());


            foreach (var item in items)
            {
                oids.Add(item.Oid);
            }

            return oids;
        }

        /// <summary>
        /// Builds a point entity holding the feature's exact X and Y. It returns null when the
        /// shape is null, and the caller then skips the feature.
        /// </summary>
        private PointClassEntity GetPointClassEntity(Feature feature)
        {
            PointClassEntity entity = new PointClassEntity() { Oid = feature.GetObjectID() };
            MapPoint point = (MapPoint)feature.GetShape();
            if (point != null)
            {
                double x = point.X;
                double y = point.Y;
                entity.XCoord = x;
                entity.YCoord = y;
            }
            else
            {
                return null;
            }
            return entity;
        }

        /// <summary>
        /// Builds an entity from the polygon's extent centre and area. Any exception, such as a
        /// failed cast when the shape is not a Polygon, is replaced by a SentryException with a
        /// fixed message, and the original exception is not attached.
        /// </summary>
        private AnnoClassEntity GetAnnoClassEntity(Feature feature)
        {
            AnnoClassEntity entity = new AnnoClassEntity() { Oid = feature.GetObjectID() };

            try
            {
                Polygon polygon = (Polygon)feature.GetShape();
                if (polygon != null)
                {
                    double x = polygon.Extent.Center.X;
                    double y = polygon.Extent.Center.Y;
                    entity.CentroidX = x;
                    entity.CentroidY = y;
                    entity.Area = polygon.Area;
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
            return entity;
        }

        /// <summary>
        /// Builds a polygon entity from the extent centre and the area. Any failure, including the
        /// Polygon cast, becomes a SentryException with a fixed message and no inner exception. A
        /// null shape returns null.
        /// </summary>
        private PolygonClassEntity GetPolygonClassEntity(Feature feature)
        {
            PolygonClassEntity entity = new PolygonClassEntity() { Oid = feature.GetObjectID() };

            try
            {
                Polygon polygon = (Polygon)feature.GetShape();
                if (polygon != null)
                {
                    double x = polygon.Extent.Center.X;
                    double y = polygon.Extent.Center.Y;
                    entity.CentroidX = x;
                    entity.CentroidY = y;
                    entity.Area = polygon.Area;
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
            return entity;
        }


        /// <summary>
        /// Builds a polyline entity from its two ends, its total length and a per-segment
        /// breakdown. PolylineClassEntity.Equals reads only the length, the segment count and the
        /// ends.
        /// </summary>
        private PolylineClassEntity GetPolylineClassEntity(Feature feature)
        {
            PolylineClassEntity entity = new PolylineClassEntity() { Oid = feature.GetObjectID() };

            Polyline line = (Polyline)feature.GetShape();
            if (line != null)
            {
                // The line's true ends are stored. "From" holds the first vertex and "To" holds
                // the last vertex.
                double xcoordT = line.Points[line.PointCount - 1].X;
                double ycoordT = line.Points[line.PointCount - 1].Y;
                double xcoordF = line.Points[0].X;
                double ycoordF = line.Points[0].Y;

                entity.ToXcoord = xcoordT;
                entity.ToYcoord = ycoordT;
                entity.FromXcoord = xcoordF;
                entity.FromYcoord = ycoordF;

                ICollection<Segment> segments = new List<Segment>();
                // GetAllSegments fills the list with the segments of every part, so SegmentCount
                // is the total across all parts.
                line.GetAllSegments(ref segments);
                entity.SegmentCount = segments.Count;
                entity.Length = line.Length;
                List<SegmentClassEntity> results = new List<SegmentClassEntity>();

                // The segment entities keep an Oid of 0. They carry only geometry, taken from each
                // segment's start point, end point and length.
                for (int i = 0; i < segments.Count; i++)
                {
                    Segment seg = segments.ElementAt(i);
                    SegmentClassEntity segmentEntity = new SegmentClassEntity();
                    segmentEntity.FromXcoord = seg.StartPoint.X;
                    segmentEntity.FromYcoord = seg.StartPoint.Y;
                    segmentEntity.ToXcoord = seg.EndPoint.X;
                    segmentEntity.ToYcoord = seg.EndPoint.Y;
                    segmentEntity.Length = seg.Length;
                    results.Add(segmentEntity);
                }

                entity.Segments = results.ToArray();
            }
            else
            {
                return null;
            }

            return entity;
        }

        /// <summary>
        /// Wraps ProcessErrors with debug logging of the error count. It is reached only when there
        /// is at least one duplicate OID.
        /// </summary>
        private Results GetListOfRows(DuplicateTestData duplicateData, List<long> duplicates, int numberOfErrors, FeatureClass reportFeatureClass, QueryFilter filter)
        {
            LogDebug("Start process Errors -  Count: " + numberOfErrors);
            Results results = ProcessErrors(duplicateData, duplicates, reportFeatureClass, filter);
            LogDebug("End process Errors");
            return results;
        }


        /// <summary>
        /// Re-reads every row that passes the test filter and reports only those whose OID is in
        /// duplicates. Rows flagged by the exception column are dropped.
        /// </summary>
        private Results ProcessErrors(DuplicateTestData duplicateData, List<long> duplicates, FeatureClass reportFeatureClass, QueryFilter filter)
        {
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                // Appends the exception column to filter.SubFields. The filter is the same object
                // ExecuteRun built, so the change stays on it after this call.
                filter.SubFields = string.Format("{0},{1}", filter.SubFields, SentrySettings.Default.ExceptionColumn);
            }
            // The second argument asks for a recycling cursor, so each MoveNext can reuse the same
            // row object.
            using (RowCursor cursor = reportFeatureClass.Search(filter, true))
            {
                var results = new Results();
                try
                {
                    List<ResultRow> resultsList = new List<ResultRow>();
                    int numberOfExpectedErrors = 0;
                    while (cursor.MoveNext())
                    {
                        Feature feature = (Feature)cursor.Current;
                        // The cap is checked against the count before this row is counted, and
                        // only duplicate rows are counted. With MaxErrors 2, the first three
                        // duplicates are listed and later rows are skipped unless ExportAllErrors
                        // is set.
                        bool findFirstError = numberOfExpectedErrors > Data.MaxErrors;
                        if (findFirstError && !Data.ExportAllErrors)
                        {
                            continue;
                        }
                        LogDebug($"ProcessErrors(LhFeatureClass) : getting reportId: {feature.GetObjectID()}");
                        // List.Contains scans duplicates for every row the filter returns.
                        if (duplicates.Contains(feature.GetObjectID()))
                        {
                            numberOfExpectedErrors++;

                            bool shouldUse = true;
                            // A probe row with no reference columns is built first, so reference
                            // columns are read only for rows the list does not already contain, as
                            // judged by ResultRow's equality.
                            ResultRow resultRow = new ResultRow(Geodatabase, feature, new ResultRow.ReferenceColumn[0]);
                            if (!resultsList.Contains(resultRow))
                            {
                                var referenceColumns = CreateReferenceColumns(duplicateData, feature);
                                if (SentrySettings.Default.IsExceptionEnabled)
                                {
                                    // FindField returns -1 when the column is missing, and the row
                                    // is then always reported. A null value never matches
                                    // ExceptionValue here.
                                    int exceptionIndex = feature.FindField(SentrySettings.Default.ExceptionColumn);
                                    if (exceptionIndex != -1)
                                    {
                                        var value = feature[exceptionIndex];

                                        if (value != null)
                                        {
                                            string valueString = value.ToString();
                                            if (SentrySettings.Default.ExceptionValue == valueString)
                                            {
                                                shouldUse = false;
                                            }
                                        }
                                    }
                                }

                                if (shouldUse)
                                {
                                    resultRow = new ResultRow(Geodatabase, feature, referenceColumns);
                                    // The event is raised for every accepted row, including rows
                                    // past the cap when ExportAllErrors is set. Only rows within
                                    // the cap go into resultsList.
                                    OnTestErrorFound(resultRow);
                                    if (!findFirstError)
                                    {
                                        resultsList.Add(resultRow);
                                    }
                                }
                            }
                        }
                    }

                    // Hands the full count, the capped list and MaxErrors to GetErrorResults,
                    // which fills results.
                    GetErrorResults(numberOfExpectedErrors, resultsList, results, Data.MaxErrors);
                }
                catch (Exception ex)
                {
                    LogDebug($"ProcessErrors Failed: {ex.Message}");
                    // Logs the message and rethrows with throw; alone, which keeps the original
                    // stack trace for the caller.
                    throw;
                }
                return results;
            }
        }

        /// <summary>
        /// Reports every row the filter returns from table as an error row and sets result from the
        /// outcome. The where-clause data is cast to TestData, so it must be one at runtime.
        /// </summary>
        protected virtual void ProcessErrors(ILhGeodatabase geodatabase, WhereClauseData whereData, Table table, QueryFilter filter, RunResult result)
        {
            Results errorRecordAttributes = ProcessErrors((TestData)whereData, table, filter);

            // TotalRowsTested is the whole table's row count, not the number of rows that pass the
            // filter.
            result.TotalRowsTested = GetTotalRows(table);
            if (errorRecordAttributes != null && errorRecordAttributes.NumberOfErrors > 0)
            {
                result.FailuresCount = errorRecordAttributes.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = errorRecordAttributes.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// Same outcome handling as ProcessErrors, but rows come from ProcessErrorsFile, which
        /// leaves the filter's subfields unchanged and has no logging catch.
        /// </summary>
        protected void ProcessErrorsFile(ILhGeodatabase geodatabase, WhereClauseData whereData, Table table, QueryFilter filter, RunResult result)
        {
            Results errorRecordAttributes = ProcessErrorsFile((TestData)whereData, table, filter);

            result.TotalRowsTested = GetTotalRows(table);
            if (errorRecordAttributes != null && errorRecordAttributes.NumberOfErrors > 0)
            {
                result.FailuresCount = errorRecordAttributes.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = errorRecordAttributes.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// Every row the filter returns counts as an error. Nothing here checks geometry or
        /// duplicates.
        /// </summary>
        private Results ProcessErrorsFile(TestData whereData, Table table, QueryFilter filter)
        {
            LogDebug("ProcessErrorsFile");
            using (RowCursor cursor = EsriUtil.Search(table, filter))
            {
                var results = new Results();
                List<ResultRow> resultsList = new List<ResultRow>();
                int numberOfExpectedErrors = 0;
                while (cursor.MoveNext())
                {
                    bool shouldUse = true;
                    Row feature = cursor.Current;
                    numberOfExpectedErrors++;
                    // Each row is counted before the cap is checked. With MaxErrors 2, rows 1 and
                    // 2 are listed, and row 3 onward is skipped or, with ExportAllErrors, only
                    // raises the event.
                    bool findFirstError = numberOfExpectedErrors > Data.MaxErrors;
                    if (findFirstError && !Data.ExportAllErrors)
                    {
                        continue;
                    }
                    LogDebug($"ProcessErrors(LhFeatureClass) : getting reportId: {feature.GetObjectID()}");
                    var resultRow = new ResultRow(Geodatabase, feature, new ResultRow.ReferenceColumn[0]);
                    if (!resultsList.Contains(resultRow))
                    {
                        var referenceColumns = CreateReferenceColumns(whereData, feature);
                        if (SentrySettings.Default.IsExceptionEnabled)
                        {
                            int exceptionIndex = feature.FindField(SentrySettings.Default.ExceptionColumn);
                            if (exceptionIndex != -1)
                            {
                                // The null-conditional gives null for a null value, so such a row
                                // is excluded only when ExceptionValue is itself null.
                                string value = feature[exceptionIndex]?.ToString();

                                if (SentrySettings.Default.ExceptionValue == value)
                                {
                                    shouldUse = false;
                                }
                            }
                        }

                        if (shouldUse)
                        {
                            resultRow = new ResultRow(Geodatabase, feature, referenceColumns);
                            OnTestErrorFound(resultRow);
                            if (!findFirstError)
                            {
                                resultsList.Add(resultRow);
                            }
                        }
                    }

                }

                GetErrorResults(numberOfExpectedErrors, resultsList, results, Data.MaxErrors);

                return results;
            }
        }

        /// <summary>
        /// Reports every row the filter returns, after adding the exception column to the filter's
        /// subfields when exceptions are enabled. Errors are logged and rethrown.
        /// </summary>
        private Results ProcessErrors(TestData testData, Table table, QueryFilter filter)
        {
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                filter.SubFields = string.Format("{0},{1}", filter.SubFields, SentrySettings.Default.ExceptionColumn);
            }
            using (RowCursor cursor = EsriUtil.Search(table, filter))
            {
                var results = new Results();
                try
                {
                    List<ResultRow> resultsList = new List<ResultRow>();
                    int numberOfExpectedErrors = 0;
                    while (cursor.MoveNext())
                    {
                        bool shouldUse = true;
                        Row feature = cursor.Current;
                        // Every row is counted before the cap check, so the count passed to
                        // GetErrorResults is the total number of rows read.
                        numberOfExpectedErrors++;
                        bool findFirstError = numberOfExpectedErrors > Data.MaxErrors;
                        if (findFirstError && !Data.ExportAllErrors)
                        {
                            continue;
                        }
                        LogDebug($"ProcessErrors(LhFeatureClass) : getting reportId: {feature.GetObjectID()}");
                        ResultRow resultRow = new ResultRow(Geodatabase, feature, new ResultRow.ReferenceColumn[0]);
                        if (!resultsList.Contains(resultRow))
                        {
                            var referenceColumns = CreateReferenceColumns(testData, feature);
                            if (SentrySettings.Default.IsExceptionEnabled)
                            {
                                int exceptionIndex = feature.FindField(SentrySettings.Default.ExceptionColumn);
                                if (exceptionIndex != -1)
                                {
                                    var value = feature[exceptionIndex];

                                    if (value != null)
                                    {
                                        string valueString = value.ToString();

                                        if (SentrySettings.Default.ExceptionValue == valueString)
                                        {
                                            shouldUse = false;
                                        }
                                    }
                                }
                            }

                            if (shouldUse)
                            {
                                resultRow = new ResultRow(Geodatabase, feature, referenceColumns);
                                OnTestErrorFound(resultRow);
                                if (!findFirstError)
                                {
                                    resultsList.Add(resultRow);
                                }
                            }
                        }

                    }

                    GetErrorResults(numberOfExpectedErrors, resultsList, results, Data.MaxErrors);
                }
                catch (Exception ex)
                {
                    LogDebug($"ProcessErrors Failed: {ex.Message}");
                    throw;
                }
                return results;
            }
        }

        /// <summary>
        /// Builds the reference columns from TableOne only, whatever row it is given.
        /// </summary>
        private static ResultRow.ReferenceColumn[] CreateReferenceColumns(TestData data, Row featureClassOneRow)
        {
            var referenceColumns = new List<ResultRow.ReferenceColumn>();
            AddReferenceColumns(featureClassOneRow, data.TableOne, referenceColumns);
            return referenceColumns.ToArray();
        }

        /// <summary>
        /// Adds the plain columns first and then the reference columns. A name that appears in both
        /// lists is added twice.
        /// </summary>
        private static void AddReferenceColumns(Row row, TableTestData table, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
        {
            foreach (string column in table.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }

            foreach (string refColumn in table.ReferenceColumns)
            {
                AddReferenceColumn(listOfReferenceColumns, refColumn, row, table);
            }
        }

        /// <summary>
        /// Columns missing from the row are skipped without error. Values are formatted by
        /// EsriUtil.GetColumnValue using the field's domain, and each is labelled "table.column".
        /// </summary>
        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, string referenceColumn, Row row, TableTestData table)
        {
            int index = row.FindField(referenceColumn);
            if (index != -1)
            {
                Field field = row.GetFields()[index];
                string value = EsriUtil.GetColumnValue(row[index], field.GetDomain());
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{referenceColumn}", value));
            }
        }

        /// <summary>
        /// Returns the table's total row count with no filter applied.
        /// </summary>
        private static long GetTotalRows(Table table)
        {
            var rows = table.GetCount();
            return rows;
        }

    }

    /// <summary>
    /// Pairs a feature's OID with its coarse first-pass key. Only the key takes part in grouping.
    /// </summary>
    class ObjectEntity
    {
        public long Oid
        {
            get;
            set;
        }

        public double Key
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Treats two entities as equal only when their keys are exactly equal as doubles. The hash
    /// comes from the key, so it agrees with Equals for GroupBy.
    /// </summary>
    class ObjectEntityComparer : IEqualityComparer<ObjectEntity>
    {
        public bool Equals(ObjectEntity x, ObjectEntity y)
        {
            return x.Key == y.Key;
        }

        public int GetHashCode(ObjectEntity obj)
        {
            return obj.Key.GetHashCode();
        }
    }

    /// <summary>
    /// Second-pass point entity. Two points match only when both X and Y are exactly equal.
    /// </summary>
    class PointClassEntity : IObjectClassEntity
    {
        public long Oid
        {
            get;
            set;
        }

        public double XCoord
        {
            get;
            set;
        }

        public double YCoord
        {
            get;
            set;
        }

        /// <summary>
        /// Casts obj directly, so comparing with a value of another type throws
        /// InvalidCastException rather than returning false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            PointClassEntity item = (PointClassEntity)obj;
            bool results = true;
            if (XCoord != item.XCoord || YCoord != item.YCoord)
            {
                results = false;
            }
            return results;
        }

        /// <summary>
        /// The hash is per instance, so equal entities usually hash differently. The lists in this
        /// file look entities up by Equals alone.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Holds an extent centre and an area for a polygon-shaped feature. Points is not set anywhere
    /// in this file.
    /// </summary>
    class AnnoClassEntity : IObjectClassEntity
    {
        public double CentroidX
        {
            get;
            set;
        }

        public double CentroidY
        {
            get;
            set;
        }

        public double Area
        {
            get;
            set;
        }

        public PointClassEntity[] Points
        {
            get;
            set;
        }

        public long Oid
        {
            get;
            set;
        }

        /// <summary>
        /// Requires an equal area and then only one matching centre coordinate. Areas of 10 with
        /// centres (2, 3) and (2, 8) compare equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            AnnoClassEntity item = (AnnoClassEntity)obj;
            bool results = false;

            if (Area == item.Area)
            {
                if (CentroidX == item.CentroidX || CentroidY == item.CentroidY)
                {
                    return true;
                }
            }

            return results;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Second-pass line entity. Equals reads the length, the segment count and the ends, and
    /// Segments is kept but not compared.
    /// </summary>
    class PolylineClassEntity : IObjectClassEntity
    {
        public long Oid
        {
            get;
            set;
        }

        public double Length
        {
            get;
            set;
        }

        public double ToXcoord
        {
            get;
            set;
        }


        public double ToYcoord
        {
            get;
            set;
        }

        public double FromXcoord
        {
            get;
            set;
        }


        public double FromYcoord
        {
            get;
            set;
        }

        public int SegmentCount
        {
            get;
            set;
        }

        public SegmentClassEntity[] Segments
        {
            get;
            set;
        }

        /// <summary>
        /// EqualLength is checked first, then the segment count, then the ends.
        /// </summary>
        public override bool Equals(Object obj)
        {
            PolylineClassEntity item = (PolylineClassEntity)obj;
            bool results = false;

            if (EqualLength(obj))
            {
                if (SegmentCount == item.SegmentCount)
                {
                    // Lines match when length and segment count are equal and the stored ends
                    // match directly or swapped.
                    if ((ToXcoord == item.ToXcoord && ToYcoord == item.ToYcoord && FromXcoord == item.FromXcoord && FromYcoord == item.FromYcoord) ||
                        (ToXcoord == item.FromXcoord && ToYcoord == item.FromYcoord && FromXcoord == item.ToXcoord && FromYcoord == item.ToYcoord))
                    {
                        results = true;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Exact double comparison of Length. Obj must be a PolylineClassEntity, or the cast
        /// throws.
        /// </summary>
        public bool EqualLength(Object obj)
        {
            PolylineClassEntity item = (PolylineClassEntity)obj;
            bool results = true;
            if (Length != item.Length)
            {
                results = false;
            }
            return results;
        }

        /// <summary>
        /// The hash is per instance and does not follow Equals. The list lookups in this file use
        /// Equals only.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Holds one segment's ends and length. Its Oid is never set in this file.
    /// </summary>
    class SegmentClassEntity : IObjectClassEntity
    {
        public long Oid
        {
            get;
            set;
        }

        public double Length
        {
            get;
            set;
        }

        public double ToXcoord
        {
            get;
            set;
        }


        public double ToYcoord
        {
            get;
            set;
        }

        public double FromXcoord
        {
            get;
            set;
        }


        public double FromYcoord
        {
            get;
            set;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true for a direct match of the ends,
        /// or for a swapped match with equal length. A direct match does not check the length.
        /// </summary>
        public override bool Equals(Object obj)
        {
            SegmentClassEntity item = (SegmentClassEntity)obj;
            bool results = false;

            if ((ToXcoord == item.ToXcoord && ToYcoord == item.ToYcoord && FromXcoord == item.FromXcoord && FromYcoord == item.FromYcoord) ||
                (ToXcoord == item.FromXcoord && ToYcoord == item.FromYcoord && FromXcoord == item.ToXcoord && FromYcoord == item.ToYcoord) &&
                EqualLength(obj))
            {
                results = true;
            }
            return results;
        }

        /// <summary>
        /// Exact double comparison of Length. Obj must be a SegmentClassEntity, or the cast throws.
        /// </summary>
        public bool EqualLength(Object obj)
        {
            SegmentClassEntity item = (SegmentClassEntity)obj;
            bool results = true;
            if (Length != item.Length)
            {
                results = false;
            }
            return results;
        }

        /// <summary>
        /// The hash is per instance, so equal segments usually hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
