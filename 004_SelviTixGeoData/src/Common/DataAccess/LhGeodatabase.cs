/*
 * Wraps an ArcGIS geodatabase connection together with a cached description of its schema: feature
 * classes, tables, subtype, coded and range domains, the owner and the DBMS kind. Connect opens
 * the workspace through the injected factory and always builds a new workspace cache. On a first
 * connection, where no properties were supplied, it also creates GeodatabaseProperties, reads the
 * owner and DBMS from the connector, and then extracts datasets and domains. When properties were
 * passed in, Connect keeps that schema and only marks itself as a reconnect. Most members read
 * from those properties, so Connect must run first unless properties were supplied, while
 * GetDatasetsOfType, GetTestInfo and GetGridInfo also need the live workspace or cache.
 */
using SelviTix.GeoData.Common.DataAccess.WorkspaceFactories;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.GDBDefinition;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Topology;

namespace SelviTix.GeoData.Common.DataAccess
{
    public class LhGeodatabase : ILhGeodatabase, System.IDisposable
    {
        /// <summary>
        /// Key for the grid cache, compared by value so that a repeated request with the same
        /// table, filter and cutoff finds the earlier result.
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
                var other = obj as GridIndex;
                // String == is ordinal and case-sensitive, so "Parcels" and "parcels" are separate
                // keys.
                return other.TableName == TableName && other.WhereClause == WhereClause && other.Cutoff == Cutoff; //all the fields are same
            }

