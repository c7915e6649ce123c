// Stand-in for ArcObjects geometry (ESRI.ArcGIS.Geometry): points, lines, polylines, polygons, envelopes and the
// topological operations the project calls, computed with NetTopologySuite. Shapes are stored as WKT.
// Spatial references are known by their WKID only; there is no projection engine, so Project works only
// between equal (or unknown) spatial references.
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.IO;
using NetTopologySuite.LinearReferencing;
using Nts = NetTopologySuite.Geometries;

namespace ESRI.ArcGIS.Geometry
{
    internal sealed class SpatialReference : ISpatialReference
    {
        internal SpatialReference(int wkid)
        {
            Wkid = wkid;
        }

        internal int Wkid { get; }

        internal static bool AreEqual(ISpatialReference a, ISpatialReference b) =>
            a == b || (a is SpatialReference sa && b is SpatialReference sb && sa.Wkid == sb.Wkid);
    }

    /// <summary>What every stand-in geometry shares: spatial reference, emptiness, envelope and the operators.</summary>
    public abstract class GeometryBase : IGeometry, ITopologicalOperator
    {
        internal static readonly Nts.GeometryFactory Factory = new Nts.GeometryFactory();

        public ISpatialReference SpatialReference { get; set; }
        public abstract esriGeometryType GeometryType { get; }
        public bool IsEmpty => ToNts().IsEmpty;
        public IEnvelope Envelope => new Envelope(ToNts().EnvelopeInternal) { SpatialReference = SpatialReference };

        public void SetEmpty() => Load(Factory.CreateGeometryCollection());

        /// <summary>Only between equal spatial references (or into one from an unknown one): there is no projection engine.</summary>
        public void Project(ISpatialReference newReferenceSystem)
        {
            if (newReferenceSystem == null || Geometry.SpatialReference.AreEqual(SpatialReference, newReferenceSystem))
                return;
            if (SpatialReference != null)
                throw new NotSupportedException("The stand-in cannot project between different spatial references.");
            SpatialReference = newReferenceSystem;
        }

        public void ConstructUnion(IEnumGeometry geometries)
        {
            var parts = new List<Nts.Geometry>();
            geometries.Reset();
            for (var g = geometries.Next(); g != null; g = geometries.Next())
                parts.Add(((GeometryBase)g).ToNts());
            Load(parts.Count == 0 ? Factory.CreateGeometryCollection() : Factory.BuildGeometry(parts).Union());
        }

        public void Simplify() => Load(GeometryFixer.Fix(ToNts()));

        public IGeometry Buffer(double distance) => FromNts(ToNts().Buffer(distance), SpatialReference);

        internal abstract Nts.Geometry ToNts();

        /// <summary>Replaces this geometry's shape with g (of this geometry's kind).</summary>
        internal abstract void Load(Nts.Geometry g);

        internal static GeometryBase FromNts(Nts.Geometry g, ISpatialReference spatialReference)
        {
            GeometryBase geometry;
            switch (g)
            {
                case Nts.Point _: geometry = new Point(); break;
                case Nts.MultiPoint _: geometry = new Multipoint(); break;
                case Nts.LineString _:
                case Nts.MultiLineString _: geometry = new Polyline(); break;
                case Nts.Polygon _:
                case Nts.MultiPolygon _: geometry = new Polygon(); break;
                default: geometry = new GeometryBag(); break;
            }
            geometry.Load(g);
            geometry.SpatialReference = spatialReference;
            return geometry;
        }

        internal static IGeometry FromWkt(string wkt, ISpatialReference spatialReference) =>
            FromNts(new WKTReader().Read(wkt), spatialReference);

        internal static string ToWkt(IGeometry geometry) => ((GeometryBase)geometry).ToNts().AsText();
    }

    public class Point : GeometryBase, IPoint, IConstructPoint
    {
        public double X { get; set; } = double.NaN;
        public double Y { get; set; } = double.NaN;
        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryPoint;

        /// <summary>Orders by X, then Y: 0 when both are equal.</summary>
        public int Compare(IPoint otherPoint)
        {
            int byX = X.CompareTo(otherPoint.X);
            return byX != 0 ? Math.Sign(byX) : Math.Sign(Y.CompareTo(otherPoint.Y));
        }

