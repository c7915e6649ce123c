/*
 * Finds vertices that have no endpoint connection to another feature yet lie within the gap
 * tolerance of one of that feature's segments. Execute resolves one or two feature classes,
 * FindOvershoots does the search grid by grid, and CreateRows turns each failure into a result
 * row. To find connections, the search joins vertices that match within the XY tolerance; it
 * indexes the second class's features in a quad tree and then measures vertex-to-segment
 * distances. With no second table, the first class is checked against itself and pairs within one
 * feature are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Runs.Connectivity
{
    public class OvershootRun : ProgressableTestRun
    {
        public OvershootRun(RunData data) : base(data)
        {
        }

        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            OvershootData overshootData = (OvershootData)Data;
            LhFeatureClass lhFeatureClassOne = geodatabase.FeatureClasses[overshootData.TableOne.Name];
            LhFeatureClass lhFeatureClassTwo;
            // A null TableTwo means the class is compared with itself, so both references point to
            // the same feature class.
            if (overshootData.TableTwo != null)
                lhFeatureClassTwo = geodatabase.FeatureClasses[overshootData.TableTwo.Name];
            else
                lhFeatureClassTwo = lhFeatureClassOne;

            long totalFeatureCount;
            OvershootFailure[] overshoots = FindOvershoots(geodatabase, overshootData, lhFeatureClassOne, lhFeatureClassTwo, out totalFeatureCount);
            // Rows are built only on failure; FailuresCount counts every overshoot found, even
            // when CreateRows keeps fewer rows.
            if (overshoots.Length > 0)
            {
                result.Rows = CreateRows(geodatabase, lhFeatureClassOne, lhFeatureClassTwo, overshootData, overshoots);
                result.CompletionCode = CompletionCode.Failed;
            }
            else
                result.CompletionCode = CompletionCode.Passed;

            result.FailuresCount = overshoots.Length;
            result.TotalRowsTested = totalFeatureCount;
        }

        private OvershootFailure[] FindOvershoots(ILhGeodatabase geodatabase, OvershootData overshootData, LhFeatureClass lhFeatureClassOne, LhFeatureClass lhFeatureClassTwo, out long totalFeatureCount)
        {
            FeatureClass featureClassOne = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassOne);
            FeatureClass featureClassTwo = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassTwo);
            // The XY tolerance comes from the first class's spatial reference and is used for both
            // classes when deciding whether two vertices coincide.
            SpatialReference spatialReference = featureClassOne.GetDefinition().GetSpatialReference();
            double xyTolerance = spatialReference.XYTolerance;
            // Equal names mean a self-comparison: the second load is skipped and same-feature
            // matches are filtered out further down.
            bool sameLayer = lhFeatureClassOne.Name == lhFeatureClassTwo.Name;
            List<OvershootFailure> overshoots = new List<OvershootFailure>();
            totalFeatureCount = featureClassOne.FeatureCountSafe();
            long totalFeatureCountTwo = totalFeatureCount;
            if (sameLayer == false)
                totalFeatureCountTwo = featureClassTwo.FeatureCountSafe();

            int maxGridSize = 150000;

            LogDebug("Calculating Grid Sizes");
            List<IList<GridInfo>> gridInfo = new List<IList<GridInfo>>();
            // Grid cells are requested only when a class exceeds maxGridSize features. For
            // example, 200,000 features in class one and 90,000 in class two yields one grid list,
            // built from class one.
            if (totalFeatureCount > maxGridSize || totalFeatureCountTwo > maxGridSize)
                gridInfo.Add(geodatabase.GetGridInfo(lhFeatureClassOne.Name, "", maxGridSize));
            if (totalFeatureCountTwo > maxGridSize)
                gridInfo.Add(geodatabase.GetGridInfo(lhFeatureClassTwo.Name, "", maxGridSize));

            IList<GridInfo> useForGridCalculation = null;
            // Below the limit, a single pseudo-grid with a null extent stands in for the whole
            // data set; its extent is filled in inside the loop.
            if (gridInfo.Count == 0)
            {
                useForGridCalculation = new List<GridInfo>();
                useForGridCalculation.Add(new GridInfo() { Extent = null, count = totalFeatureCount });
            }
            else
                useForGridCalculation = gridInfo.Aggregate((i1, i2) => i1.Count > i2.Count ? i1 : i2);

            LogDebug("Using " + useForGridCalculation.Count + " grids");
            int counter = 0;

            foreach (var grid in useForGridCalculation)
            {
                LogDebug("Processing grid " + counter + " which has " + grid.count + " features");
                if (grid.Extent == null)
                    grid.Extent = featureClassTwo.GetExtent().Union(featureClassOne.GetExtent());

                QuadTree<LhFeature> quadTree = null;
                Dictionary<long, Vertex[]> featDict = null;

                LogDebug("Loading feature class 2 data");

                // The total step count is doubled for two layers, matching the two LoadData calls
                // each grid then makes.
                ProgressManager manager = GetProgressManager(useForGridCalculation.Count() * (sameLayer ? 1 : 2), counter, 100);
                IEnumerable<Vertex> secondFCData = VertexUtils.LoadData(featureClassTwo, "", grid.Extent, false, true, manager);

                // The quad tree bounds are the grid extent truncated to integers and padded by one
                // unit on each side.
                quadTree = new QuadTree<LhFeature>(new System.Drawing.RectangleF((int)grid.Extent.XMin - 1, (int)grid.Extent.YMin - 1, (int)grid.Extent.Width + 2, (int)grid.Extent.Height + 2));

                LogDebug("Loading data into quad tree");
                // Vertices are grouped by feature ID into an integer bounding box, floored at the
                // minimum and ceiled at the maximum; x from 3.2 to 7.6 gives X 3 and width 5. Min
                // over the NullGeometry flags is false if any vertex is false, so a feature is
                // skipped only when every vertex is flagged.
                secondFCData.GroupBy(w => w.ID).Select(w => new LhFeature()
                {
                    ID = w.Key,
                    Extent = new System.Drawing.Rectangle((int)Math.Floor(w.Min(y => y.X)), (int)Math.Floor(w.Min(y => y.Y)), (int)Math.Ceiling(w.Max(y => y.X)) - (int)Math.Floor(w.Min(y => y.X)), (int)Math.Ceiling(w.Max(y => y.Y)) - (int)Math.Floor(w.Min(y => y.Y))),
                    NullGeometry = w.Min(y => y.NullGeometry)
                }).Where(w => !w.NullGeometry).ForEach(w => quadTree.Insert(w));

                GC.Collect();

                LogDebug("Creating Feature Dictionary");
                // featDict holds each candidate feature's vertices in loaded order, so consecutive
                // entries form the segments tested below.
                featDict = secondFCData.GroupBy(w => w.ID).ToDictionary(w => w.Key, w => w.ToArray());

                LogDebug("Loading feature class 1 data");
                IEnumerable<Vertex> firstFCData = null;
                // In a self-comparison, only start and end vertices of the already loaded data are
                // checked, instead of reloading the class.
                if (sameLayer)
                    firstFCData = secondFCData.Where(w => w.EndOrStart);
                else
                    firstFCData = VertexUtils.LoadData(featureClassOne, "", grid.Extent, true, true, manager);


                GC.Collect();

                // The join pairs vertices that ComparerVertex treats as equal within the XY
                // tolerance. A pair counts as a connection only if at least one side is a start or
                // end vertex.
                IEnumerable<JoinedVertex> joinOnStartOrEnd = firstFCData.Join(secondFCData, v1 => v1, v2 => v2,
                                       (v1, v2) => new JoinedVertex()
                                       {
                                           ReportVertex = v1,
                                           CompareVertex = v2
                                       }, new ComparerVertex(xyTolerance, 1d, 1d))
                                       .Where(w => w.ReportVertex.EndOrStart || w.CompareVertex.EndOrStart);

                // Without this filter, every vertex would match itself in a self-comparison, and
                // no vertex would ever be unconnected.
                if (sameLayer)
                    joinOnStartOrEnd = joinOnStartOrEnd.Where(w => w.CompareVertex.ID != w.ReportVertex.ID);

                LogDebug("Calculating Unconnected Vertices");
                // Vertices that never appear as the reporting side of a connection are the only
                // ones tested for overshoots.
                List<Vertex> unconnectedVertices = firstFCData.Except(joinOnStartOrEnd.Select(w => w.ReportVertex)).ToList();

                LogDebug("Calculating Connected Features");
                // The result maps each reporting feature to the IDs of features it already
                // touches, so those features are not flagged again.
                Dictionary<long, long[]> connectedFeatures = joinOnStartOrEnd.GroupBy(w => w.ReportVertex.ID).ToDictionary(w => w.Key, x => x.Select(y => y.CompareVertex.ID).ToArray());

                LogDebug("Calculating Overshoots");
                foreach (Vertex unconnectedVertex in unconnectedVertices)
                {
                    // Vertices flagged as possible curve points are skipped entirely.
                    if (!unconnectedVertex.PotentialCurve)
                    {
                        // The quad tree query returns only features whose bounding box meets a
                        // square of gap-tolerance size around the vertex; the exact distance test
                        // follows.
                        IEnumerable<LhFeature> queryResults = quadTree.Query(unconnectedVertex.GetRectangle((float)overshootData.GapTolerance));
                        if (sameLayer)
                            queryResults = queryResults.Where(w => w.ID != unconnectedVertex.ID);

                        IEnumerable<long> connected = new long[] { };
                        if (connectedFeatures.ContainsKey(unconnectedVertex.ID))
                            connected = connectedFeatures[unconnectedVertex.ID];

                        if (queryResults.Count() > 0)
                        {
                            foreach (LhFeature qr in queryResults)
                            {
                                if (!connected.Contains(qr.ID))
                                {
                                    Vertex[] vertices = featDict[qr.ID].ToArray();
                                    // The loop walks each segment i to i+1 of a candidate feature.
                                    // The break on a curve vertex ends the whole walk for that
                                    // feature, not only the current segment.
                                    for (int i = 0; i < vertices.Length - 1; i++)
                                    {
                                        //Don't look for intersections in potential curves, anything in them is supposed to be there
                                        if (vertices[i].PotentialCurve)
                                            break;
                                        // A segment with either end on the vertex within the XY
                                        // tolerance is skipped, because touching at a vertex is a
                                        // connection and not a gap.
                                        if (ComparerVertex.EqualsWithinTolerance(vertices[i], unconnectedVertex, xyTolerance) == false && ComparerVertex.EqualsWithinTolerance(vertices[i + 1], unconnectedVertex, xyTolerance) == false)
                                        {
                                            // For example, with GapTolerance 2, the vertex (10,0)
                                            // lies 1 unit from the segment (0,1)-(20,1), so it is
                                            // recorded.
                                            if (VertexUtils.LineToPointDistance2D(new double[] { vertices[i].X, vertices[i].Y }, new double[] { vertices[i + 1].X, vertices[i + 1].Y }, new double[] { unconnectedVertex.X, unconnectedVertex.Y }) < overshootData.GapTolerance)
                                            {
                                                overshoots.Add(new OvershootFailure()
                                                {
                                                    Oid = unconnectedVertex.ID,
                                                    SecondaryOid = qr.ID
                                                });
                                                // Only one failure is kept per vertex and candidate
                                                // feature, but the same feature pair can still be
                                                // reported again for another of the vertex's
                                                // unconnected vertices.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        LogDebug("Finished Calculating Overshoots");
                    }

                }
                counter++;
            }
            return overshoots.ToArray();
        }

        private ResultRow[] CreateRows(ILhGeodatabase geodatabase, LhFeatureClass lhFeatureClassOne, LhFeatureClass lhFeatureClassTwo, OvershootData overshootData, OvershootFailure[] oids)
        {
            List<ResultRow> results = new List<ResultRow>();

            // The reference column names the table that SecondaryOid belongs to: the second table,
            // or the first table in a self-comparison.
            string tableName;
            if (overshootData.TableTwo == null)
                tableName = overshootData.TableOne.Name;
            else
                tableName = overshootData.TableTwo.Name;


            for (int i = 0; i < oids.Length; i++)
            {
                // The flag is read before the row is added. Once more than MaxErrors rows are
                // held, later rows are still reported through OnTestErrorFound but are kept only
                // if ExportAllErrors is set.
                bool maximumErrors = results.Count > Data.MaxErrors;
                OvershootFailure oid = oids[i];

                FeatureClass fcOne = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassOne);
                FeatureClassDefinition fcOneDefinition = fcOne.GetDefinition();
                Row fcOneRow = fcOne.GetRow(oid.Oid);
                List<ResultRow.ReferenceColumn> referenceColumns = new List<ResultRow.ReferenceColumn>();
                referenceColumns.Add(new ResultRow.ReferenceColumn(tableName + ".OID", oid.SecondaryOid.ToString()));
                fcOneRow.GlobalID();
                ResultRow row;
                // A self-comparison uses the single-row reference-column overload. Otherwise, the
                // second class's row for SecondaryOid is fetched and passed in with its
                // definition.
                if (overshootData.TableTwo == null)
                {
                    referenceColumns.AddRange(ConnectivityRun.CreateReferenceColumns(geodatabase, overshootData, fcOneRow, fcOne));
                }
                else
                {
                    FeatureClass fcTwo = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassTwo);
                    FeatureClassDefinition fcTwoDefinition = fcTwo.GetDefinition();
                    Row fcTwoRow = fcTwo.GetRow(oid.SecondaryOid);
                    referenceColumns.AddRange(ConnectivityRun.CreateReferenceColumns(geodatabase, overshootData, fcOneRow, fcOneDefinition, fcTwoRow, fcTwoDefinition));
                }
                row = new ResultRow(Geodatabase, fcOneRow, referenceColumns.ToArray());
                OnTestErrorFound(row);
                if (!maximumErrors || Data.ExportAllErrors)
                    results.Add(row);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Oid is the feature in the first class that owns the unconnected vertex. SecondaryOid is
        /// the second-class feature whose segment lies within the gap tolerance.
        /// </summary>
        internal class OvershootFailure
        {
            internal long Oid { get; set; }
            internal long SecondaryOid { get; set; }
            internal string GlobalId { get; set; }
        }
    }
}
