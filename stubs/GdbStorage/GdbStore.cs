// Stand-in storage shared by stubs/ArcGIS.Core (ArcGIS Pro SDK) and stubs/ESRI.ArcGIS (ArcObjects):
// a "file geodatabase" here is a folder <name>.gdb holding one SQLite file, gdb.sqlite.
//
// Layout of gdb.sqlite
//   Each table or feature class is a SQLite table of the same name whose columns are its fields; the object-ID
//   field is its INTEGER PRIMARY KEY. Values: integers and reals as SQLite numbers, text as TEXT, dates as ISO
//   text ('yyyy-MM-dd' or 'yyyy-MM-dd HH:mm:ss'), GUID/GlobalID as '{XXXXXXXX-...}' text, geometry as WKT text,
//   blobs as BLOB. Where clauses run in SQLite on these tables (GdbSql.TranslateWhere adapts the dialect).
//   The catalog lives in these tables:
//   GDB_Datasets   (ID INTEGER PRIMARY KEY, Name, Kind 'Table'|'FeatureClass'|'AnnotationFeatureClass'|'FeatureDataset',
//                   FeatureDataset, Alias, OIDField, GlobalIDField, ShapeField,
//                   ShapeType 'Point'|'Multipoint'|'Polyline'|'Polygon', SubtypeField, DefaultSubtype,
//                   WKID, XYTolerance, XMin, YMin, XMax, YMax (the spatial reference's domain))
//   GDB_Fields     (Dataset, Position, Name, Type, Alias, Length, Nullable 0|1, Domain (default domain))
//                   Type: OID SmallInteger Integer Single Double String Date Geometry Blob Raster GUID GlobalID XML
//   GDB_Subtypes   (Dataset, Code, Name)
//   GDB_SubtypeDomains (Dataset, SubtypeCode, Field, Domain): a field's domain in one subtype (NULL Domain = none);
//                   a field with no row here keeps its default domain in that subtype
//   GDB_Domains    (Name, Kind 'Coded'|'Range', FieldType, Description, MinValue, MaxValue)
//   GDB_CodedValues (Domain, Position, Code, Name)
//   GDB_RelationshipClasses (ID, Name, FeatureDataset, OriginClass, DestinationClass, OriginPrimaryKey,
//                   OriginForeignKey, DestinationPrimaryKey, DestinationForeignKey,
//                   Cardinality 'OneToOne'|'OneToMany'|'ManyToMany', IsComposite, IsAttachment, IsAttributed,
//                   ForwardLabel, BackwardLabel)
//   GDB_Items      (ObjectID, Name, Type, Definition): definition XML by item type name ('Geometric Network',
//                   'Utility Network', 'Feature Class', ...); utility-network definitions are the 'Utility Network'
//                   items. It can also be read as a table (SystemTables).
//   Names are matched without regard to case. Null values are read as DBNull.Value. DefaultSubtype, Description,
//   the destination keys, Cardinality and the labels may be filled but are not read (nothing the project calls needs them).
using System.Data;
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

namespace GdbStorage
{
    public enum GdbFieldType { SmallInteger, Integer, Single, Double, String, Date, OID, Geometry, Blob, Raster, GUID, GlobalID, XML }

    public class GdbStoreException : Exception
    {
        public GdbStoreException(string message) : base(message) { }
        public GdbStoreException(string message, Exception inner) : base(message, inner) { }
    }

    public class FieldInfo
    {
        public string Name { get; set; }
        public GdbFieldType Type { get; set; }
        public string Alias { get; set; }
        public int Length { get; set; }
        public bool Nullable { get; set; } = true;
        public string Domain { get; set; }
    }

    public class SubtypeInfo
    {
        public int Code { get; set; }
        public string Name { get; set; }
        /// <summary>Field name → domain name (null = no domain) for the fields set in GDB_SubtypeDomains.</summary>
        public Dictionary<string, string> FieldDomains { get; } = new(StringComparer.OrdinalIgnoreCase);
    }

    public class DatasetInfo
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public string Kind { get; set; } = "Table";
        public string FeatureDataset { get; set; }
        public string Alias { get; set; }
        public string OIDField { get; set; }
        public string GlobalIDField { get; set; }
        public string ShapeField { get; set; }
        public string ShapeType { get; set; }
        public string SubtypeField { get; set; }
        public int? WKID { get; set; }
        public double? XYTolerance { get; set; }
        public double? XMin { get; set; }
        public double? YMin { get; set; }
        public double? XMax { get; set; }
        public double? YMax { get; set; }
        public List<FieldInfo> Fields { get; } = new();
        public List<SubtypeInfo> Subtypes { get; } = new();

