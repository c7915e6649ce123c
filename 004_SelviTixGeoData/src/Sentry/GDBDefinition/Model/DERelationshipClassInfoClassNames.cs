namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DERelationshipClassInfoOriginClassNames
    {
        /// <remarks/>
        public string Name { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DERelationshipClassInfoDestinationClassNames
    {
        /// <remarks/>
        public string Name { get; set; }
    }
}
