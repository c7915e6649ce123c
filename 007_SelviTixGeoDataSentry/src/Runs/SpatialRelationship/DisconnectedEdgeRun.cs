/*
 * Finds features that touch no other feature among the filtered feature classes, and reports them
 * as test failures. Each filter's feature class is loaded into an in-memory spatial index, in one
 * pass or one pass per grid cell for very large inputs. Each indexed feature is then matched
 * against nearby features' vertices, where at least one side of each match must be a start or end
 * vertex. Features left with no match are read back by object ID, minus exempted rows, and turned
 * into result rows. The error count is shared across all classes, so the error limit applies to
 * the whole run.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.SpatialIndex;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship
{
    public class DisconnectedEdgeRun : ProgressableTestRun
    {
        /// <summary>
        /// Per-filter state: the opened feature class, its where clause and the number of features
        /// that clause selects.
        /// </summary>
        private class DEProps
        {
            public LhFeatureClass LhFeatureClass { get; set; }
            public FeatureClass FeatureClass { get; set; }
            public String WhereClause { get; set; }
            public Int64 FeatureCount { get; set; }
            public List<Int32> ErrorOIDs { get; set; }
        }

        public DisconnectedEdgeRun(DisconnectedEdgeTestData data)
            : base(data)
        {
        }

        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            SetProgress(null);
            // The cast throws InvalidCastException if Data is not DisconnectedEdgeTestData.
            ExecuteRun((DisconnectedEdgeTestData)Data, geodatabase, ref result);
            SetProgress(null);
        }

        protected virtual void ExecuteRun(DisconnectedEdgeTestData disconnectedEdgeData, ILhGeodatabase geodatabase, ref RunResult result)
        {
            // Keys are 0, 1, 2… in filter order. They become the FCID on indexed features and are
            // matched back at the reporting step.
            var dePropDictionary = new Dictionary<Int16, DEProps>();
            Int16 idNumber = 0;
            //Get featureclass;

            foreach (var filter in disconnectedEdgeData.Filters)
            {
                var lhfc = geodatabase.FeatureClasses[filter.Table];
                var fc = lhfc.OpenFeatureClass(geodatabase.WorkspaceCache);
                var queryFilter = EsriUtil.CreateQueryFilter(filter.WhereClause);
                dePropDictionary.Add(idNumber, new DEProps() { LhFeatureClass = lhfc, FeatureClass = fc, FeatureCount = fc.FeatureCountSafe(queryFilter), WhereClause = filter.WhereClause });
                idNumber++;
            }

            // Requires at least one filter, since First throws otherwise. The first filter's
            // feature class alone supplies tolerance and extent for every class.
            var firstFcName = dePropDictionary.First();

            var testFeatureClassDefinition = firstFcName.Value.FeatureClass.GetDefinition();
            double tolerance = testFeatureClassDefinition.GetSpatialReference().XYTolerance;
            // With UseTolerance off, vertices must coincide exactly under the comparer used in the
            // vertex join.
            if (disconnectedEdgeData.UseTolerance == false)
            {
                tolerance = 0.0;
            }

            var totalFeatures = dePropDictionary.Sum(w => w.Value.FeatureCount);
            Int32 maxFeaturesPerPass = 50000000;

            var inMemoryGrids = new List<GridInfo>();

            // Below 50,000,000 features, everything is read in one pass with a null extent.
            // Otherwise SpatialIndexUtils supplies grid cells, and each cell is loaded and scanned
            // in its own pass.
            if (totalFeatures < maxFeaturesPerPass)
            {
                inMemoryGrids.Add(new GridInfo() { Extent = null, count = result.TotalRowsTested });
            }
            else
            {
                inMemoryGrids.AddRange(SpatialIndexUtils.GetGridInfos(geodatabase, disconnectedEdgeData.Filters.Select(w => new Tuple<String, String>(w.Table, w.WhereClause)), maxFeaturesPerPass));
            }


            var extent = testFeatureClassDefinition.GetExtent();


            Double xmin, ymax, xmax, ymin;

            // An empty or missing extent falls back to the spatial reference domain, so the index
            // still gets finite bounds.
            if (extent == null || extent.IsEmpty)
            {
                var domain = testFeatureClassDefinition.GetSpatialReference().Domain;
                xmin = domain.XMin;
                xmax = domain.XMax;
                ymin = domain.YMin;
                ymax = domain.YMax;
            }
            else
            {
                xmin = extent.XMin;
                xmax = extent.XMax;
                ymin = extent.YMin;
                ymax = extent.YMax;
            }

            if (State == RunState.Stopping)
            {
                result.CompletionCode = CompletionCode.Stopped;
                return;
            }

            // Maps each feature (FCID, object ID) to the features it connects to. It lives outside
            // the grid loop, so a feature seen in several cells gathers connections from all of
            // them. An empty list at the end means the feature is disconnected.
            var inMemoryBoundaryFeatures = new Dictionary<Tuple<Int16, Int64>, List<Tuple<Int16, Int64>>>();

            RunCancelTracker cancelTracker = new RunCancelTracker(this);

            Int32 currentStep = 0;

            foreach (var inMemoryGrid in inMemoryGrids)
            {
                // Index bounds always cover the full extent; only the loaded features are limited
                // to the current cell.
                using (var index = new InMemorySpatialIndex<IndexFeature>(new RectangleD(xmin, ymin, xmax - xmin, ymax - ymin)))
                {
                    ProgressManager progressManager = null;


                    foreach (var dePropKV in dePropDictionary)
                    {
                        // Progress has one step per class load plus one scan step per grid. For
                        // example, 2 classes and 1 grid give 3 steps: load 0, load 1, scan.
                        progressManager = GetProgressManager(inMemoryGrids.Count() * (dePropDictionary.Count() + 1), currentStep, 100);
                        DEProps deProps = dePropKV.Value;
                        Logger.Debug("Reading Feature Class");

                        // The dictionary key passed here becomes the FCID used at the reporting
                        // step to split results back by class.
                        SpatialIndexUtils.LoadData(index, deProps.FeatureClass, dePropKV.Key, true, deProps.WhereClause, inMemoryGrid.Extent, false, out Int32 temp, cancelTracker, progressManager);


                        currentStep++;

                        if (State == RunState.Stopping)
                        {
                            result.CompletionCode = CompletionCode.Stopped;
                            return;
                        }
                    }

                    var indexFeatures = index.Contents;

                    var tempTolerance = tolerance;
                    // A zero tolerance still widens the query window by 0.0001, so neighbours
                    // whose extents only touch are returned. The vertex match below still uses the
                    // unwidened tolerance.
                    if (tempTolerance == 0.0)
                    {
                        tempTolerance = 0.0001;
                    }

                    progressManager = GetProgressManager(inMemoryGrids.Count() * (dePropDictionary.Count() + 1), currentStep, 100);

                    Int32 totalIndexFeatures = indexFeatures.Count;
                    Int32 indexFeaturesCount = 0;
                    foreach (var record in indexFeatures)
                    {

                        if (State == RunState.Stopping)
                        {
                            result.CompletionCode = CompletionCode.Stopped;
                            return;
                        }

                        progressManager.SetProgress(indexFeaturesCount, totalIndexFeatures);
                        indexFeaturesCount++;
                        var indexTuple = new Tuple<Int16, Int64>(record.FCID, record.ID);

                        List<Tuple<Int16, Int64>> listContains;

                        // The entry is created before any neighbour is found. This is what lets a
                        // feature with no neighbours at all end up in the report.
                        if (inMemoryBoundaryFeatures.TryGetValue(indexTuple, out listContains) == false)
                        {
                            listContains = new List<Tuple<Int16, Int64>>();
                            inMemoryBoundaryFeatures.Add(indexTuple, listContains);
                        }

                        RectangleD queryExtent = record.Extent.Expand(tempTolerance);
                        // Self-exclusion checks both FCID and ID, because object IDs can repeat
                        // across feature classes.
                        var stuff = index.Query(queryExtent).Where(w => w.FCID != record.FCID || w.ID != record.ID);
                        var allVertices = stuff.SelectMany(w => w.Vertices);
                        // Pairs the record's vertices with neighbour vertices that the comparer
                        // treats as equal. A pair is kept only if at least one side is a start or
                        // end vertex and the vertex IDs differ. For example, line A ending at
                        // (10,5) and line B starting at (10,5) match, so B is added to A's list.
                        // Two interior vertices that coincide do not match.
                        var joinedVertices = record.Vertices.Join(allVertices, w => new XY() { X = w.X, Y = w.Y }, x => new XY() { X = x.X, Y = x.Y }, (w, x) => new VertexPair<IndexVertex, IndexVertex>(w, x), new ComparerXY(tolerance, 1.0, 1.0)).Where(w => (w.CompareVertex.EndOrStart || w.ReportVertex.EndOrStart) && w.CompareVertex.ID != w.ReportVertex.ID).ToList();

                        foreach (var joinedVertex in joinedVertices)
                        {
                            // The list may gain duplicates when several vertices of one neighbour
                            // match. Only whether the list is empty is used later.
                            var vertexContainingFeature = stuff.First(w => w.Vertices.Contains(joinedVertex.CompareVertex));
                            var contains = new Tuple<Int16, Int64>(vertexContainingFeature.FCID, vertexContainingFeature.ID);
                            listContains.Add(contains);
                        }
                    }
                    ++currentStep;
                }
            }

            // Keeps only features that collected no connection in any pass.
            var reportList = inMemoryBoundaryFeatures.Select(w => new { Key = w.Key, Intersects = w.Value.Select(x => x) }).Where(w => w.Intersects.Any() == false).Select(w => w.Key).ToList();

            List<ResultRow> resultRows = new List<ResultRow>();

            Int32 currentErrorCount = 0;

            if (reportList.Any())
            {
                foreach (var dePropKV in dePropDictionary)
                {
                    // Selects the disconnected object IDs belonging to this feature class by its
                    // FCID.
                    var oidsToReport = reportList.Where(w => w.Item1 == dePropKV.Key);

                    resultRows.AddRange((ProcessErrors(geodatabase, disconnectedEdgeData, oidsToReport.Select(w => w.Item2), dePropKV.Value.FeatureClass, dePropKV.Value.LhFeatureClass.Name, ref currentErrorCount)).Rows);
                }
            }

            // Exempted rows are not counted, so a run whose disconnected features are all exempt
            // ends as Passed.
            if (currentErrorCount > 0)
            {
                result.FailuresCount = currentErrorCount;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = resultRows.ToArray();
            }
            else if (result.CompletionCode != CompletionCode.ErrorOccured)
            {
                result.CompletionCode = CompletionCode.Passed;
            }

            // Reports the filtered feature count summed over all classes.
            result.TotalRowsTested = totalFeatures;

            GC.Collect();
        }

        private Results ProcessErrors(ILhGeodatabase geodatabase, DisconnectedEdgeTestData disconnectedEdgeData, IEnumerable<Int64> reportIds, FeatureClass reportFc, String reportFCName, ref Int32 currentErrorCount)
        {
            var results = new Results();
            var rows = new List<ResultRow>();

            var definition1 = reportFc.GetDefinition();

            // -1 means no exception filtering. This happens when the setting is off or when
            // FindField does not find the column.
            var exceptionColumn = -1;
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                exceptionColumn = definition1.FindField(SentrySettings.Default.ExceptionColumn);
            }

            var oids = reportIds.ToArray();

            using (var rowCursor = reportFc.GetFeatures(oids, true))
            {
                while (rowCursor.MoveNext())
                {
                    var currentRow = (ArcGIS.Core.Data.Feature)rowCursor.Current;

                    //get exception
                    var addRecord = true;
                    if (exceptionColumn != -1)
                    {
                        var val = currentRow[exceptionColumn];
                        if (val != null)
                        {
                            var currentVal = val.ToString();
                            // Values are compared as strings. A null field value never exempts a
                            // row.
                            if (SentrySettings.Default.ExceptionValue == currentVal)
                            {
                                addRecord = false;
                            }
                        }
                    }

                    if (addRecord)
                    {
                        

                        currentErrorCount++;
                        
                        // currentErrorCount arrives already holding earlier classes' errors. For
                        // example, with MaxErrors 100 and 99 errors coming in, the next row makes
                        // 100 and is kept, and the one after makes 101 and hits the limit.
                        var errorLimitHit = currentErrorCount > Data.MaxErrors;
                        // Past the limit, rows are still built and raised through OnTestErrorFound
                        // when ExportAllErrors is set, but they are not kept in the returned rows.
                        if (!errorLimitHit || Data.ExportAllErrors)
                        {
                            var columns = CreateReferenceColumns(geodatabase, disconnectedEdgeData, currentRow, reportFc);

                            var resultRow = new ResultRow(Geodatabase, reportFCName, currentRow, columns);
                            OnTestErrorFound(resultRow);

                            if (!errorLimitHit)
                            {
                                rows.Add(resultRow);
                            }
                        }
                    }
                }
            }

            GetErrorResults(currentErrorCount, rows, results, Data.MaxErrors);

            return results;
        }

        /// <summary>
        /// Reference columns always come from data.TableOne's column lists, looked up by name on
        /// the given row.
        /// </summary>
        private static ResultRow.ReferenceColumn[] CreateReferenceColumns(ILhGeodatabase geodatabase, DisconnectedEdgeTestData data, Row featureClassOneRow, FeatureClass featureClass)
        {
            var results = new List<ResultRow.ReferenceColumn>();

            AddReferenceColumns(featureClassOneRow, featureClass.GetName(), data.TableOne, results);

            return results.ToArray();
        }

        /// <summary>
        /// Column order is fixed: the table's Columns, then a "Feature Class Name" entry, then its
        /// ReferenceColumns.
        /// </summary>
        private static void AddReferenceColumns(Row row, String featureClassName, TableTestData table, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
        {
            foreach (var column in table.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }

            listOfReferenceColumns.Add(new ResultRow.ReferenceColumn("Feature Class Name", featureClassName));

            foreach (var column in table.ReferenceColumns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }
        }

        /// <summary>
        /// The header is "table name.column name". A column missing from the row still adds an
        /// entry with a null value, so each result row keeps the same set of headers.
        /// </summary>
        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, String referenceColumn, Row row, TableTestData table)
        {
            var columnIndex = row.FindField(referenceColumn);

            if (columnIndex != -1)
            {
                var field = row.GetFields()[columnIndex];
                // The raw value is passed together with the field's domain to
                // EsriUtil.GetColumnValue.
                var columnValue = EsriUtil.GetColumnValue(row[columnIndex], field.GetDomain());
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{referenceColumn}", columnValue));
            }
            else
            {
                listOfReferenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{referenceColumn}", null));
            }
        }

        /// <summary>
        /// Returns the table's unfiltered row count.
        /// </summary>
        private static Int64 GetTotalRows(Table table)
        {
            return table.GetCount();
        }
    }
}
