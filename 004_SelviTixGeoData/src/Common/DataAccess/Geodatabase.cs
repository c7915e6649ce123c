/*
 * Wraps one geodatabase connection and the table, feature class, column and domain metadata read
 * from it. Connect opens the workspace through the injected factory and creates a fresh
 * LhWorkspaceCache. On the first connection it fills a new GeodatabaseProperties with the
 * geodatabase type, SDE DBMS, owner, feature classes, tables and domains. On a reconnect it keeps
 * the properties it already has. Most public members read from those properties, so they need
 * either a successful Connect or properties passed to the constructor. Grid lookups are memoised
 * per table, where clause and cutoff for the life of the instance.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using SelviTix.MMInterfaces;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.GeoData.Common.DataAccess
{
    public class Geodatabase : IGeodatabase, IDisposable
    {
        /// <summary>
        /// LhDataset caches.
        /// </summary>
        GeodatabaseProperties gdbProperties;

        /// <summary>
        /// Factory used by Connect to open the workspace; it is also checked by type to decide the
        /// geodatabase type.
        /// </summary>
        readonly IWorkspaceFactory workspaceFactory;

        /// <summary>
        /// Set by Connect or by the public setter; Dispose releases it and its factory as COM
        /// objects.
        /// </summary>
        private IWorkspace workspace;

        /// <summary>
        /// Rebuilt on every Connect, so any tables opened through it belong to the current
        /// connection.
        /// </summary>
        private LhWorkspaceCache workspaceCache;


        /// <summary>
        /// With no properties, the first Connect reads all metadata from the database.
        /// </summary>
        internal Geodatabase(IWorkspaceFactory workspaceFactory)
            : this(workspaceFactory, null)
        { 
        }


        /// <summary>
        /// internal constructor, geodatabase can only be constructed within the Common dll
        /// </summary>
        internal Geodatabase(IWorkspaceFactory workspaceFactory, GeodatabaseProperties gdbProperties)
        {
            // Passing existing properties makes Connect treat itself as a reconnect and keep this
            // metadata instead of reading it again.
            this.gdbProperties = gdbProperties;
            this.workspaceFactory = workspaceFactory;
        }

        public LhDataset GetDataset(string name)
        {
            return gdbProperties.GetDataset(name);
        }

        public string DbOwner
        { 
            get 
            {
                return gdbProperties.DbOwner;
            }
        }

        public GeodatabaseProperties Properties
        {
            get
            {
                return gdbProperties;
            }
        }

        public GeodatabaseType GeodatabaseType
        {
            get
            {
                return gdbProperties.GeodatabaseType;
            }
        }

        /// <summary>
        /// Stays true until a Connect builds new properties, so an instance that has never
        /// connected also reports true.
        /// </summary>
        private bool isReconnect = true;

        public SdeConnectionType SdeConnectionType
        {
            get
            {
                return gdbProperties.SdeConnectionType;
            }
        }

        public LhColumn[] AllColumns
        {
            get 
            {
                // Feature classes are gathered first and tables second, and this order decides the
                // order of the result.
                List<LhDataset> datasetList = new List<LhDataset>();
                foreach (LhFeatureClass lhfc in gdbProperties.FeatureClasses.Values)
                {
                    datasetList.Add(lhfc);
                }
                foreach (LhTable lhTable in gdbProperties.Tables.Values)
                {
                    datasetList.Add(lhTable);
                }

                List<LhColumn> allColumns = new List<LhColumn>();
                foreach (LhDataset dataset in datasetList)
                {
                    foreach (LhColumn column in dataset.Columns)
                    {
                        // Removes repeats with List.Contains, so LhColumn equality decides what
                        // counts as a duplicate, and the first occurrence is kept.
                        if (!allColumns.Contains(column))
                            allColumns.Add(column);
                    }
                }
                return allColumns.ToArray();
            }
        }

        public LhStringKeyDictionary<LhFeatureClass> FeatureClasses
        {
            get { return gdbProperties.FeatureClasses; }
        }

        public LhStringKeyDictionary<LhTable> Tables
        {
            get { return gdbProperties.Tables; }
        }

        public Domains Domains
        {
            get { return gdbProperties.Domains; }
        }

        public IWorkspace Workspace
        {
            get { return workspace; }
            set { workspace = value; }
        }

        public ILhWorkspaceCache WorkspaceCache
        {
            get { return workspaceCache; }
        }
  
        public bool IsOwner(string tableName)
        {
            // With no owner set, every table counts as owned.
            bool isOwner = true;
            if (!string.IsNullOrEmpty(Properties.DbOwner))
            {
                // This is a culture-aware, case-insensitive prefix test. For example, owner
                // "gis.dbo" matches "GIS.DBO.Parcels".
                isOwner = tableName.StartsWith(Properties.DbOwner, StringComparison.CurrentCultureIgnoreCase);
            }
            return isOwner;
        }
 
        public string ConnectionString
        {
            get { return gdbProperties.ConnectionString; }
        }

        public string FullConnectionString
        {
            get { return gdbProperties.FullConnectionString; }
        }

        public bool IsReconnect
        {
            get { return isReconnect; }
        }

        internal void Connect(string connectionString, string user)
        {
            try
            {
                Logger.Info("Connecting to database using  " + connectionString);
                Logger.Info("Db User: " + user);

                // Expands the ArcCatalog alias into the user's profile folder. "Database
                // Connections\x.sde" becomes "<AppData>\ESRI\<product><version>\ArcCatalog\x.sde",
                // with product and version taken from the active runtime.
                if (connectionString.ToLower().EndsWith(".sde") &&
                    connectionString.StartsWith(@"Database Connections\"))
                {
                    string UserConnectionFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    var runtime = ESRI.ArcGIS.RuntimeManager.ActiveRuntime;
                    UserConnectionFolder = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(UserConnectionFolder, "ESRI"), runtime.Product.ToString() + runtime.Version), @"ArcCatalog");
                    connectionString = connectionString.Replace(@"Database Connections", UserConnectionFolder);
                }

                workspace = workspaceFactory.Create(connectionString);
                // The cast requires the workspace to implement IFeatureWorkspace; any cast failure
                // is caught below and rethrown as LhGdbException.
                workspaceCache = new LhWorkspaceCache((IFeatureWorkspace)workspace);

                // The factory's Cache object is used only while metadata is loaded and is disposed
                // when this block exits.
                using (var lifetimeCache = workspaceFactory.Cache)
                {
                    if (gdbProperties == null)
                    {
                        Logger.Info("Connection Successful");
                        isReconnect = false;
                        gdbProperties = new GeodatabaseProperties();

                        gdbProperties.ConnectionString = connectionString;

                        // Must run before the Sde check below, because that check reads the type
                        // it sets.
                        SetGeodatabaseType(workspaceFactory);
                        if (gdbProperties.GeodatabaseType == GeodatabaseType.Sde)
                        {
                            // Must run before DbOwner is chosen, because the owner format depends
                            // on the DBMS.
                            SetSdeConnectionType(workspace);

                            ESRI.ArcGIS.esriSystem.IPropertySet propSet = workspace.ConnectionProperties;

                            if (string.IsNullOrEmpty(user))
                            {
                                // With no user given, the user comes from the workspace's USER
                                // connection property.
                                user = propSet.GetProperty("USER").ToString();
                            }
                            if (gdbProperties.SdeConnectionType == SdeConnectionType.Oracle)
                            {
                                gdbProperties.DbOwner = user;
                            }
                            else if (gdbProperties.SdeConnectionType == SdeConnectionType.SqlServer)
                            {

                                // For SQL Server the owner is "database.user". For example,
                                // DATABASE "gis" and user "dbo" give "gis.dbo". If DATABASE is
                                // null, the result is ".dbo".
                                gdbProperties.DbOwner = propSet.GetProperty("DATABASE")?.ToString() + "." + user;
                            }

                            gdbProperties.DbUser = user;
                        }

                        // DbOwner must be set before these calls, because the extractors are built
                        // with it.
                        InitFeatureClasses(workspace);
                        InitTables(workspace);
                        InitCodedAndRangeDomains(workspace);
                    }
                    else
                    {
                        Logger.Info("Re-Connection Successful");
                        isReconnect = true;
                    }
                }

                workspaceCache.ClearCache();

            }
            catch (Exception exception)
            {
                Logger.Error("Geodatabase connection failed", exception);
                // Any error whose message contains "Insufficient" is surfaced as a permission
                // error; every other error becomes LhGdbException with the connection string.
                if (exception.Message.Contains("Insufficient"))
                {
                    throw new LhTablePermissionException(exception);
                }
                else
                {
                    throw new LhGdbException("Failed to connect to " + connectionString + ". See log for details.", exception); 
                }
            }
        }

        public static bool IsFieldTypeValid(IField field)
        {
            // Returns false only for geometry, blob, raster and XML fields; every other field type
            // counts as valid.
            bool isValid = true;
            if (field.Type == esriFieldType.esriFieldTypeGeometry ||
                field.Type == esriFieldType.esriFieldTypeBlob ||
                field.Type == esriFieldType.esriFieldTypeRaster ||
                field.Type == esriFieldType.esriFieldTypeXML)
            {
                isValid = false;
            }
            return isValid;
        }

        private void InitFeatureClasses(IWorkspace workspace)
        {
            Logger.Info("Initializing Feature Classes");
            IFeatureClassExtractor featureClassHandler = new FeatureClassExtractor(gdbProperties.DbOwner);
            List<LhFeatureClass> extractedFeatureClasses;
            List<DomainEntry> subtypeDomains;
            featureClassHandler.ExtractFeatureClassesAndSubtypes(workspace, out extractedFeatureClasses, out subtypeDomains);

            foreach (LhFeatureClass lhfc in extractedFeatureClasses)
            {
                // Assigns by name through the indexer, so a later feature class with the same name
                // replaces an earlier one.
                gdbProperties.FeatureClasses[lhfc.Name] = lhfc;
            }
            foreach (DomainEntry de in subtypeDomains)
            {
                // Subtype domains found on feature classes share one domain registry with those
                // found on tables.
                gdbProperties.Domains.AddSubtypeDomain(de.Name, de);
            }
        }

        private void InitTables(IWorkspace workspace)
        {
            Logger.Info("Initializing Tables");
            ITableExtractor tableHandler = new TableExtractor(gdbProperties.DbOwner);
            List<LhTable> extractedTables = null;
            List<DomainEntry> subtypeDomains = null;
            tableHandler.ExtractTablesAndSubtypes(workspace, out extractedTables, out subtypeDomains);

            foreach (LhTable lhTable in extractedTables)
            {
                // As with feature classes, a later table with a duplicate name replaces the
                // earlier entry.
                gdbProperties.Tables[lhTable.Name] = lhTable;
            }
            foreach (DomainEntry de in subtypeDomains)
            {
                gdbProperties.Domains.AddSubtypeDomain(de.Name, de);
            }

        }

        private void InitCodedAndRangeDomains(IWorkspace workspace)
        {
            Logger.Info("Initializing Domains");
            IEnumDomain domains = ((IWorkspaceDomains)workspace).Domains;

            if (domains != null)
            {
                // Rewinds the enumerator so iteration starts at the first domain.
                domains.Reset();
                IDomain domain;
                while ((domain = domains.Next()) != null)
                {
                    string domainName = domain.Name;
                    if (domain is ICodedValueDomain)
                    {
                        List<object> codes = new List<object>();
                        ICodedValueDomain codedValueDomain = (ICodedValueDomain)domain;
                        for (int i = 0; i < codedValueDomain.CodeCount; i++)
                        {
                            // Only the code values are stored, read by index from 0 to
                            // CodeCount-1; the display names are not kept.
                            codes.Add(codedValueDomain.get_Value(i));
                        }
                        DomainEntry entry = new DomainEntry(domainName, codes.ToArray());
                        gdbProperties.Domains.CodedDomains.Add(entry.Name, entry);
                        Logger.Debug("Added Coded Domain: " + domain.Name);
                        // Skips the range check for a domain already stored as coded.
                        continue;
                    }
                    // A domain that is neither coded nor range is not recorded.
                    if (domain is IRangeDomain)
                    {
                        IRangeDomain rangeDomain = (IRangeDomain)domain;
                        RangeDomainEntry entry = new RangeDomainEntry(domainName, rangeDomain.MinValue, rangeDomain.MaxValue);
                        gdbProperties.Domains.RangeDomains.Add(entry.Name, entry);
                        Logger.Debug("Added Range Domain: " + domain.Name);
                    }
                }
            }

        }

        private bool IsDomainOwnedByUser(IDomain domain)
        {
            bool t;

            if (gdbProperties.SdeConnectionType == SdeConnectionType.SqlServer)
            {
                t = true;
            }
            else
            {
                t = gdbProperties.DbUser.Equals(domain.Owner, StringComparison.OrdinalIgnoreCase);
            }

            return t; 
        }

        private void SetGeodatabaseType(IWorkspaceFactory factory)
        {
            // If the factory is none of the three known types, the type keeps its previous value.
            if (factory is SelviTix.GeoData.Common.DataAccess.WorkspaceFactories.PersonalGeodatabaseWorkspaceFactory)
            {
                gdbProperties.GeodatabaseType = GeodatabaseType.PersonalGdb;
            }
            else if (factory is SelviTix.GeoData.Common.DataAccess.WorkspaceFactories.SdeWorkspaceFactory)
            {
                gdbProperties.GeodatabaseType = GeodatabaseType.Sde;
            }
            else if (factory is SelviTix.GeoData.Common.DataAccess.WorkspaceFactories.FileGeodatabaseWorkspaceFactory)
            {
                gdbProperties.GeodatabaseType = GeodatabaseType.File;
            }
        }


        private void SetSdeConnectionType(IWorkspace sdeWorkspace)
        {
            // Any DBMS other than Oracle is classed as SqlServer.
            if (((IDatabaseConnectionInfo2)sdeWorkspace).ConnectionDBMS == esriConnectionDBMS.esriDBMS_Oracle)
            {
                gdbProperties.SdeConnectionType = SdeConnectionType.Oracle;
            }
            else
            {
                gdbProperties.SdeConnectionType = SdeConnectionType.SqlServer;
            }
        }

        public void Dispose()
        {
            // Assumes Connect has run, because both the cache and the workspace are dereferenced
            // here.
            this.WorkspaceCache.Dispose();
            EsriUtil.ReleaseComObject(workspace.WorkspaceFactory);
            EsriUtil.ReleaseComObject(workspace);
        }

        #region IGeodatabase Members

        public void GetTestInfo(string tableName, out string featureDataset, out string geometricNetwork)
        {
            // Both outputs start empty and stay empty for an empty name, an uncached name, or any
            // exception, because the catch below discards it.
            geometricNetwork = "";
            featureDataset = "";
            try
            {
                if (string.IsNullOrEmpty(tableName))
                    return;

                LhDataset gdbDataset = null;
                // Tables are looked up before feature classes, so a table wins when a name appears
                // in both.
                if (this.Tables.ContainsKey(tableName))
                {
                    gdbDataset = Tables[tableName];
                }
                else if (FeatureClasses.ContainsKey(tableName))
                {
                    gdbDataset = FeatureClasses[tableName];
                }
                else
                {
                    throw new Exception("Table " + tableName + " not found in cache");
                }

                LhWorkspaceCache.DatasetInfo di = this.workspaceCache.GetDatasetInfo(gdbDataset);
                if (di == null)
                {
                    // When the dataset has not yet been opened in the workspace cache, opening it
                    // here fills in its info, and the lookup is then retried.
                    this.workspaceCache.OpenTable(gdbDataset);
                    di = this.workspaceCache.GetDatasetInfo(gdbDataset);
                }
                if (di != null)
                {
                    geometricNetwork = di.GeometricNetwork;
                    featureDataset = di.FeatureDataset;
                }
            }
            catch (Exception)
            {
 
            }
        }

        /// <summary>
        /// Memoised grid results for the life of this instance, keyed by value through GridIndex.
        /// </summary>
        private Dictionary<GridIndex, List<Util.GridInfo>> _gridInfoCache = new Dictionary<GridIndex, List<Util.GridInfo>>();
        

        /// <summary>
        /// Value key for the grid cache, so two calls with the same table, where clause and cutoff
        /// find the same entry.
        /// </summary>
        class GridIndex
        {
            public string TableName { get; set; }
            public string WhereClause { get; set; }
            public int Cutoff { get; set; }

            public override bool Equals(object obj)
            {
                if (!(obj is GridIndex)) 
                    return false;
                var gi = obj as GridIndex;
                return (gi.TableName == this.TableName && gi.WhereClause == this.WhereClause && gi.Cutoff == this.Cutoff);
            }

            public override int GetHashCode()
            {
                // A null where clause hashes like an empty string, while Equals still tells null
                // and empty apart.
                return this.TableName.GetHashCode() + (this.WhereClause ?? string.Empty).GetHashCode() + this.Cutoff.GetHashCode();
            }
        }

        public IList<Util.GridInfo> GetGridInfo(string tableName, string whereClause, int cutoff)
        {
            GridIndex g = new GridIndex { TableName = tableName, WhereClause = whereClause, Cutoff = cutoff };
            if (_gridInfoCache.ContainsKey(g))
            {
                // A repeated request returns the same list instance, so changes a caller makes to
                // it show up in later calls.
                return _gridInfoCache[g];
            }
            List<Util.GridInfo> grids = new List<Util.GridInfo>();
            // The table name must be a cached feature class; the feature class is opened through
            // the workspace cache and the grids are filled into the list.
            Util.EsriUtil.GetGrids(this.FeatureClasses[tableName].OpenFeatureClass(this.WorkspaceCache), whereClause, null, cutoff, true, ref grids);
            _gridInfoCache.Add(g, grids);
            return grids;
        }

        public LhDataset GetDataset(IRow row)
        {
            // Finds the dataset by the name of the table the row belongs to.
            string name = row.Table.DatasetName();
            return gdbProperties.GetDataset(name);
        }
        #endregion

        #region IGeodatabase Members


        private class DatasetInfo
        {
            public DatasetInfo()
            {
            }
        }
        #endregion
    }
}
