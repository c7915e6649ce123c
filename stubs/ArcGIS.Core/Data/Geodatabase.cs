// Stand-in for the ArcGIS Pro SDK's ArcGIS.Core.Data (only the members the project calls), written from the
// project's call sites. A file geodatabase is a <name>.gdb folder read through GdbStorage (layout: GdbStore.cs);
// no enterprise geodatabase can be reached here, so a .sde connection file always fails to open.
using GdbStorage;
using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Core.Data
{
    public abstract class Connector { }

    public sealed class FileGeodatabaseConnectionPath : Connector
    {
        public FileGeodatabaseConnectionPath(Uri path)
        {
            Path = path;
        }

        public Uri Path { get; }
    }

    public sealed class DatabaseConnectionFile : Connector
    {
        public DatabaseConnectionFile(Uri path)
        {
            Path = path;
        }

        public Uri Path { get; }
    }

    public enum EnterpriseDatabaseType { Oracle, SQLServer }

    public sealed class DatabaseConnectionProperties : Connector
    {
        public DatabaseConnectionProperties(EnterpriseDatabaseType dbms)
        {
            DBMS = dbms;
        }

        public EnterpriseDatabaseType DBMS { get; }

        public string User { get; set; }

        public string Database { get; set; }
    }

    public sealed class SQLSyntax
    {
        internal SQLSyntax() { }

        /// <summary>Splits "db.owner.table" into (database, owner, table); missing parts are "".</summary>
        public Tuple<string, string, string> ParseTableName(string fullName)
        {
            var parts = (fullName ?? "").Split('.');
            string Part(int fromEnd) => parts.Length > fromEnd ? parts[parts.Length - 1 - fromEnd] : "";
            return Tuple.Create(parts.Length > 2 ? string.Join(".", parts.Take(parts.Length - 2)) : "", Part(1), Part(0));
        }
    }

    public abstract class Datastore : IDisposable
    {
        public abstract Connector GetConnector();

        public SQLSyntax GetSQLSyntax() => new();

        public abstract Uri GetPath();

        public virtual void Dispose() { }
    }

    public class Geodatabase : Datastore
    {
        private readonly Connector connector;

        public Geodatabase(FileGeodatabaseConnectionPath connectionPath)
        {
            connector = connectionPath;
            try
            {
                Store = GdbStore.Open(connectionPath.Path.LocalPath);
            }
            catch (GdbStoreException ex)
            {
                throw new InvalidOperationException($"The file geodatabase '{connectionPath.Path.LocalPath}' could not be opened. {ex.Message}", ex);
            }
        }

        public Geodatabase(DatabaseConnectionFile connectionFile)
        {
            throw new InvalidOperationException(
                $"The enterprise geodatabase of '{connectionFile.Path.LocalPath}' is not reachable: no database server can be reached from here.");
        }

        internal GdbStore Store { get; }

        public override Connector GetConnector() => connector;

        public override Uri GetPath() => new(Store.Path);

        public override void Dispose() => Store.Dispose();

        /// <summary>The definitions of type T (a table request gives tables only, not feature classes).</summary>
        public IReadOnlyList<T> GetDefinitions<T>() where T : Definition
        {
            var definitions = new List<Definition>();
            foreach (var dataset in Store.Datasets)
            {
                if (dataset.Kind == "FeatureDataset")
                    definitions.Add(new FeatureDatasetDefinition(dataset.Name));
                else
                    definitions.Add(TableDefinition.Create(this, dataset));
            }
            definitions.AddRange(Store.Relationships.Select(r => RelationshipClassDefinition.Create(r)));
            definitions.AddRange(Store.Items.Where(i => i.Type == UtilityNetworkDefinition.ItemType)
                                            .Select(i => new UtilityNetworkDefinition(i.Name, i.Definition)));
            return definitions.OfType<T>()
                              .Where(d => typeof(T) != typeof(TableDefinition) || !(d is FeatureClassDefinition))
                              .ToList();
        }

        /// <summary>Opens a table, feature class, feature dataset, relationship class or utility network by name.</summary>
        public T OpenDataset<T>(string name) where T : Dataset
        {
            Dataset dataset = null;
            var info = Store.GetDataset(name) ?? Store.GetSystemTable(name);
            if (info != null)
            {
                dataset = info.Kind switch
                {
                    "FeatureDataset" => new FeatureDataset(this, info),
                    "AnnotationFeatureClass" => new Mapping.AnnotationFeatureClass(this, info),
                    "FeatureClass" => new FeatureClass(this, info),
                    _ => new Table(this, info)
                };
            }
            else if (Store.GetRelationship(name) is RelationshipInfo relationship)
            {
                dataset = new RelationshipClass(this, relationship);
            }
            else if (Store.Items.FirstOrDefault(i => i.Type == UtilityNetworkDefinition.ItemType &&
                                                     string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)) is ItemInfo item)
            {
                dataset = new UtilityNetwork.UtilityNetwork(this, item.Name);
            }
            return dataset as T ?? throw new InvalidOperationException(dataset == null
                ? $"The dataset '{name}' does not exist in {Store.Path}."
                : $"The dataset '{name}' is not of type {typeof(T).Name}.");
        }

        public IReadOnlyList<Domain> GetDomains() => Store.Domains.Select(Domain.Create).ToList();

        internal Domain GetDomain(string name) => Store.GetDomain(name) is DomainInfo d ? Domain.Create(d) : null;

        /// <summary>
        /// Runs a query over the tables named in Tables (a table, or tables joined in SQL text). SubFields lists
        /// "table.field" names; the rows' fields carry the names (without the table) and types of the fields named.
        /// Values are typed as in a table's rows, except GUID and GlobalID values, which come as their "{…}" text.
        /// </summary>
        public RowCursor Evaluate(QueryDef queryDef, bool useRecyclingCursor = true)
        {
            var columns = new List<(TableDefinition Definition, FieldInfo Info)>();
            foreach (var name in queryDef.SubFields.Split(',').Select(n => n.Trim()))
            {
                int dot = name.LastIndexOf('.');
                var dataset = dot > 0 ? Store.GetDataset(name.Substring(0, dot)) : null;
                int index = dataset?.FindField(name.Substring(dot + 1)) ?? -1;
                if (index < 0)
                    throw new InvalidOperationException($"The field '{name}' of the query does not exist in {Store.Path}.");
                columns.Add((TableDefinition.Create(this, dataset), dataset.Fields[index]));
            }
            var sql = $"SELECT {string.Join(", ", columns.Select(c => GdbStore.Quote(c.Definition.GetName()) + "." + GdbStore.Quote(c.Info.Name)))} " +
                      $"FROM {queryDef.Tables}" +
                      (string.IsNullOrWhiteSpace(queryDef.WhereClause) ? "" : " WHERE " + GdbSql.TranslateWhere(queryDef.WhereClause));
            var fields = columns.Select(c => new Field(c.Definition, c.Info)).ToList();
            var table = OpenDataset<Table>(columns[0].Definition.GetName());
            var rows = Store.Rows(sql).Select(stored => new Row(table, fields, stored.Select((value, i) =>
                fields[i].FieldType == FieldType.Geometry
                    ? Table.ToValue(GdbStore.ToClr(value, columns[i].Info.Type), FieldType.Geometry,
                        ((FeatureClassDefinition)columns[i].Definition).GetSpatialReference())
                    : GdbStore.ToClr(value, columns[i].Info.Type)).ToArray()));
            return new RowCursor(rows.GetEnumerator());
        }
    }

    /// <summary>A query over one or more tables: the FROM text, the "table.field" list and a where clause.</summary>
    public sealed class QueryDef
    {
        public string Tables { get; set; }

        public string SubFields { get; set; }

        public string WhereClause { get; set; }
    }
}
