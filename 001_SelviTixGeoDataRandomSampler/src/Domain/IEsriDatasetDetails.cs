namespace SelviTix.GeoData.RandomSampler.Domain
{
    using ESRI.ArcGIS.Geodatabase;

    /// <summary>
    /// Abstraction of a dataset, i.e. a source database object from which a
    /// sample can be taken from.
    /// </summary>
    public interface IEsriDatasetDetails
    {
        string FeatureLayerName { get; set; }

        string DatasetName { get; set; }

        /// <summary>
        /// SelectFieldsViewModel intersects these names across datasets using exact string
        /// comparison.
        /// </summary>
        string[] Fields { get; set; }

        int RecordCount { get; set; }

        EsriDatasetDetails.EsriDatasetType DatasetType { get; set; }

        EsriDatasetDetails.EsriDatasourceType DatasourceType { get; set; }

        ISelectionSet DefinitionExpressionSelectionSet { get; set; }

        ITable Table { get; set; }

        IFeatureClass FeatureClass { get; set; }

        /// <summary>
        /// This is kept alongside SelectedFeatures and is used when sampling from the current
        /// selection.
        /// </summary>
        int SelectedCount { get; set; }

        ISelectionSet SelectedFeatures { get; set; }
    }
}
