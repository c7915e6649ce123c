using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.GDBDefinition.Model
{


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class AssetGroupAssetTypesAssetType
    {

        private string assetTypeCodeField;

        private string creationTimeField;

        private string assetTypeNameField;

        private string containmentViewScaleField;

        private string associationDeleteTypeField;

        private string associationRoleTypeField;

        private string isTerminalConfigurationSupportedField;

        private string terminalConfigurationIDField;

        private string isLinearConnectivityPolicySupportedField;

        private string connectivityPolicyField;

        private string uNCategoriesField;

        private string splitContentField;
    }


}
