using System;
using System.Drawing;
using SelviTix.GeoData.Sentry.SpatialIndex;

namespace SelviTix.GeoData.Sentry.Common
{
    /// <summary>
    /// One vertex of a feature, as read by VertexUtils and VertexLoader. A feature with no shape
    /// gives one vertex with NullGeometry set and NaN coordinates, which match no other vertex.
    /// </summary>
    public class Vertex : IEquatable<Vertex>
    {
        public long ID;
        public double X;
        public double Y;
        public bool EndOrStart;
        public bool PotentialCurve;
        public bool NullGeometry;

        /// <summary>
        /// The square of side twice the tolerance centred on the vertex.
        /// </summary>
        public RectangleF GetRectangle(float tolerance)
        {
            return new RectangleF((float)X - tolerance, (float)Y - tolerance, tolerance * 2, tolerance * 2);
        }

        public RectangleD GetRectangleD(float tolerance)
        {
            return new RectangleD(X - tolerance, Y - tolerance, tolerance * 2.0, tolerance * 2.0);
        }

        /// <summary>
        /// Two vertices are equal when they belong to the same feature and lie on the same spot.
        /// </summary>
        public bool Equals(Vertex other)
        {
            return other != null && ID == other.ID && X.Equals(other.X) && Y.Equals(other.Y);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Vertex);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode() ^ X.GetHashCode() ^ (Y.GetHashCode() << 1);
        }
    }

    public struct XY
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class JoinedVertex
    {
        public Vertex ReportVertex { get; set; }
        public Vertex CompareVertex { get; set; }
    }

    public class VertexPair<TReport, TCompare>
    {
        public VertexPair(TReport reportVertex, TCompare compareVertex)
        {
            ReportVertex = reportVertex;
            CompareVertex = compareVertex;
        }

        public TReport ReportVertex { get; }
        public TCompare CompareVertex { get; }
    }
}
