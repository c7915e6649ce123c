// Stand-in for the ArcGIS Pro SDK's definitions, fields, subtypes and domains (see Geodatabase.cs), read from the
// store's catalog tables. A field's domain in a subtype is the one set in GDB_SubtypeDomains, else its default
// domain. A class without a stored spatial reference gets XY tolerance 0.001 and the domain ±1e9.
using GdbStorage;
using ArcGIS.Core.Geometry;
using Nts = NetTopologySuite.Geometries;

namespace ArcGIS.Core.Data
{
    /// <summary>
    /// Unlike the ArcGIS Pro SDK's Definition, which is disposable and usually held in a using
    /// block, this stub has no Dispose, so code that disposes a definition does not compile against
    /// it.
    /// </summary>
    public abstract class Definition
    {
        private readonly string name;

        internal Definition(string name)
        {
            this.name = name;
        }

        public string GetName() => name;
    }

    public class TableDefinition : Definition
    {
        private readonly IReadOnlyList<Field> fields;

        internal TableDefinition(Geodatabase geodatabase, DatasetInfo info) : base(info.Name)
        {
            Geodatabase = geodatabase;
            Info = info;
            fields = info.Fields.Select(f => new Field(this, f)).ToList();
        }

        internal Geodatabase Geodatabase { get; }

        internal DatasetInfo Info { get; }

        internal static TableDefinition Create(Geodatabase geodatabase, DatasetInfo info) => info.Kind switch
        {
            "AnnotationFeatureClass" => new Mapping.AnnotationFeatureClassDefinition(geodatabase, info),
            "FeatureClass" => new FeatureClassDefinition(geodatabase, info),
            _ => new TableDefinition(geodatabase, info)
        };

        public IReadOnlyList<Field> GetFields() => fields;

        public int FindField(string name) => Info.FindField(name);

        /// <summary>The subtype field, or "" when the table has no subtypes.</summary>
        public string GetSubtypeField() => Info.SubtypeField ?? "";

        public IReadOnlyList<Subtype> GetSubtypes() => Info.Subtypes.Select(s => new Subtype(s.Code, s.Name)).ToList();

        public string GetObjectIDField() => Info.OIDField;

        /// <summary>The GlobalID field, or "" when the table has none.</summary>
        public string GetGlobalIDField() => Info.GlobalIDField ?? "";
    }

    public class FeatureClassDefinition : TableDefinition
    {
        internal FeatureClassDefinition(Geodatabase geodatabase, DatasetInfo info) : base(geodatabase, info) { }

        public GeometryType GetShapeType() =>
            Enum.TryParse(Info.ShapeType, true, out GeometryType type) ? type : GeometryType.Unknown;

        public string GetShapeField() => Info.ShapeField;

        public SpatialReference GetSpatialReference()
        {
            var domain = Info.XMin.HasValue
                ? new Nts.Envelope(Info.XMin.Value, Info.XMax.Value, Info.YMin.Value, Info.YMax.Value)
                : new Nts.Envelope(-1e9, 1e9, -1e9, 1e9);
            return new SpatialReference(Info.XYTolerance ?? 0.001,
                EnvelopeBuilderEx.CreateEnvelope(domain.MinX, domain.MinY, domain.MaxX, domain.MaxY));
        }

        /// <summary>The extent of the stored shapes (empty when there are none).</summary>
        public Envelope GetExtent()
        {
            var extent = new Nts.Envelope();
            var reader = new NetTopologySuite.IO.WKTReader();
            int shape = Info.FindField(Info.ShapeField);
            foreach (var values in Geodatabase.Store.Query(Info))
                if (values[shape] is string wkt)
                    extent.ExpandToInclude(reader.Read(wkt).EnvelopeInternal);
            return new Envelope(extent, GetSpatialReference());
        }
    }

