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
    public class DETableInfo
    {

        private string catalogPathField;

        private string nameField;

        private string childrenExpandedField;

        private string datasetTypeField;

        private string dSIDField;

        private string versionedField;

        private string canVersionField;

        private string configurationKeywordField;

        private string requiredGeodatabaseClientVersionField;

        private string hasOIDField;

        private string oIDFieldNameField;

        private string cLSIDField;

        private string eXTCLSIDField;

        private string relationshipClassNamesField;

        private string aliasNameField;

        private string modelNameField;

        private string hasGlobalIDField;

        private string globalIDFieldNameField;

        private string rasterFieldNameField;

        private string controllerMembershipsField;

        private string editorTrackingEnabledField;

        private string creatorFieldNameField;

        private string createdAtFieldNameField;

        private string editorFieldNameField;

        private string editedAtFieldNameField;

        private string isTimeInUTCField;

        private string changeTrackedField;

        private string fieldFilteringEnabledField;

        private string filteredFieldNamesField;

        private string replicaTrackedField;

        private DETableInfoGPFieldInfoExsGPFieldInfoEx[] gPFieldInfoExsField;

        private DETableInfoExtensionProperties[] extensionPropertiesField;
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DETableInfoGPFieldInfoExsGPFieldInfoEx
    {

        private string nameField;

        private string aliasNameField;

        private string modelNameField;

        private string fieldTypeField;

        private string isNullableField;

        private string requiredField;

        private string editableField;

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AliasName
        {
            get
            {
                return this.aliasNameField;
            }
            set
            {
                this.aliasNameField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ModelName
        {
            get
            {
                return this.modelNameField;
            }
            set
            {
                this.modelNameField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FieldType
        {
            get
            {
                return this.fieldTypeField;
            }
            set
            {
                this.fieldTypeField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IsNullable
        {
            get
            {
                return this.isNullableField;
            }
            set
            {
                this.isNullableField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Required
        {
            get
            {
                return this.requiredField;
            }
            set
            {
                this.requiredField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Editable
        {
            get
            {
                return this.editableField;
            }
            set
            {
                this.editableField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DETableInfoExtensionProperties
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
