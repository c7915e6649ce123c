// Stand-in for the ArcGIS Pro SDK's ArcGIS.Core.Geometry (only the members the project calls), written from the
// project's call sites. Each geometry wraps a NetTopologySuite geometry read from the WKT the store holds.
// NetTopologySuite has no true curves: segments are straight, so HasCurves and Segment.IsCurve are always false.
using Nts = NetTopologySuite.Geometries;

namespace ArcGIS.Core.Geometry
{
    public enum GeometryType { Unknown, Point, Envelope, Multipoint, Polyline, Polygon }

    public abstract class Geometry
    {
        internal static readonly Nts.GeometryFactory Factory = new();

        internal Geometry(Nts.Geometry shape, SpatialReference spatialReference)
        {
            Shape = shape;
            SpatialReference = spatialReference;
        }

        /// <summary>The NetTopologySuite geometry behind this one.</summary>
        internal Nts.Geometry Shape { get; }

        public SpatialReference SpatialReference { get; }

        public abstract GeometryType GeometryType { get; }

        public virtual bool IsEmpty => Shape.IsEmpty;

        public virtual Envelope Extent => new(Shape.EnvelopeInternal, SpatialReference);

        public Geometry Clone() => Create(Shape.Copy(), SpatialReference);

        internal static Geometry Create(Nts.Geometry shape, SpatialReference spatialReference) => shape switch
        {
            Nts.Point p => new MapPoint(p, spatialReference),
            Nts.MultiPoint mp => new Multipoint(mp, spatialReference),
            Nts.Polygon or Nts.MultiPolygon => new Polygon(shape, spatialReference),
            Nts.LineString or Nts.MultiLineString => new Polyline(shape, spatialReference),
            Nts.GeometryCollection c when c.IsEmpty => new Polyline(shape, spatialReference),
            _ => throw new NotSupportedException($"Geometry type {shape.GeometryType} is not supported.")
        };

        internal static Geometry FromWkt(string wkt, SpatialReference spatialReference) =>
            Create(new NetTopologySuite.IO.WKTReader(Factory.GeometryServices).Read(wkt), spatialReference);
    }

    public sealed class SpatialReference
    {
        internal SpatialReference(double xyTolerance, Envelope domain)
        {
            XYTolerance = xyTolerance;
            Domain = domain;
        }

        public double XYTolerance { get; }

        public Envelope Domain { get; }
    }

    public struct Coordinate2D
    {
        public Coordinate2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public sealed class MapPoint : Geometry
    {
        internal MapPoint(Nts.Point point, SpatialReference spatialReference) : base(point, spatialReference) { }

        public override GeometryType GeometryType => GeometryType.Point;

        public double X => IsEmpty ? double.NaN : ((Nts.Point)Shape).X;

        public double Y => IsEmpty ? double.NaN : ((Nts.Point)Shape).Y;

        internal static MapPoint At(Nts.Coordinate c, SpatialReference sr) => new(Factory.CreatePoint(new Nts.Coordinate(c.X, c.Y)), sr);
    }

    public sealed class Multipoint : Geometry
    {
        internal Multipoint(Nts.MultiPoint points, SpatialReference spatialReference) : base(points, spatialReference) { }

        public override GeometryType GeometryType => GeometryType.Multipoint;
    }

    public sealed class Envelope : Geometry
    {
        private readonly Nts.Envelope envelope;

        internal Envelope(Nts.Envelope envelope, SpatialReference spatialReference)
            : base(Factory.ToGeometry(envelope), spatialReference)
        {
            this.envelope = envelope;
        }

        public override GeometryType GeometryType => GeometryType.Envelope;

        public override bool IsEmpty => envelope.IsNull;

        public override Envelope Extent => this;

        public double XMin => IsEmpty ? double.NaN : envelope.MinX;

        public double YMin => IsEmpty ? double.NaN : envelope.MinY;

        public double XMax => IsEmpty ? double.NaN : envelope.MaxX;

        public double YMax => IsEmpty ? double.NaN : envelope.MaxY;

        public double Width => IsEmpty ? 0 : envelope.Width;

        public double Height => IsEmpty ? 0 : envelope.Height;

        public MapPoint Center => IsEmpty
            ? new MapPoint(Factory.CreatePoint(), SpatialReference)
            : MapPoint.At(envelope.Centre, SpatialReference);

        public Envelope Union(Envelope other)
        {
            var union = new Nts.Envelope(envelope);
            union.ExpandToInclude(other.envelope);
            return new Envelope(union, SpatialReference);
        }
    }

    public static class EnvelopeBuilderEx
    {
        public static Envelope CreateEnvelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference = null) =>
            new(new Nts.Envelope(xMin, xMax, yMin, yMax), spatialReference);
    }

    public sealed class ReadOnlyPointCollection : IReadOnlyList<MapPoint>
    {
        private readonly Nts.Coordinate[] coordinates;
        private readonly SpatialReference spatialReference;

        internal ReadOnlyPointCollection(Nts.Coordinate[] coordinates, SpatialReference spatialReference)
        {
            this.coordinates = coordinates;
            this.spatialReference = spatialReference;
        }

        public int Count => coordinates.Length;

        public MapPoint this[int index] => MapPoint.At(coordinates[index], spatialReference);

