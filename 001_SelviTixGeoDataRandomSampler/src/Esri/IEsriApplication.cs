namespace SelviTix.GeoData.RandomSampler.Esri
{
    using License;

    /// <summary>
    /// The running ArcGIS application as the About box describes it.
    /// </summary>
    public interface IEsriApplication
    {
        /// <summary>
        /// The product type the registered licence gives.
        /// </summary>
        ProductType ProductType { get; }

        /// <summary>
        /// The type name of the document's active view (the data view's map or the page layout).
        /// </summary>
        string ActiveViewTypeName { get; }
    }
}
