using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.Util
{
    /// <summary>
    /// Cursor and selection helpers. Overloads without a recycling flag use recycling cursors, so
    /// rows must not be held across fetches.
    /// </summary>
    public interface ISearchUtil
    {
        LhComObject<ICursor> Search(ISelectionSet selectionSet);
        LhComObject<ICursor> Search(ISelectionSet selectionSet, IQueryFilter filter);
        LhComObject<IFeatureCursor> Search(IFeatureClass featureClass, IQueryFilter filter);
        LhComObject<IFeatureCursor> Search(IFeatureClass featureClass, IQueryFilter filter, bool recycling);
        LhComObject<ICursor> Search(ITable table, IQueryFilter filter);
        LhComObject<ICursor> Search(ITable table, IQueryFilter filter, bool recycling);

        /// <summary>
        /// Selects rows from a Table using a query filter using the TABLE ITSELF (no layer required)
        /// </summary>
        /// <param name="table"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        ISelectionSet Select(ITable table, IQueryFilter filter);

        /// <summary>
        /// Selects features from a FeatureClass using a query filter USING THE FEATURECLASS ITSELF (no layer required)
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        ISelectionSet Select(IFeatureClass featureClass, IQueryFilter filter);
        /// <summary>
        /// Walks every selected feature without recycling.
        /// </summary>
        LhComObject<IFeatureCursor> SelectedFeatures(IFeatureSelection featureSelection);
        int SelectedFeatureCount(IFeatureLayer featureLayer);
        /// <summary>
        /// The flag is the recycling flag passed straight to GetFeatures.
        /// </summary>
        LhComObject<IFeatureCursor> GetFeatures(IFeatureClass featureClass, int[] fids, bool b);
        int[] GetFeatureIds(IFeatureClass featureClass, IQueryFilter queryFilter);
        /// <summary>
        /// The first parameter is a selection set, whatever its name says.
        /// </summary>
        LhComObject<ICursor> Search(ISelectionSet featureClass, bool recycling);
        /// <summary>
        /// Opens an update cursor rather than a read-only search.
        /// </summary>
        LhComObject<IFeatureCursor> Update(IFeatureClass featureClass, IQueryFilter queryFilter, bool recycling);
    }
}
