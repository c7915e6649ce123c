// Stand-in for ArcObjects geodatabase access (ESRI.ArcGIS.Geodatabase, DataSourcesGDB): a file geodatabase workspace
// with tables, feature classes, rows, blobs, cursors, selection sets and where clauses, kept in the .gdb storage of
// stubs/GdbStorage (one SQLite file; where clauses run in SQLite, shapes are WKT). Written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using GdbStorage;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Backs the ArcObjects geodatabase interfaces with a GdbStore. A workspace opens tables or
    /// feature classes by name, and each table's Rows method runs the where clause in the store,
    /// applies any spatial filter in memory, and wraps each value array in a row or feature object.
    /// Cursors and selection sets are built from those rows or their object IDs. Rows go back to
    /// the store only through Store, Delete or an insert cursor.
    /// </summary>
    public class QueryFilter : IQueryFilter
    {
        public string WhereClause { get; set; } = "";
        public string SubFields { get; set; } = "*";
    }

    public class QueryFilterClass : QueryFilter
    {
    }

    /// <summary>A where clause plus a shape that the rows' shapes must intersect.</summary>
    public class SpatialFilterClass : QueryFilter, ISpatialFilter
    {
        internal readonly Dictionary<string, ISpatialReference> OutputSpatialReferences =
            new Dictionary<string, ISpatialReference>(StringComparer.OrdinalIgnoreCase);

        public IGeometry Geometry { get; set; }
        public string GeometryField { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }

        /// <summary>The spatial reference the shapes of that field are returned in.</summary>
        public void set_OutputSpatialReference(string fieldName, ISpatialReference spatialReference) =>
            OutputSpatialReferences[fieldName] = spatialReference;
    }

    public class FieldClass : IFieldEdit2
    {
        public string Name { get; private set; }
        public string AliasName { get; private set; }
        public esriFieldType Type { get; private set; }
        public bool Editable { get; private set; } = true;
        public bool Required { get; private set; }

        /// <summary>The storage keeps no default values.</summary>
        public object DefaultValue => DBNull.Value;

        public string Name_2 { set => Name = value; }
        public string AliasName_2 { set => AliasName = value; }
        public esriFieldType Type_2 { set => Type = value; }
        public bool Editable_2 { set => Editable = value; }
        public bool Required_2 { set => Required = value; }

        internal static esriFieldType ToEsri(GdbFieldType type) =>
            (esriFieldType)Enum.Parse(typeof(esriFieldType), "esriFieldType" + type);

        internal static GdbFieldType ToGdb(esriFieldType type) =>
            (GdbFieldType)Enum.Parse(typeof(GdbFieldType), type.ToString().Substring("esriFieldType".Length));
    }

    public class FieldsClass : IFieldsEdit
    {
        private readonly List<IField> fields = new List<IField>();

        public int FieldCount => fields.Count;
        public IField get_Field(int index) => fields[index];
        public void AddField(IField field) => fields.Add(field);

        /// <summary>The field's index (ignoring case), or -1.</summary>
        public int FindField(string name) => fields.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    internal sealed class DatasetName : IDatasetName, IName
    {
        internal DatasetName(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    internal sealed class EnumDatasetName : IEnumDatasetName
    {
        private readonly IEnumerator<IDatasetName> names;

        internal EnumDatasetName(IEnumerable<IDatasetName> names)
        {
            this.names = names.GetEnumerator();
        }

        public IDatasetName Next() => names.MoveNext() ? names.Current : null;
    }

    /// <summary>An open .gdb folder.</summary>
    internal sealed class GdbWorkspace : IWorkspace2, IFeatureWorkspace
    {
        internal GdbWorkspace(GdbStore store, IWorkspaceFactory factory)
        {
            Store = store;
            WorkspaceFactory = factory;
        }

        internal GdbStore Store { get; }
        public IWorkspaceFactory WorkspaceFactory { get; }
        public string PathName => Store.Path;
        public esriWorkspaceType Type => esriWorkspaceType.esriLocalDatabaseWorkspace;

        public IPropertySet ConnectionProperties
        {
            get
            {
                var properties = new PropertySetClass();
                properties.SetProperty("DATABASE", Store.Path);
                return properties;
            }
        }

        public IEnumDatasetName get_DatasetNames(esriDatasetType datasetType) =>
            new EnumDatasetName(Store.Datasets.Where(d => IsOfType(d, datasetType)).Select(d => new DatasetName(d.Name)));

        public bool get_NameExists(esriDatasetType datasetType, string name) =>
            Store.GetDataset(name) is DatasetInfo dataset && IsOfType(dataset, datasetType);

        /// <summary>A table or feature class; throws when there is none of that name.</summary>
        public ITable OpenTable(string name)
        {
            var dataset = Store.GetDataset(name);
            if (dataset == null || !(IsOfType(dataset, esriDatasetType.esriDTTable) || dataset.IsFeatureClass))
                throw new COMException($"The table '{name}' was not found in {Store.Path}.");
            return dataset.IsFeatureClass ? new GdbFeatureClass(this, dataset) : new GdbTable(this, dataset);
        }

        /// <summary>Creates a table with the given fields (clsid, extension and keyword do not matter here).</summary>
        public ITable CreateTable(string name, IFields fields, UID clsid, UID extClsid, string configKeyword)
        {
            var definition = new DatasetInfo { Name = name, Kind = "Table" };
            for (int i = 0; i < fields.FieldCount; i++)
            {
                var field = fields.get_Field(i);
                definition.Fields.Add(new FieldInfo
                {
                    Name = field.Name, Type = FieldClass.ToGdb(field.Type), Alias = field.AliasName ?? field.Name,
                    Nullable = !field.Required && field.Type != esriFieldType.esriFieldTypeOID
                });
            }
            return new GdbTable(this, Store.CreateTable(definition));
        }

        private static bool IsOfType(DatasetInfo dataset, esriDatasetType datasetType) =>
            datasetType == esriDatasetType.esriDTTable ? dataset.Kind == "Table" : dataset.IsFeatureClass;
    }

    /// <summary>A table of a .gdb; rows are read into memory when a cursor is opened.</summary>
    internal class GdbTable : ITable, ObjectClass, IDataset
    {
        private FieldsClass fields;

        internal GdbTable(GdbWorkspace workspace, DatasetInfo info)
        {
            GdbWorkspace = workspace;
            Info = info;
        }

        internal GdbWorkspace GdbWorkspace { get; }
        internal DatasetInfo Info { get; }
        internal GdbStore Store => GdbWorkspace.Store;

        public string Name => Info.Name;
        public string AliasName => Info.Alias ?? Info.Name;
        public string Category => Info.IsFeatureClass ? "File Geodatabase Feature Class" : "File Geodatabase Table";
        public IWorkspace Workspace => GdbWorkspace;
        public IName FullName => new DatasetName(Info.Name);
        public void Delete() => Store.DeleteTable(Info.Name);

        public IFields Fields
        {
            get
            {
                if (fields == null)
                {
                    fields = new FieldsClass();
                    foreach (var f in Info.Fields)
                    {
                        fields.AddField(new FieldClass
                        {
                            Name_2 = f.Name, AliasName_2 = f.Alias ?? f.Name, Type_2 = FieldClass.ToEsri(f.Type),
                            Editable_2 = f.Type != GdbFieldType.OID && f.Type != GdbFieldType.GlobalID,
                            Required_2 = !f.Nullable || f.Type == GdbFieldType.OID
                        });
                    }
                }
                return fields;
            }
        }

        public int FindField(string name) => Info.FindField(name);

        /// <summary>
        /// The recycling argument is ignored, so every row fetched is a separate object; in
        /// ArcObjects, a recycling cursor refills one row object on each fetch.
        /// </summary>
        public ICursor Search(IQueryFilter filter, bool recycling) => new GdbCursor(Rows(filter, null));

        public int RowCount(IQueryFilter filter) =>
            filter is ISpatialFilter spatial && spatial.Geometry != null ? Rows(filter, null).Count : (int)Store.Count(Info, filter?.WhereClause);

        public IRowBuffer CreateRowBuffer() => CreateRow(Info.Fields.Select(f => (object)DBNull.Value).ToArray());

        /// <summary>
        /// The useBuffering argument is ignored because each InsertRow writes its row at once,
        /// which leaves Flush with nothing to do; in ArcObjects, buffered inserts may wait until
        /// Flush.
        /// </summary>
        public ICursor Insert(bool useBuffering) => new GdbInsertCursor(this);

        /// <summary>The row with this object ID, or null.</summary>
        public IRow GetRow(int oid) => Rows(null, new long[] { oid }).FirstOrDefault();

        /// <summary>
        /// The selection type, option and container are ignored, so the set always holds every
        /// matching object ID; in ArcObjects, esriSelectionOptionEmpty gives an empty set.
        /// </summary>
        public ISelectionSet Select(IQueryFilter filter, esriSelectionType selectionType, esriSelectionOption selectionOption, IWorkspace selectionContainer) =>
            new GdbSelectionSet(this, Rows(filter, null).Select(r => r.OID));

        /// <summary>The rows that match the filter's where clause (and shape), limited to objectIds when given.</summary>
        internal List<GdbRow> Rows(IQueryFilter filter, IEnumerable<long> objectIds)
        {
            var rows = Store.Query(Info, filter?.WhereClause, objectIds).Select(CreateRow).ToList();
            if (filter is SpatialFilterClass spatial)
            {
                int shapeIndex = Info.FindField(string.IsNullOrEmpty(spatial.GeometryField) ? Info.ShapeField : spatial.GeometryField);
                if (spatial.Geometry != null)
                {
                    // SpatialRel is never read, so only intersection is tested whatever relation
                    // the filter names; ArcObjects applies the relation set on the filter.
                    var shape = ((GeometryBase)spatial.Geometry).ToNts();
                    rows = rows.Where(r => r.Shape(shapeIndex) is GeometryBase g && g.ToNts().Intersects(shape)).ToList();
                }
                if (spatial.OutputSpatialReferences.TryGetValue(Info.Fields[shapeIndex].Name, out var outputSpatialReference))
                    rows.ForEach(r => r.Shape(shapeIndex)?.Project(outputSpatialReference));
            }
            return rows;
        }

        internal virtual GdbRow CreateRow(object[] values) => new GdbRow(this, values);
    }

    internal sealed class GdbFeatureClass : GdbTable, IFeatureClass, IGeoDataset
    {
        internal GdbFeatureClass(GdbWorkspace workspace, DatasetInfo info)
            : base(workspace, info)
        {
        }

        public string ShapeFieldName => Info.ShapeField;
        public ISpatialReference SpatialReference => Info.WKID is int wkid ? new SpatialReference(wkid) : null;

        public IFeatureDataset FeatureDataset =>
            Info.FeatureDataset == null ? null : new GdbFeatureDataset(GdbWorkspace, Info.FeatureDataset);

        public int FeatureCount(IQueryFilter filter) => RowCount(filter);

        IFeatureCursor IFeatureClass.Search(IQueryFilter filter, bool recycling) => new GdbCursor(Rows(filter, null));

        /// <summary>Rows changed and stored through this cursor are written back.</summary>
        public IFeatureCursor Update(IQueryFilter filter, bool recycling) => new GdbCursor(Rows(filter, null));

        /// <summary>
        /// An object ID with no row gives null here, because GetRow's null passes through the cast;
        /// ArcObjects throws for a missing feature.
        /// </summary>
        public IFeature GetFeature(int oid) => (IFeature)GetRow(oid);

        public IFeatureCursor GetFeatures(object fids, bool recycling) =>
            new GdbCursor(Rows(null, ((IEnumerable<int>)fids).Select(id => (long)id)));

        internal override GdbRow CreateRow(object[] values) => new GdbFeature(this, values);
    }

    internal sealed class GdbFeatureDataset : IFeatureDataset
    {
        private readonly GdbWorkspace workspace;

        internal GdbFeatureDataset(GdbWorkspace workspace, string name)
        {
            this.workspace = workspace;
            Name = name;
        }

        public string Name { get; }
        public string Category => "File Geodatabase Feature Dataset";
        public IWorkspace Workspace => workspace;
        public IName FullName => new DatasetName(Name);
        public void Delete() => throw new NotSupportedException("The stand-in does not delete feature datasets.");
    }

    /// <summary>A row (or row buffer) of a table; values are coerced to their field's type when set.</summary>
    internal class GdbRow : IObject
    {
        private readonly object[] values;

        internal GdbRow(GdbTable table, object[] values)
        {
            GdbTable = table;
            this.values = values;
        }

        internal GdbTable GdbTable { get; }
        public ITable Table => GdbTable;
        public IFields Fields => GdbTable.Fields;
        public int OID => values[GdbTable.Info.FindField(GdbTable.Info.OIDField)] is int oid ? oid : -1;

        /// <summary>Blobs come as a MemoryBlobStreamClass; a shape is read from WKT once and then kept.</summary>
        public object get_Value(int index)
        {
            var value = values[index];
            switch (GdbTable.Info.Fields[index].Type)
            {
                case GdbFieldType.Blob:
                case GdbFieldType.Raster:
                    return value is byte[] bytes ? new MemoryBlobStreamClass { Data = bytes } : value;
                case GdbFieldType.Geometry:
                    if (value is string wkt)
                        values[index] = value = GeometryBase.FromWkt(wkt, (GdbTable as IGeoDataset)?.SpatialReference);
                    return value;
                default:
                    return value;
            }
        }

        public void set_Value(int index, object value)
        {
            var type = GdbTable.Info.Fields[index].Type;
            if (value is MemoryBlobStreamClass blob)
                values[index] = blob.Data;
            else if (value is IGeometry)
                values[index] = value;
            else
                values[index] = GdbStore.ToClr(GdbStore.ToStored(value, type), type);
        }

        public void Store() => GdbTable.Store.Update(GdbTable.Info, OID, ValuesByName());

        public void Delete() => GdbTable.Store.Delete(GdbTable.Info, null, new long[] { OID });

        /// <summary>The values as they are stored: shapes as WKT.</summary>
        internal Dictionary<string, object> ValuesByName() =>
            GdbTable.Info.Fields.Select((f, i) => new KeyValuePair<string, object>(f.Name, Stored(values[i])))
                .ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase);

        internal IGeometry Shape(int index) => get_Value(index) as IGeometry;

        private static object Stored(object value) =>
            value is IGeometry geometry ? (geometry.IsEmpty ? DBNull.Value : (object)GeometryBase.ToWkt(geometry)) : value;
    }

    internal sealed class GdbFeature : GdbRow, IFeature
    {
        internal GdbFeature(GdbTable table, object[] values)
            : base(table, values)
        {
        }

        public IGeometry Shape
        {
            get => Shape(GdbTable.Info.FindField(GdbTable.Info.ShapeField));
            set => set_Value(GdbTable.Info.FindField(GdbTable.Info.ShapeField), value);
        }
    }

    /// <summary>A search (or update) cursor over rows read when it was opened.</summary>
    internal sealed class GdbCursor : ICursor, IFeatureCursor
    {
        private readonly IEnumerator<GdbRow> rows;

        internal GdbCursor(IEnumerable<GdbRow> rows)
        {
            this.rows = rows.GetEnumerator();
        }

        public IRow NextRow() => rows.MoveNext() ? rows.Current : null;
        public IFeature NextFeature() => (IFeature)NextRow();
        public object InsertRow(IRowBuffer buffer) => throw new InvalidOperationException("This cursor does not insert rows.");

        public void Flush()
        {
        }
    }

    /// <summary>Writes each row buffer as a new row at once; returns its object ID.</summary>
    internal sealed class GdbInsertCursor : ICursor
    {
        private readonly GdbTable table;

        internal GdbInsertCursor(GdbTable table)
        {
            this.table = table;
        }

        public object InsertRow(IRowBuffer buffer) => (int)table.Store.Insert(table.Info, ((GdbRow)buffer).ValuesByName());
        public IRow NextRow() => throw new InvalidOperationException("An insert cursor does not read rows.");

        public void Flush()
        {
        }
    }

    internal sealed class GdbSelectionSet : ISelectionSet
    {
        private readonly GdbTable table;
        private readonly List<int> ids;

        internal GdbSelectionSet(GdbTable table, IEnumerable<int> ids)
        {
            this.table = table;
            this.ids = ids.ToList();
        }

        public int Count => ids.Count;
        public IEnumIDs IDs => new EnumIDs(ids);

        /// <summary>The selected rows that match the filter.</summary>
        public void Search(IQueryFilter filter, bool recycling, out ICursor cursor) =>
            cursor = new GdbCursor(table.Rows(filter, ids.Select(id => (long)id)));

        /// <summary>The selected rows that match the filter, as a selection set of their own.</summary>
        public ISelectionSet Select(IQueryFilter filter, esriSelectionType selectionType, esriSelectionOption selectionOption, IWorkspace selectionContainer) =>
            new GdbSelectionSet(table, table.Rows(filter, ids.Select(id => (long)id)).Select(r => r.OID));

        internal void Add(int oid)
        {
            if (!ids.Contains(oid))
                ids.Add(oid);
        }

        internal void Clear() => ids.Clear();
    }

    internal sealed class EnumIDs : IEnumIDs
    {
        private readonly List<int> ids;
        private int position;

        internal EnumIDs(IEnumerable<int> ids)
        {
            this.ids = ids.ToList();
        }

        /// <summary>The next object ID, or -1 after the last.</summary>
        public int Next() => position < ids.Count ? ids[position++] : -1;
        public void Reset() => position = 0;
    }

    /// <summary>The shapes of a feature class or selection set that match a filter.</summary>
    public class EnumFeatureGeometryClass : IEnumGeometry
    {
        private readonly List<IGeometry> shapes = new List<IGeometry>();
        private int position;

        public void BindGeometrySource(IQueryFilter filter, object source)
        {
            ICursor cursor = source is ISelectionSet selectionSet ? Search(selectionSet, filter) : (ICursor)((IFeatureClass)source).Search(filter, false);
            shapes.Clear();
            for (var row = cursor.NextRow(); row != null; row = cursor.NextRow())
            {
                if (((IFeature)row).Shape is IGeometry shape)
                    shapes.Add(shape);
            }
            position = 0;
        }

        public IGeometry Next() => position < shapes.Count ? shapes[position++] : null;
        public void Reset() => position = 0;

        private static ICursor Search(ISelectionSet selectionSet, IQueryFilter filter)
        {
            selectionSet.Search(filter, false, out var cursor);
            return cursor;
        }
    }
}

namespace ESRI.ArcGIS.DataSourcesGDB
{
    using ESRI.ArcGIS.Geodatabase;

    /// <summary>Opens a .gdb folder of the stand-in storage, under the file geodatabase factory's class ID.</summary>
    [Guid("71FE75F0-EA0C-4406-873E-B7D53748AE7E")]
    public class FileGDBWorkspaceFactoryClass : IWorkspaceFactory
    {
        public UID GetClassID() => new UIDClass { Value = GetType().GUID.ToString("B").ToUpperInvariant() };

        public IWorkspace OpenFromFile(string fileName, int hWnd) => new GdbWorkspace(GdbStore.Open(fileName), this);
    }

    /// <summary>Enterprise geodatabases: there is no database server here, so opening one always fails.</summary>
    public class SdeWorkspaceFactoryClass : IWorkspaceFactory
    {
        public UID GetClassID() => new UIDClass { Value = GetType().GUID.ToString("B").ToUpperInvariant() };

        public IWorkspace OpenFromFile(string fileName, int hWnd) =>
            throw new COMException($"Cannot connect to '{fileName}': the stand-in has no enterprise geodatabase server.");
    }
}
