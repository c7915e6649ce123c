/*
 * Reports features of one feature class, selected by the test's where clause, where no vertex
 * coincides with a vertex of any configured filter feature class. Execute loads the vertices of
 * the report features and sets the XY matching tolerance. When filters exist,
 * RemoveFilteredFromIdSet drops the IDs of features that share a coordinate with a filter vertex;
 * without filters, every loaded feature is reported. ProcessErrors then reads the remaining
 * features, skips those carrying the exception value, builds reference columns and raises
 * OnTestErrorFound. A stop request during filtering ends the run as Stopped.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship
{
    /// <summary>
    /// Checks the connectivity of the featureClass  in the geodatabase.
    /// </summary>
    public class IntersectRun : TestRun
    {
        /// <summary>
        /// Constructs the <see cref="IntersectRun"/> class.
        /// </summary>
        /// <param name="data">The connectivity test data.</param>
        public IntersectRun(RunData data)
            : base(data)
        {
        }

        /// <summary>
        /// Executes the test.
        /// </summary>
        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            IntersectTestData connectivityData = (IntersectTestData)Data;

            FeatureClass fc = geodatabase.FeatureClasses[connectivityData.TableOne.Name].OpenFeatureClass(geodatabase.WorkspaceCache);
            QueryFilter qf = EsriUtil.CreateQueryFilter(connectivityData.TableOne.WhereClause);

            IEnumerable<Vertex> allVertexes = null;

            // Vertices of all matching features are loaded up front. Each vertex carries its
            // feature ID, X and Y, and a null-geometry flag, which the code below reads.
            allVertexes = VertexUtils.LoadData(fc, qf);

            // The spatial reference's XY tolerance sets how close coordinates must be to match.
            // When UseTolerance is false it becomes 0, which requires equal coordinates.
            double tolerance = fc.GetDefinition().GetSpatialReference().XYTolerance;
            if (!connectivityData.UseTolerance)
            {
                tolerance = 0;
            }

            // A feature has many vertices, so features are counted by distinct ID. For example,
            // vertices with IDs 5, 5, 5 and 8 give 2.
            result.TotalRowsTested = allVertexes.Select(w => w.ID).Distinct().Count();
            LogDebug("Total rows to be tested: " + result.TotalRowsTested);

            List<long> idsToReport;
            // numberOfErrors starts as every tested feature, which is what is reported when no
            // filtering runs.
            long numberOfErrors = result.TotalRowsTested;

            // Filtering runs only with at least one filter and at least one feature; otherwise the
            // distinct ID list is reported whole.
            if (connectivityData.Filters.Length > 0  && result.TotalRowsTested > 0)
            {
                idsToReport = RemoveFilteredFromIdSet(connectivityData.Filters, geodatabase, allVertexes, fc, tolerance);

                // RemoveFilteredFromIdSet returns null on a stop request, and this check returns
                // before that null is read.
                if (State == RunState.Stopping)
                {
                    result.CompletionCode = CompletionCode.Stopped;
                    return;
                }
                
                numberOfErrors = idsToReport.Count;
                LogDebug("Filters removed complete. Number of errors: " + numberOfErrors);
            }
            else
            {
                idsToReport = allVertexes.Select(w => w.ID).Distinct().ToList();
            }

            Results err = null;

            if (numberOfErrors > 0)
            {
                err = GetListOfRows(connectivityData, idsToReport, numberOfErrors, fc);
            }

            // The run passes when err is null (no IDs) or when ProcessErrors counted none, for
            // example when every remaining feature carries the exception value.
            if (err != null && err.NumberOfErrors > 0)
            {
                result.FailuresCount = err.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = err.Rows;
            }
            else
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// Wraps ProcessErrors with debug logging; numberOfErrors is used only in the log message.
        /// </summary>
        private Results GetListOfRows(IntersectTestData intersectData, IEnumerable<long> filteredIds, long numberOfErrors, FeatureClass reportFC)
        {
            LogDebug("Start process Errors -  Count: " + numberOfErrors);
            Results results = ProcessErrors(intersectData, filteredIds, reportFC);
            LogDebug("End process Errors");

            return results;
        }

        /// <summary>
        /// Reads the reported features by ID and turns each non-excepted one into a result row. The
        /// rows are stored up to the limit, and the count of non-excepted features becomes the
        /// result's error total.
        /// </summary>
        private Results ProcessErrors(IntersectTestData intersectData, IEnumerable<long> reportIds, FeatureClass reportFeatureClass)
        {
            Results result = new Results();
            int totalCount = 0;

            try
            {
                List<ResultRow> errorRows = new List<ResultRow>();

                FeatureClassDefinition def = reportFeatureClass.GetDefinition();
                int exceptionField = -1;

                if (SentrySettings.Default.IsExceptionEnabled)
                {
                    // The exception column index is looked up once from the definition. It stays
                    // -1 when exceptions are disabled or the column is absent, which turns off the
                    // check for each row.
                    exceptionField = def.FindField(SentrySettings.Default.ExceptionColumn);
                }

                long[] reportIdsArray = reportIds.ToArray();

                using (RowCursor reportRows = reportFeatureClass.GetFeatures(reportIdsArray, false))
                {
                    while (reportRows.MoveNext())
                    {
                        Feature row = (Feature)reportRows.Current;

                        bool valid = true;

                        if (exceptionField != -1)
                        {
                            var value = row[exceptionField];

                            if (value != null)
                            {
                                string val = value.ToString();
                                if (SentrySettings.Default.ExceptionValue == val)
                                {
                                    valid = false;
                                }
                            }
                        }

                        if (valid)
                        {
                            // totalCount is compared before it is raised. With MaxErrors of 2,
                            // rows at counts 0, 1 and 2 are stored, which is three rows. Later
                            // rows still raise the event, but only when ExportAllErrors is set.
                            bool maxExceeded = (totalCount > Data.MaxErrors);

                            if (!maxExceeded || Data.ExportAllErrors)
                            {
                                // A probe row with no reference columns is checked against the
                                // stored rows, so a feature already stored is not built or raised
                                // again. Past the limit nothing more is stored, so the check only
                                // covers stored rows.
                                if (!errorRows.Contains(new ResultRow(Geodatabase, row, new ResultRow.ReferenceColumn[0])))
                                {
                                    ResultRow.ReferenceColumn[] referenceColumns = CreateReferenceColumns(intersectData, row, def);
                                    ResultRow resultRow = new ResultRow(Geodatabase, row, referenceColumns);
                             
                                    OnTestErrorFound(resultRow);

                                    if (!maxExceeded)
                                    {
                                        errorRows.Add(resultRow);
                                    }
                                }
                            }

                            // Every non-excepted feature is counted, including those past the
                            // limit and those skipped by the duplicate check.
                            totalCount++;
                        }
                    }
                }

                GetErrorResults(totalCount, errorRows, result, Data.MaxErrors);
            }
            catch (Exception ex)
            {
                // The message is logged, and the exception is rethrown with its original stack.
                LogDebug("Error: " + ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// For each filter table, vertices are loaded page by page and joined to allVertexes on
        /// coordinates at the given tolerance. The IDs of report features with a matching vertex
        /// are collected, and the distinct report IDs minus those are returned. Returns null if a
        /// stop is requested.
        /// </summary>
        protected List<long> RemoveFilteredFromIdSet(ConnectivityFilter[] filters, ILhGeodatabase geodatabase, IEnumerable<Vertex> allVertexes, FeatureClass featureClass, double xyTolerance)
        {
            List<long> filteredVertices = new List<long>();

            foreach (ConnectivityFilter filter in filters)
            {
                // Stop requests are checked between filters and between pages; either break leads
                // to the null return below.
                if (State == RunState.Stopping)
                {
                    break;
                }

                using (VertexLoader loader = new VertexLoader(geodatabase.FeatureClasses[filter.Table].OpenFeatureClass(geodatabase.WorkspaceCache), filter.WhereClause))
                {
                    bool hasMore = true;
                    // Filter vertices are fetched in pages of up to one million, so only one page
                    // is joined at a time.
                    int pageSize = 1000000;

                    while (hasMore)
                    {
                        if (State == RunState.Stopping)
                        {
                            break;
                        }
                        
                        var vertices = loader.GetFeatureData(pageSize, out hasMore);
                        var comparerXY = new ComparerXY(xyTolerance, 1, 1);
                        // Each vertex is keyed by its X and Y, and every match yields the report
                        // vertex's ID. A feature with several matching vertices therefore appears
                        // several times in vids, which Except later collapses.
                        var vids = vertices.Join(allVertexes,
                                                 x => new XY { X = x.X, Y = x.Y },
                                                 y => new XY { X = y.X, Y = y.Y },
                                                 (x, y) => y.ID,
                                                 comparerXY);

                        filteredVertices.AddRange(vids);
                    };
                }
            }

            if (State == RunState.Stopping)
            {
                return null;
            }

            // For example, with report IDs 1, 2 and 3 and a vertex of 2 matched, the result is 1
            // and 3. IDs of vertices flagged NullGeometry are added back even if matched. When
            // nothing matched, the distinct list is returned unchanged.
            var idsToReport = allVertexes.Select(w => w.ID).Distinct().ToList();

            if (filteredVertices.Count > 0)
            {
                //go and get the nulls and add them back

                idsToReport = idsToReport.Except(filteredVertices).ToList().Union(allVertexes.Where(w => w.NullGeometry).Select(w => w.ID)).ToList();
            }
            
            return idsToReport;
        }

        /// <summary>
        /// When the feature class has a subtype field, the definition-aware overload adds both
        /// Columns and ReferenceColumns and resolves subtype names. Otherwise only Columns are
        /// added.
        /// </summary>
        protected static ResultRow.ReferenceColumn[] CreateReferenceColumns(IntersectTestData data, Row featureClassRow, FeatureClassDefinition featureClass)
        {
            List<ResultRow.ReferenceColumn> listOfReferenceColumns = new List<ResultRow.ReferenceColumn>();

            if (!String.IsNullOrEmpty(featureClass.GetSubtypeField()))
            {
                AddReferenceColumns(featureClassRow, data.TableOne, listOfReferenceColumns, featureClass);
            }
            else
            {
                AddReferenceColumns(featureClassRow, data.TableOne, listOfReferenceColumns);
            }

            return listOfReferenceColumns.ToArray();
        }

        private static void AddReferenceColumns(Row row, TableTestData table, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
        {
            foreach (string column in table.Columns)
            {
                AddReferenceColumn(listOfReferenceColumns, column, row, table);
            }
        }

        private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns, string referenceColumn, Row row, TableTestData table)
        {
            int fieldNum = row.FindField(referenceColumn);

            // The value is turned into text before the domain lookup, and a null value stays null
            // through the null-conditional call.
            Field field = row.GetFields()[fieldNum];

            string val = (row[fieldNum])?.ToString();

            Domain domain = field.GetDomain();

            val = EsriUtil.GetColumnValue(val, domain);

            listOfReferenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{referenceColumn}", val));
        }

        internal static void AddReferenceColumns(Row row, TableTestData table, List<ResultRow.ReferenceColumn> referenceColumns, TableDefinition tableDef)
        {
            // Union drops duplicate names and keeps Columns first, then the new ReferenceColumns.
            // Blank names are skipped below, and an empty or null value is added without any
            // domain or subtype lookup.
            string[] columns = table.Columns.Union(table.ReferenceColumns).ToArray();

            foreach (string column in columns)
            {
                if (!string.IsNullOrEmpty(column))
                {
                    int fieldNum = row.FindField(column);
                    string columnValue = (row[fieldNum])?.ToString();
                    if (!string.IsNullOrEmpty(columnValue))
                    {
                        if (EsriUtil.IsReferenceColumnSubType(fieldNum, tableDef))
                        {
                            string subTypeVal;

                            try
                            {
                                // The value is parsed as a subtype code and replaced by that
                                // subtype's name. A non-numeric value, or a code with no matching
                                // subtype, throws, and the catch keeps the raw value.
                                subTypeVal = tableDef.GetSubtypes().FirstOrDefault(w => w.GetCode() == int.Parse(columnValue.ToString())).GetName();
                            }
                            catch
                            {
                                subTypeVal = columnValue;
                            }

                            referenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{column}", subTypeVal));
                        }
                        else
                        {
                            //if it has a domain get description
                            Domain domain = EsriUtil.GetDomain(column, fieldNum, row, tableDef);
                            // For a field with a domain, GetColumnValue maps the stored code to
                            // the text placed in the report.
                            columnValue = EsriUtil.GetColumnValue(columnValue, domain);

                            referenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{column}", columnValue));
                        }
                    }
                    else
                    {
                        referenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{column}", columnValue));
                    }
                }
            }
        }

    }
}
