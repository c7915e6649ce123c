namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    using System.Xml.Serialization;

    /// <summary>
    /// Enum defining the  different types of Selections for a map.
    /// </summary>
    public enum SampleSelectionType
    {
        /// <summary>
        /// XmlEnum stores the number as text, so renumbering breaks previously serialized values.
        /// </summary>
        [XmlEnum("0")]
        FeatureLayers = 0,

        [XmlEnum("1")]
        SelectedFeatures = 1
    }
}
