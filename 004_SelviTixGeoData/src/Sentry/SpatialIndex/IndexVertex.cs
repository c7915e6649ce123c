/*
 * One serializable feature vertex, keyed by feature ID; its rectangle is a 1-by-1 box anchored at
 * the point.
 */
using System;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    [Serializable]
    public class IndexVertex : IHasRect
    {
        public long ID;
        public double X;
        public double Y;
        public bool NullGeometry;
        public bool EndOrStart;

        public RectangleD Rectangle => new RectangleD(X, Y, 1, 1);
    }
}
