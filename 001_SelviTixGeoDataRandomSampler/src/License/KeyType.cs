namespace SelviTix.GeoData.RandomSampler.License
{
    /// <summary>
    /// This enumeration defines the types of product licenses
    /// </summary>
    public enum KeyType
    {
        /// <summary>
        /// Unknown is 0, so a default KeyType means Unknown; Standalone and Network follow as 1 and
        /// 2.
        /// </summary>
        Unknown = 0,

        Standalone,

        Network
    }
}