        public IEnumerator<MapPoint> GetEnumerator()
        {
            for (int i = 0; i < coordinates.Length; i++)
                yield return this[i];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Segment
    {
        public abstract bool IsCurve { get; }

        public abstract Coordinate2D StartCoordinate { get; }

        public abstract Coordinate2D EndCoordinate { get; }

        public abstract MapPoint StartPoint { get; }

        public abstract MapPoint EndPoint { get; }

        public abstract double Length { get; }
    }

    public sealed class LineSegment : Segment
    {
        private readonly Nts.Coordinate start, end;
        private readonly SpatialReference spatialReference;

        internal LineSegment(Nts.Coordinate start, Nts.Coordinate end, SpatialReference spatialReference)
        {
            this.start = start;
            this.end = end;
            this.spatialReference = spatialReference;
        }

        public override bool IsCurve => false;

        public override Coordinate2D StartCoordinate => new(start.X, start.Y);

        public override Coordinate2D EndCoordinate => new(end.X, end.Y);

        public override MapPoint StartPoint => MapPoint.At(start, spatialReference);

        public override MapPoint EndPoint => MapPoint.At(end, spatialReference);

        public override double Length => start.Distance(end);
    }

    /// <summary>Polylines and polygons: parts made of vertices and straight segments.</summary>
    public abstract class Multipart : Geometry
    {
        internal Multipart(Nts.Geometry shape, SpatialReference spatialReference) : base(shape, spatialReference) { }

        public ReadOnlyPointCollection Points => new(Shape.Coordinates, SpatialReference);

        public int PointCount => Shape.NumPoints;

        /// <summary>Length of the lines, or perimeter of the polygon.</summary>
        public double Length => Shape.Length;

        public bool HasCurves => false;

        /// <summary>Adds every segment of every part to the collection (created when null).</summary>
        public void GetAllSegments(ref ICollection<Segment> segments)
        {
            segments ??= new List<Segment>();
            foreach (var part in Parts())
            {
                var c = part.Coordinates;
                for (int i = 1; i < c.Length; i++)
                    segments.Add(new LineSegment(c[i - 1], c[i], SpatialReference));
            }
        }

        /// <summary>The paths of a polyline or the rings of a polygon.</summary>
        internal IEnumerable<Nts.LineString> Parts()
        {
            for (int i = 0; i < Shape.NumGeometries; i++)
            {
                switch (Shape.GetGeometryN(i))
                {
                    case Nts.Polygon polygon:
                        yield return polygon.ExteriorRing;
                        foreach (var hole in polygon.InteriorRings)
                            yield return hole;
                        break;
                    case Nts.LineString line:
                        yield return line;
                        break;
                }
            }
        }
    }

    public sealed class Polyline : Multipart
    {
        internal Polyline(Nts.Geometry shape, SpatialReference spatialReference) : base(shape, spatialReference) { }

        public override GeometryType GeometryType => GeometryType.Polyline;
    }

    public sealed class Polygon : Multipart
    {
        internal Polygon(Nts.Geometry shape, SpatialReference spatialReference) : base(shape, spatialReference) { }

        public override GeometryType GeometryType => GeometryType.Polygon;

        public double Area => Shape.Area;
    }

    public interface IGeometryEngine
    {
        Geometry Intersection(Geometry geometry1, Geometry geometry2);

        bool IsSimpleAsFeature(Geometry geometry);
    }

    public sealed class GeometryEngine : IGeometryEngine
    {
        public static IGeometryEngine Instance { get; } = new GeometryEngine();

        private GeometryEngine() { }

        /// <summary>
        /// The result is whatever type NetTopologySuite returns. Two polygons that meet only along
        /// an edge give a Polyline, and a mixed, non-empty collection throws in Create. The ArcGIS
        /// GeometryEngine instead returns a geometry of the lower dimension of the two inputs.
        /// </summary>
        public Geometry Intersection(Geometry geometry1, Geometry geometry2) =>
            Geometry.Create(geometry1.Shape.Intersection(geometry2.Shape), geometry1.SpatialReference);

        /// <summary>
        /// Points: not empty. Polylines: no segment shorter than the XY tolerance (self-crossings are allowed).
        /// Polygons: NetTopologySuite's validity (closed, non-crossing rings) and an area above zero.
        /// </summary>
        public bool IsSimpleAsFeature(Geometry geometry)
        {
            if (geometry.IsEmpty)
                return false;
            double tolerance = geometry.SpatialReference?.XYTolerance ?? 0;
            switch (geometry)
            {
                case Polygon polygon:
                    // Ring direction is not checked here, unlike ArcGIS, where a simple polygon
                    // needs clockwise outer rings and counterclockwise holes.
                    return polygon.Shape.IsValid && polygon.Area > 0;
                case Polyline polyline:
                    ICollection<Segment> segments = new List<Segment>();
                    polyline.GetAllSegments(ref segments);
                    return segments.Count > 0 && segments.All(s => s.Length > tolerance);
                // Multipoints and points pass as long as they are not empty. Coincident points are
                // not looked for, unlike ArcGIS, where a simple multipoint may not hold two points
                // within the XY tolerance.
                default:
                    return true;
            }
        }
    }
}
