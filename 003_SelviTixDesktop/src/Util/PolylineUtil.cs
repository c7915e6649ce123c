/*
 * Static helpers that rebuild polylines vertex by vertex: moving the end, prepending start points,
 * and cutting a line at a distance from either end. They also find a shared endpoint, measure an
 * angle and place points beyond the ends. Each rebuilt line starts empty, takes the source's
 * spatial reference, and is filled through AddPoint, which appends, so vertex order follows the
 * order of the AddPoint calls. Because only points are copied, curved segments come back as
 * straight ones.
 */
using System;
using ESRI.ArcGIS.Geometry;

namespace SelviTix.Desktop.Util
{
    public class PolylineUtil
    {
        public static void AddPoint(IPointCollection collection, IPoint point)
        {
            // Passing Type.Missing for both the before and after arguments appends the point at
            // the end of the collection.
            object missing = Type.Missing;
            collection.AddPoint(point, ref missing, ref missing);
        }

        /// <summary>
        /// Keeps segments 0 through hitSegmentIndex, ends the copy at newToPoint and drops all
        /// later segments; for example, line A-B-C-D with hitSegmentIndex 1 gives A, B, newToPoint.
        /// hitSegmentIndex must be a valid index for get_Segment.
        /// </summary>
        public static IPolyline UpdateToPoint(IPolyline polyline, IPoint newToPoint, int hitSegmentIndex)
        {
            IPointCollection newLineCollection = new ESRI.ArcGIS.Geometry.Polyline();
            ((IGeometry)newLineCollection).SpatialReference = polyline.SpatialReference;
            ISegmentCollection collection = (ISegmentCollection)polyline;
            AddPoint(newLineCollection, polyline.FromPoint);
            for (int i = 0; i <= hitSegmentIndex; i++)
            {
                ISegment segment = collection.get_Segment(i);
                IPoint point = new ESRI.ArcGIS.Geometry.Point();
                if (i == hitSegmentIndex)
                {
                    // This sets the end point on a separate line from the segment's start before
                    // measuring, so the point built just below lands on newToPoint.
                    ISegment hitSegment = new Line();
                    hitSegment.FromPoint = segment.FromPoint;
                    hitSegment.ToPoint = newToPoint;
                    ((IConstructPoint) point).ConstructAlong(hitSegment, esriSegmentExtension.esriNoExtension, hitSegment.Length, false);
                }
                else
                {
                    ((IConstructPoint) point).ConstructAlong(segment, esriSegmentExtension.esriNoExtension, segment.Length, false);
                }
                AddPoint(newLineCollection, point);
            }
            return (IPolyline)newLineCollection;
        }

        /// <summary>
        /// Prepends the given points, in argument order, before the original vertices; points P and
        /// Q with line A-B-C give P, Q, A, B, C. With no arguments the result is a straight-segment
        /// copy.
        /// </summary>
        public static IPolyline UpdateFromPoint(IPolyline polyline, params IPoint[] newFromPoint)
        {
            ISegmentCollection collection = (ISegmentCollection)polyline;
            IPointCollection newLineCollection = new ESRI.ArcGIS.Geometry.Polyline();
            ((IGeometry)newLineCollection).SpatialReference = polyline.SpatialReference;

            foreach (IPoint p in newFromPoint)
            {
                AddPoint(newLineCollection, p);
            }

            AddPoint(newLineCollection, polyline.FromPoint);
            for (int i = 0; i < collection.SegmentCount; i++)
            {
                ISegment segment = collection.get_Segment(i);
                AddPoint(newLineCollection, segment.ToPoint);
            }
            return (IPolyline)newLineCollection;
        }

        /// <summary>
        /// Returns the part of the line from a point offset back from its end, running toward the
        /// start with vertices reversed. Segments A-B and B-C of length 10 with offset 4 give a
        /// point 4 short of C, then B, then A.
        /// </summary>
        public static IPolyline BuildBackwards(IPolyline polyline, double offset)
        {
            IPointCollection newPoly = new ESRI.ArcGIS.Geometry.Polyline();
            ((IPolyline)newPoly).SpatialReference = polyline.SpatialReference;

            ISegmentCollection segments = (ISegmentCollection)polyline;
            ISegment lastSegment = segments.get_Segment(segments.SegmentCount - 1);
            IPoint offsetPoint = new ESRI.ArcGIS.Geometry.Point();

            // A two-point polyline with swapped ends acts as the reversed segment, so
            // ConstructAlong measures from the segment's end; the offset point uses only the last
            // segment.
            IPolyline reverseSegment = new ESRI.ArcGIS.Geometry.Polyline();
            reverseSegment.ToPoint = lastSegment.FromPoint;
            reverseSegment.FromPoint = lastSegment.ToPoint;
            reverseSegment.SpatialReference = lastSegment.SpatialReference;

            ((IConstructPoint)offsetPoint).ConstructAlong(
                reverseSegment,
                esriSegmentExtension.esriNoExtension,
                offset,
                false);

            AddPoint(newPoly, offsetPoint);

            double accLength = 0;
            for (int i = segments.SegmentCount - 1; i >= 0; i--)
            {
                ISegment segment = segments.get_Segment(i);

                reverseSegment = new ESRI.ArcGIS.Geometry.Polyline();
                reverseSegment.ToPoint = segment.FromPoint;
                reverseSegment.FromPoint = segment.ToPoint;
                reverseSegment.SpatialReference = segment.SpatialReference;

                accLength += reverseSegment.Length;
                // The strict comparison skips vertices at or before the offset point: with offset
                // 10 and a last segment of 10, the offset point is B itself, so B is not added
                // twice.
                if (accLength > offset)
                {
                    IPoint inPoint = new ESRI.ArcGIS.Geometry.Point();
                    ((IConstructPoint)inPoint).ConstructAlong(
                        reverseSegment,
                        esriSegmentExtension.esriNoExtension,
                        reverseSegment.Length,
                        false);

                    // The full-length point on a reversed segment is the segment's FromPoint, so
                    // vertices are added going toward the start.
                    AddPoint(newPoly, inPoint);
                }
            }

            return (IPolyline)newPoly;
        }

