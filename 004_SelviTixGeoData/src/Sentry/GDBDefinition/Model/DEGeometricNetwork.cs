using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DEGeometricNetwork
    {
        /// <remarks/>
        public string Name { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Name", IsNullable = false)]
        public string[] FeatureClassNames { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("ConnectivityRule", IsNullable = false)]
        public DEGeometricNetworkConnectivityRule[] ConnectivityRules { get; set; }

        /// <remarks/>
        public string OrphanJunctionFeatureClassName { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DEGeometricNetworkConnectivityRuleJunctionSubtype
    {
        /// <remarks/>
        public int ClassID { get; set; }

        /// <remarks/>
        public int SubtypeCode { get; set; }
    }
}
