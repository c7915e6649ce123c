/*
 * Checks that every edge touching a junction feature (TableOne) is accepted by a junction-edge or
 * edge-edge filter rule, and reports each junction/edge pair that no rule accepts. ExecuteNew
 * loads the junction vertices, takes an in-memory spatial index of the first edge class from a
 * shared cache, and resolves each filter's where clause to edge OIDs once. It then runs
 * ProcessVertex for each vertex, either sequentially or in parallel. The unaccepted edge IDs,
 * keyed by junction ID, go to GetListOfRows, which builds result rows through the
 * CreateReferenceColumns and AddReferenceColumn helpers. ProcessErrors handles errors differently:
 * it finds compare rows with a spatial query around each reported feature.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.SpatialIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace SelviTix.GeoData.Sentry.Runs.Connectivity
{
	/// <summary>
	/// Run state (State, Progress, Data) comes from the base class. Stopping is polled between
	/// steps and does not interrupt work already in progress.
	/// </summary>
	public class UNConnectivityRun : ProgressableTestRun
	{
		public UNConnectivityRun(UNConnectivityTestData data)
			: base(data)
		{
		}

		/// <summary>
		/// Progress is reset both before and after the work. Early returns from ExecuteNew still
		/// reach the second reset; an exception skips it.
		/// </summary>
		protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
		{
			this.SetProgress(null);
			ExecuteNew(geodatabase, ref result);
			this.SetProgress(null);
		}

		protected void ExecuteNew(ILhGeodatabase geodatabase, ref RunResult result)
		{
			// The constructor only accepts UNConnectivityTestData, so this cast matches what was
			// passed in.
			var connectivityTestData = (UNConnectivityTestData)Data;
			// Each configured edge class must exist, but only the first one is opened and tested
			// below. An empty list makes First throw.
			foreach (string name in connectivityTestData.EdgeFeatureClasses)
			{
				geodatabase.FeatureClasses.VerifyTableExists(name);
			}

			string edgeFc = connectivityTestData.EdgeFeatureClasses.First();

			var edgeFeatureClass = geodatabase.FeatureClasses[edgeFc].OpenFeatureClass(geodatabase.WorkspaceCache);
			var junctionFeatureClass = geodatabase
				.FeatureClasses[connectivityTestData.TableOne.Name].OpenFeatureClass(geodatabase.WorkspaceCache);

			Vertex[] allReportVertices = null;
			Dictionary<long, IEnumerable<long>> reportIdCompareIdDict = new Dictionary<long, IEnumerable<long>>();
			int totalRows = 0;
			RunCancelTracker cancelTracker = new RunCancelTracker(this);

			// Tolerance stays 0 when UseTolerance is off or the junction class has no spatial
			// reference, so only exact coordinate matches count.
			double tolerance = 0;
			if (connectivityTestData.UseTolerance)
			{
				ArcGIS.Core.Data.FeatureClassDefinition junctionFcDef = junctionFeatureClass.GetDefinition();
				if (junctionFcDef.GetSpatialReference() != null)
				{
					tolerance = junctionFcDef.GetSpatialReference().XYTolerance;
				}
			}

			// Vertex loading reports progress from the current value up to 25.
			ProgressManager vertexDataProgress = new ProgressManager(this.Progress ?? 0, 25, this.SetProgress);
			allReportVertices = VertexUtils.LoadData(junctionFeatureClass, new QueryFilter { WhereClause = connectivityTestData.TableOne.WhereClause }, null, false, false, vertexDataProgress);

			ComparerXY comparer = new ComparerXY(tolerance, 1, 1);

			// With no junction vertices the search is skipped, the dictionary stays empty, and the
			// run passes with TotalRowsTested set to 0.
			if (allReportVertices.Count() > 0)
			{

				totalRows = allReportVertices.Count();

				// The stop check right after the cache load lets a cancel during that load end the
				// run before any vertex is processed.
				InMemorySpatialIndex<IndexFeature> edgeIndex = LhDataCacheManager.GetData(edgeFeatureClass, "", true, cancelTracker, GetProgressManager(50));
				if (State == RunState.Stopping)
				{
					result.CompletionCode = CompletionCode.Stopped;
					return;
				}

				// Every where clause used by any filter is resolved once into a list of edge OIDs,
				// keyed by clause text, so ProcessVertex can test membership without querying the
				// database. Union already drops duplicate clauses, which Dictionary.Add would
				// otherwise reject.
				var filterClauses = connectivityTestData.JunctionEdgeFilters.Select(w => w.WhereClause)
					.Union(connectivityTestData.EdgeEdgeFilters.Select(w => w.Filter1.WhereClause))
					.Union(connectivityTestData.EdgeEdgeFilters.Select(w => w.Filter2.WhereClause)).Distinct();

				ProgressManager progressTracker = new ProgressManager(this.Progress ?? 0,
					this.Progress.Value + 10, this.SetProgress);

				Dictionary<string, List<long>> whereClauseIDDict = new();
				// filterClauses is a lazy query, so Count() re-enumerates it on each pass. The
				// progress fraction is clauses resolved over total clauses.
				foreach (string whereClause in filterClauses)
				{
					whereClauseIDDict.Add(whereClause, edgeFeatureClass.GetIds(whereClause));
					progressTracker.SetProgress(whereClauseIDDict.Count, filterClauses.Count());
				}

				ProgressManager workProgressManager = new ProgressManager(this.Progress ?? 0, 100, this.SetProgress);

				if (!SentrySettings.Default.UseMultithreading)
				{
					int count = 0;
					foreach (Vertex junctionVertex in allReportVertices)
					{
						IEnumerable<long> failingEdges = ProcessVertex(junctionVertex, tolerance,
							edgeIndex, comparer, connectivityTestData, whereClauseIDDict);

						if (failingEdges != null && failingEdges.Count() > 0)
						{
							// Only vertices with at least one unaccepted edge get an entry. Add
							// throws if two junction vertices share an ID.
							reportIdCompareIdDict.Add(junctionVertex.ID, failingEdges);
						}
						count++;
						workProgressManager.SetProgress(count, totalRows);
						if (State == RunState.Stopping)
						{
							result.CompletionCode = CompletionCode.Stopped;
							return;
						}
					}
				}
				else
				{
					int count = 0;
					// ProcessVertex only reads the shared index, comparer and OID dictionary. The
					// result dictionary and the progress counter are each guarded by their own
					// lock.
					Parallel.ForEach(allReportVertices, junctionVertex =>
					{
						IEnumerable<long> failingEdges = ProcessVertex(junctionVertex, tolerance,
							edgeIndex, comparer, connectivityTestData, whereClauseIDDict);

						if (failingEdges != null && failingEdges.Count() > 0)
						{
							lock (reportIdCompareIdDict)
							{
								reportIdCompareIdDict.Add(junctionVertex.ID, failingEdges);
							}
						}
						lock (workProgressManager)
						{
							count++;
							workProgressManager.SetProgress(count, totalRows);
						}
						if (State == RunState.Stopping)
						{
							// This return only ends the current vertex's iteration. Other
							// iterations run their own check, so the stop is confirmed after the
							// loop.
							return;
						}
					});
					if (State == RunState.Stopping)
					{
						result.CompletionCode = CompletionCode.Stopped;
						return;
					}
				}

			}

			Results results = null;
			if (reportIdCompareIdDict.Count > 0)
			{
				results = GetListOfRows(geodatabase, junctionFeatureClass, edgeFeatureClass, connectivityTestData, reportIdCompareIdDict);
			}

			// A completion code of ErrorOccured set elsewhere is kept rather than overwritten with
			// Passed.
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

			// Stopped runs return before this point, so TotalRowsTested is left unset for them.
			// Otherwise it is the number of junction vertices, not the number of edges checked.
			result.TotalRowsTested = totalRows;
		}

		/// <summary>
		/// Returns the IDs of edges that meet the junction within tolerance but that no filter
		/// accepts. It returns null when every edge is accepted or no edge is near. Despite its
		/// name, failingEdgeIds collects the accepted edges; the result is the endpoint IDs minus
		/// that list. Example: edges 4 and 8 end at the junction, a junction-edge filter accepts 4
		/// by its terminal, and no edge-edge pair fits 8, so {8} is returned and reported.
		/// </summary>
		private IEnumerable<long> ProcessVertex(Vertex junctionVertex,
			double tolerance,
			InMemorySpatialIndex<IndexFeature> edgeIndex,
			ComparerXY comparer,
			UNConnectivityTestData connectivityTestData,
			Dictionary<string, List<long>> whereClauseIDDict)
		{


			// The index query finds candidate edges in a rectangle sized by the tolerance. The
			// exact per-vertex test with the comparer follows.
			RectangleD vertexSearchRect = junctionVertex.GetRectangleD((float)tolerance);

			List<IndexFeature> edgesIntoQueryVertex = edgeIndex.Query(vertexSearchRect);
			if (edgesIntoQueryVertex.Count() == 0)
			{
				return null;
			}

			XY vertexXY = new XY { X = junctionVertex.X, Y = junctionVertex.Y };

			// Only edge vertices within tolerance of the junction are kept. They can be start, end
			// or interior vertices of an edge.
			var edgeVertices = edgesIntoQueryVertex
				.SelectMany(w => w.Vertices)
				.Where(w => comparer.Equals(new XY { X = w.X, Y = w.Y }, vertexXY)).ToArray();

			// These vertex IDs are compared against edge OIDs from here on. An edge appears more
			// than once if several of its vertices match; the Except calls below reduce the IDs to
			// a distinct set.
			long[] allEdgeEndpointIdsAtTheQueryVertex = edgeVertices.Select(w => w.ID).ToArray();

			List<long> failingEdgeIds = new List<long>();

			// A junction-edge filter accepts an edge in its OID list in two cases: the edge's
			// terminal at the matched end equals the filter's Terminal, or the junction lies on
			// one of the edge's interior vertices.
			foreach (TerminalConnectivityFilter validatedJunctionEdgeFilter in connectivityTestData.JunctionEdgeFilters)
			{
				List<long> validEdgeOIDs = whereClauseIDDict[validatedJunctionEdgeFilter.WhereClause];

				foreach (IndexFeature connectedValidatedEdge in edgesIntoQueryVertex
									.Where(w => validEdgeOIDs.Contains(w.ID)).ToArray())
				{
					// The first of the edge's vertices found in the matched set decides which end
					// touches the junction. The lookup relies on IndexVertex equality, and an edge
					// with no matched vertex is skipped.
					IndexVertex matchingVertex = connectedValidatedEdge.Vertices.FirstOrDefault(edgeVertices.Contains);

					if (matchingVertex != null)
					{
						//This is a From
						if (connectedValidatedEdge.Vertices.Last() == matchingVertex)
						{
							// Terminal data only exists on IndexFeatureTerminal, so this cast
							// throws if the index holds plain IndexFeature items.
							if (validatedJunctionEdgeFilter.Terminal ==
								((IndexFeatureTerminal)connectedValidatedEdge).ToTerminal)
							{
								failingEdgeIds.Add(connectedValidatedEdge.ID);
							}
						}
						//This is a To
						else if (connectedValidatedEdge.Vertices.First() == matchingVertex)
						{
							if (validatedJunctionEdgeFilter.Terminal ==
								((IndexFeatureTerminal)connectedValidatedEdge).FromTerminal)
							{
								failingEdgeIds.Add(connectedValidatedEdge.ID);
							}
						}
						else
						{
							failingEdgeIds.Add(connectedValidatedEdge.ID);
						}

					}
				}
			}


			// Edge-edge pairs only look at edges not yet accepted. The loop stops early once every
			// edge at the junction is accepted.
			foreach (ConnectivityFilterPair edgesGroup in connectivityTestData.EdgeEdgeFilters)
			{
				if (allEdgeEndpointIdsAtTheQueryVertex.Except(failingEdgeIds).Any() == false)
				{
					break;
				}
				List<long> remainingOids = allEdgeEndpointIdsAtTheQueryVertex.Except(failingEdgeIds).ToList();

				List<long> matchCriteria1EdgeOIDs = whereClauseIDDict[edgesGroup.Filter1.WhereClause];
				List<long> matchCriteria2EdgeOIDs = whereClauseIDDict[edgesGroup.Filter2.WhereClause];

				var edgesOnVertex = edgesIntoQueryVertex
						.Where(w => remainingOids.Contains(w.ID));

				foreach (long edgeOID in remainingOids)
				{
					IndexFeatureTerminal compareEdge = null;

					if (matchCriteria1EdgeOIDs.Contains(edgeOID))
					{
						// An edge from Filter1 qualifies when a different edge at this junction,
						// accepted or not, is in Filter2's list; the test below is the same with
						// the filters swapped. When both hold, the second assignment picks the
						// same edge. Example: edge 5 is in Filter1 and edge 9 in Filter2, both
						// ending here, so edge 5 is checked against the pair's Terminal.
						if (allEdgeEndpointIdsAtTheQueryVertex
							.Except(new[] { edgeOID })
							.Intersect(matchCriteria2EdgeOIDs).Any() == true)
						{
							// First throws if the edge is not among the indexed edges. The as cast
							// leaves compareEdge null for non-terminal items, and that skips the
							// check.
							compareEdge = edgesOnVertex
								.First(w => w.ID == edgeOID) as IndexFeatureTerminal;
						}
					}
					if (matchCriteria2EdgeOIDs.Contains(edgeOID))
					{
						if (allEdgeEndpointIdsAtTheQueryVertex
							.Except(new[] { edgeOID })
							.Intersect(matchCriteria1EdgeOIDs).Any() == true)
						{
							compareEdge = edgesOnVertex
								.First(w => w.ID == edgeOID) as IndexFeatureTerminal;
						}
					}

					if (compareEdge != null)
					{

						IndexVertex matchingVertex = compareEdge.Vertices.FirstOrDefault(edgeVertices.Contains);

						//This is a From
						if (compareEdge.Vertices.Last() == matchingVertex)
						{
							if (edgesGroup.Terminal ==
								compareEdge.ToTerminal)
							{
								failingEdgeIds.Add(compareEdge.ID);
							}
						}
						//This is a To
						else if (compareEdge.Vertices.First() == matchingVertex)
						{
							if (edgesGroup.Terminal ==
								compareEdge.FromTerminal)
							{
								failingEdgeIds.Add(compareEdge.ID);
							}
						}
						//Must be on a middle vertex, can pass these edges if they weren't already counted.
						else
						{
							// Unlike junction-edge filters, an interior-vertex match is accepted
							// here only when the pair's Terminal is Any.
							if (edgesGroup.Terminal == ConnectivityFilter.EndpointType.Any)
							{
								failingEdgeIds.Add(compareEdge.ID);
							}
						}
					}

				}
			}

			// The returned sequence is a deferred Except over two locals that are not changed
			// afterwards, so every later enumeration yields the same IDs.
			if (allEdgeEndpointIdsAtTheQueryVertex.Except(failingEdgeIds).Any())
			{
				return allEdgeEndpointIdsAtTheQueryVertex.Except(failingEdgeIds);
			}
			return null;
		}

		/// <summary>
		/// Each junction/edge pair counts as one error. Result rows are built and raised through
		/// OnTestErrorFound while the count is within MaxErrors, or for every pair when
		/// ExportAllErrors is set. Only the first MaxErrors rows are kept. Example: with MaxErrors
		/// 2, ExportAllErrors on and three pairs, there are three events, two kept rows and a count
		/// of 3.
		/// </summary>
		private Results GetListOfRows(ILhGeodatabase geodatabase,
				ArcGIS.Core.Data.FeatureClass reportFC, ArcGIS.Core.Data.FeatureClass compareFC,
				UNConnectivityTestData connectivityData, Dictionary<long, IEnumerable<long>> failureIds)
		{
			var result = new Results();
			var lstResultRows = new List<ResultRow>();
			int numOfErrors = 0;
			var reportFCDef = reportFC.GetDefinition();
			var compareFCDef = compareFC.GetDefinition();

			foreach (var reportId in failureIds)
			{
				LogDebug("getting reportId: " + reportId.Key.ToString());
				var reportFeat = reportFC.GetFeature(reportId.Key);
				// With ExportAllErrors off, edges past the limit are still fetched, so the error
				// count stays complete.
				foreach (var f in compareFC.GetFeatures(reportId.Value))
				{
					numOfErrors++;
					bool pastMaxErrors = (numOfErrors > this.Data.MaxErrors);
					if (!pastMaxErrors || this.Data.ExportAllErrors)
					{
						var referenceColumns = CreateReferenceColumns(geodatabase, connectivityData, reportFeat, reportFCDef, f, compareFCDef);
						ResultRow resultRow = new ResultRow(this.Geodatabase, reportFeat, referenceColumns);
						OnTestErrorFound(resultRow);
						if (!pastMaxErrors)
						{
							lstResultRows.Add(resultRow);
						}
					}
				}
			}
			Run<RunData>.GetErrorResults(numOfErrors, lstResultRows, result, this.Data.MaxErrors);

			return result;
		}


		/// <summary>
		/// Wraps ProcessErrors with debug logging. Both out values come back as -1.
		/// </summary>
		private Results GetListOfRowsOld(ILhGeodatabase geodatabase, FeatureClass compareFc, QueryFilter compareFilter, UNConnectivityTestData connectivityData, ref int edgeId, IEnumerable<long> filteredIds, ref int junctionId, int numberOfErrors, FeatureClass reportFc)
		{
			LogDebug("Start process Errors -  Count: " + numberOfErrors.ToString());
			Results result = ProcessErrors(geodatabase, connectivityData, compareFc, compareFilter,
				filteredIds, reportFc, out junctionId, out edgeId, numberOfErrors);
			LogDebug("End process Errors");
			return result;
		}

		/// <summary>
		/// For each reported feature ID, features flagged by the exception column are skipped.
		/// Compare rows are found with a spatial filter around the feature's shape. Each feature
		/// adds one error, with a result row for every compare row found.
		/// </summary>
		private Results ProcessErrors(
			ILhGeodatabase geodatabase,
			UNConnectivityTestData connectivityData, FeatureClass compareFc, QueryFilter compareFilter,
			IEnumerable<long> reportIds,
			FeatureClass reportFc, out int reportId, out int compareId,
			int numberOfErrors)
		{

			var result = new Results();
			var lstResultRows = new List<ResultRow>();
			int errorsCount = 0;
			var reportFCDef = reportFc.GetDefinition();
			var compareFCDef = compareFc.GetDefinition();

			foreach (long id in reportIds)
			{
				// IDs are narrowed to int, so they must fit in the int range to fetch the right
				// feature.
				int currentReportId = (int)id;
				bool addToErrors = true;
				LogDebug("getting reportId: " + currentReportId.ToString());
				Feature reportFeat = reportFc.GetFeature(currentReportId);
				Geometry featureGeometry = reportFeat.GetShape();

				LogDebug("got it junctionId: " + currentReportId.ToString());

				// A feature is exempt when the configured exception column exists and its value's
				// text equals ExceptionValue. A null value gives a null string.
				if (SentrySettings.Default.IsExceptionEnabled)
				{
					int exceptionFieldIndex = reportFeat.FindField(SentrySettings.Default.ExceptionColumn);
					if (exceptionFieldIndex != -1)
					{
						string checkValue = reportFeat[exceptionFieldIndex]?.ToString();
						if (SentrySettings.Default.ExceptionValue == checkValue)
						{
							addToErrors = false;
						}
					}
				}

				if (addToErrors)
				{

					Row compareRow = null;
					RowCursor comareRowsCursor = null;
					// Empty shapes get no cursor, so compareRow stays null and the feature takes
					// the no-match branch unless the test type is EdgeToEdgeWithFilters.
					if (featureGeometry.IsEmpty || featureGeometry.Extent.IsEmpty)
					{
						LogDebug("Shape is empty: " + currentReportId.ToString());
					}
					else
					{
						comareRowsCursor = EsriUtil.CreateCursor(
							GetCompareErrorsFilter(featureGeometry, geodatabase, connectivityData, compareFc),
							compareFc, compareFilter, false);
						LogDebug("Getting compare row for error: " + currentReportId.ToString());
						comareRowsCursor.MoveNext();
						compareRow = comareRowsCursor.Current;
					}

					//There are errors for points with no junctions
					if (compareRow == null && connectivityData.TestDataType != TestDataType.EdgeToEdgeWithFilters)
					{
						LogDebug("Null rows for error: " + currentReportId.ToString());
						// With no compare row, the feature is counted once and reported with its
						// own reference columns only.
						errorsCount++;
						bool pastMaxErrors = (errorsCount > this.Data.MaxErrors);
						if ((!pastMaxErrors || this.Data.ExportAllErrors)
							&& !lstResultRows.Contains(new ResultRow(this.Geodatabase, reportFeat, new ResultRow.ReferenceColumn[] { })))
						{
							var referenceColumns = CreateReferenceColumns(geodatabase, connectivityData, reportFeat, reportFc);
							ResultRow resultRow = new ResultRow(this.Geodatabase, reportFeat, referenceColumns);
							OnTestErrorFound(resultRow);
							if (!pastMaxErrors)
							{
								lstResultRows.Add(resultRow);
							}
						}
					}
					else
					{
						// The feature is counted once however many compare rows the cursor yields,
						// and a row is added for each compare row. The Contains test compares
						// against a bare row with no reference columns, so what it filters out
						// depends on ResultRow's equality.
						errorsCount++;
						do
						{
							// On the first pass this reads the row that the MoveNext before the
							// loop positioned on. Each later pass reads the row the loop's
							// MoveNext moved to.
							compareRow = comareRowsCursor.Current;
							bool pastMaxErrors = (errorsCount > this.Data.MaxErrors);
							if (!pastMaxErrors || this.Data.ExportAllErrors)
							{
								if (!lstResultRows.Contains(new ResultRow(this.Geodatabase, reportFeat, new ResultRow.ReferenceColumn[] { })))
								{
									var referenceColumns = CreateReferenceColumns(geodatabase, connectivityData, reportFeat, reportFCDef, compareRow, compareFCDef);
									ResultRow resultRow = new ResultRow(this.Geodatabase, reportFeat, referenceColumns);
									OnTestErrorFound(resultRow);
									if (!pastMaxErrors)
									{
										lstResultRows.Add(resultRow);
									}
								}
							}
						}
						while (comareRowsCursor.MoveNext());
					}

					LogDebug("Got rows for error: " + currentReportId.ToString());
				}
			}

			Run<RunData>.GetErrorResults(errorsCount, lstResultRows, result, this.Data.MaxErrors);

			// Both out values are fixed at -1.
			reportId = -1;
			compareId = -1;

			return result;
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so the condition is (file geodatabase and EdgeToEdge)
		/// or JunctionToEdge. Example: JunctionToEdge in any geodatabase type uses Intersects,
		/// while EdgeToEdge outside a file geodatabase uses Touches.
		/// </summary>
		private static SpatialQueryFilter GetCompareErrorsFilter(Geometry featureGeometry,
			ILhGeodatabase geodatabase, TestData connectivityData, ArcGIS.Core.Data.FeatureClass compareFc)
		{
			SpatialQueryFilter edgeFilter;
			if (geodatabase.GeodatabaseType == GeodatabaseType.File &&
				connectivityData.TestDataType == TestDataType.EdgeToEdge ||
				connectivityData.TestDataType == TestDataType.JunctionToEdge)
			{
				edgeFilter = EsriUtil.CreateSpatialFilter(featureGeometry, compareFc, false, ArcGIS.Core.Data.SpatialRelationship.Intersects);
			}
			else
			{
				edgeFilter = EsriUtil.CreateSpatialFilter(featureGeometry, compareFc, false, ArcGIS.Core.Data.SpatialRelationship
					.Touches);
			}
			return edgeFilter;
		}

		/// <summary>
		/// Returns the IDs of allVertices that no filter's features meet at a start or end vertex
		/// within tolerance. Each filter's table is read in batches of 1,000,000 within the extent
		/// and joined to allVertices by XY using the tolerance comparer. The method returns every
		/// ID when no match is found. It does the same on a COMException, which marks that filter
		/// invalid and stops the remaining filters.
		/// </summary>
		protected List<long> RemoveFilteredFromIdSet(ConnectivityFilter[] filters, ILhGeodatabase geodatabase,
			IEnumerable<Vertex> allVertices, ArcGIS.Core.Data.FeatureClass featureClass,
			double xyTolerance,
			Envelope extent, out bool failed)
		{
			List<Vertex> filteredVertices = new List<Vertex>();
			failed = false;
			foreach (ConnectivityFilter attributeFilteredEdge in filters)
			{
				try
				{
					using (VertexLoader vertexLoader = new VertexLoader(
					geodatabase.FeatureClasses[attributeFilteredEdge.Table].OpenFeatureClass(geodatabase.WorkspaceCache),
					attributeFilteredEdge.WhereClause, extent))
					{
						bool moreRows = true;
						int rowIdsFetched = 1000000;
						while (moreRows)
						{
							// A stop ends only the current filter's batch loop. Later filters hit
							// the same check before they fetch anything.
							if (State == RunState.Stopping)
							{
								break;
							}
							IEnumerable<Vertex> geodata = vertexLoader.GetFeatureData(rowIdsFetched, out moreRows);
							LogDebug("Joining Filter Data");
							// A joined pair counts when either vertex is an end or a start. The
							// report vertex is recorded, possibly more than once, which the Except
							// below tolerates.
							var joinFilterVertices = allVertices.Join(geodata, w => new XY { X = w.X, Y = w.Y }, x => new XY { X = x.X, Y = x.Y }, (w, x) => new { ReportVertex = w, CompareVertex = x }, new ComparerXY(xyTolerance, 1, 1))
							.Where(w => w.CompareVertex.EndOrStart || w.ReportVertex.EndOrStart).ToList();

							filteredVertices.AddRange(joinFilterVertices.Select(w => w.ReportVertex));
						}
					}
				}
				catch (COMException)
				{
					// Valid = false records on the filter itself which rule could not be read.
					attributeFilteredEdge.Valid = false;
					failed = true;
					break;
				}
				catch (Exception e)
				{
					throw;
				}
			}
			List<long> returnList;
			if (filteredVertices.Count > 0 && failed == false)
			{
				// Except uses Vertex equality and also drops duplicate vertices from the result.
				returnList = allVertices.Except(filteredVertices).Select(w => ((Vertex)w).ID).ToList();
			}
			else
			{
				returnList = allVertices.Select(w => ((Vertex)w).ID).ToList();
			}
			return returnList;
		}

		/// <summary>
		/// Builds reference columns for a report row alone from TableOne's Columns and
		/// ReferenceColumns. Subtype and domain decoding is applied when the class has a subtype
		/// field.
		/// </summary>
		internal static ResultRow.ReferenceColumn[] CreateReferenceColumns(
		ILhGeodatabase geodatabase,
		Data.TestData data,
		Row featureClassOneRow,
		FeatureClass featureClassOne)
		{
			var referenceColumns = new List<ResultRow.ReferenceColumn>();
			var subType = featureClassOne.GetDefinition();
			if (!string.IsNullOrEmpty(subType.GetSubtypeField()))
			{
				AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, referenceColumns, subType);
			}
			else
			{
				AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, referenceColumns);
			}


			return referenceColumns.ToArray();
		}

		/// <summary>
		/// Adds the edge class name and OID after TableOne's columns. Edge Global ID is added, and
		/// GlobalID() called, only when the edge class has a subtype field.
		/// </summary>
		internal static ResultRow.ReferenceColumn[] CreateReferenceColumns(
		ILhGeodatabase geodatabase,
		Data.TestData data,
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

			referenceColumns.Add(new ResultRow.ReferenceColumn("Edge Feature Class", featureClassTwo.GetName()));
			referenceColumns.Add(new ResultRow.ReferenceColumn("Edge OID", featureClassTwoRow.GetObjectID().ToString()));
			if (!string.IsNullOrEmpty(featureClassTwo.GetSubtypeField()))
			{
				referenceColumns.Add(new ResultRow.ReferenceColumn("Edge Global ID", featureClassTwoRow.GlobalID()));
			}

			return referenceColumns.ToArray();
		}

		/// <summary>
		/// Columns come before ReferenceColumns, and a name listed in both yields two entries.
		/// </summary>
		internal static void AddReferenceColumns(
		ILhGeodatabase geodatabase,
		Row row,
		TableTestData table,
		List<ResultRow.ReferenceColumn> referenceColumns,
		TableDefinition subType)
		{
			foreach (string column in table.Columns)
			{
				AddReferenceColumn(table, column, row, subType, referenceColumns, geodatabase);
			}

			foreach (string column in table.ReferenceColumns)
			{
				AddReferenceColumn(table, column, row, subType, referenceColumns, geodatabase);
			}
		}
		/// <summary>
		/// Reached only for tables with a subtype field, which the non-subtype branch needs so that
		/// FindField on that field succeeds. Empty names and fields missing from the row are
		/// skipped. A null value gives an empty string.
		/// </summary>
		private static void AddReferenceColumn(
		TableTestData table,
		string referenceColumn,
		Row row,
		TableDefinition tableDef,
		ICollection<ResultRow.ReferenceColumn> referenceColumns,
		ILhGeodatabase geodatabase)
		{
			if (!String.IsNullOrEmpty(referenceColumn))
			{
				int referenceColumnFieldIndex = row.FindField(referenceColumn);
				if (referenceColumnFieldIndex != -1)
				{
					object columnValueAsObject = row[referenceColumnFieldIndex];

					if (columnValueAsObject != null)
					{
						if (EsriUtil.IsReferenceColumnSubType(referenceColumnFieldIndex, tableDef))
						{
							string subtypeName;
							try
							{
								// Any failure here falls back to the raw value: a non-integer
								// value, or a code with no subtype, where FirstOrDefault returns
								// null. Example: a value of 7 with no subtype 7 is shown as 7.
								subtypeName = tableDef.GetSubtypes()
									.FirstOrDefault(w => w.GetCode() == int.Parse(columnValueAsObject.ToString()))
									.GetName();
							}
							catch
							{
								subtypeName = columnValueAsObject.ToString();
							}

							referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn,
													 subtypeName));
						}
						else
						{
							// A null subtype gives -1, which matches no subtype; this branch runs
							// for every non-subtype column of a subtyped table.
							object subtypeObject = row[row.FindField(tableDef.GetSubtypeField())];
							int subTypeValue = subtypeObject is DBNull || subtypeObject == null ? -1 : Convert.ToInt32(subtypeObject);

							// All of this is just to get around the QueryTable failing to retreive a default domain.
							Domain gdbDomain = null;
							// The domain is first taken from the geodatabase's column metadata for
							// this subtype code and resolved by name in the workspace. Only then
							// are the row's own field domains used.
							if (geodatabase.FeatureClasses.ContainsKey(table.Name))
							{
								var column = geodatabase.FeatureClasses[table.Name].GetColumn(referenceColumn);
								var matchingSubtypedDomain = column.SubtypedDomains.Find(subtypedDomain => subtypedDomain.SubtypeCode == subTypeValue);
								if (matchingSubtypedDomain != null)
								{
									var matchingDomainFromTool = geodatabase.Workspace.GetDomains()
										.FirstOrDefault(w => w.GetName() == matchingSubtypedDomain.DomainName);
									gdbDomain = matchingDomainFromTool;
								}
							}

							if (gdbDomain == null)
							{
								// Fallback to using ROW
								gdbDomain = GetDomain(referenceColumn, subTypeValue, referenceColumnFieldIndex, row, tableDef);
							}

							string columnValue = EsriUtil.GetColumnValue(columnValueAsObject, gdbDomain);

							referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn,
													 columnValue));
						}
					}
					else
					{
						referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn,
													 String.Empty));
					}
				}
			}
		}

		/// <summary>
		/// Same order as the subtyped overload: Columns first, then ReferenceColumns.
		/// </summary>
		private static void AddReferenceColumns(
		ILhGeodatabase geodatabase,
		Row row,
		TableTestData table,
		ICollection<ResultRow.ReferenceColumn> referenceColumns)
		{
			foreach (string column in table.Columns)
			{
				AddReferenceColumn(geodatabase, referenceColumns, column, row, table);
			}

			foreach (string column in table.ReferenceColumns)
			{
				AddReferenceColumn(geodatabase, referenceColumns, column, row, table);
			}
		}
		/// <summary>
		/// Unlike the subtyped overload, empty names are not skipped and null values go to
		/// GetColumnValue. The column's own value, when it parses as an integer, serves as the
		/// subtype code for the domain lookup. Example: a value of 2 selects the subtyped domain
		/// registered for code 2, if there is one.
		/// </summary>
		private static void AddReferenceColumn(ILhGeodatabase geodatabase, ICollection<ResultRow.ReferenceColumn> referenceColumns, string referenceColumn, Row row,
			TableTestData table)
		{
			int referenceColumnFieldIndex = row.FindField(referenceColumn);
			if (referenceColumnFieldIndex != -1)
			{
				var columnValue = row[referenceColumnFieldIndex];
				Domain gdbDomain = null;
				if (geodatabase.FeatureClasses.ContainsKey(table.Name))
				{
					int subtypeValue;
					var column = geodatabase.FeatureClasses[table.Name].GetColumn(referenceColumn);

					if (int.TryParse(columnValue?.ToString(), out subtypeValue))
					{
						var matchingSubtypedDomain = column.SubtypedDomains.Find(subtypedDomain => subtypedDomain.SubtypeCode == subtypeValue);
						if (matchingSubtypedDomain != null)
						{
							var matchingDomainFromTool = geodatabase.Workspace.GetDomains()
								.FirstOrDefault(w => w.GetName() == matchingSubtypedDomain.DomainName);
							gdbDomain = matchingDomainFromTool;
						}
					}
				}

				// Fallback to using ROW
				if (gdbDomain == null)
				{
					// The field's domain for no subtype is the final fallback.
					gdbDomain = row.GetFields()[referenceColumnFieldIndex].GetDomain(null);
				}

				string printableValue = EsriUtil.GetColumnValue(columnValue, gdbDomain);

				referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn,
														printableValue));
			}
		}

		/// <summary>
		/// Finds the subtype for the code, which is null for -1 or an unknown code, and asks the
		/// field for that subtype's domain. If none is set, it falls back to the field's default
		/// domain.
		/// </summary>
		private static Domain GetDomain(string referenceColumn, int subTypeValue,
										int referenceColumnFieldIndex, Row row, TableDefinition tableDef)
		{
			Subtype subType = tableDef.GetSubtypes().FirstOrDefault(w => w.GetCode() == subTypeValue);
			Field referenceField = row.GetFields()[referenceColumnFieldIndex];

			Domain gdbDomain = referenceField.GetDomain(subType);
			if (gdbDomain == null)
			{
				gdbDomain = referenceField.GetDomain(null);
			}
			return gdbDomain;
		}
	}
}
