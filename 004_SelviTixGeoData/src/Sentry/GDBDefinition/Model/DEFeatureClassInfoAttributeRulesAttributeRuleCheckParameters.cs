using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DEFeatureClassInfoAttributeRulesAttributeRuleCheckParameters
    {

        private string propertyArrayField;

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PropertyArray
        {
            get
            {
                return this.propertyArrayField;
            }
            set
            {
                this.propertyArrayField = value;
            }
        }
    }


}
