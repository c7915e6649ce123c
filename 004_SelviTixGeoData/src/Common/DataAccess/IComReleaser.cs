/*
 * Tracks ArcObjects COM objects for the length of a using block. Cursors are handed to the ESRI
 * ComReleaser, while geometries and selection sets are wrapped in LhComObject. Everything is
 * cleaned up when LhComReleaser is disposed.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace SelviTix.GeoData.Common.DataAccess
{
   public class LhComObject<T> : IDisposable where T : class
   {
      readonly T item;

      /// <summary>
      /// Only geometries, cursors and selection sets are kept; null or any other object leaves Item
      /// null, so Dispose then does nothing.
      /// </summary>
      public LhComObject(T item)
      {
         if (item != null)
         {
            if (item is IGeometry || item is ICursor || item is ISelectionSet)
            {
               this.item = item;
            }
         }
      }

      public T Item
      {
         get { return item; }
      }

      public virtual void Dispose()
      {
         if (item != null)
         {
            // Geometries are only emptied with SetEmpty and return early, so they are never passed
            // to ReleaseComObject.
            if (item is IGeometry)
            {
               ((IGeometry) item).SetEmpty();
               return;
            }

            Util.EsriUtil.ReleaseComObject(item);
         }
      }
   }

   public class LhComReleaser : IDisposable
   {
      readonly ComReleaser comReleaser = new ComReleaser();
      readonly List<LhComObject<IGeometry>> listOfgeometries = new List<LhComObject<IGeometry>>();
      readonly List<LhComObject<ISelectionSet>> listOfSelectionSets = new List<LhComObject<ISelectionSet>>();

      /// <summary>
      /// An object that is none of the three handled types is silently ignored, and its lifetime is
      /// not managed here.
      /// </summary>
      public void ManageLifetime(object obj)
      {
         if (obj != null)
         {
            if (obj is IGeometry)
            {
               listOfgeometries.Add(
                  new LhComObject<IGeometry>((IGeometry) obj));
            }
            else if (obj is ICursor)
            {
               comReleaser.ManageLifetime(obj);
            }
            else if (obj is ISelectionSet )
            {
               listOfSelectionSets.Add(
                  new LhComObject<ISelectionSet>((ISelectionSet) obj));
            }
         }
      }

      public void Dispose()
      {
         // Cursors held by the ESRI releaser are released first, then the wrapped geometries are
         // emptied, then the selection sets are released.
         comReleaser.Dispose();

         foreach (LhComObject<IGeometry> item in listOfgeometries)
         {
            item.Dispose();
         }

         foreach (LhComObject<ISelectionSet> item in listOfSelectionSets)
         {
            item.Dispose();
         }
      }
   }
}