        /// <summary>
        /// Puts this point at a distance along the curve, kept between its ends unless the extension lets it go on
        /// along the first segment before the start or the last segment after the end.
        /// </summary>
        public void ConstructAlong(ICurve curve, esriSegmentExtension extension, double distance, bool asRatio)
        {
            var line = ((GeometryBase)curve).ToNts();
            if (asRatio)
                distance *= line.Length;
            var v = line.Coordinates;
            int n = v.Length;
            // Only esriExtendTangentAtFrom lets a negative distance run on along the first
            // segment, and only esriExtendTangentAtTo lets one past the end run on along the last.
            // Any other extension is clamped to the curve's ends here, including
            // esriExtendTangents, which in ArcObjects extends at both ends.
            var c = distance < 0 && extension == esriSegmentExtension.esriExtendTangentAtFrom
                ? new Nts.LineSegment(v[0], v[1]).PointAlong(distance / v[0].Distance(v[1]))
                : distance > line.Length && extension == esriSegmentExtension.esriExtendTangentAtTo
                    ? new Nts.LineSegment(v[n - 2], v[n - 1]).PointAlong(1 + (distance - line.Length) / v[n - 2].Distance(v[n - 1]))
                    : new LengthIndexedLine(line).ExtractPoint(Math.Max(0, Math.Min(line.Length, distance)));
            X = c.X;
            Y = c.Y;
            SpatialReference = curve.SpatialReference;
        }

        internal Nts.Coordinate Coordinate => new Nts.Coordinate(X, Y);

        internal static Point At(Nts.Coordinate c, ISpatialReference spatialReference) =>
            new Point { X = c.X, Y = c.Y, SpatialReference = spatialReference };

        internal override Nts.Geometry ToNts() =>
            double.IsNaN(X) || double.IsNaN(Y) ? Factory.CreatePoint() : Factory.CreatePoint(Coordinate);

        internal override void Load(Nts.Geometry g)
        {
            X = g.IsEmpty ? double.NaN : g.Coordinate.X;
            Y = g.IsEmpty ? double.NaN : g.Coordinate.Y;
        }
    }

    /// <summary>A two-point segment.</summary>
    public class Line : GeometryBase, ILine
    {
        public IPoint FromPoint { get; set; }
        public IPoint ToPoint { get; set; }
        public double Length => ToNts().Length;
        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryLine;

        internal override Nts.Geometry ToNts() =>
            FromPoint == null || ToPoint == null
                ? Factory.CreateLineString()
                : Factory.CreateLineString(new[] { ((Point)FromPoint).Coordinate, ((Point)ToPoint).Coordinate });

        internal override void Load(Nts.Geometry g)
        {
            var c = g.Coordinates;
            FromPoint = c.Length > 0 ? Point.At(c[0], SpatialReference) : null;
            ToPoint = c.Length > 0 ? Point.At(c[c.Length - 1], SpatialReference) : null;
        }
    }

    /// <summary>One or more paths of vertices.</summary>
    public class Polyline : GeometryBase, IPolyline, IPointCollection, ISegmentCollection
    {
        private readonly List<List<Nts.Coordinate>> paths = new List<List<Nts.Coordinate>>();

        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryPolyline;
        public double Length => ToNts().Length;

        /// <summary>Setting it replaces the first vertex, or puts one in front while the line has fewer than two.</summary>
        public IPoint FromPoint
        {
            get => paths.Count == 0 || paths[0].Count == 0 ? null : Point.At(paths[0][0], SpatialReference);
            set
            {
                var path = FirstPath();
                if (path.Count < 2 && paths.Sum(p => p.Count) < 2)
                    path.Insert(0, ((Point)value).Coordinate);
                else
                    path[0] = ((Point)value).Coordinate;
            }
        }

        /// <summary>Setting it replaces the last vertex, or appends one while the line has fewer than two.</summary>
        public IPoint ToPoint
        {
            get => paths.Count == 0 || paths[paths.Count - 1].Count == 0 ? null : Point.At(paths[paths.Count - 1].Last(), SpatialReference);
            set
            {
                var path = LastPath();
                if (paths.Sum(p => p.Count) < 2)
                    path.Add(((Point)value).Coordinate);
                else
                    path[path.Count - 1] = ((Point)value).Coordinate;
            }
        }

        /// <summary>Appends the point to the last path (before and after are Type.Missing).</summary>
        public void AddPoint(IPoint inPoint, ref object before, ref object after) => LastPath().Add(((Point)inPoint).Coordinate);

        public int SegmentCount => paths.Sum(p => Math.Max(0, p.Count - 1));

