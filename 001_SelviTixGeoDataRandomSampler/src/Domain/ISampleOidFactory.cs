namespace SelviTix.GeoData.RandomSampler.Domain
{
    using ESRI.ArcGIS.Geodatabase;

    /// <summary>
    /// Defines a factory interface to create sample oids give different sources.
    /// </summary>
    public interface ISampleOidFactory
    {
        /// <summary>
        /// Creates sample oids given a details, a feature class, and an optional spatial filter (e.g. from selection set as a spatial filter).
        /// </summary>
        /// <param name="details">A details to create oids for</param>
        /// <param name="featureClass">Feature class to query the oids from</param>
        /// <param name="spatialFilter">A query filter - applied as a spatial filter - only select those oids within the spatial filter set</param>
        /// <returns>An array of SampleOid objects</returns>
        SampleOid[] CreateOids(SampleDetails details, IFeatureClass featureClass, IQueryFilter spatialFilter);

        /// <summary>
        /// Creates sample oids given a details and a feature class and will use the feature classes current definition expression to select the oids.
        /// </summary>
        /// <param name="details">Details to create oids for</param>
        /// <param name="featureClass">Feature class to query oids from</param>
        /// <returns>An array of SampleOid objects</returns>
        SampleOid[] CreateOids(SampleDetails details, IFeatureClass featureClass);

        /// <summary>
        /// Creates sample oids given a details when you already have a selection set (e.g. from IFeatureLayer selected selection) and 
        /// will apply that selection set to the query of oids from the feature class.
        /// </summary>
        /// <param name="details">Details to create oids for</param>
        /// <param name="selectionSet">Selection of oids to start withh</param>
        /// <param name="featureClass">Feature class to query oids from</param>
        /// <returns>An array of SampleOid objects</returns>
        SampleOid[] CreateOids(SampleDetails details, ISelectionSet selectionSet, IFeatureClass featureClass);

        /// <summary>
        /// Creates sample oids given a details and a non-spatial table (e.g. table associated with a table layer)
        /// and will apply that selection set to the query of oids from the table.
        /// </summary>
        /// <param name="details">Details to create oids for</param>
        /// <param name="table">Table to query oids from</param>
        /// <returns>An array of SampleOid objects</returns>
        SampleOid[] CreateOids(SampleDetails details, ITable table);
    }
}
