/*
 * Runs a connectivity check between two feature classes by matching vertex coordinates, and
 * reports the table-one features it flags. ExecuteNew counts the rows of both tables and splits
 * the work into extent grids when either count exceeds 250,000. For each grid it loads vertices,
 * joins them by XY within an optional tolerance, and keeps pairs where at least one vertex is an
 * end or start point. It can then drop vertices that coincide with filter layers through
 * RemoveFilteredFromIdSet. The IDs that remain, merged across grids, pass through GetListOfRows to
 * ProcessErrors, which builds capped result rows whose reference columns come from the
 * CreateReferenceColumns and AddReferenceColumn helpers. The outcome is written into the caller's
 * RunResult as Passed, Failed or ErrorOccured.
 */
namespace SelviTix.GeoData.Sentry.Runs.Connectivity
{
    using ArcGIS.Core.Data;
    using ArcGIS.Core.Geometry;

    using SelviTix.GeoData.Common;
    using SelviTix.GeoData.Common.DataAccess;
    using SelviTix.GeoData.Common.Util;
    using SelviTix.GeoData.Sentry.Common;
    using SelviTix.GeoData.Sentry.Data;
    using SelviTix.GeoData.Sentry.Data.Connectivity;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// An implementation of ITestRun to implement connectivity (edge-edge, junction-edge, junction-junction) tests
    /// </summary>
    public class ConnectivityRun : ProgressableTestRun
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectivityRun"/> class.
        /// </summary>
        /// <param name="data">
        /// The test data.
        /// </param>
        public ConnectivityRun(ConnectivityTestData data) : base(data)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Implements the abstract method for the ITestRun interface.
        /// </summary>
        /// <param name="geodatabase">
        /// The geodatabase.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            this.SetProgress();
            this.ExecuteNew(geodatabase, ref result);
            this.SetProgress();
        }


        /// <summary>
        /// Does all the work of the run and writes its outcome into result, which is passed by ref,
        /// so the completion code, counts, message and rows are set on the caller's value. The
        /// early validation return sets only the error code and message.
        /// </summary>
        protected void ExecuteNew(ILhGeodatabase geodatabase, ref RunResult result)
        {
            // edgeId and junctionId only receive the out values of ProcessErrors through
            // GetListOfRows, and both end up as -1.
            var edgeId = -1;
            var junctionId = -1;
            // results stays null when table one has no matching rows or a filter fails, and the
            // final block reads that as no failures.
            Results results = null;
            var testData = (ConnectivityTestData)this.Data;

            // validation
            if (testData.Filters.Length == 0 && testData.TestDataType == TestDataType.EdgeToEdgeWithFilters)
            {
                // Edge-to-edge with filters is rejected before any table is opened when no filter
                // is defined, so TotalRowsTested is never set.
                result.CompletionCode = CompletionCode.ErrorOccured;
                result.ErrorMessage = "No filters are defined for this test. Edge - Edge With Junction Filter requires at least one junction filter to be defined.";
                return;
            }

            // Table one supplies the IDs that become failures, and its field list and where clause
            // also feed every per-grid query below.
            var featClass = geodatabase.FeatureClasses[testData.TableOne.Name];
            var compareFc = featClass.OpenFeatureClass(geodatabase.WorkspaceCache);
            var compareFcd = compareFc.GetDefinition();
            var compareFieldList = EsriUtil.GetSubfields(testData.TableOne.Columns, testData.TableOne.ReferenceColumns, compareFc, featClass, SentrySettings.Default.IsExceptionEnabled, SentrySettings.Default.ExceptionColumn);
            var compareFilter = EsriUtil.CreateQueryFilter(testData.TableOne.WhereClause, compareFieldList);
            this.LogDebug("Getting feature count");
            // TotalRowsTested counts only table one's matching rows. Table two's count is kept
            // separately and only steers gridding.
            result.TotalRowsTested = compareFc.FeatureCountSafe(compareFilter);
            var featClass2 = geodatabase.FeatureClasses[testData.TableTwo.Name];
            var lastReportFc = featClass2.OpenFeatureClass(geodatabase.WorkspaceCache);
            var reportFcd = lastReportFc.GetDefinition();
            var lastReportFieldList = EsriUtil.GetSubfields(testData.TableTwo.Columns, testData.TableTwo.ReferenceColumns, lastReportFc, featClass2, SentrySettings.Default.IsExceptionEnabled, SentrySettings.Default.ExceptionColumn);
            var lastReportFilter = EsriUtil.CreateQueryFilter(testData.TableTwo.WhereClause, lastReportFieldList);
            var sumTotalRowsTested = lastReportFc.FeatureCountSafe(lastReportFilter);
            // Row count above which a table is split into grids, and the size argument handed to
            // GetGridInfo.
            const int TESTSIZE = 250000;
            // The tolerance comes from table one's spatial reference and is used for every
            // coordinate match, including the filter joins. When UseTolerance is false it is set
            // to 0, so ComparerXY gets zero tolerance.
            var xyTolerance = compareFcd.GetSpatialReference().XYTolerance;
            if (!testData.UseTolerance)
            {
                xyTolerance = 0;
            }

            this.LogDebug("Got feature count: " + result.TotalRowsTested);
            this.LogDebug("Calculating Grids");
            // With no matching rows in table one, nothing is loaded, results stays null and the
            // run passes.
            if (result.TotalRowsTested > 0)
            {
                var gridsSets = new List<IList<GridInfo>>();

                // Table one is gridded whenever either table is large, so a large table two still
                // splits table one's work. Table two adds its own grid set only when it is the
                // large one. Example: counts of 100,000 and 400,000 give two grid sets.
                if (result.TotalRowsTested > TESTSIZE || sumTotalRowsTested > TESTSIZE)
                {
                    gridsSets.Add(geodatabase.GetGridInfo(testData.TableOne.Name, testData.TableOne.WhereClause, TESTSIZE));
                }

                if (sumTotalRowsTested > TESTSIZE)
                {
                    gridsSets.Add(geodatabase.GetGridInfo(testData.TableTwo.Name, testData.TableTwo.WhereClause, TESTSIZE));
                }

                IList<GridInfo> longestGridSet = null;
                // When neither table is large, one grid with a null extent stands for the whole of
                // table one, so the loop below runs once.
                if (gridsSets.Count == 0)
                {
                    longestGridSet = new List<GridInfo>
                                         {
                                             new GridInfo
                                                 {
                                                     Extent = null,
                                                     count = result.TotalRowsTested
                                                 }
                                         };
                }
                else
                {
                    // Picks the set with more grids. On a tie the comparison is false and the
                    // later set, table two's, wins. The winning set's extents drive the queries on
                    // both tables.
                    longestGridSet = gridsSets.Aggregate((i1, i2) => i1.Count > i2.Count ? i1 : i2);
                }

                this.LogDebug("Using " + longestGridSet.Count + " grids");
                // idSetAll collects flagged table-one IDs from every grid. hasError records
                // whether any grid's filter step hit a COM error.
                var idSetAll = new List<long>();
                var hasError = false;
                var gridNumber = 0;
                foreach (var grid in longestGridSet)
                {
                    gridNumber++;
                    this.LogDebug("Processing grid " + gridNumber + " which has " + grid.count + " features");
                    // Both tables are queried with the same grid extent so their vertices come
                    // from the same area.
                    var filter = EsriUtil.CreateQueryFilter(testData.TableOne.WhereClause, compareFieldList, grid.Extent);

                    var lastReportFilter2 = EsriUtil.CreateQueryFilter(testData.TableTwo.WhereClause, lastReportFieldList, grid.Extent);

                    List<Vertex> allVertexList;
                    // 80 percent of the progress range is spread over the grids: a single load per
                    // grid gets 80/n and two loads get 80/(2n) each. With 4 grids that is 20 or
                    // 10.
                    var progressShare = 80d;

                    // for junction queries we will reuse idsets
                    if (testData.TableTwo.Name == testData.TableOne.Name && testData.TableTwo.WhereClause == testData.TableOne.WhereClause)
                    {
                        // When the table and where clause are the same on both sides, one load is
                        // joined with itself, which saves the second load and its progress share.
                        using (EsriUtil.Search(compareFc, filter))
                        {
                            this.LogDebug("Loading Report Data");
                            var progressManager = this.GetProgressManager(
                                this.Progress.GetValueOrDefault(),
                                this.Progress.GetValueOrDefault() + progressShare / longestGridSet.Count());
                            var allVertexData = VertexUtils.LoadData(compareFc, filter, grid.Extent, false, false, progressManager);
                            this.LogDebug("Joining Data");

                            // Self-join on XY within tolerance keeps pairs where either vertex is
                            // an end or start point and the two IDs differ, then takes the
                            // right-hand vertex. A vertex is therefore kept when it coincides with
                            // a vertex of another ID, and Distinct drops repeats when several
                            // partners match.
                            allVertexList = allVertexData.Join(
                                allVertexData,
                                w => new XY { X = w.X, Y = w.Y },
                                x => new XY { X = x.X, Y = x.Y },
                                (w, x) => new { CompareVertex = w, ReportVertex = x },
                                new ComparerXY(xyTolerance))
                                .Where(w => (w.CompareVertex.EndOrStart || w.ReportVertex.EndOrStart) && w.CompareVertex.ID != w.ReportVertex.ID)
                                .ToList()
                                .Select(w => w.ReportVertex).Distinct().ToList();
                        }
                    }
                    else
                    {
                        // Otherwise table one is loaded as the report side and table two as the
                        // compare side, each with its own filter but the same extent.
                        this.LogDebug("Loading Report Data");
                        var reportProgressManager = this.GetProgressManager(
                            this.Progress.GetValueOrDefault(),
                            this.Progress.GetValueOrDefault() + progressShare / (longestGridSet.Count() * 2));
                        var allReportVertexData = VertexUtils.LoadData(compareFc, filter, grid.Extent, false, false, reportProgressManager);
                        this.LogDebug("Loading Compare Data");
                        var compareProgressManager = this.GetProgressManager(
                            this.Progress.GetValueOrDefault(),
                            this.Progress.GetValueOrDefault() + progressShare / (longestGridSet.Count() * 2));
                        var allCompareVertexData = VertexUtils.LoadData(lastReportFc, lastReportFilter2, grid.Extent, false, false, compareProgressManager);
                        var compareComparison = new ComparerXY(xyTolerance);
                        this.LogDebug("Joining Data");
                        // Each table-one vertex is paired with every table-two vertex at the same
                        // XY within tolerance, keeping pairs where either is an end or start
                        // point. Only the table-one vertex is carried forward.
                        var allVertexQuery = allReportVertexData.Join(
                            allCompareVertexData,
                            w => new XY { X = w.X, Y = w.Y },
                            x => new XY { X = x.X, Y = x.Y },
                            (w, x) => new { ReportVertex = w, CompareVertex = x },
                            compareComparison).Where(w => w.CompareVertex.EndOrStart || w.ReportVertex.EndOrStart);
                        // When both sides read the same table under different where clauses, a
                        // feature could match its own vertices, so pairs with equal IDs are
                        // dropped.
                        if (testData.TableTwo.Name == testData.TableOne.Name)
                        {
                            allVertexQuery = allVertexQuery.Where(w => w.CompareVertex.ID != w.ReportVertex.ID);
                        }

                        // ToList runs the join once before projecting, and Distinct then collapses
                        // a vertex matched by several partners.
                        allVertexList = allVertexQuery.ToList().Select(w => w.ReportVertex).Distinct().ToList();
                    }

                    // Forces a collection after each grid's join so this grid's vertex lists can
                    // be reclaimed before the next grid loads.
                    GC.Collect();
                    if (allVertexList.Count() > 0)
                    {
                        var failedOnce = false;
                        // Without filters, every distinct ID of a matched vertex is flagged.
                        var idSet = allVertexList.Select(w => w.ID).Distinct();
                        if (testData.Filters.Length != 0 && allVertexList.Count() > 0)
                        {
                            this.LogDebug("Removing Filters");
                            // Filters remove vertices that also sit on a filter feature. A COM
                            // error in any filter marks the whole run as errored, although later
                            // grids are still processed.
                            idSet = this.RemoveFilteredFromIdSet(testData.Filters, geodatabase, allVertexList, compareFc, xyTolerance, grid.Extent, out failedOnce);
                            if (failedOnce)
                            {
                                hasError = true;
                            }
                        }

                        idSetAll.AddRange(idSet);
                    }
                }

                // there is multi counting somehow
                idSetAll = idSetAll.Distinct().ToList();
                // An ID found in more than one grid is counted once here. The final FailuresCount
                // comes from results, not from this value.
                var numberOfErrors = idSetAll.Count();
                this.LogDebug("Number of errors: " + numberOfErrors);
                if (!hasError)
                {
                    // Arguments bind by position to GetListOfRows: table two and its filter fill
                    // its compareFc and compareFilter, table one fills reportFc, and junctionId
                    // sits in the edgeId slot.
                    results = GetListOfRows(geodatabase, lastReportFc, lastReportFilter, testData, ref junctionId, idSetAll, ref edgeId, numberOfErrors, compareFc);
                }
                else
                {
                    // A filter failure discards every grid's findings, so no rows are fetched and
                    // the run ends as ErrorOccured.
                    result.CompletionCode = CompletionCode.ErrorOccured;
                    result.ErrorMessage = "Failed to complete test due to incorrect filter syntax.";
                }
            }

            // The run is Failed only when results reports at least one error. Otherwise it passes
            // unless an error code was set earlier, so an empty table one ends as Passed.
            if (results != null && results.NumberOfErrors > 0)
            {
                result.FailuresCount = results.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = results.Rows;
            }
            else if (result.CompletionCode != CompletionCode.ErrorOccured)
            {
                result.CompletionCode = CompletionCode.Passed;
            }

            GC.Collect();
        }


        /// <summary>
        /// Compare id = junctionId
        /// report id = edgeid
        /// </summary>
        private Results GetListOfRows(ILhGeodatabase geodatabase, FeatureClass compareFc, QueryFilter compareFilter, ConnectivityTestData connectivityData,
            ref int edgeId, IEnumerable<long> filteredIds, ref int junctionId, int numberOfErrors, FeatureClass reportFc)
        {
            // Only forwards to ProcessErrors, whose out values go straight into the caller's ref
            // variables.
            this.LogDebug("Start process Errors -  Count: " + numberOfErrors);
            var errors = this.ProcessErrors(geodatabase, connectivityData, compareFc, compareFilter, filteredIds, reportFc, out junctionId, out edgeId, numberOfErrors);
            this.LogDebug("End process Errors");
            return errors;
        }

        /// <summary>
        /// Turns each flagged table-one ID into result rows, pairing the feature with the table-two
        /// rows found around its shape. Each ID that is not skipped as an exception counts as one
        /// error, however many table-two rows it matches. Rows past MaxErrors are raised through
        /// OnTestErrorFound only when ExportAllErrors is set, and they are never kept.
        /// </summary>
        private Results ProcessErrors(ILhGeodatabase geodatabase, ConnectivityTestData connectivityData, FeatureClass compareFc, QueryFilter compareFilter, IEnumerable<long> reportIds,
                                             FeatureClass reportFc, out int reportId, out int compareId, int numberOfErrors)
        {
            var rows = new Results();
            var resultRows = new List<ResultRow>();
            var outErrorCount = 0;
            var reportFcd = reportFc.GetDefinition();
            var compareFcd = compareFc.GetDefinition();
            foreach (var reportGlobalId in reportIds)
            {
                // The long ID is cast to int for GetFeature and for logging.
                var id = (int)reportGlobalId;
                var failure = true;

                // the query can be very slow so lets log actions
                this.LogDebug("getting reportId: " + id);

                Feature reportFeature;
                Geometry errorGeometry;

                reportFeature = reportFc.GetFeature(id);
                errorGeometry = reportFeature.GetShape();
                this.LogDebug("got it junctionId: " + id);

                // With exceptions enabled, a feature whose exception column text equals
                // ExceptionValue is skipped before it is counted. A missing column leaves it a
                // failure, and a null cell gives a null string.
                if (SentrySettings.Default.IsExceptionEnabled)
                {
                    var tgtExceptionId = reportFeature.FindField(SentrySettings.Default.ExceptionColumn);

                    if (tgtExceptionId != -1)
                    {
                        var tgtExceptionValue = reportFeature[tgtExceptionId]?.ToString();
                        if (SentrySettings.Default.ExceptionValue == tgtExceptionValue)
                        {
                            failure = false;
                        }
                    }
                }

                if (!failure)
                {
                    continue;
                }

                Row compareRow = null;
                RowCursor compareCursor = null;
                // A feature with an empty shape or extent gets no spatial query, so compareRow
                // stays null. Outside EdgeToEdgeWithFilters, it is then reported without a
                // table-two row.
                if (errorGeometry.IsEmpty || errorGeometry.Extent.IsEmpty)
                {
                    this.LogDebug("Shape is empty: " + id);
                }
                else
                {
                    // The cursor reads table two through a spatial filter built around this
                    // feature's shape, combined with table two's where clause and fields.
                    compareCursor = EsriUtil.CreateCursor(GetCompareErrorsFilter(errorGeometry, geodatabase, connectivityData, compareFc), compareFc, compareFilter, false);
                    this.LogDebug("Getting compare row for error: " + id);
                    // The first MoveNext gives the row that decides which branch runs. The
                    // do/while loop below starts from that row.
                    compareCursor.MoveNext();
                    compareRow = compareCursor.Current;
                }

                // With no related table-two row, the feature is reported with table one's
                // reference columns only. EdgeToEdgeWithFilters never takes this branch, even when
                // compareRow is null.
                if (compareRow == null && connectivityData.TestDataType != TestDataType.EdgeToEdgeWithFilters)
                {
                    this.LogDebug("Null rows for error: " + id);
                    outErrorCount++;
                    // isPastMax becomes true once the count passes MaxErrors. Example: with
                    // MaxErrors at 100, the 101st error is raised only if ExportAllErrors is set,
                    // and it is not added to resultRows.
                    var isPastMax = outErrorCount > this.Data.MaxErrors;
                    // The Contains check relies on ResultRow's equality to avoid raising the same
                    // feature twice within this call.
                    if ((!isPastMax || this.Data.ExportAllErrors) && !resultRows.Contains(new ResultRow(this.Geodatabase, reportFeature)))
                    {
                        var refCols = CreateReferenceColumns(geodatabase, connectivityData, reportFeature, reportFc);
                        var resultRow = new ResultRow(this.Geodatabase, reportFeature, refCols);
                        this.OnTestErrorFound(resultRow);
                        if (!isPastMax)
                        {
                            resultRows.Add(resultRow);
                        }
                    }
                }
                else
                {
                    // One error is counted per feature. The loop then handles each table-two row
                    // the cursor returns, starting from the row already read, and builds reference
                    // columns from both tables.
                    outErrorCount++;
                    do
                    {
                        compareRow = compareCursor.Current;
                        var isPastMax = outErrorCount > this.Data.MaxErrors;
                        if (!isPastMax || this.Data.ExportAllErrors)
                        {
                            // Past MaxErrors nothing is stored, so this check cannot stop the same
                            // feature from being raised again for a later table-two row.
                            if (!resultRows.Contains(new ResultRow(this.Geodatabase, reportFeature)))
                            {
                                var refCols = CreateReferenceColumns(geodatabase, connectivityData, reportFeature, reportFcd, compareRow, compareFcd);
                                var resultRow = new ResultRow(this.Geodatabase, reportFeature, refCols);
                                this.OnTestErrorFound(resultRow);
                                if (!isPastMax)
                                {
                                    resultRows.Add(resultRow);
                                }
                            }
                        }
                    }
                    while (compareCursor.MoveNext());
                }

                this.LogDebug("Got rows for error: " + id);
            }

            // GetErrorResults receives the total error count, the kept rows and the cap, and fills
            // rows.
            GetErrorResults(outErrorCount, resultRows, rows, this.Data.MaxErrors);

            // Both out values are fixed at -1, and nothing in the loop sets them.
            reportId = -1;
            compareId = -1;
            return rows;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, Intersects is used for EdgeToEdge in a
        /// file geodatabase and for JunctionToEdge in any geodatabase. Everything else uses
        /// Touches.
        /// </summary>
        private static SpatialQueryFilter GetCompareErrorsFilter(Geometry featureGeometry, ILhGeodatabase geodatabase, TestData connectivityData, FeatureClass compareFc)
        {
            SpatialQueryFilter filter;
            if (geodatabase.GeodatabaseType == GeodatabaseType.File && connectivityData.TestDataType == TestDataType.EdgeToEdge ||
                 connectivityData.TestDataType == TestDataType.JunctionToEdge)
            {
                filter = EsriUtil.CreateSpatialFilter(featureGeometry, compareFc, false, SpatialRelationship.Intersects);
            }
            else
            {
                filter = EsriUtil.CreateSpatialFilter(featureGeometry, compareFc, false, SpatialRelationship.Touches);
            }

            return filter;
        }

        /// <summary>
        /// The remove filtered from id set.
        /// </summary>
        /// <param name="filters">
        /// The filters.
        /// </param>
        /// <param name="geodatabase">
        /// The geodatabase.
        /// </param>
        /// <param name="allVertices">
        /// The all Vertices.
        /// </param>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        /// <param name="xyTolerance">
        /// The xy Tolerance.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        protected List<long> RemoveFilteredFromIdSet(
            ConnectivityFilter[] filters,
            ILhGeodatabase geodatabase,
            IEnumerable<Vertex> allVertices,
            FeatureClass featureClass,
            double xyTolerance,
            Envelope extent,
            out bool failed)
        {
            // Collects every input vertex that coincides with a vertex of any filter layer, then
            // returns the IDs of the input vertices left over.
            var allValidIds = new List<Vertex>();
            failed = false;
            // Progress moves once per finished filter, given as filters done over total; after the
            // second of four filters it is 2 of 4.
            var progressManager = this.GetProgressManager(100);
            var count = 0;
            foreach (var filter in filters)
            {
                try
                {
                    // Each filter reads its own table and where clause, limited to the current
                    // grid extent. The loader is disposed when the filter finishes or fails.
                    using (var vertexLoader = new VertexLoader(geodatabase.FeatureClasses[filter.Table].OpenFeatureClass(geodatabase.WorkspaceCache), filter.WhereClause, extent))
                    {
                        var stillMore = true;
                        // Passed to GetFeatureData as the batch size on every call. stillMore
                        // reports whether more data remains, so a large filter table is joined in
                        // several passes against the same input vertices.
                        var vertexCount = 1000000;

                        while (stillMore)
                        {
                            // A stop request ends only the current filter's batches. The next
                            // filter opens its loader and stops at its first check, so the method
                            // still returns normally.
                            if (this.State == RunState.Stopping)
                            {
                                break;
                            }

                            var allFeatureVertices = vertexLoader.GetFeatureData(vertexCount, out stillMore);
                            this.LogDebug("Joining Filter Data");
                            // Uses the same rule as the main join: same XY within tolerance and
                            // either vertex an end or start point. The input-side vertex is
                            // recorded as covered.
                            var filteredVertices = allVertices.Join(
                                allFeatureVertices,
                                w => new XY { X = w.X, Y = w.Y },
                                x => new XY { X = x.X, Y = x.Y },
                                (w, x) => new { ReportVertex = w, CompareVertex = x },
                                new ComparerXY(xyTolerance)).Where(w => w.CompareVertex.EndOrStart || w.ReportVertex.EndOrStart).ToList();
                            allValidIds.AddRange(filteredVertices.Select(w => w.ReportVertex));
                        }
                    }
                }
                catch (COMException)
                {
                    // A COM error marks this filter invalid and stops all later filters, and its
                    // progress step is not recorded. The caller reports this failure as incorrect
                    // filter syntax.
                    filter.Valid = false;
                    failed = true;
                    break;
                }
                catch (Exception)
                {
                    throw;
                }
                count++;
                progressManager.SetProgress(count, filters.Count());
            }

            // Except removes covered vertices and also drops repeats, using Vertex equality. On
            // failure, or when no vertex is covered, every ID is returned with repeats included,
            // and the caller's final Distinct collapses them.
            if (allValidIds.Count > 0 && !failed)
            {
                return allVertices.Except(allValidIds).Select(w => w.ID).ToList();
            }

            return allVertices.Select(w => w.ID).ToList();
        }

        /// <summary>
        /// Builds reference columns for a row with no partner, so only TableOne's columns are read
        /// from it. When table one has a subtype field, the subtype-aware path is used so subtype
        /// names and subtype domains apply.
        /// </summary>
        internal static ResultRow.ReferenceColumn[] CreateReferenceColumns(
            ILhGeodatabase geodatabase, TestData data, Row featureClassOneRow, FeatureClass featureClassOne)
        {
            var referenceColumns = new List<ResultRow.ReferenceColumn>();

            var featureClassOneDef = featureClassOne.GetDefinition();

            if (!string.IsNullOrEmpty(featureClassOneDef.GetSubtypeField()))
            {
                AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, referenceColumns, featureClassOneDef);
            }
            else
            {
                AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, referenceColumns);
            }

            return referenceColumns.ToArray();
        }

        /// <summary>
        /// Works like the one-row form but appends TableTwo's columns, read from the partner row,
        /// after TableOne's. Each side takes the subtype-aware path only if its own definition has
        /// a subtype field.
        /// </summary>
        internal static ResultRow.ReferenceColumn[] CreateReferenceColumns(
            ILhGeodatabase geodatabase,
            TestData data,
            Row featureClassOneRow,
            FeatureClassDefinition featureClassOne,
            Row featureClassTwoRow,
            FeatureClassDefinition featureClassTwo)
        {
            var referenceColumns = new List<ResultRow.ReferenceColumn>();

            if (!string.IsNullOrEmpty(featureClassOne.GetSubtypeField()))
            {
                AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, referenceColumns, featureClassOne);
            }
            else
            {
                AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, referenceColumns);
            }

            if (!string.IsNullOrEmpty(featureClassTwo.GetSubtypeField()))
            {
                AddReferenceColumns(geodatabase, featureClassTwoRow, data.TableTwo, referenceColumns, featureClassTwo);
            }
            else
            {
                AddReferenceColumns(geodatabase, featureClassTwoRow, data.TableTwo, referenceColumns);
            }

            return referenceColumns.ToArray();
        }

        /// <summary>
        /// Adds entries for table.Columns and then table.ReferenceColumns in that order, so a name
        /// that is in both lists appears twice.
        /// </summary>
        internal static void AddReferenceColumns(
            ILhGeodatabase geodatabase, Row row,
            TableTestData table,
            List<ResultRow.ReferenceColumn> referenceColumns,
            TableDefinition subType)
        {
            foreach (var referenceColumn in table.Columns)
            {
                AddReferenceColumn(table, referenceColumn, row, subType, referenceColumns, geodatabase);
            }

            foreach (var referenceColumn in table.ReferenceColumns)
            {
                AddReferenceColumn(table, referenceColumn, row, subType, referenceColumns, geodatabase);
            }
        }

        /// <summary>
        /// Subtype-aware lookup. An empty name or a field missing from the row adds nothing, and a
        /// null value adds the name with an empty string.
        /// </summary>
        private static void AddReferenceColumn(
            TableTestData table,
            string referenceColumn,
            Row row,
            TableDefinition tableDef,
            ICollection<ResultRow.ReferenceColumn> referenceColumns,
            ILhGeodatabase geodatabase)
        {

            if (!string.IsNullOrEmpty(referenceColumn))
            {
                var referenceColumnFieldIndex = row.FindField(referenceColumn);
                if (referenceColumnFieldIndex != -1)
                {
                    var columnValueAsObject = row[referenceColumnFieldIndex];
                    if (columnValueAsObject != null)
                    {

                        // When EsriUtil.IsReferenceColumnSubType is true for this field, the
                        // subtype name is shown. Example: value 3 with a subtype coded 3 gives
                        // that subtype's name. If the value does not parse or no subtype has that
                        // code, the exception is caught and "3" is shown.
                        if (EsriUtil.IsReferenceColumnSubType(referenceColumnFieldIndex, tableDef))
                        {
                            string outputString;
                            try
                            {
                                outputString = tableDef.GetSubtypes().FirstOrDefault(w => w.GetCode() == int.Parse(columnValueAsObject.ToString())).GetName();
                            }
                            catch
                            {
                                outputString = columnValueAsObject.ToString();
                            }

                            referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, outputString));
                            return;
                        }

                        // For other fields, the row's subtype code picks the domain, and a null or
                        // DBNull subtype becomes -1.
                        object subtypeObject = row[row.FindField(tableDef.GetSubtypeField())];
                        int subTypeValue = subtypeObject is DBNull || subtypeObject == null ? -1 : Convert.ToInt32(subtypeObject);

                        Domain domain = null;
                        // Subtyped domains recorded for the column in the geodatabase's own
                        // metadata take priority, resolved by name among the workspace domains.
                        // Otherwise GetDomain reads the domain from the table definition.
                        if (geodatabase.FeatureClasses.ContainsKey(table.Name))
                        {
                            var lhColumn = geodatabase.FeatureClasses[table.Name].GetColumn(referenceColumn);
                            var matchingSubtypedDomain = lhColumn.SubtypedDomains.Find(subtypedDomain => subtypedDomain.SubtypeCode == subTypeValue);
                            if (matchingSubtypedDomain != null)
                            {
                                domain = geodatabase.Workspace.GetDomains().FirstOrDefault(w => w.GetName() == matchingSubtypedDomain.DomainName);
                            }
                        }

                        if (domain == null)
                        {
                            domain = GetDomain(referenceColumn, subTypeValue, referenceColumnFieldIndex, row, tableDef);
                        }

                        // GetColumnValue receives the raw value and the domain found, and its text
                        // is stored under the name Table.Column.
                        var col = EsriUtil.GetColumnValue(columnValueAsObject, domain);
                        referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, col));
                        return;
                    }

                    referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, string.Empty));
                }
            }
        }

        /// <summary>
        /// Version for tables without a subtype field, using the same order: Columns, then
        /// ReferenceColumns.
        /// </summary>
        private static void AddReferenceColumns(
            ILhGeodatabase geodatabase, Row row, TableTestData table, ICollection<ResultRow.ReferenceColumn> referenceColumns)
        {
            foreach (var referenceColumn in table.Columns)
            {
                AddReferenceColumn(geodatabase, referenceColumns, referenceColumn, row, table);
            }

            foreach (var referenceColumn in table.ReferenceColumns)
            {
                AddReferenceColumn(geodatabase, referenceColumns, referenceColumn, row, table);
            }
        }

        /// <summary>
        /// Unlike the subtype-aware form, an empty name is not skipped here and a null value is
        /// still passed to GetColumnValue. A field missing from the row adds nothing.
        /// </summary>
        private static void AddReferenceColumn(ILhGeodatabase geodatabase, ICollection<ResultRow.ReferenceColumn> referenceColumns, string referenceColumn, Row row, TableTestData table)
        {
            var referenceColumnFieldIndex = row.FindField(referenceColumn);
            if (referenceColumnFieldIndex != -1)
            {
                var columnValueAsObject = row[referenceColumnFieldIndex];

                Domain domain = null;
                if (geodatabase.FeatureClasses.ContainsKey(table.Name))
                {
                    var lhColumn = geodatabase.FeatureClasses[table.Name].GetColumn(referenceColumn);
                    // The column's own value, when it parses as an integer, is the code matched
                    // against the column's SubtypedDomains. A null or non-numeric value skips this
                    // step.
                    if (int.TryParse(columnValueAsObject?.ToString(), out var subtypeValue))
                    {
                        var matchingSubtypedDomain = lhColumn.SubtypedDomains.Find(subtypedDomain => subtypedDomain.SubtypeCode == subtypeValue);
                        if (matchingSubtypedDomain != null)
                        {
                            domain = geodatabase.Workspace.GetDomains().FirstOrDefault(w => w.GetName() == matchingSubtypedDomain.DomainName);
                        }
                    }
                }

                if (domain == null)
                {
                    // The fallback is the field's default domain, taken from the row's fields.
                    domain = row.GetFields()[referenceColumnFieldIndex].GetDomain();
                }

                var col = EsriUtil.GetColumnValue(columnValueAsObject, domain);
                referenceColumns.Add(
                    new ResultRow.ReferenceColumn(
                        table.Name + "." + referenceColumn, col));
            }
        }

        /// <summary>
        /// Prefers the domain the field has for the given subtype code, and falls back to the
        /// field's default domain when that lookup returns null.
        /// </summary>
        private static Domain GetDomain(string referenceColumn, int subTypeValue, int referenceColumnFieldIndex, Row row, TableDefinition tableDef)
        {
            Domain domain;
            var subtype = tableDef.GetSubtypes().FirstOrDefault(w => w.GetCode() == subTypeValue);
            var field = row.GetFields()[referenceColumnFieldIndex];
            domain = field.GetDomain(subtype);
            if (domain == null)
            {
                // in case the selected subtype doesn't have the column as part of its domain we'll just take the default domain off the column
                domain = field.GetDomain();
            }

            return domain;
        }

        #endregion Methods
    }
}
