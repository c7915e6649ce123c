#pragma warning disable 1591

namespace SelviTix.GeoData.Sentry.Common {
    
    
    /// <summary>
    ///    A strongly-typed application settings class.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed partial class ErrorMessages : global::System.Configuration.ApplicationSettingsBase {
        
        private static ErrorMessages defaultInstance = ((ErrorMessages)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ErrorMessages())));
        
        public static ErrorMessages Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Unable to run test.  No valid values exist.")]
        public string NoValidValues {
            get {
                return ((string)(this["NoValidValues"]));
            }
        }
    }
}
