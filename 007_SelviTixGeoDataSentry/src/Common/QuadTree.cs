/*
 * Spatial lookup of items by their RectangleF. QuadTree wraps one root Node. Insert walks down
 * through children whose bounds contain the item. Query visits only the children whose bounds
 * intersect the area. A node splits into four quadrants once it holds more than MaxItems items, as
 * long as it is above MaxDepth.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SelviTix.GeoData.Sentry.Common
{
    /// <summary>
    /// Bounding rectangle of an item kept in a QuadTree.
    /// </summary>
    public interface IHasRect
    {
        /// <summary>
        /// Insert reads this value at insertion time, and it is read again on every Query.
        /// </summary>
        RectangleF Rectangle { get; }
    }

    /// <summary>
    /// Region quadtree over a fixed rectangle. An item is kept in the smallest node whose bounds
    /// hold its whole rectangle; items outside the bounds stay in the root. Rectangles that only
    /// touch count as intersecting, so zero-width extents (vertical lines, points) are found.
    /// </summary>
    public class QuadTree<T> where T : IHasRect
    {
        private readonly Node root;

        public QuadTree(RectangleF rectangle)
        {
            root = new Node(rectangle, 0);
        }

        public void Insert(T item)
        {
            root.Insert(item);
        }

        /// <summary>
        /// Every item whose rectangle intersects the area.
        /// </summary>
        public IEnumerable<T> Query(RectangleF area)
        {
            // One list is shared through the recursion. Each insertion is stored in exactly one
            // node, so it is reported once.
            var found = new List<T>();
            root.Query(area, found);
            return found;
        }

        /// <summary>
        /// Edges are inclusive. For example, (0,0,10,10) and the point (10,5,0,0) give 0&lt;=10,
        /// 10&lt;=10, 0&lt;=5 and 5&lt;=10, so they intersect.
        /// </summary>
        internal static bool Intersects(RectangleF a, RectangleF b)
        {
            return a.Left <= b.Right && b.Left <= a.Right && a.Top <= b.Bottom && b.Top <= a.Bottom;
        }

        private class Node
        {
            private const int MaxItems = 8;
            private const int MaxDepth = 16;

            private readonly RectangleF bounds;
            private readonly int depth;
            private readonly List<T> items = new List<T>();
            private Node[] children;

            public Node(RectangleF bounds, int depth)
            {
                this.bounds = bounds;
                this.depth = depth;
            }

            public void Insert(T item)
            {
                // Children are tried in order, so an item lying on a shared midline goes to the
                // first quadrant that contains it.
                if (children != null)
                {
                    foreach (var child in children)
                    {
                        if (child.bounds.Contains(item.Rectangle))
                        {
                            child.Insert(item);
                            return;
                        }
                    }
                }

                items.Add(item);

                // Only a leaf splits. After a split, items spanning quadrants keep collecting here
                // without limit, and a node at depth 16 never splits.
                if (children == null && items.Count > MaxItems && depth < MaxDepth)
                {
                    Split();
                }
            }

            public void Query(RectangleF area, List<T> found)
            {
                foreach (var item in items)
                {
                    if (Intersects(item.Rectangle, area))
                    {
                        found.Add(item);
                    }
                }

                if (children != null)
                {
                    foreach (var child in children)
                    {
                        if (Intersects(child.bounds, area))
                        {
                            child.Query(area, found);
                        }
                    }
                }
            }

            private void Split()
            {
                var width = bounds.Width / 2;
                var height = bounds.Height / 2;
                // Bounds (0,0,100,100) give four 50x50 quadrants at (0,0), (50,0), (0,50) and
                // (50,50).
                children = new[]
                {
                    new Node(new RectangleF(bounds.X, bounds.Y, width, height), depth + 1),
                    new Node(new RectangleF(bounds.X + width, bounds.Y, width, height), depth + 1),
                    new Node(new RectangleF(bounds.X, bounds.Y + height, width, height), depth + 1),
                    new Node(new RectangleF(bounds.X + width, bounds.Y + height, width, height), depth + 1)
                };

                // The items are copied before clearing because Insert adds back into items for
                // anything no child can contain.
                var kept = new List<T>(items);
                items.Clear();
                foreach (var item in kept)
                {
                    Insert(item);
                }
            }
        }
    }
}
