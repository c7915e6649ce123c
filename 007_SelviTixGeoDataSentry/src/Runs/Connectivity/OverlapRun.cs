/*
 * Checks one feature class against itself, or against a second one, and reports features that lie
 * on top of each other within a gap tolerance. Execute resolves both feature classes, calls
 * Overlap, and turns the distinct failures into result rows with CreateRows before setting the
 * completion code and counts. Overlap works one grid cell at a time: it loads the first class into
 * an in-memory spatial index, then compares the second class against it with OverlapComparer. A
 * stop request is checked after each load and ends the run as Stopped. FindOverlaps is a separate
 * vertex-and-quad-tree route with its own gridding.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.SpatialIndex;
using SelviTix.GeoData.Sentry.SpatialIndex.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Sentry.Common;
using System.Drawing;

namespace SelviTix.GeoData.Sentry.Runs.Connectivity
{
	/// <summary>
	/// Test run that turns overlap findings into failed rows, or passes when there are none.
	/// </summary>
	public class OverlapRun : ProgressableTestRun
	{
		public OverlapRun(RunData data) : base(data)
		{

		}

		/// <summary>
		/// Sets CompletionCode to Stopped, Failed or Passed; FailuresCount and TotalRowsTested are
		/// filled only when the run is not stopped.
		/// </summary>
		protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
		{
			SetProgress(null);
			var OverlapData = (OverlapData)Data;
			LhFeatureClass lhFeatureClassOne = geodatabase.FeatureClasses[OverlapData.TableOne.Name];
			Logger.Debug("Got Feature Class " + lhFeatureClassOne.FullName);
			LhFeatureClass lhFeatureClassTwo = null;
			if (OverlapData.TableTwo != null)
			{
				lhFeatureClassTwo = geodatabase.FeatureClasses[OverlapData.TableTwo.Name];
				Logger.Debug("Got Feature Class " + lhFeatureClassTwo.FullName);
			}
			else
			{
				// With no second table, the class is compared with itself, so the same-class path
				// in Overlap handles self matches.
				lhFeatureClassTwo = lhFeatureClassOne;
			}

			Logger.Debug("Doing analysis");
			var IdsWithOverlaps = Overlap(geodatabase, OverlapData, lhFeatureClassOne, lhFeatureClassTwo, false, out int totalRowsTested);
			// Overlap returns null when it stops partway, so this check must come before any use
			// of its result.
			if(State == RunState.Stopping)
			{
				result.CompletionCode = CompletionCode.Stopped;
				return;
			}
			Logger.Debug("Done: " + totalRowsTested + " tested");

			// The result is a lazy Distinct query, so each Count() call runs the de-duplication
			// again.
			if (IdsWithOverlaps.Count() > 0)
			{
				result.Rows = CreateRows(geodatabase, lhFeatureClassOne, lhFeatureClassTwo, OverlapData, IdsWithOverlaps);
				result.CompletionCode = CompletionCode.Failed;
			}
			else
			{
				result.CompletionCode = CompletionCode.Passed;
			}
			// This is the full distinct count, which can exceed the rows CreateRows keeps once the
			// error limit is reached.
			result.FailuresCount = IdsWithOverlaps.Count();
			result.TotalRowsTested = totalRowsTested;
		}

		/// <summary>
		/// Returns failures de-duplicated across grid cells and counts the features loaded from the
		/// first class; it returns null if a stop is requested after a load.
		/// </summary>
		private IEnumerable<Failure> Overlap(ILhGeodatabase geodatabase,
			OverlapData data,
			LhFeatureClass lhFeatureClassOne,
			LhFeatureClass lhFeatureClassTwo,
			bool terminals,
			out int totalRowsTested)
		{
			var fcOne = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassOne);
			var fcTwo = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassTwo);

			var def = fcOne.GetDefinition();
			var extent = fcOne.GetExtent();
			double xMin, xMax, yMin, yMax;
			// An empty or missing extent falls back to the spatial reference domain, so the index
			// still gets valid bounds.
			if (extent == null || extent.IsEmpty)
			{
				var domain = def.GetSpatialReference().Domain;
				xMin = domain.XMin;
				xMax = domain.XMax;
				yMin = domain.YMin;
				yMax = domain.YMax;
			}
			else
			{
				xMin = extent.XMin;
				xMax = extent.XMax;
				yMin = extent.YMin;
				yMax = extent.YMax;
			}

			Logger.Debug("Calculating Grid Sizes");
			var grids = SpatialIndexUtils.GetGridInfos(geodatabase, lhFeatureClassOne, lhFeatureClassTwo, 500000);
			Logger.Debug("Finished Calculating Grid Sizes. Using " + grids.Count() + " grids");
			int totalCompared = 0;
			totalRowsTested = 0;
			var cancelTracker = new RunCancelTracker(this);
			var errors = new List<Failure>();
			int count = 0;
			foreach (var grid in grids)
			{
				var sameFc = fcOne == fcTwo;
				var percentagePerGrid = 100.0 / grids.Count();
				if (!sameFc)
				{
					percentagePerGrid /= 2;
				}
				// Each cell uses two progress steps: 2*count for loading and 2*count+1 for
				// comparing. With 3 cells there are 6 steps, and cell index 1 uses steps 2 and 3.
				var progressManager = GetProgressManager((int)(grids.Count() * 2), count * 2, 100);
				// The index spans the whole class extent, but only features inside the current
				// cell are loaded into it.
				var spatialIndex = new InMemorySpatialIndex<IndexFeature>(new RectangleD(xMin, yMin, xMax - xMin, yMax - yMin));
				Logger.Debug("Reading Feature Class");
				SpatialIndexUtils.LoadData(spatialIndex, fcOne, -1, false, "", grid.Extent, terminals, out int totalCount, cancelTracker, progressManager);
				if (State == RunState.Stopping) return null;
				totalRowsTested += totalCount;

				Logger.Debug("Read Feature Class: " + totalRowsTested);

				progressManager = GetProgressManager((int)(grids.Count() * 2), count * 2 + 1, 100);
				// The same-class flag and the gap tolerance go to the compare, and OverlapComparer
				// decides which candidates overlap.
				var errorFeatures = SpatialIndexUtils.CompareData(spatialIndex, fcTwo, fcOne == fcTwo, "", grid.Extent, data.GapTolerance, new OverlapComparer(data.GapTolerance), out int compared, progressManager);
				errors.AddRange(errorFeatures);
				totalCompared += compared;

				Logger.Debug("Compared: " + totalCompared);

				count++;
			}
			// FailureComparer removes repeats, such as a pair found again in a neighbouring cell.
			return errors.Distinct(new FailureComparer());
		}

		/// <summary>
		/// Finds overlaps as vertices that fall within the gap tolerance of another feature's
		/// segment without sharing a vertex with that feature; totalFeatureCount is the first
		/// class's count.
		/// </summary>
		private OverlapFailure[] FindOverlaps(ILhGeodatabase geodatabase,
			OverlapData OverlapData,
			LhFeatureClass lhFeatureClassOne,
			LhFeatureClass lhFeatureClassTwo,
			out long totalFeatureCount)
		{
			var fcOne = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassOne);
			var fcTwo = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassTwo);

			// Sameness is decided by name, which turns on ID self-exclusion and the reuse of one
			// vertex load.
			var identical = (lhFeatureClassOne.Name == lhFeatureClassTwo.Name);

			var xyTolerance = fcOne.GetDefinition().GetSpatialReference().XYTolerance;
			var overlaps = new List<OverlapFailure>();

			totalFeatureCount = fcOne.FeatureCountSafe();
			long FeatureCount2 = totalFeatureCount;
			if (!identical)
				FeatureCount2 = fcTwo.FeatureCountSafe();
			var cancelTracker = new RunCancelTracker(this);
			int ProgressPadding = 150000;
			LogDebug("Calculating Grid Sizes");
			var grids = new List<IList<GridInfo>>();
			// Gridding is used only when a class has more than ProgressPadding features; otherwise
			// a single ungridded cell covers everything.
			if (totalFeatureCount > ProgressPadding || FeatureCount2 > ProgressPadding)
			{
				grids.Add(geodatabase.GetGridInfo(lhFeatureClassOne.Name, "", ProgressPadding));
			}
			if (FeatureCount2 > ProgressPadding)
			{
				grids.Add(geodatabase.GetGridInfo(lhFeatureClassTwo.Name, "", ProgressPadding));
			}
			IList<GridInfo> bestGrid = null;
			if (grids.Count == 0)
			{
				bestGrid = new List<GridInfo>();
				// The null extent is replaced by the union of both extents when the cell is
				// processed.
				bestGrid.Add(new GridInfo { Extent = null, count = totalFeatureCount });
			}
			else
			{
				//pick the grid with the most grid squares
				bestGrid = grids.Aggregate((i1, i2) => i1.Count > i2.Count ? i1 : i2);
			}

			LogDebug("Using " + bestGrid.Count + " grids");
			int gridsDone = 0;
			foreach (var grid in bestGrid)
			{
				gridsDone++;

				LogDebug("Processing grid " + gridsDone + " which has " + grid.count + " features");

				if (grid.Extent == null)
				{
					// This writes into the GridInfo object, so the filled-in extent stays on it
					// after the loop.
					grid.Extent = fcTwo.GetExtent().Union(fcOne.GetExtent());
				}
				QuadTree<LhFeature> tree = null;
				Dictionary<long, Vertex[]> myFeatureDictionary = null;
				LogDebug("Loading feature class 2 data");
				var secondFcVertices = VertexUtils.LoadData(fcTwo, "", grid.Extent, false, true);
				// The quad tree uses integer bounds padded by one unit on each side. For XMin 10.7
				// the left edge becomes 9, which keeps truncated feature boxes inside.
				tree = new QuadTree<LhFeature>(new System.Drawing.Rectangle((int)grid.Extent.XMin - 1, (int)grid.Extent.YMin - 1, (int)grid.Extent.Width + 2, (int)grid.Extent.Height + 2));
				LogDebug("Loading data into quad tree");
				// Builds one bounding box per feature ID from its vertices. The low corner is
				// truncated and the high corner rounded up, so the box covers every vertex.
				secondFcVertices.GroupBy(w => w.ID).Select(w =>
				{
					var feature = new LhFeature { ID = w.Key };
					feature.Extent = new Rectangle((int)w.Min(y => y.X),
						(int)w.Min(y => y.Y),
						(int)Math.Ceiling(w.Max(y => y.X)) - (int)w.Min(y => y.X),
						(int)Math.Ceiling(w.Max(y => y.Y)) - (int)w.Min(y => y.Y));
					// Min over booleans is true only when every vertex is flagged, so a feature is
					// skipped only if its whole geometry is null.
					feature.NullGeometry = w.Min(y => y.NullGeometry);
					return feature;
				}).Where(w => !w.NullGeometry).ForEach(w => tree.Insert(w));
				GC.Collect();
				LogDebug("Creating Feature Dictionary");
				myFeatureDictionary = secondFcVertices.GroupBy(w => w.ID)
					.ToDictionary(w => w.Key, w => w.ToArray());
				LogDebug("Loading feature class 1 data");
				IEnumerable<Vertex> firstFcVertices = null;
				if (identical)
				{
					// For a self-comparison, only end and start vertices are checked, taken from
					// the vertices already loaded.
					firstFcVertices = secondFcVertices.Where(w => w.EndOrStart);
				}
				else
				{
					firstFcVertices = VertexUtils.LoadData(fcOne, "", grid.Extent, true, true);
				}
				GC.Collect();

				// Pairs each checked vertex with every vertex that ComparerVertex treats as equal
				// within the XY tolerance, keeping pairs where either side is an end or start.
				var joinedEndsSetOne = firstFcVertices.Join(
					secondFcVertices,
					w => w,
					x => x,
					(w, x) => new JoinedVertex { ReportVertex = w, CompareVertex = x },
					new ComparerVertex(xyTolerance, 1, 1)).Where(w => w.CompareVertex.EndOrStart || w.ReportVertex.EndOrStart);
				if (identical)
				{
					// Drops matches of a feature with itself.
					joinedEndsSetOne = joinedEndsSetOne.Where(w => w.CompareVertex.ID != w.ReportVertex.ID);
				}

				LogDebug("Calculating Unconnected Vertices");
				// Checked vertices with no coincident partner are the only ones tested for
				// overlap.
				var startRows = firstFcVertices.Except(joinedEndsSetOne.Select(w => w.ReportVertex)).ToList();
				LogDebug("Calculating Connected Features");
				// Maps each reporting feature ID to the IDs it already meets at a shared vertex.
				var connectedFeatures = (from w in joinedEndsSetOne
										 group w by w.ReportVertex.ID into w
										 select w).ToDictionary(w => w.Key,
											 w => (from x in w select x.CompareVertex.ID).ToArray());
				LogDebug("Calculating Overlaps");
				foreach (var vertex in startRows)
				{
					if (!vertex.PotentialCurve)
					{
						// The search rectangle is widened by the gap tolerance, so nearby segments
						// are returned as candidates.
						var actualFeatures = tree.Query(vertex.GetRectangle((float)OverlapData.GapTolerance));
						if (identical)
						{
							actualFeatures = actualFeatures.Where(w => w.ID != vertex.ID);
						}

						IEnumerable<long> connected = new long[] { };
						if (connectedFeatures.ContainsKey(vertex.ID))
						{
							connected = connectedFeatures[vertex.ID];
						}

						if (actualFeatures.Count() > 0)
						{
							foreach (var feature in actualFeatures)
							{
								// Features already joined at a vertex count as connected, not
								// overlapping.
								if (!connected.Contains(feature.ID))
								{
									var compLines = myFeatureDictionary[feature.ID].ToArray();

									// Walks consecutive vertex pairs as segments and stops at the
									// first one flagged as a potential curve.
									for (int j = 0; j < (compLines.Length - 1); j++)
									{
										if (compLines[j].PotentialCurve == true)
										{
											break;
										}

										// An overlap means the vertex lies within the gap
										// tolerance of the segment but matches neither endpoint,
										// so touching at an endpoint is not reported.
										if (!ComparerVertex.EqualsWithinTolerance(compLines[j], vertex, xyTolerance)
											&& !ComparerVertex.EqualsWithinTolerance(compLines[j + 1], vertex, xyTolerance)
											&& VertexUtils.LineToPointDistance2D(
												new double[] { compLines[j].X, compLines[j].Y },
												new double[] { compLines[j + 1].X, compLines[j + 1].Y },
												new double[] { vertex.X, vertex.Y }) < OverlapData.GapTolerance)
										{
											// One failure per vertex and feature; the break skips
											// that feature's remaining segments.
											overlaps.Add(new OverlapFailure { Oid = vertex.ID, SecondaryOid = feature.ID });
											break;
										}
									}
								}
							}
						}

						LogDebug("Finished Calculating Overlaps");
					}
				}
			}
			return overlaps.ToArray();
		}

		/// <summary>
		/// Builds result rows with the second class's row as the reported feature and the first
		/// class's OID as a reference, and raises OnTestErrorFound for each row.
		/// </summary>
		private ResultRow[] CreateRows(ILhGeodatabase geodatabase,
			LhFeatureClass lhFeatureClassOne,
			LhFeatureClass lhFeatureClassTwo,
			OverlapData OverlapData,
			IEnumerable<Failure> oids)
		{
			var rows = new List<ResultRow>();

			// The other ID (SecondaryOid) always comes from layer one, which was indexed.
			string TableName = OverlapData.TableOne.Name;

			foreach (var reportRow in oids)
			{
				// Rows stop growing once the count passes MaxErrors. With MaxErrors 100, row 101
				// is still added, and later rows are only reported when ExportAllErrors is set.
				bool rowLimit = rows.Count > Data.MaxErrors;

				if (rowLimit && !Data.ExportAllErrors)
					break;

				var featureSecond = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassTwo);
				var defSecond = featureSecond.GetDefinition();
				// Oid is read from the second class, matching how the compare reports IDs.
				var rowSecond = featureSecond.GetRow(reportRow.Oid);
				var references = new List<ResultRow.ReferenceColumn>();
				references.Add(new ResultRow.ReferenceColumn(TableName + ".OID", reportRow.SecondaryOid.ToString()));
				var globalId = rowSecond.GlobalID();
				ResultRow row;
				// In a single-table run, reference columns come from the one row; with two tables,
				// the first class's row is opened for them.
				if (OverlapData.TableTwo == null)
				{
					references.AddRange(ConnectivityRun.CreateReferenceColumns(geodatabase, OverlapData, rowSecond, featureSecond));
				}
				else
				{
					var featureFirst = geodatabase.WorkspaceCache.OpenFeatureClass(lhFeatureClassOne);
					var defFirst = featureFirst.GetDefinition();
					var rowFirst = featureFirst.GetRow(reportRow.SecondaryOid);

					references.AddRange(ConnectivityRun.CreateReferenceColumns(geodatabase, OverlapData, rowFirst, defFirst, rowSecond, defSecond));
				}
				row = new ResultRow(Geodatabase, rowSecond, references.ToArray());

				OnTestErrorFound(row);
				if (!rowLimit)
				{
					rows.Add(row);
				}
			}
			return rows.ToArray();
		}

		/// <summary>
		/// Flags candidates that share a collinear stretch with a shape, or intersect it when a
		/// candidate carries a curve.
		/// </summary>
		private class OverlapComparer : ISpatialComparer
		{
			private double _tolerance;

			public OverlapComparer(double tolerance)
			{
				_tolerance = tolerance;
			}

			/// <summary>
			/// The same ID can be added several times, once for each overlapping segment pair;
			/// Overlap removes repeats later.
			/// </summary>
			public IEnumerable<long> FindErrors(Geometry shape, IEnumerable<IndexFeature> candidateFeatures)
			{
				var resultSet = new List<long>();

				var curveFeatures = candidateFeatures.Where(w => w.Curve != null);
				// The segment test runs only if some candidate has no curve, but it then loops
				// over every candidate, curved ones included.
				if (candidateFeatures.Where(w=>w.Curve == null).Count() > 0)
				{
					MapPoint[] shapeVertices = null;
					// A point yields one vertex, so the segment loop below does not run for it.
					if (shape.GeometryType == GeometryType.Point)
					{
						shapeVertices = new MapPoint[] { (MapPoint)shape }.ToArray();
					}
					else if (shape.GeometryType == GeometryType.Polyline)
					{
						shapeVertices = ((Polyline)shape).Points.ToArray();
					}
					else if (shape.GeometryType == GeometryType.Polygon)
					{
						shapeVertices = ((Polygon)shape).Points.ToArray();
					}

					for (int i = 0; i < shapeVertices.Length - 1; i++)
					{
						var x1 = shapeVertices[i].X;
						var y1 = shapeVertices[i].Y;
						var x2 = shapeVertices[i + 1].X;
						var y2 = shapeVertices[i + 1].Y;
						foreach (var feature in candidateFeatures)
						{
							for (int j = 0; j < feature.Vertices.Count - 1; j++)
							{
								var x3 = feature.Vertices[j].X;
								var y3 = feature.Vertices[j].Y;
								var x4 = feature.Vertices[j + 1].X;
								var y4 = feature.Vertices[j + 1].Y;

								// GeometryFunctions.overlapingline compares the shape's segment
								// with the candidate's segment using the tolerance.
								if (GeometryFunctions.overlapingline(x1, y1, x2, y2, x3, y3, x4, y4, _tolerance))
									resultSet.Add(feature.ID);
							}
						}
					}
				}
				if (curveFeatures.Count() > 0)
				{
					foreach (var feature in curveFeatures)
					{
						// Curved candidates use a true geometric intersection, and any non-empty
						// result counts.
						var intersect = GeometryEngine.Instance.Intersection(shape, feature.Curve);
						if (intersect != null && !intersect.IsEmpty)
						{
							resultSet.Add(feature.ID);
						}
					}
				}
				return resultSet;
			}
		}

		/// <summary>
		/// Holds one reported feature ID, the other feature's ID, and an optional global ID.
		/// </summary>
		internal class OverlapFailure
		{
			internal long Oid { get; set; }
			internal long SecondaryOid { get; set; }
			internal string GlobalId { get; set; }
		}
	}
}
