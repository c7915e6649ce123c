namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DEFeatureClassInfo
    {
        /// <remarks/>
        public string Name { get; set; }

        /// <remarks/>
        public int DSID { get; set; }

        /// <remarks/>
        public string FeatureType { get; set; }
    }
}
