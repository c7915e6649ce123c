/*
 * Describes one network weight as four plain elements for XmlSerializer; the class only stores
 * them and checks none of their values.
 */
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel;

namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{


    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DEGeometricNetworkNetworkWeightsNetWeight
    {

        /// <summary>
        /// Always written, even when 0, and an absent element reads back as 0, so the two cases
        /// cannot be told apart.
        /// </summary>
        private int weightIDField;

        private string weightNameField;

        /// <summary>
        /// Kept as a string, so any text is accepted on reading and no set of allowed weight types
        /// is enforced here.
        /// </summary>
        private string weightTypeField;

        /// <summary>
        /// Must parse as a 32-bit integer when read or deserialization fails; with no Specified
        /// flag it is always written.
        /// </summary>
        private int bitGateSizeField;

        /// <remarks/>
        public int WeightID
        {
            get
            {
                return this.weightIDField;
            }
            set
            {
                this.weightIDField = value;
            }
        }

        /// <remarks/>
        public string WeightName
        {
            get
            {
                return this.weightNameField;
            }
            set
            {
                this.weightNameField = value;
            }
        }

        /// <remarks/>
        public string WeightType
        {
            get
            {
                return this.weightTypeField;
            }
            set
            {
                this.weightTypeField = value;
            }
        }

        /// <remarks/>
        public int BitGateSize
        {
            get
            {
                return this.bitGateSizeField;
            }
            set
            {
                this.bitGateSizeField = value;
            }
        }
    }


}
