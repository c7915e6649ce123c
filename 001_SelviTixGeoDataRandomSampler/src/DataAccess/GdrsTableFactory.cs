/*
 * Keeps one sample-table connection in static fields shared by every factory instance, and works
 * out whether a newly passed workspace makes that connection stale. The constructor compares the
 * new workspace with the stored one and, when they differ, marks the cached table TableNotPresent
 * so that the next GetGdrsTable call connects again. GetGdrsTable builds the table name, qualified
 * by owner on remote databases, and falls back to a case-insensitive substring search over table
 * names. It then opens the table and sets the state to Connected, InvalidPermissions or
 * TableNotPresent. CreateNewTable separately creates the ten-field schema in a feature workspace.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using SelviTix.GeoData.RandomSampler.Esri;

namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    /// <summary>
    /// Connecting and creating the SampleTable
    /// </summary>
    class GdrsTableFactory : IGdrsTableFactory
    {
        #region Constants

        /// <summary>
        /// The Esri geodatabase table name
        /// </summary>
        public const string GeoDataRandomSamplesTableName = "GeoDataRandomSamples";
        /// <summary>
        /// The created date time field name
        /// </summary>
        public const string CreatedDateTimeFieldName = "CreateDateTime";
        /// <summary>
        /// The error details BLOB field name
        /// </summary>
        public const string ErrorDetailsBlobFieldName = "ErrorDetails";

        /// <summary>
        /// The last edited date time field name
        /// </summary>
        public const string LastEditedDateTimeFieldName = "LastEditDateTime";

        /// <summary>
        /// The locked field name
        /// </summary>
        public const string LockedFieldName = "Locked";

        /// <summary>
        /// The esri geodatabase ObjectId field name
        /// </summary>
        public const string ObjectIdFieldName = "OBJECTID";

        /// <summary>
        /// The sample details BLOB field name
        /// </summary>
        public const string SampleDetailsBlobFieldName = "SampleDetails";

        /// <summary>
        /// The sample name field name
        /// </summary>
        public const string SampleNameFieldName = "SampleName";

        /// <summary>
        /// The sample rows BLOB field name
        /// </summary>
        public const string SampleRowsBlobFieldName = "SampleRows";

        /// <summary>
        /// The user id field name
        /// </summary>
        public const string UserIdFieldName = "UserID";

        /// <summary>
        /// The version field name
        /// </summary>
        public const string VersionFieldName = "LastEditVersion";

        #endregion Constants

        /// <summary>
        /// Static, so it is the last workspace any instance stored, and later constructors compare
        /// against it.
        /// </summary>
        private static IRandomSamplerWorkspace currentFeatureWorkspace;
        /// <summary>
        /// The cached table handed to every caller; only its Connected state lets GetGdrsTable
        /// return it without a new lookup.
        /// </summary>
        private static GdrsTable connectedSampleTable;

        public GdrsTableFactory(IRandomSamplerWorkspace featureWorkspace)
        {
            // A cached table is kept only while it is Connected; a first call, or any other state,
            // replaces it with a fresh GdrsTable.
            if (connectedSampleTable != null
                // If currently connected
                && connectedSampleTable.Information.State == GdrsTable.ConnectionState.Connected)
            {
                // if its new
                if (!IsCurrentEqual(featureWorkspace))
                {

                    // Update current and Re-query
                    currentFeatureWorkspace = featureWorkspace;
                    // Marking the table rather than discarding it makes GetGdrsTable rebuild it on
                    // the next call; an equal workspace leaves the stored workspace object in
                    // place.
                    connectedSampleTable.Information.State = GdrsTable.ConnectionState.TableNotPresent;
                }
            }
            // Create new
            else
            {
                connectedSampleTable = new GdrsTable();
                currentFeatureWorkspace = featureWorkspace;
            }
        }

        /// <summary>
        /// Gets the GDRS table.
        /// </summary>
        /// <returns></returns>
        public GdrsTable GetGdrsTable()
        {
            // Every state other than Connected starts a full lookup again, so a table created or
            // granted permissions since the last call is picked up.
            if (connectedSampleTable.Information.State != GdrsTable.ConnectionState.Connected)
            {
                // Create new for return
                connectedSampleTable = new GdrsTable();

                // The same Workspace object serves as IWorkspace for names and connection
                // properties and is used directly for OpenTable below.
                IWorkspace workspace = (IWorkspace)currentFeatureWorkspace.Workspace;

                // Starts from the unqualified name; non-remote workspaces keep it and keep the
                // "N/A" server, instance and owner values.
                this.GeoDataRandomSamplesFullTableName = GeoDataRandomSamplesTableName;
                connectedSampleTable.Information.Server = "N/A";
                connectedSampleTable.Information.Instance = "N/A";
                connectedSampleTable.Information.WorkspaceOwner = "N/A";
                // If SDE, update the full name of the table to be sure.
                if (IsSdeWorkspace(workspace))
                {
                    // If owner is set via the UI use that
                    if (!string.IsNullOrEmpty(currentFeatureWorkspace.Owner))
                    {
                        // An owner given through the UI takes precedence over the connection's
                        // USER property.
                        connectedSampleTable.Information.WorkspaceOwner = currentFeatureWorkspace.Owner;
                        // For example, owner "GIS" gives "GIS.GeoDataRandomSamples".
                        this.GeoDataRandomSamplesFullTableName = string.Format("{0}.{1}",
                            currentFeatureWorkspace.Owner,
                            GeoDataRandomSamplesTableName);
                    }
                    else
                    {
                        // GetProperty returns an empty string for a missing property, so these
                        // never hold null.
                        string database = GetProperty(workspace, "DATABASE");
                        string user = GetProperty(workspace, "USER");
                        // User can be empty string.
                        if (!string.IsNullOrEmpty(user))
                        {
                            connectedSampleTable.Information.WorkspaceOwner = user;
                            // QualifyTableName lets the database's own syntax decide how database
                            // and user are combined; with an empty user the name stays unqualified
                            // and the owner stays "N/A".
                            var sqlSyntax = (ISQLSyntax)workspace;
                            this.GeoDataRandomSamplesFullTableName = sqlSyntax.QualifyTableName(
                                database,
                                user,
                                GeoDataRandomSamplesTableName);
                        }
                    }
                    // Server and instance are recorded for every remote workspace, including when
                    // the owner came from the UI.
                    connectedSampleTable.Information.Server = GetProperty(workspace, "SERVER");
                    connectedSampleTable.Information.Instance = GetProperty(workspace, "INSTANCE");
                }
                connectedSampleTable.Information.Path = workspace.PathName;
                // TableName takes the computed name before the fallback search below, which may
                // still change GeoDataRandomSamplesFullTableName.
                connectedSampleTable.Information.TableName = this.GeoDataRandomSamplesFullTableName;
                // The exact-name check runs first; the scan of every table name runs only when it
                // fails.
                if (!((IWorkspace2)workspace).get_NameExists(esriDatasetType.esriDTTable, this.GeoDataRandomSamplesFullTableName))
                {
                    // Search for table again, but this time use a like clause for the table    
                    IEnumDatasetName enumDatasetName = workspace.get_DatasetNames(esriDatasetType.esriDTTable);
                    IDatasetName dsName = enumDatasetName.Next();
                    while (dsName != null)
                    {
                        // Both sides are upper-cased, so "gis.geodatarandomsamples" matches; any
                        // name containing the base name matches.
                        if (dsName.Name.ToUpper().Contains(GeoDataRandomSamplesTableName.ToUpper()))
                        {
                            this.GeoDataRandomSamplesFullTableName = dsName.Name;
                            // The first matching name wins; with no match the computed name stays
                            // unchanged.
                            break;
                        }
                        dsName = enumDatasetName.Next();
                    }

                }
                // Checked again because the search may have found nothing, in which case the table
                // is reported as not present.
                if (((IWorkspace2)workspace).get_NameExists(esriDatasetType.esriDTTable, this.GeoDataRandomSamplesFullTableName))
                {
                    // The table is opened and assigned before the permission check, so it is set
                    // even when the state ends up InvalidPermissions.
                    connectedSampleTable.Table = currentFeatureWorkspace.Workspace.OpenTable(this.GeoDataRandomSamplesFullTableName);

                    // Write permission is required for Connected; read-only access leaves the
                    // state InvalidPermissions, which forces another lookup on the next call.
                    if (!SelviTix.GeoData.RandomSampler.Esri.EsriPermissionsUtil.HasWritePermissions(connectedSampleTable.Table))
                    {
                        connectedSampleTable.Information.State = GdrsTable.ConnectionState.InvalidPermissions;
                    }
                    else
                    {
                        connectedSampleTable.Information.State = GdrsTable.ConnectionState.Connected;
                    }
                }
                else
                {
                    connectedSampleTable.Information.State = GdrsTable.ConnectionState.TableNotPresent;
                }
            }

            // Returns the shared static instance, so every factory instance sees the same object
            // until it is rebuilt.
            return connectedSampleTable;
        }

        /// <summary>
        /// Gets the full name of the geo data random sample table.
        /// </summary>
        /// <value>
        /// The name of the geo data random samples.
        /// </value>
        public string GeoDataRandomSamplesFullTableName { get; private set; }


        /// <summary>
        /// Creates the new geo data random sample table.
        /// </summary>
        /// <param name="featureWorkspace">The feature workspace.</param>
        public static void CreateNewTable(IFeatureWorkspace featureWorkspace)
        {
            // Static and independent of the cached connection; after creation the cached state is
            // still not Connected, so the next GetGdrsTable call looks the table up again.
            IFields fields = new FieldsClass();
            IFieldsEdit fieldsEdit = (IFieldsEdit)fields;

            // The OID field is non-editable because the geodatabase assigns its values.
            IFieldEdit fieldOID = new FieldClass();
            fieldOID.Type_2 = esriFieldType.esriFieldTypeOID;
            fieldOID.Name_2 = ObjectIdFieldName;
            fieldOID.AliasName_2 = ObjectIdFieldName;
            fieldOID.Editable_2 = false;
            fieldsEdit.AddField(fieldOID);

            IFieldEdit2 fieldSampleName = new FieldClass();
            fieldSampleName.Type_2 = esriFieldType.esriFieldTypeString;
            fieldSampleName.Name_2 = SampleNameFieldName;
            // SampleName and SampleRows are the only fields marked Required; all the others are
            // optional.
            fieldSampleName.Required_2 = true;
            fieldSampleName.AliasName_2 = SampleNameFieldName;
            fieldSampleName.Editable_2 = true;
            fieldsEdit.AddField(fieldSampleName);

            IFieldEdit2 userId = new FieldClass();
            userId.Type_2 = esriFieldType.esriFieldTypeString;
            userId.Name_2 = UserIdFieldName;
            userId.Required_2 = false;
            userId.AliasName_2 = UserIdFieldName;
            userId.Editable_2 = true;
            fieldsEdit.AddField(userId);

            IFieldEdit2 lastEditDateTime = new FieldClass();
            lastEditDateTime.Type_2 = esriFieldType.esriFieldTypeDate;
            lastEditDateTime.Name_2 = LastEditedDateTimeFieldName;
            lastEditDateTime.Required_2 = false;
            lastEditDateTime.AliasName_2 = LastEditedDateTimeFieldName;
            lastEditDateTime.Editable_2 = true;
            fieldsEdit.AddField(lastEditDateTime);

            IFieldEdit2 createDateTime = new FieldClass();
            createDateTime.Type_2 = esriFieldType.esriFieldTypeDate;
            createDateTime.Name_2 = CreatedDateTimeFieldName;
            createDateTime.Required_2 = false;
            createDateTime.AliasName_2 = CreatedDateTimeFieldName;
            createDateTime.Editable_2 = true;
            fieldsEdit.AddField(createDateTime);

            IFieldEdit2 locked = new FieldClass();
            locked.Type_2 = esriFieldType.esriFieldTypeSmallInteger;
            locked.Name_2 = LockedFieldName;
            locked.Required_2 = false;
            locked.AliasName_2 = LockedFieldName;
            locked.Editable_2 = true;
            fieldsEdit.AddField(locked);

            // The variable named sampleOptions defines the SampleDetails blob field.
            IFieldEdit2 sampleOptions = new FieldClass();
            sampleOptions.Type_2 = esriFieldType.esriFieldTypeBlob;
            sampleOptions.Name_2 = SampleDetailsBlobFieldName;
            sampleOptions.Required_2 = false;
            sampleOptions.AliasName_2 = SampleDetailsBlobFieldName;
            sampleOptions.Editable_2 = true;
            fieldsEdit.AddField(sampleOptions);

            IFieldEdit2 sampleRows = new FieldClass();
            sampleRows.Type_2 = esriFieldType.esriFieldTypeBlob;
            sampleRows.Name_2 = SampleRowsBlobFieldName;
            sampleRows.Required_2 = true;
            sampleRows.AliasName_2 = SampleRowsBlobFieldName;
            sampleRows.Editable_2 = true;
            fieldsEdit.AddField(sampleRows);

            IFieldEdit2 errorDetails = new FieldClass();
            errorDetails.Type_2 = esriFieldType.esriFieldTypeBlob;
            errorDetails.Name_2 = ErrorDetailsBlobFieldName;
            errorDetails.Required_2 = false;
            errorDetails.AliasName_2 = ErrorDetailsBlobFieldName;
            errorDetails.Editable_2 = true;
            fieldsEdit.AddField(errorDetails);

            IFieldEdit2 version = new FieldClass();
            version.Type_2 = esriFieldType.esriFieldTypeString;
            version.Name_2 = VersionFieldName;
            version.Required_2 = false;
            version.AliasName_2 = VersionFieldName;
            version.Editable_2 = true;
            fieldsEdit.AddField(version);

            // "esricore.Object" is the class ID for a plain object table; the null extension class
            // ID and configuration keyword leave the workspace defaults.
            UID cls_ID = new UIDClass();
            cls_ID.Value = "esricore.Object";
            // Created under the unqualified base name, which the owner-qualified lookup or the
            // substring search in GetGdrsTable then has to find.
            featureWorkspace.CreateTable(GeoDataRandomSamplesTableName, fields, cls_ID, null, null);

        }

        /// <summary>
        /// Determines whether the workspaces are the same.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns>
        ///   <c>true</c> if [is current equal] [the specified workspace]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsCurrentEqual(IRandomSamplerWorkspace workspace)
        {
            // Any exception while reading either workspace is caught below and counted as not
            // equal, which forces a reconnect.
            bool isCurrentEqual = false;
            try
            {
                IWorkspace currentWorkspace = (IWorkspace)currentFeatureWorkspace.Workspace;
                IWorkspace newWorkspace = (IWorkspace)workspace.Workspace;
                // Workspaces of different types are never equal.
                if (currentWorkspace.Type == newWorkspace.Type)
                {
                    if (IsSdeWorkspace(newWorkspace))
                    {
                        // Remote workspaces compare four connection properties; a property missing
                        // from both reads as an empty string on each side and counts as equal. The
                        // Owner value is not compared.
                        isCurrentEqual = GetProperty(currentWorkspace, "USER") == GetProperty(newWorkspace, "USER")
                            && GetProperty(currentWorkspace, "INSTANCE") == GetProperty(newWorkspace, "INSTANCE")
                            && GetProperty(currentWorkspace, "DATABASE") == GetProperty(newWorkspace, "DATABASE")
                            && GetProperty(currentWorkspace, "SERVER") == GetProperty(newWorkspace, "SERVER");
                    }
                    else
                    {
                        // Non-remote workspaces are equal only when their path names match
                        // exactly.
                        isCurrentEqual = currentWorkspace.PathName == newWorkspace.PathName;
                    }
                }
            }
            catch
            {
                isCurrentEqual = false;
            }
            return isCurrentEqual;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The value for the property in the workspace or String.Empty if does not exist.</returns>
        private static string GetProperty(IWorkspace workspace, string propertyName)
        {
            string workspaceProperty = string.Empty;
            try
            {
                // A missing property, or one whose value is null so that ToString throws, falls
                // through to the empty-string default.
                workspaceProperty = workspace.ConnectionProperties.GetProperty(propertyName).ToString();
            }
            catch
            {
            }
            return workspaceProperty;
        }

        /// <summary>
        /// Determines whether [is SDE workspace] [the specified workspace].
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns>
        ///   <c>true</c> if [is SDE workspace] [the specified workspace]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsSdeWorkspace(IWorkspace workspace)
        {
            // Only the remote database workspace type counts as SDE; file and local databases take
            // the path-based branches.
            return workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace;
        }
    }
}
