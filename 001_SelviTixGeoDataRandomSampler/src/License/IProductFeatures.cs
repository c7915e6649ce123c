namespace SelviTix.GeoData.RandomSampler.License
{
    /// <summary>
    /// Contract for implementing the templates that are swapped in based on application license module
    /// </summary>
    public interface IProductFeatures
    {
        /// <summary>
        /// Enable/disable product features based concrete implementation
        /// </summary>
        void EnableProductFeatures();
    }
}