    /// <summary>
    /// The SDK's FeatureDatasetDefinition also gives the dataset's extent and spatial reference;
    /// this stub carries only the name.
    /// </summary>
    public sealed class FeatureDatasetDefinition : Definition
    {
        internal FeatureDatasetDefinition(string name) : base(name) { }
    }

    public class RelationshipClassDefinition : Definition
    {
        private readonly RelationshipInfo info;

        internal RelationshipClassDefinition(RelationshipInfo info) : base(info.Name)
        {
            this.info = info;
        }

        internal static RelationshipClassDefinition Create(RelationshipInfo info) =>
            info.IsAttributed ? new AttributedRelationshipClassDefinition(info) : new RelationshipClassDefinition(info);

        public string GetOriginClass() => info.OriginClass;

        public string GetDestinationClass() => info.DestinationClass;

        public bool IsAttachmentRelationship() => info.IsAttachment;

        public bool IsComposite() => info.IsComposite;

        public string GetOriginKeyField() => info.OriginPrimaryKey;

        public string GetOriginForeignKeyField() => info.OriginForeignKey;
    }

    public sealed class AttributedRelationshipClassDefinition : RelationshipClassDefinition
    {
        internal AttributedRelationshipClassDefinition(RelationshipInfo info) : base(info) { }
    }

    /// <summary>
    /// The SDK's RelationshipClass also offers GetDefinition and queries for related rows; this
    /// stub gives only the name, the ID and the dataset type.
    /// </summary>
    public sealed class RelationshipClass : Dataset
    {
        internal RelationshipClass(Geodatabase geodatabase, RelationshipInfo info) : base(geodatabase, info.Name, info.ID) { }

        public override DatasetType Type => DatasetType.RelationshipClass;
    }

    public enum FieldType { SmallInteger, Integer, Single, Double, String, Date, OID, Geometry, Blob, Raster, GUID, GlobalID, XML }

    public sealed class Field
    {
        private readonly TableDefinition table;
        private readonly FieldInfo info;

        internal Field(TableDefinition table, FieldInfo info)
        {
            this.table = table;
            this.info = info;
        }

        public string Name => info.Name;

        public FieldType FieldType => (FieldType)Enum.Parse(typeof(FieldType), info.Type.ToString());

        /// <summary>The field's domain in the subtype, or its default domain when subtype is null; null when none.</summary>
        public Domain GetDomain(Subtype subtype = null)
        {
            string domain = info.Domain;
            var subtypeInfo = subtype == null ? null : table.Info.Subtypes.FirstOrDefault(s => s.Code == subtype.GetCode());
            if (subtypeInfo != null && subtypeInfo.FieldDomains.TryGetValue(info.Name, out var subtypeDomain))
                domain = subtypeDomain;
            return table.Geodatabase.GetDomain(domain);
        }
    }

    public sealed class Subtype
    {
        private readonly int code;
        private readonly string name;

        internal Subtype(int code, string name)
        {
            this.code = code;
            this.name = name;
        }

        public int GetCode() => code;

        public string GetName() => name;
    }

    public abstract class Domain
    {
        internal Domain(DomainInfo info)
        {
            Info = info;
        }

        internal DomainInfo Info { get; }

        internal static Domain Create(DomainInfo info) => info.IsCoded ? new CodedValueDomain(info) : new RangeDomain(info);

        public string GetName() => Info.Name;
    }

    public sealed class CodedValueDomain : Domain
    {
        internal CodedValueDomain(DomainInfo info) : base(info) { }

        /// <summary>Codes (typed as the domain's field type) and their names, sorted by code.</summary>
        public SortedList<object, string> GetCodedValuePairs()
        {
            var pairs = new SortedList<object, string>();
            foreach (var pair in Info.CodedValues)
                pairs[pair.Key] = pair.Value;
            return pairs;
        }
    }

    public sealed class RangeDomain : Domain
    {
        internal RangeDomain(DomainInfo info) : base(info) { }

        public object GetMinValue() => Info.MinValue;

        public object GetMaxValue() => Info.MaxValue;
    }
}
