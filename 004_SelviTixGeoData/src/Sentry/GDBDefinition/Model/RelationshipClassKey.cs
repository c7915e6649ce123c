using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class RelationshipClassKey
    {

        private string objectKeyNameField;

        private string classKeyNameField;

        private string keyRoleField;

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ObjectKeyName
        {
            get
            {
                return this.objectKeyNameField;
            }
            set
            {
                this.objectKeyNameField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ClassKeyName
        {
            get
            {
                return this.classKeyNameField;
            }
            set
            {
                this.classKeyNameField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string KeyRole
        {
            get
            {
                return this.keyRoleField;
            }
            set
            {
                this.keyRoleField = value;
            }
        }
    }


}
