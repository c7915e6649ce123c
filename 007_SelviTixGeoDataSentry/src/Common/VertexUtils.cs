using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.GeoData.Sentry.Common
{
    public static class VertexUtils
    {
        /// <summary>
        /// The vertices of the features that match the filter (null: every feature) and, when an
        /// extent is given, intersect it. endsOnly keeps the first and last vertex of each
        /// feature; flagCurves marks the vertices of features with curves as PotentialCurve.
        /// </summary>
        public static Vertex[] LoadData(FeatureClass featureClass, QueryFilter filter, Envelope extent = null, bool endsOnly = false, bool flagCurves = false, ProgressManager progressManager = null)
        {
            if (extent != null && !(filter is SpatialQueryFilter))
            {
                filter = EsriUtil.CreateQueryFilter(filter?.WhereClause, filter?.SubFields, extent);
            }

            long total = progressManager == null ? 0 : featureClass.GetCount(filter);
            long read = 0;
            var vertices = new List<Vertex>();
            using (RowCursor cursor = featureClass.Search(filter, false))
            {
                while (cursor.MoveNext())
                {
                    vertices.AddRange(GetVertices((Feature)cursor.Current, endsOnly, flagCurves));
                    progressManager?.SetProgress(++read, total);
                }
            }

            return vertices.ToArray();
        }

        public static Vertex[] LoadData(FeatureClass featureClass, string whereClause, Envelope extent, bool endsOnly, bool flagCurves, ProgressManager progressManager = null)
        {
            return LoadData(featureClass, new QueryFilter { WhereClause = whereClause }, extent, endsOnly, flagCurves, progressManager);
        }

        /// <summary>
        /// Distance from point p to the segment a-b (to the nearer end when p lies beyond it).
        /// </summary>
        public static double LineToPointDistance2D(double[] a, double[] b, double[] p)
        {
            double dx = b[0] - a[0];
            double dy = b[1] - a[1];
            double lengthSquared = dx * dx + dy * dy;
            double t = lengthSquared == 0 ? 0 : ((p[0] - a[0]) * dx + (p[1] - a[1]) * dy) / lengthSquared;
            t = Math.Max(0, Math.Min(1, t));
            double x = a[0] + t * dx - p[0];
            double y = a[1] + t * dy - p[1];
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// A point gives one vertex; a line or polygon its points in order, the first and last
        /// marked EndOrStart. A feature without a shape gives one NullGeometry vertex.
        /// </summary>
        internal static IEnumerable<Vertex> GetVertices(Feature feature, bool endsOnly, bool flagCurves)
        {
            long id = feature.GetObjectID();
            Geometry shape = feature.GetShape();

            if (shape == null || shape.IsEmpty)
            {
                yield return new Vertex { ID = id, X = double.NaN, Y = double.NaN, EndOrStart = true, NullGeometry = true };
            }
            else if (shape is MapPoint point)
            {
                yield return new Vertex { ID = id, X = point.X, Y = point.Y, EndOrStart = true };
            }
            else if (shape is Multipart multipart)
            {
                bool curve = flagCurves && multipart.HasCurves;
                var points = multipart.Points;
                int last = points.Count - 1;
                for (int i = 0; i <= last; i++)
                {
                    bool end = i == 0 || i == last;
                    if (end || !endsOnly)
                    {
                        yield return new Vertex { ID = id, X = points[i].X, Y = points[i].Y, EndOrStart = end, PotentialCurve = curve };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the vertices of a feature class page by page, keeping one cursor open.
    /// </summary>
    public class VertexLoader : IDisposable
    {
        private readonly RowCursor cursor;

        public VertexLoader(FeatureClass featureClass, string whereClause, Envelope extent = null)
        {
            cursor = featureClass.Search(EsriUtil.CreateQueryFilter(whereClause, null, extent), false);
        }

        /// <summary>
        /// The vertices of the next features, whole features only, until at least maxCount
        /// vertices are read; moreRows is false once the last feature has been read.
        /// </summary>
        public IEnumerable<Vertex> GetFeatureData(int maxCount, out bool moreRows)
        {
            var vertices = new List<Vertex>();
            moreRows = true;
            while (vertices.Count < maxCount)
            {
                if (!cursor.MoveNext())
                {
                    moreRows = false;
                    break;
                }

                vertices.AddRange(VertexUtils.GetVertices((Feature)cursor.Current, false, false));
            }

            return vertices;
        }

        public void Dispose()
        {
            cursor.Dispose();
        }
    }
}
