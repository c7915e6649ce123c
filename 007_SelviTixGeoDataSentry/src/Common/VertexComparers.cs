using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.Common
{
    /// <summary>
    /// Points are equal when they differ by no more than the tolerance on each axis. Hashes come
    /// from the point rounded to a cell (1 by 1 map units unless given), so a Join finds the pairs
    /// whose points round to the same cell: two points within tolerance on either side of a cell
    /// border (n + 0.5) are not paired.
    /// </summary>
    public class ComparerXY : IEqualityComparer<XY>
    {
        private readonly double tolerance;
        private readonly double cellWidth;
        private readonly double cellHeight;

        public ComparerXY(double tolerance)
            : this(tolerance, 1, 1)
        {
        }

        public ComparerXY(double tolerance, double cellWidth, double cellHeight)
        {
            this.tolerance = tolerance;
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
        }

        public bool Equals(XY a, XY b)
        {
            return Within(a.X, a.Y, b.X, b.Y, tolerance);
        }

        public int GetHashCode(XY point)
        {
            return CellHash(point.X, point.Y, cellWidth, cellHeight);
        }

        internal static bool Within(double x1, double y1, double x2, double y2, double tolerance)
        {
            return Math.Abs(x1 - x2) <= tolerance && Math.Abs(y1 - y2) <= tolerance;
        }

        internal static int CellHash(double x, double y, double cellWidth, double cellHeight)
        {
            return Math.Round(x / cellWidth).GetHashCode() ^ (Math.Round(y / cellHeight).GetHashCode() << 1);
        }
    }

    /// <summary>
    /// Compares vertices by position only, like ComparerXY; the feature ID plays no part.
    /// </summary>
    public class ComparerVertex : IEqualityComparer<Vertex>
    {
        private readonly double tolerance;
        private readonly double cellWidth;
        private readonly double cellHeight;

        public ComparerVertex(double tolerance, double cellWidth, double cellHeight)
        {
            this.tolerance = tolerance;
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
        }

        public bool Equals(Vertex a, Vertex b)
        {
            return EqualsWithinTolerance(a, b, tolerance);
        }

        public int GetHashCode(Vertex vertex)
        {
            return ComparerXY.CellHash(vertex.X, vertex.Y, cellWidth, cellHeight);
        }

        public static bool EqualsWithinTolerance(Vertex a, Vertex b, double tolerance)
        {
            return ComparerXY.Within(a.X, a.Y, b.X, b.Y, tolerance);
        }
    }
}
