namespace SelviTix.GeoData.Sentry.Controllers {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.2.0.0")]
    public sealed class ControllersSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ControllersSettings defaultInstance = ((ControllersSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ControllersSettings())));
        
        public ControllersSettings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }

        public static ControllersSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Domains Suite")]
        public string GeneratedDomainsTitle {
            get {
                return ((string)(this["GeneratedDomainsTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Domains Suite")]
        public string GeneratedDomainsDescription {
            get {
                return ((string)(this["GeneratedDomainsDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Annotation Validation Suite")]
        public string GeneratedAnnotationValidationsDescription {
            get {
                return ((string)(this["GeneratedAnnotationValidationsDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated {0} Relationship Suite ")]
        public string GeneratedRelationshipTitle {
            get {
                return ((string)(this["GeneratedRelationshipTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated {0} Relationship Suite ")]
        public string GeneratedRelationshipDescription {
            get {
                return ((string)(this["GeneratedRelationshipDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("All ")]
        public string GeneratedRelationshipAllType {
            get {
                return ((string)(this["GeneratedRelationshipAllType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Simple")]
        public string GeneratedRelationshipSimpleType {
            get {
                return ((string)(this["GeneratedRelationshipSimpleType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Composite")]
        public string GeneratedRelationshipCompositeType {
            get {
                return ((string)(this["GeneratedRelationshipCompositeType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Null Suite")]
        public string GeneratedNullTitle {
            get {
                return ((string)(this["GeneratedNullTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Null Suite")]
        public string GeneratedNullDescription {
            get {
                return ((string)(this["GeneratedNullDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Subtypes Suite")]
        public string GeneratedSubtypeTitle {
            get {
                return ((string)(this["GeneratedSubtypeTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Subtypes Suite")]
        public string GeneratedSubtypeDescription {
            get {
                return ((string)(this["GeneratedSubtypeDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Unique Values Suite")]
        public string GeneratedUniqueValuesTitle {
            get {
                return ((string)(this["GeneratedUniqueValuesTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Unique Values Suite")]
        public string GeneratedUniqueValuesDescription {
            get {
                return ((string)(this["GeneratedUniqueValuesDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Subtype Dependency Suite")]
        public string GeneratedSubtypeDependencyTitle {
            get {
                return ((string)(this["GeneratedSubtypeDependencyTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Subtype Dependency Suite")]
        public string GeneratedSubtypeDependencyDescription {
            get {
                return ((string)(this["GeneratedSubtypeDependencyDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Non Standard Values Suite")]
        public string GeneratedNonStandardValuesDescription {
            get {
                return ((string)(this["GeneratedNonStandardValuesDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Single Value Suite")]
        public string GeneratedSingleValueDescription {
            get {
                return ((string)(this["GeneratedSingleValueDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Column Length Suite")]
        public string GeneratedColumnLengthDescription {
            get {
                return ((string)(this["GeneratedColumnLengthDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Geometry Suite")]
        public string GeneratedGeometryTitle {
            get {
                return ((string)(this["GeneratedGeometryTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Geometry Suite")]
        public string GeneratedGeometryDescription {
            get {
                return ((string)(this["GeneratedGeometryDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Duplicate Suite")]
        public string GeneratedDuplicateTitle {
            get {
                return ((string)(this["GeneratedDuplicateTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Duplicate Suite")]
        public string GeneratedDuplicateDescription {
            get {
                return ((string)(this["GeneratedDuplicateDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Subtype Null Suite")]
        public string GeneratedSubtypeNullTitle {
            get {
                return ((string)(this["GeneratedSubtypeNullTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Subtype Null Suite")]
        public string GeneratedSubtypeNullDescription {
            get {
                return ((string)(this["GeneratedSubtypeNullDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Cutback Suite")]
        public string GeneratedCutbackDescription {
            get {
                return ((string)(this["GeneratedCutbackDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Cutback Suite")]
        public string GeneratedCutbackTitle {
            get {
                return ((string)(this["GeneratedCutbackTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Disconnected Edge Suite")]
        public string GeneratedDisconnectedEdgeDescription {
            get {
                return ((string)(this["GeneratedDisconnectedEdgeDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Disconnected Edge Suite")]
        public string GeneratedDisconnectedEdgeTitle {
            get {
                return ((string)(this["GeneratedDisconnectedEdgeTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Minimum Length Suite")]
        public string GeneratedMinimumLengthTitle {
            get {
                return ((string)(this["GeneratedMinimumLengthTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Minimum Length Suite")]
        public string GeneratedMinimumLengthDescription {
            get {
                return ((string)(this["GeneratedMinimumLengthDescription"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Duplicate Vertex Suite")]
        public string GeneratedDuplicateVertexTitle {
            get {
                return ((string)(this["GeneratedDuplicateVertexTitle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Generated Duplicate Vertex Suite")]
        public string GeneratedDuplicateVertexDescription {
            get {
                return ((string)(this["GeneratedDuplicateVertexDescription"]));
            }
        }
    }
}