        /// <summary>
        /// Each call builds a new Line from copies of two vertices, so changing the returned
        /// segment leaves this polyline as it was. In ArcObjects the segment returned is the one
        /// the collection holds.
        /// </summary>
        public ISegment get_Segment(int index)
        {
            foreach (var path in paths)
            {
                if (index < path.Count - 1)
                    return new Line { FromPoint = Point.At(path[index], SpatialReference), ToPoint = Point.At(path[index + 1], SpatialReference), SpatialReference = SpatialReference };
                index -= Math.Max(0, path.Count - 1);
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        private List<Nts.Coordinate> FirstPath()
        {
            if (paths.Count == 0)
                paths.Add(new List<Nts.Coordinate>());
            return paths[0];
        }

        private List<Nts.Coordinate> LastPath()
        {
            if (paths.Count == 0)
                paths.Add(new List<Nts.Coordinate>());
            return paths[paths.Count - 1];
        }

        internal override Nts.Geometry ToNts()
        {
            var lines = paths.Where(p => p.Count > 1).Select(p => Factory.CreateLineString(p.ToArray())).ToArray();
            return lines.Length == 1 ? lines[0] : (Nts.Geometry)Factory.CreateMultiLineString(lines);
        }

        internal override void Load(Nts.Geometry g)
        {
            paths.Clear();
            for (int i = 0; i < g.NumGeometries; i++)
                if (g.GetGeometryN(i) is Nts.LineString line && !line.IsEmpty)
                    paths.Add(line.Coordinates.ToList());
        }
    }

    /// <summary>A polygon of one or more parts.</summary>
    public class Polygon : GeometryBase, IPolygon, IArea
    {
        private Nts.Geometry shape = Factory.CreatePolygon();

        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryPolygon;
        public IPoint Centroid => Point.At(shape.Centroid.Coordinate, SpatialReference);

        internal override Nts.Geometry ToNts() => shape;

        internal override void Load(Nts.Geometry g)
        {
            var polygons = Enumerable.Range(0, g.NumGeometries).Select(g.GetGeometryN).OfType<Nts.Polygon>().Where(p => !p.IsEmpty).ToArray();
            shape = polygons.Length == 1 ? polygons[0] : (Nts.Geometry)Factory.CreateMultiPolygon(polygons);
        }
    }

    public class PolygonClass : Polygon
    {
    }

    internal sealed class Multipoint : GeometryBase
    {
        private Nts.Geometry shape = Factory.CreateMultiPoint();

        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryMultipoint;

        internal override Nts.Geometry ToNts() => shape;

        internal override void Load(Nts.Geometry g) =>
            shape = Factory.CreateMultiPointFromCoords(g.Coordinates);
    }

    /// <summary>A collection of geometries, as made from an enumeration of shapes.</summary>
    internal sealed class GeometryBag : GeometryBase
    {
        private Nts.Geometry shape = Factory.CreateGeometryCollection();

        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryBag;

        internal override Nts.Geometry ToNts() => shape;

        internal override void Load(Nts.Geometry g) => shape = g;
    }

    internal sealed class Envelope : GeometryBase, IEnvelope, IArea
    {
        private Nts.Envelope box;

        internal Envelope(Nts.Envelope box)
        {
            this.box = box;
        }

        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryEnvelope;
        public IPoint Centroid => Point.At(box.Centre, SpatialReference);

        /// <summary>Moves the envelope, keeping its size, so that its centre is p.</summary>
        public void CenterAt(IPoint p)
        {
            double halfWidth = box.IsNull ? 0 : box.Width / 2, halfHeight = box.IsNull ? 0 : box.Height / 2;
            box = new Nts.Envelope(p.X - halfWidth, p.X + halfWidth, p.Y - halfHeight, p.Y + halfHeight);
        }

        internal override Nts.Geometry ToNts() => Factory.ToGeometry(box);

        internal override void Load(Nts.Geometry g) => box = g.EnvelopeInternal;
    }

    public class GeometryEnvironment : IConstructAngle
    {
        /// <summary>The line's angle from the x axis, in radians.</summary>
        public double ConstructLine(ILine line) =>
            Math.Atan2(line.ToPoint.Y - line.FromPoint.Y, line.ToPoint.X - line.FromPoint.X);

        /// <summary>A geometry bag of the enumerated geometries.</summary>
        public IGeometry CreateGeometryFromEnumerator(IEnumGeometry geometries)
        {
            var parts = new List<Nts.Geometry>();
            ISpatialReference spatialReference = null;
            geometries.Reset();
            for (var g = geometries.Next(); g != null; g = geometries.Next())
            {
                parts.Add(((GeometryBase)g).ToNts());
                spatialReference = spatialReference ?? g.SpatialReference;
            }
            var bag = new GeometryBag { SpatialReference = spatialReference };
            bag.Load(GeometryBase.Factory.CreateGeometryCollection(parts.ToArray()));
            return bag;
        }
    }

    public class GeometryEnvironmentClass : GeometryEnvironment
    {
    }
}