        /// <summary>
        /// Mirrors BuildBackwards from the start: segments A-B and B-C of length 10 with offset 4
        /// give a point 4 past A, then B, then C. The offset point uses only the first segment.
        /// </summary>
        public static IPolyline BuildForward(IPolyline polyline, double offset)
        {
            IPointCollection newPoly = new ESRI.ArcGIS.Geometry.Polyline();
            ((IPolyline)newPoly).SpatialReference = polyline.SpatialReference;

            ISegmentCollection segments = (ISegmentCollection)polyline;
            ISegment firstSegment = segments.get_Segment(0);
            IPoint offsetPoint = new ESRI.ArcGIS.Geometry.Point();
            ((IConstructPoint)offsetPoint).ConstructAlong(
                firstSegment,
                esriSegmentExtension.esriNoExtension,
                offset,
                false);

            AddPoint(newPoly, offsetPoint);

            double accLength = 0;
            for (int i = 0; i < segments.SegmentCount; i++)
            {
                ISegment segment = segments.get_Segment(i);
                accLength += segment.Length;
                if (accLength > offset)
                {
                    IPoint inPoint = new ESRI.ArcGIS.Geometry.Point();
                    ((IConstructPoint)inPoint).ConstructAlong(
                        segment,
                        esriSegmentExtension.esriNoExtension,
                        segment.Length,
                        false);

                    AddPoint(newPoly, inPoint);
                }
            }

            return (IPolyline)newPoly;
        }

        /// <summary>
        /// Returns the end of line1 that coincides with either end of line2, or null if none does.
        /// ToPoint is checked first, so it is the one returned when both ends match. Compare
        /// returns 0 for equal points.
        /// </summary>
        public static IPoint FindSharedEndPoint(IPolyline line1, IPolyline line2)
        {
            IPoint fullyShared = null;
            //if either of 1's endpoints match either of 2's endpoints.
            if (line1.ToPoint.Compare(line2.ToPoint) == 0 || line1.ToPoint.Compare(line2.FromPoint) == 0)
            {
                fullyShared = line1.ToPoint;
            }
            else if (line1.FromPoint.Compare(line2.FromPoint) == 0 || line1.FromPoint.Compare(line2.ToPoint) == 0)
            {
                fullyShared = line1.FromPoint;
            }

            return fullyShared;
        }

        /// <summary>
        /// Converts the radians from ConstructLine, for the line from the polyline's start to the
        /// point, into degrees; a point due east of the start gives 0 and one due north gives 90.
        /// </summary>
        public static double GetAngleInDegrees(IPoint point, IPolyline polyline)
        {
            double rtnAngle;
            ILine angle = new Line();
            angle.FromPoint = polyline.FromPoint;
            angle.ToPoint = point;
            IConstructAngle geometryEnv = (IConstructAngle)new GeometryEnvironment();

            rtnAngle = geometryEnv.ConstructLine(angle) * (180.0 / Math.PI);

            return rtnAngle;
        }

        /// <summary>
        /// A negative distance with the from-tangent extension places the point behind the start
        /// along the first segment's direction; distance 5 lands 5 units before FromPoint.
        /// </summary>
        public static IPoint CreatePointBeforeFrom(IPolyline polyline, double distance)
        {
            IPoint point = new ESRI.ArcGIS.Geometry.Point();
            ((IConstructPoint)point).ConstructAlong((ISegment)((ISegmentCollection)polyline).get_Segment(0), esriSegmentExtension.esriExtendTangentAtFrom, -distance, false);
            return point;
        }

        /// <summary>
        /// Measures past the full length with the to-tangent extension; a 100-unit line and
        /// distance 5 give a point 5 units beyond ToPoint.
        /// </summary>
        public static IPoint CreatePointAfterTo(IPolyline polyline, double distance)
        {
            IPoint point = new ESRI.ArcGIS.Geometry.Point();
            ((IConstructPoint)point).ConstructAlong((ICurve)polyline, esriSegmentExtension.esriExtendTangentAtTo, polyline.Length + distance, false);
            return point;
        }
    }
}
