using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    /// <summary>
    /// A quadtree node over a fixed rectangle. An item is pushed down to the quadrant that holds its
    /// whole rectangle and stays in this node when it spans quadrants or lies outside the node.
    /// Zero-size (point) rectangles are accepted.
    /// </summary>
    public class SpatialIndexNode<T> : IDisposable where T : IHasRect
    {
        private const int MaxItems = 16;
        private const int MaxDepth = 16;

        private readonly RectangleD bounds;
        private readonly int depth;
        private List<T> items = new List<T>();
        private SpatialIndexNode<T>[] children;

        public SpatialIndexNode(RectangleD bounds) : this(bounds, 0)
        {
        }

        private SpatialIndexNode(RectangleD bounds, int depth)
        {
            this.bounds = bounds;
            this.depth = depth;
        }

        /// <summary>
        /// Number of items in this node and below.
        /// </summary>
        public int Count
        {
            get
            {
                int count = items.Count;
                if (children != null)
                    foreach (var child in children)
                        count += child.Count;
                return count;
            }
        }

        /// <summary>
        /// Items in this node and below.
        /// </summary>
        public List<T> SubTreeContents
        {
            get
            {
                var result = new List<T>(items);
                if (children != null)
                    foreach (var child in children)
                        result.AddRange(child.SubTreeContents);
                return result;
            }
        }

        public void Insert(T item)
        {
            var child = children == null ? null : Array.Find(children, c => c.bounds.Contains(item.Rectangle));
            if (child != null)
            {
                child.Insert(item);
                return;
            }
            items.Add(item);
            if (children == null && items.Count > MaxItems && depth < MaxDepth)
                Split();
        }

        /// <summary>
        /// Items whose rectangle meets the area, edges included.
        /// </summary>
        public List<T> Query(RectangleD area)
        {
            var result = new List<T>();
            Query(area, result);
            return result;
        }

        private void Query(RectangleD area, List<T> result)
        {
            foreach (var item in items)
                if (Meets(item.Rectangle, area))
                    result.Add(item);
            if (children != null)
                foreach (var child in children)
                    if (Meets(child.bounds, area))
                        child.Query(area, result);
        }

        /// <summary>
        /// Calls the action on this node and on every node below it.
        /// </summary>
        public void ForEach(InMemorySpatialIndex<T>.SpatialIndexAction action)
        {
            action(this);
            if (children != null)
                foreach (var child in children)
                    child.ForEach(action);
        }

        public void Dispose()
        {
            if (children != null)
                foreach (var child in children)
                    child.Dispose();
            children = null;
            items = new List<T>();
        }

        private void Split()
        {
            double w = bounds.Width / 2, h = bounds.Height / 2;
            children = new[]
            {
                new SpatialIndexNode<T>(new RectangleD(bounds.X, bounds.Y, w, h), depth + 1),
                new SpatialIndexNode<T>(new RectangleD(bounds.X + w, bounds.Y, w, h), depth + 1),
                new SpatialIndexNode<T>(new RectangleD(bounds.X, bounds.Y + h, w, h), depth + 1),
                new SpatialIndexNode<T>(new RectangleD(bounds.X + w, bounds.Y + h, w, h), depth + 1)
            };
            var held = items;
            items = new List<T>();
            foreach (var item in held)
                Insert(item);
        }

        private static bool Meets(RectangleD a, RectangleD b)
        {
            return a.X <= b.X + b.Width && b.X <= a.X + a.Width && a.Y <= b.Y + b.Height && b.Y <= a.Y + a.Height;
        }
    }
}
