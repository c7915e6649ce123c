using System;

namespace SelviTix.GeoData.Sentry.SpatialIndex.Connectivity
{
    public static class GeometryFunctions
    {
        /// <summary>
        /// True when segment (x3,y3)-(x4,y4) lies along segment (x1,y1)-(x2,y2): both its ends are
        /// within the tolerance of the first segment's line, and the two share more than the
        /// tolerance of length. Segments that only meet at an end do not overlap.
        /// </summary>
        public static bool overlapingline(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double tolerance)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            var length = Math.Sqrt(dx * dx + dy * dy);
            if (length <= tolerance)
            {
                return false;
            }

            var ux = dx / length;
            var uy = dy / length;

            // Distances of the second segment's ends from the first segment's line.
            var d3 = Math.Abs((x3 - x1) * uy - (y3 - y1) * ux);
            var d4 = Math.Abs((x4 - x1) * uy - (y4 - y1) * ux);
            if (d3 > tolerance || d4 > tolerance)
            {
                return false;
            }

            // Positions of the second segment's ends along the first segment.
            var t3 = (x3 - x1) * ux + (y3 - y1) * uy;
            var t4 = (x4 - x1) * ux + (y4 - y1) * uy;
            var shared = Math.Min(length, Math.Max(t3, t4)) - Math.Max(0, Math.Min(t3, t4));

            return shared > tolerance;
        }
    }
}
