// Stand-in for the ArcGIS Pro SDK's datasets, rows, cursors and filters (see Geodatabase.cs). Rows are read from
// the store's SQLite tables; the where clause runs in SQLite, spatial filters are tested with NetTopologySuite
// (within the class's XY tolerance). Cursors never recycle rows; Current is null once MoveNext returned false.
// SubFields are accepted but every field is read. An empty ObjectIDs list selects no rows.
// Values: SmallInteger short, Integer/OID int, Single float, Double double, String string, Date DateTime,
// GUID/GlobalID Guid, Blob byte[], the shape field a Geometry; null values are DBNull.Value.
using GdbStorage;
using ArcGIS.Core.Geometry;
using Nts = NetTopologySuite.Geometries;

namespace ArcGIS.Core.Data
{
    public enum DatasetType { Table, FeatureClass, FeatureDataset, RelationshipClass, UtilityNetwork }

    public abstract class Dataset : IDisposable
    {
        private readonly string name;
        private readonly long id;

        internal Dataset(Geodatabase geodatabase, string name, long id)
        {
            Geodatabase = geodatabase;
            this.name = name;
            this.id = id;
        }

        internal Geodatabase Geodatabase { get; }

        public abstract DatasetType Type { get; }

        public string GetName() => name;

        public long GetID() => id;

        public Datastore GetDatastore() => Geodatabase;

        /// <summary>
        /// Does nothing here, whereas the SDK's Dispose releases the dataset's underlying
        /// resources; after it, this stub object still works as before.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class FeatureDataset : Dataset
    {
        internal FeatureDataset(Geodatabase geodatabase, DatasetInfo info) : base(geodatabase, info.Name, info.ID) { }

        public override DatasetType Type => DatasetType.FeatureDataset;
    }

    public class Table : Dataset
    {
        internal Table(Geodatabase geodatabase, DatasetInfo info) : base(geodatabase, info.Name, info.ID)
        {
            Info = info;
        }

        internal DatasetInfo Info { get; }

        public override DatasetType Type => DatasetType.Table;

        public TableDefinition GetDefinition() => CreateDefinition();

        private protected virtual TableDefinition CreateDefinition() => TableDefinition.Create(Geodatabase, Info);

        public RowCursor Search(QueryFilter queryFilter = null, bool useRecyclingCursor = true) =>
            new(Read(queryFilter).GetEnumerator());

        /// <summary>Counts the rows that match (null counts every row).</summary>
        public long GetCount(QueryFilter queryFilter = null) =>
            queryFilter is SpatialQueryFilter { FilterGeometry: not null }
                ? Read(queryFilter).LongCount()
                : Geodatabase.Store.Count(Info, queryFilter?.WhereClause, queryFilter?.ObjectIDs);

        public Selection Select(QueryFilter queryFilter, SelectionType selectionType, SelectionOption selectionOption) =>
            new(this, Read(queryFilter).Select(r => r.GetObjectID()).ToList());

        internal IEnumerable<Row> Read(QueryFilter filter)
        {
            var definition = GetDefinition();
            var fields = definition.GetFields();
            var spatial = filter as SpatialQueryFilter;
            var sr = (definition as FeatureClassDefinition)?.GetSpatialReference();
            foreach (var stored in Geodatabase.Store.Query(Info, filter?.WhereClause, filter?.ObjectIDs))
            {
                var values = new object[stored.Length];
                for (int i = 0; i < stored.Length; i++)
                    values[i] = ToValue(stored[i], fields[i].FieldType, sr);
                var row = CreateRow(fields, values);
                if (spatial?.FilterGeometry == null || spatial.Matches(((Feature)row).GetShape(), definition))
                    yield return row;
            }
        }

        private protected virtual Row CreateRow(IReadOnlyList<Field> fields, object[] values) => new(this, fields, values);

        internal static object ToValue(object stored, FieldType type, SpatialReference sr)
        {
            if (stored is DBNull)
                return stored;
            return type switch
            {
                FieldType.Geometry => Geometry.Geometry.FromWkt((string)stored, sr),
                FieldType.GUID or FieldType.GlobalID => Guid.Parse((string)stored),
                _ => stored
            };
        }
    }

    public class FeatureClass : Table
    {
        internal FeatureClass(Geodatabase geodatabase, DatasetInfo info) : base(geodatabase, info) { }

        public override DatasetType Type => DatasetType.FeatureClass;

        public new FeatureClassDefinition GetDefinition() => (FeatureClassDefinition)base.GetDefinition();

        /// <summary>The extent of the shapes stored (empty when there are none).</summary>
        public Envelope GetExtent() => GetDefinition().GetExtent();

        /// <summary>The feature dataset holding this class, or null when it stands alone.</summary>
        public FeatureDataset GetFeatureDataset() =>
            Geodatabase.Store.GetDataset(Info.FeatureDataset) is DatasetInfo fds ? new FeatureDataset(Geodatabase, fds) : null;

        private protected override Row CreateRow(IReadOnlyList<Field> fields, object[] values) => new Feature(this, fields, values);
    }

    public class Row
    {
        private readonly IReadOnlyList<Field> fields;
        private readonly object[] values;
        private readonly Table table;

        internal Row(Table table, IReadOnlyList<Field> fields, object[] values)
        {
            this.table = table;
            this.fields = fields;
            this.values = values;
        }

