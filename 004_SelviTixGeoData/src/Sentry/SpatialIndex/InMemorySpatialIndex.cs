/*
 * Generic spatial index over items that expose a rectangle. It wraps one root SpatialIndexNode,
 * built over the rectangle given to the constructor. Insert, Query, ForEach, Count, Contents and
 * Dispose all forward to that root, so every item and query goes through it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public class InMemorySpatialIndex<T> : IDisposable where T : IHasRect
    {
        private SpatialIndexNode<T> m_root;
        private RectangleD m_rectangle;

        public delegate void SpatialIndexAction(SpatialIndexNode<T> obj);

        public InMemorySpatialIndex(RectangleD rectangle)
        {
            m_rectangle = rectangle;
            m_root = new SpatialIndexNode<T>(m_rectangle);
        }

        public int Count { get => m_root.Count; }

        public void Insert(T item)
        {
            m_root.Insert(item);
        }

        public List<T> Contents { get =>  m_root.SubTreeContents; }

        public List<T> Query(RectangleD area)
        {
            return m_root.Query(area);
        }

        public void ForEach(SpatialIndexAction action) { m_root.ForEach(action); }

        public void Dispose()
        {
            m_root.Dispose();
        }
    }
}