        public bool IsFeatureClass => Kind == "FeatureClass" || Kind == "AnnotationFeatureClass";

        public int FindField(string name) =>
            Fields.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public class DomainInfo
    {
        public string Name { get; set; }
        public string Kind { get; set; }
        public GdbFieldType FieldType { get; set; }
        /// <summary>Coded values in order, codes typed as the domain's field type.</summary>
        public List<KeyValuePair<object, string>> CodedValues { get; } = new();
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public bool IsCoded => Kind == "Coded";
    }

    public class RelationshipInfo
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public string FeatureDataset { get; set; }
        public string OriginClass { get; set; }
        public string DestinationClass { get; set; }
        public string OriginPrimaryKey { get; set; }
        public string OriginForeignKey { get; set; }
        public bool IsComposite { get; set; }
        public bool IsAttachment { get; set; }
        public bool IsAttributed { get; set; }
    }

    public class ItemInfo
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Definition { get; set; }
    }

    /// <summary>One open geodatabase folder.</summary>
    public sealed class GdbStore : IDisposable
    {
        public const string DataFileName = "gdb.sqlite";

        private static readonly string Schema = ReadSchema();

        private static string ReadSchema()
        {
            using (var stream = typeof(GdbStore).Assembly.GetManifestResourceStream("GdbStorage.schema.sql"))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        private static readonly object InitLock = new();
        private static bool initialized;

        private readonly SqliteConnection connection;
        private List<DatasetInfo> datasets;
        private List<DomainInfo> domains;
        private List<RelationshipInfo> relationships;
        private List<ItemInfo> items;

        private GdbStore(string path, SqliteConnection connection)
        {
            Path = path;
            this.connection = connection;
            LoadCatalog();
        }

        /// <summary>The .gdb folder.</summary>
        public string Path { get; }

        public IReadOnlyList<DatasetInfo> Datasets => datasets;
        public IReadOnlyList<DomainInfo> Domains => domains;
        public IReadOnlyList<RelationshipInfo> Relationships => relationships;
        public IReadOnlyList<ItemInfo> Items => items;

        /// <summary>The catalog tables that can be read as tables (GDB_Items); not listed among the Datasets.</summary>
        public IReadOnlyList<DatasetInfo> SystemTables { get; } = new[] { ItemsTable() };

        public DatasetInfo GetSystemTable(string name) =>
            SystemTables.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));

        private static DatasetInfo ItemsTable()
        {
            var table = new DatasetInfo { ID = 0, Name = "GDB_Items", OIDField = "ObjectID" };
            table.Fields.Add(new FieldInfo { Name = "ObjectID", Type = GdbFieldType.OID, Nullable = false });
            table.Fields.Add(new FieldInfo { Name = "Name", Type = GdbFieldType.String, Length = 160 });
            table.Fields.Add(new FieldInfo { Name = "Type", Type = GdbFieldType.String, Length = 160 });
            table.Fields.Add(new FieldInfo { Name = "Definition", Type = GdbFieldType.XML });
            return table;
        }

        public static bool Exists(string gdbPath) => File.Exists(System.IO.Path.Combine(gdbPath, DataFileName));

        /// <summary>Opens an existing .gdb folder; throws GdbStoreException when it or its data file is missing.</summary>
        public static GdbStore Open(string gdbPath)
        {
            if (!Exists(gdbPath))
                throw new GdbStoreException($"The geodatabase '{gdbPath}' does not exist.");
            return Connect(gdbPath, SqliteOpenMode.ReadWrite);
        }

        /// <summary>Creates the .gdb folder and an empty catalog (or opens it when it is there already).</summary>
        public static GdbStore Create(string gdbPath)
        {
            Directory.CreateDirectory(gdbPath);
            var store = Connect(gdbPath, SqliteOpenMode.ReadWriteCreate);
            store.Execute(Schema);
            store.LoadCatalog();
            return store;
        }

        private static GdbStore Connect(string gdbPath, SqliteOpenMode mode)
        {
            lock (InitLock)
            {
                if (!initialized)
                {
                    SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
                    initialized = true;
                }
            }
            var csb = new SqliteConnectionStringBuilder
            {
                DataSource = System.IO.Path.Combine(gdbPath, DataFileName),
                Mode = mode,
                Pooling = false
            };
            var connection = new SqliteConnection(csb.ToString());
            try
            {
                connection.Open();
                return new GdbStore(System.IO.Path.GetFullPath(gdbPath), connection);
            }
            catch (SqliteException ex)
            {
                connection.Dispose();
                throw new GdbStoreException($"The geodatabase '{gdbPath}' cannot be opened: {ex.Message}", ex);
            }
        }

        public void Dispose() => connection.Dispose();

        // ---- catalog ----

        public DatasetInfo GetDataset(string name) =>
            datasets.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));

        public DomainInfo GetDomain(string name) =>
            name == null ? null : domains.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));

        public RelationshipInfo GetRelationship(string name) =>
            relationships.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Re-reads the catalog tables (after they were changed with SQL).</summary>
        public void LoadCatalog()
        {
            datasets = new List<DatasetInfo>();
            domains = new List<DomainInfo>();
            relationships = new List<RelationshipInfo>();
            items = new List<ItemInfo>();
            if (Scalar("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = 'GDB_Datasets'") is long n && n == 0)
                return;

            foreach (var r in Rows("SELECT ID, Name, Kind, FeatureDataset, Alias, OIDField, GlobalIDField, ShapeField, ShapeType, " +
                                   "SubtypeField, WKID, XYTolerance, XMin, YMin, XMax, YMax FROM GDB_Datasets ORDER BY ID"))
            {
                datasets.Add(new DatasetInfo
                {
                    ID = (long)r[0], Name = Str(r[1]), Kind = Str(r[2]), FeatureDataset = Str(r[3]), Alias = Str(r[4]),
                    OIDField = Str(r[5]), GlobalIDField = Str(r[6]), ShapeField = Str(r[7]), ShapeType = Str(r[8]),
                    SubtypeField = Str(r[9]), WKID = r[10] is long w ? (int)w : null,
                    XYTolerance = Dbl(r[11]), XMin = Dbl(r[12]), YMin = Dbl(r[13]), XMax = Dbl(r[14]), YMax = Dbl(r[15])
                });
            }
            foreach (var r in Rows("SELECT Dataset, Name, Type, Alias, Length, Nullable, Domain FROM GDB_Fields ORDER BY Dataset, Position"))
            {
                GetDataset(Str(r[0]))?.Fields.Add(new FieldInfo
                {
                    Name = Str(r[1]), Type = ParseType(Str(r[2])), Alias = Str(r[3]) ?? Str(r[1]),
                    Length = r[4] is long len ? (int)len : 0, Nullable = !(r[5] is long nl && nl == 0), Domain = Str(r[6])
                });
            }
            foreach (var r in Rows("SELECT Dataset, Code, Name FROM GDB_Subtypes ORDER BY Dataset, Code"))
                GetDataset(Str(r[0]))?.Subtypes.Add(new SubtypeInfo { Code = (int)(long)r[1], Name = Str(r[2]) });
            foreach (var r in Rows("SELECT Dataset, SubtypeCode, Field, Domain FROM GDB_SubtypeDomains"))
            {
                var subtype = GetDataset(Str(r[0]))?.Subtypes.FirstOrDefault(s => s.Code == (long)r[1]);
                if (subtype != null)
                    subtype.FieldDomains[Str(r[2])] = Str(r[3]);
            }
            foreach (var r in Rows("SELECT Name, Kind, FieldType, MinValue, MaxValue FROM GDB_Domains ORDER BY Name"))
            {
                var type = ParseType(Str(r[2]));
                domains.Add(new DomainInfo
                {
                    Name = Str(r[0]), Kind = Str(r[1]), FieldType = type, MinValue = ToClr(r[3], type), MaxValue = ToClr(r[4], type)
                });
            }
            foreach (var r in Rows("SELECT Domain, Code, Name FROM GDB_CodedValues ORDER BY Domain, Position, rowid"))
            {
                var domain = GetDomain(Str(r[0]));
                domain?.CodedValues.Add(new KeyValuePair<object, string>(ToClr(r[1], domain.FieldType), Str(r[2])));
            }
            foreach (var r in Rows("SELECT ID, Name, FeatureDataset, OriginClass, DestinationClass, OriginPrimaryKey, OriginForeignKey, " +
                                   "IsComposite, IsAttachment, IsAttributed FROM GDB_RelationshipClasses ORDER BY ID"))
            {
                relationships.Add(new RelationshipInfo
                {
                    ID = (long)r[0], Name = Str(r[1]), FeatureDataset = Str(r[2]), OriginClass = Str(r[3]), DestinationClass = Str(r[4]),
                    OriginPrimaryKey = Str(r[5]), OriginForeignKey = Str(r[6]), IsComposite = (long)r[7] != 0,
                    IsAttachment = (long)r[8] != 0, IsAttributed = (long)r[9] != 0
                });
            }
            foreach (var r in Rows("SELECT Name, Type, Definition FROM GDB_Items ORDER BY Type, Name"))
                items.Add(new ItemInfo { Name = Str(r[0]), Type = Str(r[1]), Definition = Str(r[2]) });
        }

        // ---- rows ----

        /// <summary>
        /// Reads the rows of a dataset: every field, in the dataset's field order, typed by field type.
        /// where: a where clause in the geodatabase dialect (null/empty = all rows).
        /// objectIds: null = no restriction; an empty list = no rows.
        /// </summary>
        public IEnumerable<object[]> Query(DatasetInfo dataset, string where = null, IEnumerable<long> objectIds = null)
        {
            using var command = connection.CreateCommand();
            command.CommandText = $"SELECT {string.Join(", ", dataset.Fields.Select(f => Quote(f.Name)))} FROM {Quote(dataset.Name)}" +
                                  Filter(command, dataset, where, objectIds) + $" ORDER BY {Quote(dataset.OIDField)}";
            using var reader = Run(command, c => c.ExecuteReader());
            while (reader.Read())
            {
                var values = new object[dataset.Fields.Count];
                for (int i = 0; i < values.Length; i++)
                    values[i] = ToClr(reader.GetValue(i), dataset.Fields[i].Type);
                yield return values;
            }
        }

        /// <summary>Counts the rows that Query would return.</summary>
        public long Count(DatasetInfo dataset, string where = null, IEnumerable<long> objectIds = null)
        {
            using var command = connection.CreateCommand();
            command.CommandText = $"SELECT count(*) FROM {Quote(dataset.Name)}" + Filter(command, dataset, where, objectIds);
            return (long)Run(command, c => c.ExecuteScalar());
        }

        /// <summary>Adds a row; values by field name (the OID field is assigned). Returns the new object ID.</summary>
        public long Insert(DatasetInfo dataset, IDictionary<string, object> values)
        {
            var given = values.Where(kv => !string.Equals(kv.Key, dataset.OIDField, StringComparison.OrdinalIgnoreCase)).ToList();
            using var command = connection.CreateCommand();
            command.CommandText = given.Count == 0
                ? $"INSERT INTO {Quote(dataset.Name)} DEFAULT VALUES"
                : $"INSERT INTO {Quote(dataset.Name)} ({string.Join(", ", given.Select(kv => Quote(kv.Key)))}) " +
                  $"VALUES ({string.Join(", ", given.Select((kv, i) => "@p" + i))})";
            for (int i = 0; i < given.Count; i++)
                command.Parameters.AddWithValue("@p" + i, ToStored(given[i].Value, FieldOf(dataset, given[i].Key).Type));
            Run(command, c => c.ExecuteNonQuery());
            command.CommandText = "SELECT last_insert_rowid()";
            command.Parameters.Clear();
            return (long)command.ExecuteScalar();
        }

        /// <summary>Writes the given field values into the row with this object ID.</summary>
        public void Update(DatasetInfo dataset, long objectId, IDictionary<string, object> values)
        {
            var given = values.Where(kv => !string.Equals(kv.Key, dataset.OIDField, StringComparison.OrdinalIgnoreCase)).ToList();
            if (given.Count == 0)
                return;
            using var command = connection.CreateCommand();
            command.CommandText = $"UPDATE {Quote(dataset.Name)} SET {string.Join(", ", given.Select((kv, i) => Quote(kv.Key) + " = @p" + i))} " +
                                  $"WHERE {Quote(dataset.OIDField)} = @oid";
            for (int i = 0; i < given.Count; i++)
                command.Parameters.AddWithValue("@p" + i, ToStored(given[i].Value, FieldOf(dataset, given[i].Key).Type));
            command.Parameters.AddWithValue("@oid", objectId);
            Run(command, c => c.ExecuteNonQuery());
        }

        /// <summary>Deletes the rows that match (same filter as Query); returns how many went.</summary>
        public int Delete(DatasetInfo dataset, string where = null, IEnumerable<long> objectIds = null)
        {
            using var command = connection.CreateCommand();
            command.CommandText = $"DELETE FROM {Quote(dataset.Name)}" + Filter(command, dataset, where, objectIds);
            return Run(command, c => c.ExecuteNonQuery());
        }

        // ---- schema ----

        /// <summary>
        /// Creates a table or feature class from a description (Name, Kind, fields and the other catalog columns)
        /// and returns it as read back from the catalog. A table with no OID field gets one named OBJECTID.
        /// </summary>
        public DatasetInfo CreateTable(DatasetInfo definition)
        {
            if (GetDataset(definition.Name) != null)
                throw new GdbStoreException($"The table '{definition.Name}' already exists.");
            var fields = definition.Fields.ToList();
            var oid = fields.FirstOrDefault(f => f.Type == GdbFieldType.OID);
            if (oid == null)
                fields.Insert(0, oid = new FieldInfo { Name = "OBJECTID", Type = GdbFieldType.OID, Nullable = false });
            using (var tx = connection.BeginTransaction())
            {
                var columns = fields.Select(f => Quote(f.Name) + " " + (f == oid ? "INTEGER PRIMARY KEY" : SqlType(f.Type)));
                Execute($"CREATE TABLE {Quote(definition.Name)} ({string.Join(", ", columns)})");
                Execute("INSERT INTO GDB_Datasets (Name, Kind, FeatureDataset, Alias, OIDField, GlobalIDField, ShapeField, ShapeType, " +
                        "SubtypeField, WKID, XYTolerance, XMin, YMin, XMax, YMax) VALUES " +
                        "(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)",
                    definition.Name, definition.Kind, definition.FeatureDataset, definition.Alias, oid.Name,
                    definition.GlobalIDField ?? fields.FirstOrDefault(f => f.Type == GdbFieldType.GlobalID)?.Name,
                    definition.ShapeField ?? fields.FirstOrDefault(f => f.Type == GdbFieldType.Geometry)?.Name,
                    definition.ShapeType, definition.SubtypeField, definition.WKID, definition.XYTolerance,
                    definition.XMin, definition.YMin, definition.XMax, definition.YMax);
                for (int i = 0; i < fields.Count; i++)
                {
                    var f = fields[i];
                    Execute("INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Alias, Length, Nullable, Domain) " +
                            "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                        definition.Name, i, f.Name, f.Type.ToString(), f.Alias, f.Length, f.Nullable ? 1 : 0, f.Domain);
                }
                tx.Commit();
            }
            LoadCatalog();
            return GetDataset(definition.Name);
        }

        /// <summary>Drops a table or feature class and its catalog entries.</summary>
        public void DeleteTable(string name)
        {
            var dataset = GetDataset(name) ?? throw new GdbStoreException($"The table '{name}' does not exist.");
            using (var tx = connection.BeginTransaction())
            {
                Execute($"DROP TABLE IF EXISTS {Quote(dataset.Name)}");
                foreach (var table in new[] { "GDB_Fields", "GDB_Subtypes", "GDB_SubtypeDomains" })
                    Execute($"DELETE FROM {table} WHERE Dataset = @p0", dataset.Name);
                Execute("DELETE FROM GDB_Datasets WHERE ID = @p0", dataset.ID);
                tx.Commit();
            }
            LoadCatalog();
        }

        // ---- SQL helpers ----

        /// <summary>Runs SQL (several statements allowed) with @p0, @p1, … bound to the arguments.</summary>
        public int Execute(string sql, params object[] args)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return Run(command, c => c.ExecuteNonQuery());
        }

        /// <summary>Runs a SELECT with @p0, @p1, … bound; yields the raw SQLite values and sets the column names.</summary>
        public IEnumerable<object[]> Rows(string sql, params object[] args) => Rows(sql, out _, args);

        public IEnumerable<object[]> Rows(string sql, out string[] columns, params object[] args)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            var reader = Run(command, c => c.ExecuteReader());
            columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
            return Read(command, reader);
        }

        private static IEnumerable<object[]> Read(SqliteCommand command, SqliteDataReader reader)
        {
            using (command)
            using (reader)
            {
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    yield return values;
                }
            }
        }

        private object Scalar(string sql)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteScalar();
        }

        private static string Filter(SqliteCommand command, DatasetInfo dataset, string where, IEnumerable<long> objectIds)
        {
            var clauses = new List<string>();
            if (!string.IsNullOrWhiteSpace(where))
                clauses.Add("(" + GdbSql.TranslateWhere(where) + ")");
            if (objectIds != null)
            {
                clauses.Add($"{Quote(dataset.OIDField)} IN (SELECT value FROM json_each(@oids))");
                command.Parameters.AddWithValue("@oids", "[" + string.Join(",", objectIds.Select(o => o.ToString(CultureInfo.InvariantCulture))) + "]");
            }
            return clauses.Count == 0 ? "" : " WHERE " + string.Join(" AND ", clauses);
        }

        private static T Run<T>(SqliteCommand command, Func<SqliteCommand, T> action)
        {
            try
            {
                return action(command);
            }
            catch (SqliteException ex)
            {
                throw new GdbStoreException($"An invalid SQL statement was used: {ex.Message} [{command.CommandText}]", ex);
            }
        }

        private static FieldInfo FieldOf(DatasetInfo dataset, string name)
        {
            int i = dataset.FindField(name);
            return i >= 0 ? dataset.Fields[i] : throw new GdbStoreException($"The field '{name}' does not exist in '{dataset.Name}'.");
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        public static GdbFieldType ParseType(string type) =>
            Enum.TryParse(type, true, out GdbFieldType t) ? t : throw new GdbStoreException($"Unknown field type '{type}'.");

        private static string SqlType(GdbFieldType type) => type switch
        {
            GdbFieldType.SmallInteger or GdbFieldType.Integer or GdbFieldType.OID => "INTEGER",
            GdbFieldType.Single or GdbFieldType.Double => "REAL",
            GdbFieldType.Blob or GdbFieldType.Raster => "BLOB",
            _ => "TEXT"
        };

        private static string Str(object value) => value is DBNull or null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);

        private static double? Dbl(object value) => value is DBNull or null ? null : Convert.ToDouble(value, CultureInfo.InvariantCulture);

        /// <summary>Converts a stored value to the CLR type of the field type (DBNull for null).</summary>
        public static object ToClr(object value, GdbFieldType type)
        {
            if (value is null or DBNull)
                return DBNull.Value;
            var inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case GdbFieldType.SmallInteger: return Convert.ToInt16(value, inv);
                case GdbFieldType.Integer:
                case GdbFieldType.OID: return Convert.ToInt32(value, inv);
                case GdbFieldType.Single: return Convert.ToSingle(value, inv);
                case GdbFieldType.Double: return Convert.ToDouble(value, inv);
                case GdbFieldType.Date:
                    return value is string s ? DateTime.Parse(s, inv, DateTimeStyles.AllowWhiteSpaces) : Convert.ToDateTime(value, inv);
                case GdbFieldType.Blob:
                case GdbFieldType.Raster: return value is byte[] ? value : Encoding.UTF8.GetBytes(Convert.ToString(value, inv));
                default: return Convert.ToString(value, inv);
            }
        }

        /// <summary>Converts a CLR value to what is stored for the field type (coercing numbers, dates and GUIDs).</summary>
        public static object ToStored(object value, GdbFieldType type)
        {
            if (value is null or DBNull)
                return DBNull.Value;
            var inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case GdbFieldType.SmallInteger:
                case GdbFieldType.Integer:
                case GdbFieldType.OID: return Convert.ToInt64(value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value, inv);
                case GdbFieldType.Single:
                case GdbFieldType.Double: return Convert.ToDouble(value, inv);
                case GdbFieldType.Date: return FormatDate(Convert.ToDateTime(value, inv));
                case GdbFieldType.GUID:
                case GdbFieldType.GlobalID: return value is Guid g ? g.ToString("B").ToUpperInvariant() : Convert.ToString(value, inv);
                case GdbFieldType.Blob:
                case GdbFieldType.Raster: return value is byte[] ? value : Encoding.UTF8.GetBytes(Convert.ToString(value, inv));
                default: return Convert.ToString(value, inv);
            }
        }

        public static string FormatDate(DateTime date) =>
            date.TimeOfDay == TimeSpan.Zero
                ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
