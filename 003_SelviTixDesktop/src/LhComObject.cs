using SelviTix.Desktop.Util;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace SelviTix.Desktop
{
    /// <summary>
    /// Provides a mechanism for disposing COM objects through Using blocks
    /// </summary>
    public class LhComObject<T> : System.IDisposable where T : class
    {
        readonly T item;

        /// <summary>
        /// Wraps a COM visible componet inside a Using block.
        /// </summary>
        /// <param name="item">Some COM visable component to be disposed at the end of a Using block</param>
        public LhComObject(T item) 
        {
            if (item != null)
            {
                // Only these five interfaces are kept. Any other object leaves Item null and is
                // never released by Dispose.
                if (item is IGeometry ||
                    item is ICursor ||
                    item is IFeatureCursor ||
                    item is IFeatureWorkspace ||
                    item is IFeatureClass )
                {
                    this.item = item;
                }
            }
        }    

        /// <summary>
        /// Get the COM visible inside the Using block
        /// </summary>
        public T Item
        {
            get { return item; }
        }

        /// <summary>
        /// Releases the wrapped COM item at the end of a Using block.
        /// </summary>
        public virtual void Dispose()
        {
            if (item != null)
            { 
                // The geometry is emptied before release so that other references to the same COM
                // object see an empty shape rather than stale coordinates.
                if (item is IGeometry) 
                { 
                    ((IGeometry)item).SetEmpty();
                }
                EsriUtil.ReleaseComObject(item);
            }
        }
    }
}
