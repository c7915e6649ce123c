using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.Util
{
    /// <summary>
    /// Single shared instance reached through Instance; the private constructor stops other copies
    /// from being made.
    /// </summary>
    public class SearchUtil : ISearchUtil
    {
        private SearchUtil() { }
        private static readonly SearchUtil _instance = new SearchUtil();
        public static ISearchUtil Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns an array of IDs from a FeatureClass that satisfy the query filter.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="queryFilter"></param>
        /// <returns></returns>
        public int[] GetFeatureIds(IFeatureClass featureClass, IQueryFilter queryFilter)
        {
            // Recycling is off here so that each fetched feature is a separate object while the
            // ids are collected.
            using (LhComObject<IFeatureCursor> featureCursor = Search(featureClass, queryFilter, false))
            {
                List<int> lstObjectId = new List<int>();

                // NextFeature returns null when the cursor runs out, which ends the loop; no match
                // gives an empty array.
                IFeature feature = featureCursor.Item.NextFeature();
                while (feature != null)
                {
                    lstObjectId.Add(feature.OID);
                    feature = featureCursor.Item.NextFeature();
                }

                return lstObjectId.ToArray();
            }
        }

        public LhComObject<ICursor> Search(ISelectionSet selectionSet, bool recycling)
        {
            return SearchSelection(selectionSet, null, recycling);
        }

        /// <summary>
        /// Opens an update cursor on a feature class using a filter and a recycling flag.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="filter"></param>
        /// <param name="recycling"></param>
        /// <returns></returns>
        public LhComObject<IFeatureCursor> Update(IFeatureClass featureClass, IQueryFilter filter, bool recycling)
        {
            // Returns the cursor wrapped so its lifetime is handled through LhComObject.
            return new LhComObject<IFeatureCursor>(featureClass.Update(filter, recycling));
        }

        /// <summary>
        /// Search a selection set using a selection set, a filter and a recycling flag.
        /// </summary>
        /// <param name="selectionSet"></param>
        /// <param name="filter"></param>
        /// <param name="recycling"></param>
        /// <returns></returns>
        private LhComObject<ICursor> SearchSelection(ISelectionSet selectionSet, IQueryFilter filter, bool recycling)
        {
            ICursor iecursor;
            // A null filter returns every row in the selection set.
            selectionSet.Search(filter, recycling, out iecursor);
            return new LhComObject<ICursor>(iecursor);
        }

        /// <summary>
        /// Search a selection set.
        /// </summary>
        /// <param name="selectionSet"></param>
        /// <returns></returns>
        public LhComObject<ICursor> Search(ISelectionSet selectionSet)
        {
            // Recycling is on, so a row fetched earlier may be reused by the next fetch and should
            // not be kept.
            return SearchSelection(selectionSet, null, true);
        }

        /// <summary>
        /// Search a selection set using a query filter.
        /// </summary>
        /// <param name="selectionSet"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public LhComObject<ICursor> Search(ISelectionSet selectionSet, IQueryFilter filter)
        {
            return SearchSelection(selectionSet, filter, true);
        }

        /// <summary>
        /// Search a feature class using a feature class, a filter, and use recycling = true.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public LhComObject<IFeatureCursor> Search(IFeatureClass featureClass, IQueryFilter filter)
        {
            // The overloads without a recycling flag always pass true.
            return new LhComObject<IFeatureCursor>(featureClass.Search(filter, true));
        }

        /// <summary>
        /// Searches a feature class using a feature class, a query filter, and a recycling flag.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="filter"></param>
        /// <param name="recycling"></param>
        /// <returns></returns>
        public LhComObject<IFeatureCursor> Search(IFeatureClass featureClass, IQueryFilter filter, bool recycling)
        {
            return new LhComObject<IFeatureCursor>(featureClass.Search(filter, recycling));
        }

        public LhComObject<ICursor> Search(ITable table, IQueryFilter filter)
        {
            return new LhComObject<ICursor>(table.Search(filter, true));
        }

        public LhComObject<ICursor> Search(ITable table, IQueryFilter filter, bool recycling)
        {
            return new LhComObject<ICursor>(table.Search(filter, recycling));
        }

        /// <summary>
        /// Gets the count of selected features of a feature layer.
        /// </summary>
        /// <param name="featureLayer"></param>
        /// <returns></returns>
        public int SelectedFeatureCount(IFeatureLayer featureLayer)
        {
            // Throws an invalid cast if the layer does not implement IFeatureSelection.
            IFeatureSelection selection = (IFeatureSelection)featureLayer;
            return selection.SelectionSet.Count;
        }

        /// <summary>
        /// Returns an IFeatureCursor using a feature class, an array of ids, and a recycling flag.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="fids"></param>
        /// <param name="recycling"></param>
        /// <returns></returns>
        public LhComObject<IFeatureCursor> GetFeatures(IFeatureClass featureClass, int[] fids, bool recycling)
        {
            return new LhComObject<IFeatureCursor>(featureClass.GetFeatures(fids, recycling));
        }

        /// <summary>
        /// Selects rows from a Table using a query filter using the TABLE ITSELF (no layer required)
        /// </summary>
        /// <param name="table"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public ISelectionSet Select(ITable table, IQueryFilter filter)
        {
            // Any failure comes back as null rather than an exception, so callers must check for
            // null.
            try
            {
                // Hybrid selection type with the normal option, and no selection workspace is
                // given.
                return table.Select(filter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Selects features from a FeatureClass using a query filter USING THE FEATURECLASS ITSELF (no layer required)
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public ISelectionSet Select(IFeatureClass featureClass, IQueryFilter filter)
        {
            try
            {
                return featureClass.Select(filter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
            }
            catch
            {
                return null;
            }
        }

        public LhComObject<IFeatureCursor> SelectedFeatures(IFeatureSelection featureSelection)
        {
            ICursor cursor;
            // No filter and no recycling: every selected row, each as its own object; the cast
            // assumes the selection holds features.
            featureSelection.SelectionSet.Search(null, false, out cursor);
            return new LhComObject<IFeatureCursor>((IFeatureCursor)cursor);
        }
    }
}
