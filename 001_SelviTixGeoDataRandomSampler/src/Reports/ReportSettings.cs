/*
 * An application-scoped settings class that supplies three label texts for the details table of
 * the HTML report. Default returns one shared instance, created when the type is first used. Each
 * property reads its setting by name and falls back to the DefaultSettingValue attribute when the
 * configuration gives no value. Application scope gives read-only properties, so the labels can
 * only be changed in configuration.
 */
namespace SelviTix.GeoData.RandomSampler.Reports
{
    /// <summary>
    /// These are the labels used when writing the HTML sample report.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class ReportSettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls to it from several threads are serialized.
        /// </summary>
        private static ReportSettings defaultInstance = ((ReportSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ReportSettings())));

        public ReportSettings()
        {
        }

        public static ReportSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Date")]
        public string Date
        {
            get
            {
                return ((string)(this["Date"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Total Features")]
        public string TotalFeatures
        {
            get
            {
                return ((string)(this["TotalFeatures"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AQL")]
        public string AcceptableQualityLevel
        {
            get
            {
                return ((string)(this["AcceptableQualityLevel"]));
            }
        }
    }
}
