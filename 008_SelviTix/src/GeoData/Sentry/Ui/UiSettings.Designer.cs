namespace SelviTix.GeoData.Sentry.Ui {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.3.0")]
    public sealed class UiSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static UiSettings defaultInstance = ((UiSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new UiSettings())));
        
        public static UiSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Locator Columns")]
        public string LocatorColumn {
            get {
                return ((string)(this["LocatorColumn"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Table To Test")]
        public string TableToTest {
            get {
                return ((string)(this["TableToTest"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Column To Test")]
        public string ColumnToTest {
            get {
                return ((string)(this["ColumnToTest"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Allow Null Values")]
        public string AllowNullCheckBoxText {
            get {
                return ((string)(this["AllowNullCheckBoxText"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Please select a table.")]
        public string ErrorSelectTable {
            get {
                return ((string)(this["ErrorSelectTable"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Please select a column.")]
        public string ErrorSelectColumn {
            get {
                return ((string)(this["ErrorSelectColumn"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Please enter a value.")]
        public string ErrorInputValue {
            get {
                return ((string)(this["ErrorInputValue"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Please select a geodatabase.")]
        public string GdbRequired {
            get {
                return ((string)(this["GdbRequired"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("alter,create,delete,drop,exec,execute,grant,insert,merge,revoke,truncate,update")]
        public string InvalidStringsForCustomQuery {
            get {
                return ((string)(this["InvalidStringsForCustomQuery"]));
            }
        }
    }
}
