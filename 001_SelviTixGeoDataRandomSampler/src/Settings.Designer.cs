namespace SelviTix.GeoData.RandomSampler {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SelviTix GIS")]
        public string SelviTixInstallDirName {
            get {
                return ((string)(this["SelviTixInstallDirName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GeoData Random Sampler")]
        public string ProductName {
            get {
                return ((string)(this["ProductName"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("SelviTix GIS GeoData Random Sampler")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProductCategory {
            get {
                return ((string)(this["ProductCategory"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Error Exists")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ErrorExistsHeader {
            get {
                return ((string)(this["ErrorExistsHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Object ID")]
        public string ObjectIdHeader {
            get {
                return ((string)(this["ObjectIdHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Further Action")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string FurtherActionHeader {
            get {
                return ((string)(this["FurtherActionHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Last User")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string UserIdHeader {
            get {
                return ((string)(this["UserIdHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Date")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DateHeader {
            get {
                return ((string)(this["DateHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Error Type")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ErrorTypeHeader {
            get {
                return ((string)(this["ErrorTypeHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Comments")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string CommentsHeader {
            get {
                return ((string)(this["CommentsHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Export")]
        public string ExportButton {
            get {
                return ((string)(this["ExportButton"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("View Attributes")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ViewAttributesButton {
            get {
                return ((string)(this["ViewAttributesButton"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Save")]
        public string SaveButton {
            get {
                return ((string)(this["SaveButton"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Sample Name")]
        public string SampleNameHeader {
            get {
                return ((string)(this["SampleNameHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Sample Type")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SampleTypeHeader {
            get {
                return ((string)(this["SampleTypeHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Sample Method")]
        public string SampleMethodHeader {
            get {
                return ((string)(this["SampleMethodHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Locked")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LockedHeader {
            get {
                return ((string)(this["LockedHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Size")]
        public string SampleSizeHeader {
            get {
                return ((string)(this["SampleSizeHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Errors")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TotalErrorsHeader {
            get {
                return ((string)(this["TotalErrorsHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Visited")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TotalVisitedHeader {
            get {
                return ((string)(this["TotalVisitedHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DataSet")]
        public string DataSetNameHeader {
            get {
                return ((string)(this["DataSetNameHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Identifier Value")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string UniqueIdentifierHeader {
            get {
                return ((string)(this["UniqueIdentifierHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Identifier Field ")]
        public string UniqueIdentifierNameHeader {
            get {
                return ((string)(this["UniqueIdentifierNameHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Visited")]
        public string VisitedHeader {
            get {
                return ((string)(this["VisitedHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Rejection Size")]
        public string RejectionSizeHeader {
            get {
                return ((string)(this["RejectionSizeHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Sample Size")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SampleSizeFullHeader {
            get {
                return ((string)(this["SampleSizeFullHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generic")]
        public string DefaultErrorType {
            get {
                return ((string)(this["DefaultErrorType"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Errors")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ErrorsCountHeader {
            get {
                return ((string)(this["ErrorsCountHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Reviewer")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ReviewerHeader {
            get {
                return ((string)(this["ReviewerHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error Comments")]
        public string ErrorCommentsHeader {
            get {
                return ((string)(this["ErrorCommentsHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Basic...")]
        public string ExportBasic {
            get {
                return ((string)(this["ExportBasic"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Advanced...")]
        public string ExportAdvanced {
            get {
                return ((string)(this["ExportAdvanced"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Management View...")]
        public string ExportManagementView {
            get {
                return ((string)(this["ExportManagementView"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("% Complete")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PercentCompletedHeader {
            get {
                return ((string)(this["PercentCompletedHeader"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Created")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string CreatedDateHeader {
            get {
                return ((string)(this["CreatedDateHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("About")]
        public string AboutCommandName {
            get {
                return ((string)(this["AboutCommandName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SelviTix GIS GeoData Random Sampler\r\nCopyright © SelviTix GIS, Inc. 2017\r\n")]
        public string ProductExtensionDescription {
            get {
                return ((string)(this["ProductExtensionDescription"]));
            }
        }
    }
}
