namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    using System.Xml.Serialization;

    /// <summary>
    /// Enum defining the  different sample methods.
    /// </summary>
    public enum SampleMethods
    {
        /// <summary>
        /// Percentage sample type.
        /// </summary>
        [XmlEnum("0")]
        Percentage = 0, 
        
        /// <summary>
        /// Statistical sample type.
        /// </summary>
        [XmlEnum("1")]
        Statistical = 1, 

        /// <summary>
        /// Where clause sample type.
        /// </summary>
        [XmlEnum("2")]
        WhereClause = 2,

        /// <summary>
        /// Absolute sample type.
        /// </summary>
        [XmlEnum("3")]
        Absolute = 3,
    }
}
