/*
 * Axis-aligned rectangle with double coordinates, where X and Y are the minimum corner as the
 * loaders build it. Intersection and point containment use half-open bounds, so shapes that only
 * touch at an edge do not intersect. Rectangle containment is inclusive on both sides.
 */
namespace SelviTix.GeoData.Sentry.SpatialIndex
{
   public struct RectangleD
    {
        public RectangleD(double x, double y, double width, double height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
        public double Height { get; set; }
        public double Width { get; set; }
        public double Y { get; set; }
        public double X { get; set; }
        /// <summary>
        /// A zero or negative width or height counts as empty.
        /// </summary>
        public bool IsEmpty { get { return Width <= 0 || Height <= 0; } }
        public bool IntersectsWith(RectangleD rect)
        {
            return (rect.X < X + Width) &&
                (X < rect.X + rect.Width) &&
                (rect.Y < Y + Height) &&
                (Y < rect.Y + rect.Height);
        }

        public bool Contains(double x, double y)
        {
            return (X <= x && x < X + Width && Y <= y && y < Y + Height);
        }

        /// <summary>
        /// Each side grows by tolerance. For example, X=10, Width=4 and tolerance 1 give X 9 and
        /// Width 6.
        /// </summary>
        public RectangleD Expand(double tolerance)
        {
            var retVal = new RectangleD()
            {
                X = X - tolerance,
                Y = Y - tolerance,
                Height = Height + tolerance + tolerance,
                Width = Width + tolerance + tolerance,
            };

            return retVal;
        }

        public bool Contains(RectangleD rect)
        {
            return (X <= rect.X && rect.X + rect.Width <= X + Width && Y <= rect.Y && rect.Y + rect.Height <= Y + Height);
        }

        public double Left { get { return X; } }

        public double Top { get { return Y; } }
    }    
}
