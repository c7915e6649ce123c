/*
 * Index entry for one feature: its feature class ID, object ID, extent and vertices, plus a copied
 * geometry for curved polylines that are not split into vertices. Equals(IndexFeature) and Similar
 * both test whether the extents intersect rather than identity. Equals(object) falls back to base
 * reference equality, and GetHashCode returns 0 for every instance. Rectangle exposes Extent for
 * the index.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public class IndexFeature : ISimilar<IndexFeature>, IHasRect
    {
        public IndexFeature()
        {
            Vertices = new List<IndexVertex>();
        }
        public short FCID { get;set; }
        public long ID;
        
        public RectangleD Extent { get;  set; }
        public bool NullGeometry;
        public List<IndexVertex> Vertices { get;  set; }
        public Geometry Curve { get;  set; }

        public bool Equals(IndexFeature other)
        {
            return Extent.IntersectsWith(other.Extent);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public bool Similar(IndexFeature obj)
        {
            return obj.Extent.IntersectsWith(Extent);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public int Grid { get { return -1; } }

        public RectangleD Rectangle => Extent;
    }
}
