/*
 * One GetGrids cell: its feature count and its envelope, which is null when the whole class fit in
 * one cell.
 */
using ArcGIS.Core.Geometry;

namespace SelviTix.GeoData.Common.Util
{
    public class GridInfo
    {
        public long count;
        public Envelope Extent;
    }
}
