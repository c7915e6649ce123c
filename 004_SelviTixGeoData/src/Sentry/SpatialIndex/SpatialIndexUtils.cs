/*
 * Builds an in-memory spatial index from an ArcGIS feature class and uses it to find spatial
 * errors against a second set of features. The static LoadData sizes the index from the class
 * extent and passes it to the extension overload. That overload builds the filter and cursor, and
 * the cursor overload turns each row into an IndexFeature with its vertices. GetGridInfos chooses
 * grid cells from feature counts and a threshold. CompareData runs a second query, looks up each
 * feature's tolerance-grown extent in the index and collects the comparer's ID pairs without
 * duplicates.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public static class SpatialIndexUtils
    {
        /// <summary>
        /// Returns a new index covering the class extent, or the spatial reference domain when the
        /// class reports a null or empty extent. No extent filter is applied.
        /// </summary>
        public static InMemorySpatialIndex<IndexFeature> LoadData(FeatureClass featureClass, short fcID, bool loadCurves, string whereClause = "", bool loadTerminals = true, ICancelTracker cancelTracker = null, ProgressManager progressManager = null)
        {
            FeatureClassDefinition featureClassDefinition = featureClass.GetDefinition();
            Envelope envelope = featureClass.GetExtent();
            double xMin;
            double xMax, yMin, yMax;
            if (envelope is null || envelope.IsEmpty)
            {
                Envelope srEnvelope = featureClassDefinition.GetSpatialReference().Domain;
                xMin = srEnvelope.XMin;
                xMax = srEnvelope.XMax;
                yMin = srEnvelope.YMin;
                yMax = srEnvelope.YMax;
            }
            else
            {
                xMin = envelope.XMin;
                xMax = envelope.XMax;
                yMin = envelope.YMin;
                yMax = envelope.YMax;
            }
            // Width and height are max minus min; for example, XMin 100 and XMax 350 give Width
            // 250.
            var retVal = new InMemorySpatialIndex<IndexFeature>(new RectangleD(xMin, yMin, xMax - xMin, yMax - yMin));

            int rows;
            // The row count comes back in rows but is not returned.
            LoadData(retVal, featureClass, fcID, loadCurves, whereClause, null, loadTerminals, out rows, cancelTracker, progressManager);
            return retVal;
        }

        /// <summary>
        /// Loads the rows of fc into an existing index. A non-null extent limits rows to those
        /// intersecting it, and rowsRead reports how many rows the cursor returned.
        /// </summary>
        public static void LoadData(this InMemorySpatialIndex<IndexFeature> spatialIndex, FeatureClass fc, short fcId, bool loadCurves, string whereClause, Envelope extent, bool terminals, out int rowsRead, ICancelTracker cancelTracker = null, ProgressManager progressManager = null)
        {
            FeatureClassDefinition featureClassDefinition = fc.GetDefinition();
            ArcGIS.Core.Data.QueryFilter filter = null;
            if (extent != null)
            {
                filter = new SpatialQueryFilter()
                {
                    FilterGeometry = extent,
                    SpatialRelationship = SpatialRelationship.Intersects
                };
            }
            else
            {
                filter = new ArcGIS.Core.Data.QueryFilter();
            }
            filter.WhereClause = whereClause;
            // Only the object ID and shape are fetched, plus the two device terminal fields when
            // terminals is true. The cursor loop reads those fields by name.
            List<string> fieldNames = new List<string> { featureClassDefinition.GetObjectIDField(), featureClassDefinition.GetShapeField() };
            if (terminals)
            {
                fieldNames.Add("TODEVICETERMINAL");
                fieldNames.Add("FROMDEVICETERMINAL");
            }

            filter.SubFields = string.Join(",", fieldNames);
            // The count uses the same filter, so the progress total matches the rows the cursor
            // yields.
            var totalCount = fc.GetCount(filter);
            // The cursor is opened with true as the recycling flag and is disposed when loading
            // ends, including when the loader throws.
            using (RowCursor rc = fc.Search(filter, true))
            {
                try
                {
                    LoadData(spatialIndex, rc, fcId, loadCurves, totalCount, terminals, out rowsRead, cancelTracker, progressManager);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads every cursor row into the index, making one IndexFeature, or IndexFeatureTerminal,
        /// per row with a non-null shape. Each item holds its extent and, for polylines and points,
        /// its vertices. Cancellation returns early with rowsRead counting the rows seen so far.
        /// Exceptions are logged and rethrown.
        /// </summary>
        public static void LoadData(this InMemorySpatialIndex<IndexFeature> spatialIndex, RowCursor cursor, short fcID, bool loadCurves, long totalCount, bool terminals, out int rowsRead, ICancelTracker cancelTracker = null, ProgressManager progressManager = null)
        {
            if (progressManager == null)
            {
                // A default manager lets the SetProgress calls below run without null checks.
                progressManager = new ProgressManager();
            }
            try
            {
                rowsRead = 0;

                var g = System.DateTime.Now;
                int cur = 0;
                while (cursor.MoveNext())
                {
                    if (cancelTracker != null && cancelTracker.IsCancelled())
                    {
                        // Items already inserted stay in the index after a cancel.
                        return;
                    }
                    Feature feature = cursor.Current as Feature;
                    rowsRead++;
                    long fID = feature.GetObjectID();
                    Geometry geometry = feature.GetShape();
                    // A row with no shape still counts toward rowsRead and progress, but nothing
                    // is inserted for it.
                    if (geometry == null)
                    {
                        progressManager.SetProgress(rowsRead, totalCount);
                        continue;
                    }
                    Envelope ft = geometry.Extent;
                    double xMin = ft.XMin;
                    double xMax = ft.XMax;
                    double yMin = ft.YMin;
                    double yMax = ft.YMax;
                    IndexFeature item = null;
                    // Terminal values are read as shorts, and a null value becomes 0.
                    if (terminals)
                    {
                        item = new IndexFeatureTerminal()
                        {
                            FromTerminal = SelviTix.GeoData.Common.GdbExtensions.GetShort(feature, "FROMDEVICETERMINAL") ?? 0,
                            ToTerminal = SelviTix.GeoData.Common.GdbExtensions.GetShort(feature, "TODEVICETERMINAL") ?? 0
                        };
                    }
                    else
                    {
                        item = new IndexFeature();
                    }
                    item.FCID = fcID;
                    item.ID = fID;
                    // For example, XMin 2, XMax 5, YMin 1 and YMax 1 give X 2, Width 3 and Height
                    // 0, a flat box for a horizontal segment.
                    item.Extent = new RectangleD(xMin, yMin, xMax - xMin, yMax - yMin);
                    item.NullGeometry = false;
                    // Vertices are added below, after insertion, to the same object that was
                    // passed to Insert.
                    spatialIndex.Insert(item);
                    // Every 1000th row prints the running average of milliseconds per row. For
                    // example, 2000 rows after 500 ms prints 0.25.
                    var interval = rowsRead % 1000;
                    if (interval == 0)
                    {
                        Console.WriteLine($"Read {rowsRead} of {totalCount} at average of {(System.DateTime.Now - g).TotalMilliseconds / rowsRead}");
                    }

                    // Only polylines and points get vertices; any other geometry type is indexed
                    // by its extent alone.
                    if (geometry.GeometryType == GeometryType.Polyline)
                    {
                        var pl = (Polyline)geometry;
                        // When loadCurves is false, a polyline with curves keeps a copy of its
                        // geometry in Curve instead of vertices and is counted in cur. Otherwise
                        // every point becomes a vertex.
                        if (pl.HasCurves && loadCurves == false)
                        {
                            item.Curve = geometry.Clone();
                            cur++;
                        }
                        else
                        {

                            var numVertices = pl.PointCount;
                            for (int i = 0; i < numVertices; i++)
                            {
                                IndexVertex vertex = new IndexVertex();
                                vertex.ID = fID;
                                vertex.X =  pl.Points[i].X;
                                vertex.Y =  pl.Points[i].Y;
                                // The first and last points are flagged as ends, so a two-point
                                // line has both flagged and any middle points stay unflagged.
                                if (i == 0 || i == numVertices - 1)
                                {
                                    vertex.EndOrStart = true;
                                }
                                item.Vertices.Add(vertex);
                            }
                        }
                    }
                    else if (geometry.GeometryType == GeometryType.Point)
                    {
                        MapPoint p = geometry as MapPoint;
                        var vertex = new IndexVertex();
                        vertex.EndOrStart = true;
                        vertex.ID = fID;
                        // A point feature always gets one end vertex. An empty point keeps X and Y
                        // at 0 and is marked NullGeometry.
                        if (p == null || p.IsEmpty)
                        {
                            vertex.NullGeometry = true;
                        }
                        else
                        {
                            double xC = p.X;
                            double xY = p.Y;
                            vertex.X = xC;
                            vertex.Y = xY;
                        }
                        item.Vertices.Add(vertex);
                    }

                    progressManager.SetProgress(rowsRead, totalCount);
                }
                // cur is the number of curved polylines stored as geometry copies.
                Logger.Debug("Found " + cur.ToString() + " non linear segments (curves)");
            }
            catch (System.Exception e)
            {
                Logger.Info(e.ToString());
                throw e;
            }
        }

        /// <summary>
        /// Finds the filter class with the most matching features. Item1 of each tuple is a dataset
        /// name and Item2 is its where clause. If that count passes the per-class threshold, grid
        /// cells are requested over that class. Otherwise a single cell with a null Extent and that
        /// count is returned.
        /// </summary>
        public static IEnumerable<GridInfo> GetGridInfos(ILhGeodatabase geodatabase, IEnumerable<Tuple<string, string>> filterFCs, int threshold)
        {
            long maxCount = -1;
            string fcName = null;
            foreach (var fcInfo in filterFCs)
            {
                var lhFC = (LhFeatureClass)geodatabase.GetDataset(fcInfo.Item1);

                var count = geodatabase.WorkspaceCache.OpenFeatureClass(lhFC).FeatureCountSafe(new QueryFilter() { WhereClause = fcInfo.Item2 });
                if (count > maxCount)
                {
                    maxCount = count;
                    fcName = fcInfo.Item1;
                }
            }
            // The threshold is split across the classes and raised by half. For example, 10000
            // over 4 classes gives 10000/4*1.5 = 3750.
            var threshold2 = System.Convert.ToInt32((double)threshold / filterFCs.Count() * 1.5);
            var gridInfos = new List<IList<GridInfo>>();
            if (maxCount > threshold2)
            {
                gridInfos.Add(geodatabase.GetGridInfo(fcName, "", threshold2));
            }
            IList<GridInfo> gridInfos2 = null;
            if (gridInfos.Count == 0)
            {
                gridInfos2 = new List<GridInfo>();
                gridInfos2.Add(new GridInfo() { Extent = null, count = maxCount });
            }
            else
            {
                // Aggregate keeps the list with the most cells; only one list can be collected
                // here.
                gridInfos2 = gridInfos.Aggregate((i1, i2) => i1.Count > i2.Count ? i1 : i2);
            }

            return gridInfos2;
        }

        /// <summary>
        /// Chooses grid cells for two classes compared against each other, using the full
        /// threshold. When both classes share a name, only one count is taken.
        /// </summary>
        public static IEnumerable<GridInfo> GetGridInfos(ILhGeodatabase geodatabase, LhFeatureClass lhFeatureClassOne,
            LhFeatureClass lhFeatureClassTwo, int threshold)
        {
            var featureClass1 = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassOne);
            var featureClass2 = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassTwo);
            var sameFC = featureClass1.GetName() == featureClass2.GetName();
            var fcOneCount = featureClass1.FeatureCountSafe(null);
            var MaxCount = fcOneCount;
            if (sameFC == false)
            {
                MaxCount = featureClass2.FeatureCountSafe(null);
            }

            List<IList<GridInfo>> gridInfos = new List<IList<GridInfo>>();
            // MaxCount is the second class's count, or the first's when both are the same class.
            // The first class is gridded when either count passes the threshold, the second only
            // when MaxCount does.
            if (fcOneCount > threshold || MaxCount > threshold)
            {
                gridInfos.Add(geodatabase.GetGridInfo(lhFeatureClassOne.Name, "", threshold));
            }

            if (MaxCount > threshold)
            {
                gridInfos.Add(geodatabase.GetGridInfo(lhFeatureClassTwo.Name, "", threshold));
            }

            IList<GridInfo> gridInfos2 = null;
            if (gridInfos.Count == 0)
            {
                gridInfos2 = new List<GridInfo>();
                // Without gridding, the single cell carries the first class's count.
                gridInfos2.Add(new GridInfo() { Extent = null, count = fcOneCount });
            }
            else
            {
                // On equal cell counts the second list wins, because the comparison is strict.
                gridInfos2 = gridInfos.Aggregate((i1, i2) => i1.Count > i2.Count ? i1 : i2);
            }

            return gridInfos2;
        }

        /// <summary>
        /// For each feature of fc that matches whereClause and the optional extent, finds indexed
        /// items whose rectangle meets its tolerance-grown extent. The comparer then names the
        /// index IDs that are in error. Each named ID becomes a Failure pairing the feature's
        /// object ID with it.
        /// </summary>
        public static IEnumerable<Failure> CompareData(this InMemorySpatialIndex<IndexFeature> spatialIndex, FeatureClass fc, bool isSameFC, string whereClause, Envelope extent, double tolerance, ISpatialComparer comparer, out int totalRecordsCompared, ProgressManager progressManager = null)
        {
            totalRecordsCompared = 0;
            FeatureClassDefinition featureClassDefinition = fc.GetDefinition();
            ArcGIS.Core.Data.QueryFilter filter = null;
            if (extent == null)
            {
                filter = new ArcGIS.Core.Data.QueryFilter();
            }
            else
            {
                filter = new SpatialQueryFilter();
                var sf = ((SpatialQueryFilter)filter);
                sf.FilterGeometry = extent;
                sf.SpatialRelationship = SpatialRelationship.Intersects;
            }
            filter.WhereClause = whereClause;
            // Only the object ID and shape are read, so GlobalId on the failures stays unset.
            string[] fieldNames = new string[] { featureClassDefinition.GetObjectIDField(), featureClassDefinition.GetShapeField() };
            filter.SubFields = string.Join(",", fieldNames);
            List<Failure> failures = new List<Failure>();
            var totalCount = fc.FeatureCountSafe(filter);
            // This cursor is opened with false as the recycling flag, and the using statement
            // disposes it after the try block.
            using (var cursor = fc.Search(filter, false))

                try
                {
                    totalRecordsCompared = 0;
                    var g = System.DateTime.Now;
                    while (cursor.MoveNext())
                    {
                        Feature feat = (Feature)cursor.Current;
                        Geometry geom = feat.GetShape();
                        // A row is counted even when its shape is null and it is skipped.
                        totalRecordsCompared++;
                        {
                            var interval = totalRecordsCompared % 1000;
                            if (interval == 0)
                            {
                                Console.WriteLine($"Comparing {totalRecordsCompared} at average of {(System.DateTime.Now - g).TotalMilliseconds / totalRecordsCompared}");
                            }
                        }
                        if (geom == null)
                        {
                            continue;
                        }
                        var bound = geom.Extent;
                        double xMin = bound.XMin;
                        double xMax = bound.XMax;
                        double yMin = bound.YMin;
                        double yMax = bound.YMax;
                        // The search box is the extent grown by tolerance on every side. For
                        // example, X from 10 to 20 with tolerance 0.5 gives X 9.5 and Width 11.
                        var rect = new RectangleD(xMin - tolerance, yMin - tolerance, xMax - xMin + 2 * tolerance,
                            yMax - yMin + 2 * tolerance);
                        IEnumerable<IndexFeature> foundItems = spatialIndex.Query(rect);
                        if (isSameFC)
                        {
                            // Within a single class, the feature is dropped from its own matches
                            // by object ID.
                            foundItems = foundItems.Where(w => w.ID != feat.GetObjectID());
                        }

                        // Only items whose rectangle meets the box under the half-open test reach
                        // the comparer. ToList runs the query and the ID filter once.
                        var contenders =
                            foundItems.Where(w => w.Rectangle.IntersectsWith(rect))
                                .ToList();
                        var errorIds = comparer.FindErrors(geom, contenders);
                        foreach (var secondaryId in errorIds)
                        {
                            failures.Add(new Failure() { Oid = feat.GetObjectID(), SecondaryOid = secondaryId });
                        }
                        // Progress is reported only when a manager is passed in.
                        if (progressManager != null)
                        {
                            progressManager.SetProgress(totalRecordsCompared, totalCount);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Logger.Info(e.ToString());
                    throw e;
                }

            // Distinct with FailureComparer drops repeated (Oid, SecondaryOid) pairs, but (a, b)
            // and (b, a) both remain. Distinct is deferred, so it runs as the caller enumerates.
            return failures.Distinct(new FailureComparer());
        }
    }
}
