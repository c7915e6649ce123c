using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DEUtilityNetwork
    {
        /// <remarks/>
        public string Name { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("DomainNetwork", IsNullable = false)]
        public DEUtilityNetworkDomainNetworksDomainNetwork[] DomainNetworks { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DEUtilityNetworkDomainNetworksDomainNetwork
    {
        /// <remarks/>
        public string DomainNetworkName { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("TierGroup", IsNullable = false)]
        public DEUtilityNetworkDomainNetworksDomainNetworkTierGroupsTierGroup[] TierGroups { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Tier", IsNullable = false)]
        public DEUtilityNetworkDomainNetworksDomainNetworkTiersTier[] Tiers { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DEUtilityNetworkDomainNetworksDomainNetworkTierGroupsTierGroup
    {
        /// <remarks/>
        public string Name { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DEUtilityNetworkDomainNetworksDomainNetworkTiersTier
    {
        /// <remarks/>
        public string Name { get; set; }

        /// <remarks/>
        public string SubnetworkFieldName { get; set; }
    }
}
