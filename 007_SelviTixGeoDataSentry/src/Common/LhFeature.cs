/*
 * A feature reduced to an ID and an integer bounding box, which CalculateGrids places in one cell
 * of a regular grid, or marks -1 when the box spans several cells.
 */
using System;
using System.Drawing;

namespace SelviTix.GeoData.Sentry.Common
{
    public class LhFeature:IHasRect
    {
        public long ID;

        private int _grid;

        public Rectangle Extent { get; set; }

        public bool NullGeometry;

        /// <summary>
        /// Example: full extent left 0 and bottom 100, cellSize 10, numXGrids 5; an extent from x
        /// 23 to 27 and y 91 to 95 gives column 2 and row 0 at both corners, so the grid is 2 + 5*0
        /// = 2.
        /// </summary>
        public void CalculateGrids(Rectangle fullExtent, Double cellSize, int numXGrids)
        {
            var objectID = ID;//for debugging

            var xstart = (int)Math.Floor(((double)(this.Extent.Left - fullExtent.Left)) / cellSize);
            var ystart = (int)Math.Floor(((double)(fullExtent.Bottom - this.Extent.Bottom)) / cellSize);

            var xend = (int)Math.Floor(((double)(this.Extent.Right - fullExtent.Left)) / cellSize);
            var yend = (int)Math.Floor(((double)(fullExtent.Bottom - this.Extent.Top)) / cellSize);
            if (xstart == xend && yend == ystart)
                _grid = xstart + numXGrids * yend;
            else
                _grid = -1;// for features that span multiple grids
        }

        /// <summary>
        /// Overlapping extents count as equal here, while Equals(object) keeps reference equality.
        /// </summary>
        public bool Equals(LhFeature other)
        {
            return this.Extent.IntersectsWith(other.Extent);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public int Grid => _grid;

        public RectangleF Rectangle { get { return this.Extent; } }
    }
}
