namespace SelviTix.GeoData.RandomSampler.License
{
    /// <summary>
    /// This enumeration defines the types of product licenses
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// No liciense
        /// </summary>
        Limited = 0,

        /// <summary>
        /// Personal Edition License
        /// </summary>
        Personal = 1,

        /// <summary>
        /// Professional Edition License
        /// </summary>
        Professional = 1 << 1,

        /// <summary>
        /// Enterprise Edition License
        /// </summary>
        Enterprise = 1 << 2,

        /// <summary>
        /// Site License
        /// </summary>
        Site = 1 << 3
    }
}