            public override int GetHashCode()
            {
                // Summing the component hashes stays consistent with Equals, because equal keys
                // give equal sums; a null filter adds 0, while TableName is expected to be
                // non-null.
                return TableName.GetHashCode() + (WhereClause?.GetHashCode() ?? 0) + Cutoff.GetHashCode();
            }
        }
        /// <summary>
        /// Starts true and becomes false only when Connect builds the schema from scratch.
        /// </summary>
        bool isReconnect = true;
        /// <summary>
        /// Null after the one-argument constructor until Connect fills it; the schema getters
        /// delegate to it.
        /// </summary>
        GeodatabaseProperties gdbProperties;
        readonly IWorkspaceFactory workspaceFactory;
        Geodatabase workspace;
        /// <summary>
        /// Replaced with a new instance on every Connect.
        /// </summary>
        LhWorkspaceCache workspaceCache;

        /// <summary>
        /// Grid results kept for the life of this instance; nothing in this class removes entries,
        /// not even a reconnect.
        /// </summary>
        private Dictionary<GridIndex, List<GridInfo>> _gridInfoCache = new Dictionary<GridIndex, List<GridInfo>>();

        /// <summary>
        /// Passing null properties makes the first Connect discover the schema from the database.
        /// </summary>
        internal LhGeodatabase(IWorkspaceFactory workspaceFactory)
            : this(workspaceFactory, null)
        {
            
        }

        /// <summary>
        /// With existing properties, Connect reuses them as a reconnect and does not read the
        /// schema again.
        /// </summary>
        internal LhGeodatabase(IWorkspaceFactory workspaceFactory, GeodatabaseProperties gdbProperties)
        {
            this.gdbProperties = gdbProperties;
            this.workspaceFactory = workspaceFactory;
        }

        /// <summary>
        /// Gets a dataset by name: can be a feature class, table or model name
        /// </summary>
        /// <param name="name">Name of the dataset</param>
        /// <returns>The requested dataset; null if not found</returns>
        public LhDataset GetDataset(string name)
        {
            return gdbProperties.GetDataset(name);
        }
        
        /// <summary>
        /// Gets a dataset by id: can be a feature class, table or model id
        /// </summary>
        /// <param name="dsid">the ID of the dataset</param>
        /// <returns>The requested dataset; null if not found</returns>
        public LhDataset GetDataset(int dsid)
        {
            return gdbProperties.GetDataset(dsid);
        }

        /// <summary>
        /// Gets a list of datasets of a particular ESRI type
        /// </summary>
        /// <param name="type">Type of datasets requested: for example, "netDataset</param>
        /// <returns>the datasets as string</returns>
        public IEnumerable<string> GetDatasetsOfType(string type)
        {
            // A new definition manager is built over the current workspace on each call, so
            // Connect must already have set the workspace.
            GDBDefinitionManager gdbDefinitionManager = new GDBDefinitionManager(workspace);
            return gdbDefinitionManager.GetNamesOfType(type);
        }

        /// <summary>
        /// Instead of CURRENT_USER function
        /// </summary>
        public string DbOwner
        {
            get { return gdbProperties.DbOwner; }
        }

        public GeodatabaseProperties Properties
        {
            get { return gdbProperties; }
        }

        public GeodatabaseType GeodatabaseType { get { return gdbProperties.GeodatabaseType; } }

        public SdeConnectionType SdeConnectionType { get { return gdbProperties.SdeConnectionType; } }

        public LhColumn[] AllColumns
        {
            get
            {
                // Columns come from feature classes first and then from tables; List.Contains uses
                // LhColumn equality to drop duplicates, so the first occurrence keeps its place in
                // the order.
                var datasets = new List<LhDataset>();
                foreach (var fc in gdbProperties.FeatureClasses.Values) datasets.Add(fc);
                foreach (var table in gdbProperties.Tables.Values) datasets.Add(table);
                var colls = new List<LhColumn>();
                foreach (var ds in datasets)
                    foreach (var column in ds.Columns)
                        if (!colls.Contains(column))
                            colls.Add(column);
                return colls.ToArray();
            }
        }

        /// <summary>
        /// Returns all feature classes in the geodatabase
        /// </summary>
        public LhStringKeyDictionary<LhFeatureClass> FeatureClasses
        {
            get { return gdbProperties.FeatureClasses; }
        }

        /// <summary>
        /// Returns all tables in the geodatabase
        /// </summary>
        public LhStringKeyDictionary<LhTable> Tables
        {
            get { return gdbProperties.Tables; }
        }

        public Domains Domains
        {
            get { return gdbProperties.Domains; }
        }

        public Geodatabase Workspace
        {
            get { return workspace; }
            set { workspace = value; }
        }

        public ILhWorkspaceCache WorkspaceCache
        {
            get { return workspaceCache; }
        }

        /// <summary>
        /// Checks the user entered owner and the current owner
        /// </summary>
        /// <returns>true if the table name starts with the owner, or no owner is set</returns>
        public bool IsOwner(string tableName)
        {
            bool isOwner = true;
            // Without an owner every name counts as owned; otherwise this is a case-insensitive
            // prefix test, e.g. owner "GIS" matches "gis.PARCELS".
            if (!string.IsNullOrEmpty(Properties.DbOwner))
                isOwner = tableName.StartsWith(Properties.DbOwner, System.StringComparison.CurrentCultureIgnoreCase);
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
                // Any failure from here to the end of the try, including the unsupported-DBMS
                // exception, is caught below and rewrapped.
                workspace = workspaceFactory.Create(connectionString);

                // The cache is created before the branch, so a first connect and a reconnect both
                // start with a new cache.
                workspaceCache = new LhWorkspaceCache(workspace);
                if (gdbProperties == null)
                {

                    Logger.Info("Connection Successful");
                    isReconnect = false;
                    gdbProperties = new GeodatabaseProperties();
                    gdbProperties.ConnectionString = connectionString;
                    // Only the SDE and file factories set a type; for any other factory the type
                    // keeps its default, and the SDE block is skipped.
                    SetGeodatabaseType(workspaceFactory);
                    if ((gdbProperties.GeodatabaseType == GeodatabaseType.Sde))
                    {
                        SetSdeConnectionType(workspace);

                        // A non-empty user from the connector overrides the user passed in, and
                        // that user is used for the owner and for DbUser.
                        var sdeConnectionInfo = (DatabaseConnectionProperties)((Datastore)workspace).GetConnector();
                        if (!string.IsNullOrEmpty(sdeConnectionInfo.User))
                            user = sdeConnectionInfo.User;
                        // The owner format depends on the DBMS: Oracle uses the bare user, and SQL
                        // Server prefixes the database, e.g. database "GISDB" and user "editor"
                        // give "GISDB.editor".
                        if (gdbProperties.SdeConnectionType == SdeConnectionType.Oracle)
                            gdbProperties.DbOwner = user;
                        else if (gdbProperties.SdeConnectionType == SdeConnectionType.SqlServer)
                            gdbProperties.DbOwner = sdeConnectionInfo.Database + "." + user;
                        gdbProperties.DbUser = user;
                    }

                    // These calls run after the owner is set, because both extractors are built
                    // with DbOwner.
                    InitFeatureClasses(workspace);
                    
                    InitTables(workspace);
                    
                    InitCodedAndRangeDomains(workspace);
                }
                else
                {
                    Logger.Info("Re-Connection Successful");
                    isReconnect = true;
                }
                
                workspaceCache.ClearCache();
            }
            catch (System.Exception ex)
            {
                Logger.Error("Geodatabase connection failed", ex);
                // Messages containing "Insufficient" become a permission exception; any other
                // error is wrapped with the connection string in LhGdbException.
                if (ex.Message.Contains("Insufficient"))
                    throw new LhTablePermissionException(ex);
                throw new LhGdbException("Failed to connect to " + connectionString + ". See log for details.", ex);
            }
        }

        /// <summary>
        /// Fields of geometry, blob, raster and XML type are rejected; every other field type is
        /// valid.
        /// </summary>
        public static bool IsFieldTypeValid(Field field)
        {
            var isValid =   true;
            if (field.FieldType == FieldType.Geometry || field.FieldType == FieldType.Blob || field.FieldType == FieldType.Raster || field.FieldType == FieldType.XML)
                isValid = false;
            return isValid;
        }

        private void InitFeatureClasses(Geodatabase workspace)
        {
            Logger.Info("Initializing Feature Classes");
            List<DomainEntry> subtypeDomains;
            List<LhFeatureClass> featureClasses;
            // The extractor fills both output lists in one pass, and the owner taken from the
            // properties is given to it.
            IFeatureClassExtractor extractor = new FeatureClassExtractor(gdbProperties.DbOwner);
            extractor.ExtractFeatureClassesAndSubtypes(workspace, out featureClasses, out subtypeDomains);
            foreach (var featureClass in featureClasses)
            {
                // Indexer assignment means a repeated name replaces the earlier entry.
                gdbProperties.FeatureClasses[featureClass.Name] = featureClass;
            }
            foreach (var domain in subtypeDomains)
            {
                // Subtype domains are registered under their own names, alongside those that
                // InitTables adds.
                gdbProperties.Domains.AddSubtypeDomain(domain.Name, domain);
            }
        }

        private void InitTables(Geodatabase workspace)
        {
            Logger.Info("Initializing Tables");
            List<LhTable> tables = null;
            List<DomainEntry> subtypeDomains = null;
            ITableExtractor extractor = new TableExtractor(gdbProperties.DbOwner);
            extractor.ExtractTablesAndSubtypes(workspace, out tables, out subtypeDomains);
            foreach (var table in tables)
            {
                // As with feature classes, a repeated table name overwrites the earlier entry.
                gdbProperties.Tables[table.Name] = table;
            }
            foreach (var domain in subtypeDomains)
            {
                gdbProperties.Domains.AddSubtypeDomain(domain.Name, domain);
            }
        }

        private void InitCodedAndRangeDomains(Geodatabase workspace)
        {
            Logger.Info("Initializing Domains");
            // Only coded-value and range domains are recorded; other domain kinds pass through
            // without effect.
            var domains = workspace.GetDomains();
            foreach (var domain in domains)
            {
                string name = domain.GetName();
                if ((domain is ArcGIS.Core.Data.CodedValueDomain))
                {
                    var list = new List<object>();
                    var cv = (ArcGIS.Core.Data.CodedValueDomain)domain;
                    var pairs = cv.GetCodedValuePairs().ToList();
                    foreach (var pair in pairs)
                    {
                        // Only the codes are kept; the descriptions from each pair are dropped.
                        object val = pair.Key;
                        list.Add(val);
                    }

                    var entry = new DomainEntry(name, list.ToArray());
                    gdbProperties.Domains.CodedDomains.Add(entry.Name, entry);
                    Logger.Debug("Added Coded Domain: " + domain.GetName());
                }
                else if ((domain is ArcGIS.Core.Data.RangeDomain))
                {
                    var rd = (ArcGIS.Core.Data.RangeDomain)domain;
                    // The range is stored as the domain reports its minimum and maximum, with no
                    // conversion.
                    var entry = new RangeDomainEntry(name, rd.GetMinValue(), rd.GetMaxValue());
                    gdbProperties.Domains.RangeDomains.Add(entry.Name, entry);
                    Logger.Debug("Added Range Domain: " + domain.GetName());
                }
            }
        }

        private void SetGeodatabaseType(IWorkspaceFactory factory)
        {
            // Decided from the factory's runtime type, not by querying the workspace.
            if ((factory is SdeWorkspaceFactory))
                gdbProperties.GeodatabaseType = GeodatabaseType.Sde;
            else if ((factory is FileGeodatabaseWorkspaceFactory))
                gdbProperties.GeodatabaseType = GeodatabaseType.File;
        }

        private void SetSdeConnectionType(Geodatabase sdeWorkspace)
        {
            // Oracle and SQL Server are the only DBMS kinds supported; any other throws, and
            // Connect turns that into LhGdbException.
            var connectionInfo = (DatabaseConnectionProperties)((Datastore)sdeWorkspace).GetConnector();
            if (connectionInfo.DBMS == EnterpriseDatabaseType.Oracle)
                gdbProperties.SdeConnectionType = SdeConnectionType.Oracle;
            else if (connectionInfo.DBMS == EnterpriseDatabaseType.SQLServer)
                gdbProperties.SdeConnectionType = SdeConnectionType.SqlServer;
            else throw new System.Exception("Unsupported RDBMS");
        }

        public void Dispose()
        {
            // Only the workspace cache is disposed here; the workspace itself and the grid cache
            // are left as they are.
            WorkspaceCache.Dispose();
        }

        public void GetTestInfo(string tableName, out string featureDataset, out string geometricNetwork)
        {
            // Both outputs start empty, so every early return or swallowed error leaves empty
            // strings.
            geometricNetwork = "";
            featureDataset = "";
            try
            {
                if (string.IsNullOrEmpty(tableName))
                {
                    return;
                }
                LhDataset dataset = null;
                // Tables are checked before feature classes, so a name present in both resolves to
                // the table.
                if (Tables.ContainsKey(tableName))
                {
                    dataset = Tables[tableName];
                }
                else if (FeatureClasses.ContainsKey(tableName))
                {
                    dataset = FeatureClasses[tableName];
                }
                else
                {
                    // An unknown name throws, but the catch below swallows it and the outputs stay
                    // empty.
                    throw new System.Exception("Table " + tableName + " not found in cache");
                }
                var dsInfo = workspaceCache.GetDatasetInfo(dataset);
                // When the cache has no info yet, opening the table is expected to fill it before
                // the second lookup.
                if (dsInfo == null)
                {
                    workspaceCache.OpenTable(dataset);
                    dsInfo = workspaceCache.GetDatasetInfo(dataset);
                }
                if (dsInfo != null)
                {
                    geometricNetwork = dsInfo.GeometricNetwork;
                    featureDataset = dsInfo.FeatureDataset;
                }
            }
            catch (System.Exception)
            {
                //presumebly this counts as success because it's only to find info about the table (it doesn't need to succeed)
                return;
            }
        }

        /// <summary>
        /// Returns the cached list on a hit, so every caller with the same key shares one list
        /// instance, and changing it changes the cached result.
        /// </summary>
        public IList<GridInfo> GetGridInfo(string tableName, string whereClause, int cutoff)
        {
            var index = new GridIndex() {TableName = tableName, WhereClause = whereClause, Cutoff = cutoff};
            if (_gridInfoCache.ContainsKey(index))
            {
                return _gridInfoCache[index];
            }
            var gridInfos = new List<GridInfo>();
            // The name is looked up only among feature classes, and the class is opened through
            // the workspace cache.
            ArcGIS.Core.Data.FeatureClass rtable = FeatureClasses[tableName].OpenFeatureClass(WorkspaceCache);
            // GetGrids fills gridInfos through the ref parameter, using the filter and cutoff from
            // the caller.
            EsriUtil.GetGrids(rtable, whereClause, null, cutoff, true, ref gridInfos);

            // The result is cached even when it is empty, so the same query is not run again.
            _gridInfoCache.Add(index, gridInfos);
            return gridInfos;
        }

        /// <summary>
        /// Gets the dataset of this row's table. Row type will be either FeatureClass or Table (could be Known table)
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public LhDataset GetDataset(Row row)
        {
            // Resolves through the row's own table name, using the same lookup as the name
            // overload.
            var name = row.GetTable().GetName();
            return gdbProperties.GetDataset(name);
        }
    }
}