        /// <summary>
        /// Rows are read-only here: the SDK's Row indexers can also be assigned and the edits saved
        /// with Store, which this stub lacks.
        /// </summary>
        public object this[int index] => values[index];

        public object this[string fieldName]
        {
            get
            {
                int index = FindField(fieldName);
                return index >= 0 ? values[index] : throw new ArgumentException($"The field '{fieldName}' does not exist in {table.GetName()}.");
            }
        }

        public Table GetTable() => table;

        public IReadOnlyList<Field> GetFields() => fields;

        public int FindField(string fieldName)
        {
            for (int i = 0; i < fields.Count; i++)
                if (string.Equals(fields[i].Name, fieldName, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public long GetObjectID() => Convert.ToInt64(this[table.Info.OIDField]);

        /// <summary>The GlobalID, or Guid.Empty when the table has none or the value is null.</summary>
        public Guid GetGlobalID() =>
            !string.IsNullOrEmpty(table.Info.GlobalIDField) && this[table.Info.GlobalIDField] is Guid g ? g : Guid.Empty;
    }

    public class Feature : Row
    {
        internal Feature(FeatureClass featureClass, IReadOnlyList<Field> fields, object[] values) : base(featureClass, fields, values) { }

        /// <summary>The shape, or null when it is not set.</summary>
        public Geometry.Geometry GetShape()
        {
            string shapeField = GetTable().Info.ShapeField;
            return shapeField != null ? this[shapeField] as Geometry.Geometry : null;
        }
    }

    public sealed class RowCursor : IDisposable
    {
        private readonly IEnumerator<Row> rows;

        internal RowCursor(IEnumerator<Row> rows)
        {
            this.rows = rows;
        }

        public Row Current { get; private set; }

        public bool MoveNext()
        {
            Current = rows.MoveNext() ? rows.Current : null;
            return Current != null;
        }

        public void Dispose() => rows.Dispose();
    }

    public enum SelectionType { ObjectID }

    public enum SelectionOption { Normal }

    public sealed class Selection
    {
        private readonly Table table;
        private readonly List<long> objectIds;

        internal Selection(Table table, List<long> objectIds)
        {
            this.table = table;
            this.objectIds = objectIds;
        }

        public IReadOnlyList<long> GetObjectIDs() => objectIds;

        /// <summary>Searches the selected rows; the filter narrows them further.</summary>
        public RowCursor Search(QueryFilter queryFilter = null, bool useRecyclingCursor = true)
        {
            var ids = queryFilter?.ObjectIDs == null ? objectIds : objectIds.Intersect(queryFilter.ObjectIDs).ToList();
            var filter = queryFilter switch
            {
                SpatialQueryFilter s => new SpatialQueryFilter
                {
                    WhereClause = s.WhereClause, FilterGeometry = s.FilterGeometry, SpatialRelationship = s.SpatialRelationship
                },
                _ => new QueryFilter { WhereClause = queryFilter?.WhereClause }
            };
            filter.ObjectIDs = ids;
            return table.Search(filter, useRecyclingCursor);
        }
    }

    public class QueryFilter
    {
        public string WhereClause { get; set; }

        public string SubFields { get; set; }

        public IReadOnlyList<long> ObjectIDs { get; set; }
    }

    /// <summary>
    /// The SDK's enumeration also has Within, Contains, Crosses, Overlaps and more; this one stops
    /// at Touches, and Matches throws for any other value, Undefined included.
    /// </summary>
    public enum SpatialRelationship { Undefined, Intersects, Touches }

    public enum SearchOrder { Attribute }

    public class SpatialQueryFilter : QueryFilter
    {
        public Geometry.Geometry FilterGeometry { get; set; }

        public SpatialRelationship SpatialRelationship { get; set; }

        /// <summary>
        /// Set but never read: Read returns shapes in the class's own spatial reference, whereas
        /// the SDK projects the returned shapes into this reference.
        /// </summary>
        public SpatialReference OutputSpatialReference { get; set; }

        public SearchOrder SearchOrder { get; set; }

        /// <summary>Tests a shape against the filter geometry, treating gaps up to the XY tolerance as contact.</summary>
        internal bool Matches(Geometry.Geometry shape, TableDefinition definition)
        {
            if (shape == null || shape.IsEmpty)
                return false;
            double tolerance = (definition as FeatureClassDefinition)?.GetSpatialReference().XYTolerance ?? 0;
            Nts.Geometry a = FilterGeometry.Shape, b = shape.Shape;
            switch (SpatialRelationship)
            {
                case SpatialRelationship.Intersects:
                    return a.IsWithinDistance(b, tolerance);
                case SpatialRelationship.Touches:
                    // Boundaries meet (an end point lies on the other geometry) and the interiors do not cross.
                    return a.IsWithinDistance(b, tolerance) &&
                           (Near(a.Boundary, b, tolerance) || Near(b.Boundary, a, tolerance)) &&
                           !a.Relate(b, "T********");
                default:
                    throw new NotSupportedException($"Spatial relationship {SpatialRelationship} is not supported.");
            }
        }

        private static bool Near(Nts.Geometry boundary, Nts.Geometry other, double tolerance) =>
            !boundary.IsEmpty && boundary.IsWithinDistance(other, tolerance);
    }
}
