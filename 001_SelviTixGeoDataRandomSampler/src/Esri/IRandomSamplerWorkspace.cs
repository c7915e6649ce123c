namespace SelviTix.GeoData.RandomSampler.Esri
{
    using ESRI.ArcGIS.Geodatabase;

    /// <summary>
    /// Interface for the Workspace where the layer for ArcSDE resides
    /// </summary>
    public interface IRandomSamplerWorkspace
    {
        /// <summary>
        /// Gets the workspace
        /// </summary>
        IFeatureWorkspace Workspace { get; }

        /// <summary>
        /// Gets the table name of the SDE layer, ex: Taxlots for owner.Taxlots
        /// </summary>
        string OriginalTableName { get; }

        /// <summary>
        /// Gets the owner of the workspace, ex: owner for owner.Taxlots
        /// </summary>
        string Owner { get; }
    }
}
