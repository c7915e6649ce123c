/*
 * Carries one weight association as three elements for XmlSerializer, with no logic beyond storing
 * them.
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
    public class DEGeometricNetworkNetWeightAssociation
    {

        /// <summary>
        /// Has no Specified companion, so it is always written, and an absent element reads back as
        /// 0.
        /// </summary>
        private int weightIDField;

        /// <summary>
        /// A null table or field name is left out of the output rather than written as an empty
        /// element.
        /// </summary>
        private string tableNameField;

        private string fieldNameField;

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
        public string TableName
        {
            get
            {
                return this.tableNameField;
            }
            set
            {
                this.tableNameField = value;
            }
        }

        /// <remarks/>
        public string FieldName
        {
            get
            {
                return this.fieldNameField;
            }
            set
            {
                this.fieldNameField = value;
            }
        }
    }


}
