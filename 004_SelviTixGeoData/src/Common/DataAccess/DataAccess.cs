/*
 * Wraps ArcGIS tables and feature classes in lightweight descriptors that read the column list,
 * subtype codes and names, ObjectID and GlobalID field names and asset group and type field names
 * once, when built from a Table definition. LhFeatureClass also records geometry type, a junction
 * or edge role derived from that geometry, and annotation status. Clone builds a new instance from
 * the full name alone and then copies the metadata over, so the copy needs no open Table.
 * LhStringKeyDictionary stores descriptors under case-insensitive names, and LhFeatureClassUtil
 * filters them by network role. The exception types format messages for missing tables, missing
 * columns and permission failures.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.GeoData.Common.DataAccess
{
    /// <summary>
    /// Base descriptor that holds metadata read from a Table. It sorts by full name through
    /// IComparable.
    /// </summary>
    public abstract class LhDataset : IComparable
    {
        /// <summary>
        /// Every field starts empty rather than null, so an instance built from a name alone, such
        /// as LhFeatureClass.Null, returns empty strings, an empty column array and empty subtype
        /// lists.
        /// </summary>
        private LhColumn[] columns = new LhColumn[0];
        private string name = string.Empty, fullName = string.Empty;
        private string subtypeName = string.Empty, oidFieldName = string.Empty, gidFieldName = string.Empty,
                       assetGroupFieldName = string.Empty;
        private string assetTypeFieldName = string.Empty;
        private long dsID;
        private List<int> subtypeCodeList = new List<int>();
        private List<string> subtypeDescriptionList = new List<string>();

        /// <summary>
        /// Chains to the name-only constructor first, so Name and FullName are set before the
        /// definition is read; everything else below comes from one TableDefinition.
        /// </summary>
        protected LhDataset(string fullName, Table table) : this(fullName)
        {
            // Load column info.
            TableDefinition tableDef = table.GetDefinition();
            this.dsID = table.GetID();
            // Stays null when the table has no subtype field; the domain loop below is guarded by
            // the same test, so it never walks a null sequence.
            IEnumerable<Subtype> subtypeArray = null;
            // An empty subtype field name means the table is not subtyped, so both subtype lists
            // stay empty.
            if (!string.IsNullOrEmpty(tableDef.GetSubtypeField()))
            {
                subtypeName = tableDef.GetSubtypeField();
                subtypeArray = tableDef.GetSubtypes();
                // Codes and names are added in the same order, so index i of SubtypeCodeList
                // matches index i of SubtypeDescriptionList.
                foreach (Subtype subtype in subtypeArray)
                {
                    subtypeCodeList.Add(subtype.GetCode());
                    subtypeDescriptionList.Add(subtype.GetName());
                }
            }

            IReadOnlyList<Field> fields = tableDef.GetFields();
            List<LhColumn> lhColumns = new List<LhColumn>();
            for (int i = 0; i < fields.Count; i++)
            {
                Field field = fields[i];
                // Fields rejected by IsFieldTypeValid are skipped entirely: they get no column and
                // are never considered as the asset type or asset group field.
                if (LhGeodatabase.IsFieldTypeValid(field))
                {
                    LhColumn lhColumn = new LhColumn(field.Name, field.FieldType);
                    lhColumns.Add(lhColumn);

                    // Matches either spelling in any case, so "ASSET_TYPE" and "AssetType" both
                    // count; if several fields match, the last one in field order wins. The
                    // original casing is kept.
                    if (field.Name.ToLower() == "asset_type" || field.Name.ToLower() == "assettype")
                    {
                        assetTypeFieldName = field.Name;
                    }

                    if (field.Name.ToLower() == "asset_group" || field.Name.ToLower() == "assetgroup")
                    {
                        assetGroupFieldName = field.Name;
                    }

                    // Repeats the subtype test from above, which guarantees subtypeArray is
                    // non-null inside this block.
                    if (!string.IsNullOrEmpty(tableDef.GetSubtypeField()))
                    {
                        foreach (Subtype subtype in subtypeArray)
                        {
                            // A field can carry a different domain for each subtype, so one
                            // SubtypedDomain entry is added per subtype that has a domain;
                            // subtypes without a domain add nothing.
                            Domain domain = field.GetDomain(subtype);
                            if (domain != null)
                            {
                                lhColumn.SubtypedDomains
                                        .Add(new SubtypedDomain(domain.GetName(), subtype.GetCode()));
                            }
                        }
                    }
                }
            }

            columns = lhColumns.ToArray();

            oidFieldName = tableDef.GetObjectIDField();
            // GIDFieldName is an extension on Table from the Util namespace.
            gidFieldName = table.GIDFieldName();
        }

        /// <summary>
        /// Derives the short name from the text after the last period: "gis.owner.Poles" gives
        /// "Poles", "Poles" has no period and stays "Poles", and "gis." gives an empty name. A null
        /// or empty full name leaves the name empty.
        /// </summary>
        protected LhDataset(string fullName)
        {
            this.fullName = fullName;
            if (string.IsNullOrEmpty(fullName))
            {
                return;
            }

            int lastKnownIndexOfPeriod = fullName.LastIndexOf('.');
            if (lastKnownIndexOfPeriod > -1)
            {
                name = fullName.Substring(lastKnownIndexOfPeriod + 1);
            }
            else
            {
                this.name = fullName;
            }
        }

        /// <summary>
        ///     Database table or feature class columns.
        /// </summary>
        public LhColumn[] Columns => columns;

        /// <summary>
        ///     Table or feature class name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        ///     Globally unique Datastore unique ID of the table.
        /// </summary>
        public long DSID => dsID;

        /// <summary>
        ///     Fully qualified name of the dataset.
        /// </summary>
        public string FullName => fullName;

        /// <summary>
        ///     Dataset subtype field
        /// </summary>
        public string SubtypeName => subtypeName;

        /// <summary>
        /// ObjectID field name for the dataset.
        /// </summary>
        public string OidFieldName => oidFieldName;

        /// <summary>
        /// GlobalID field name for the dataset.
        /// </summary>
        public string GidFieldName => gidFieldName;

        /// <summary>
        ///     Gets a column by the column name.
        /// </summary>
        /// <param name="columnName"> Column to fetch. Is case-insensitive. </param>
        /// <returns></returns>
        /// <exception cref="LhInvalidColumnException"></exception>
        public LhColumn GetColumn(string columnName)
        {
            // Linear scan that returns the first column whose name matches case-insensitively. It
            // throws instead of returning null, so callers never receive a null column.
            LhColumn result = null;
            foreach (LhColumn buildingsColumn in columns)
            {
                if (buildingsColumn.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase))
                {
                    result = buildingsColumn;
                    break;
                }
            }

            if (result == null)
            {
                throw new LhInvalidColumnException(columnName, Name);
            }

            return result;
        }

        /// <summary>
        ///     Opens this dataset in the workspace.
        /// </summary>
        /// <param name="workspace">Workspace to open from</param>
        /// <returns></returns>
        public Table OpenTable(ILhWorkspaceCache workspace) { return workspace.OpenTable(this); }

        /// <summary>
        /// Returns the name of the Asset Type field.
        /// </summary>
        public string AssetTypeFieldName
        {
            get { return assetTypeFieldName; }
        }

        /// <summary>
        /// Returns the name of the Asset Group field.
        /// </summary>
        public string AssetGroupFieldName
        {
            get { return assetGroupFieldName; }
        }

        /// <summary>
        /// Gets the list of subtype code values.
        /// E.g. [1, 2, 3]
        /// </summary>
        public List<int> SubtypeCodeList
        {
            get { return subtypeCodeList; }
        }

        /// <summary>
        /// Gets the list of subtype description values.
        /// E.g. ['Streetlight', 'Traffic Light', ...]
        /// </summary>
        public List<string> SubtypeDescriptionList
        {
            get { return subtypeDescriptionList; }
        }

        /// <summary>
        ///     Copies properties from an incoming dataset into a cloned copy.
        /// </summary>
        /// <param name="source">Source dataset to clone definition parameters from.</param>
        protected void CopyProperties(LhDataset source)
        {
            subtypeName = source.SubtypeName;
            LhColumn[] sourceColumns = new LhColumn[source.Columns.Length];
            Array.Copy(source.Columns, sourceColumns, source.Columns.Length);
            columns = sourceColumns;
            oidFieldName = source.OidFieldName;
            gidFieldName = source.GidFieldName;
            assetTypeFieldName = source.AssetTypeFieldName;
            assetGroupFieldName = source.assetGroupFieldName;
            subtypeCodeList = new List<int>(source.SubtypeCodeList);
            subtypeDescriptionList = new List<string>(source.subtypeDescriptionList);
            dsID = source.DSID;
        }

        /// <summary>
        ///     Compares this dataset to another dataset using full names.
        /// </summary>
        /// <param name="obj">Other dataset to compare against.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">If incoming parameter is not of type LhDataset</exception>
        public int CompareTo(object obj)
        {
            // Only LhDataset instances can be compared. Any other object, including null, throws
            // an ArgumentException.
            if (!(obj is LhDataset))
            {
                throw new ArgumentException("Comparing object is not of type LhDataContainer.");
            }

            // Orders by string.CompareTo on the full names, which is a culture-sensitive
            // comparison.
            return fullName.CompareTo(((LhDataset)obj).fullName);
        }
    }

    /// <summary>
    /// Extends the table metadata with geometry type, shape field name, network role and annotation
    /// flags read from the FeatureClassDefinition.
    /// </summary>
    public class LhFeatureClass : LhDataset, ICloneable
    {
        public LhFeatureClass(string fullName, FeatureClass featureClass) : base(fullName, featureClass)
        {
            FeatureClassDefinition featureClassDef = featureClass.GetDefinition();
            shapeType = featureClassDef.GetShapeType();
            shapeField = featureClassDef.GetShapeField();

            // The network role depends only on the geometry type, so it is set once here and
            // copied, not recomputed, by Clone.
            SetNetworkTypeFromShapeType(shapeType);

            // Annotation counts as feature-linked when some relationship class in the same
            // geodatabase has this class as its destination, is composite and is not an attachment
            // relationship.
            if (featureClass is AnnotationFeatureClass)
            {
                isAnnotation = true;
                // Walks every relationship class definition in the datastore, which the explicit
                // cast requires to be a Geodatabase. Destination classes are matched by name.
                RelationshipClassDefinition relationshipClassDef =
                    ((Geodatabase)featureClass.GetDatastore()).GetDefinitions<RelationshipClassDefinition>().Where(
                        w => w.GetDestinationClass() == featureClass.GetName() &&
                             !w.IsAttachmentRelationship() && w.IsComposite())
                                                              .FirstOrDefault();
                // When no such relationship class exists, this stays false, and for non-annotation
                // classes both flags keep their default of false.
                featureLinkedAnnotation = relationshipClassDef != null;
            }
        }

        /// <summary>
        /// Used only by Clone and by Null; it sets the names but reads no definition.
        /// </summary>
        private LhFeatureClass(string fullName) : base(fullName)
        {
        }

        /// <summary>
        /// Shared sentinel with empty names, no columns and no subtype data. It stands for "no
        /// feature class" without using null.
        /// </summary>
        public static readonly LhFeatureClass Null = new LhFeatureClass(string.Empty);

        /// <summary>
        ///     Gets whether the annotation is linked to a feature with text placed onto it.
        /// </summary>
        public bool FeatureLinkedAnnotation => featureLinkedAnnotation;

        /// <summary>
        ///     Gets whether the feature class is an Annotation feature class.
        /// </summary>
        public bool IsAnnotation => isAnnotation;

        /// <summary>
        /// Gets the type of geometry for the features (point, line, polygon, etc.)
        /// </summary>
        public GeometryType ShapeType => shapeType;

        // Esri Field Values
        public string ShapeField => shapeField;

        /// <summary>
        ///     Gets whether the class is a junction, an edge, or none (as for annotation).
        /// </summary>
        public LhNetworkType NetworkType => networkType;


        private LhNetworkType networkType;
        private GeometryType shapeType;

        private bool isAnnotation;
        private bool featureLinkedAnnotation;

        // Esri shape field, to be loaded when cloned later.
        private string shapeField = string.Empty;

        #region ICloneable Members

        /// <summary>
        ///     Clone the incoming FeatureClass into a new separate instance.
        /// </summary>
        /// <returns></returns>
        public LhFeatureClass Clone()
        {
            // Builds the copy from FullName so Name is parsed the same way, then copies the base
            // metadata and the feature-class-only fields.
            LhFeatureClass fc = new LhFeatureClass(FullName);
            fc.CopyProperties(this);
            fc.shapeType = ShapeType;
            fc.isAnnotation = IsAnnotation;
            fc.featureLinkedAnnotation = FeatureLinkedAnnotation;
            fc.networkType = NetworkType;
            fc.shapeField = ShapeField;
            return fc;
        }

        object ICloneable.Clone() { return Clone(); }

        #endregion

        /// <summary>
        ///     Opens this dataset as a feature class using its full name.
        /// </summary>
        /// <param name="workspace">Workspace to open from</param>
        /// <returns></returns>
        public FeatureClass OpenFeatureClass(ILhWorkspaceCache workspace) { return workspace.OpenFeatureClass(this); }

        private void SetNetworkType(GeometryType shapeType) { SetNetworkTypeFromShapeType(shapeType); }

        /// <summary>
        /// Maps geometry to a network role: Point gives Junction, Polyline gives Edge, and anything
        /// else, such as Polygon or Multipoint, gives None.
        /// </summary>
        private void SetNetworkTypeFromShapeType(GeometryType shapeType)
        {
            switch (shapeType)
            {
                case GeometryType.Point:
                    networkType = LhNetworkType.Junction;
                    break;
                case GeometryType.Polyline:
                    networkType = LhNetworkType.Edge;
                    break;
                default:
                    networkType = LhNetworkType.None;
                    break;
            }
        }
    }

    /// <summary>
    /// Static helpers only; the private constructor blocks creating an instance.
    /// </summary>
    public class LhFeatureClassUtil
    {
        private LhFeatureClassUtil()
        {
        }

        /// <summary>
        /// Concatenates the results for each requested type in argument order. For example,
        /// (Junction, Edge) lists all junction classes before all edge classes, and passing the
        /// same type twice lists its classes twice.
        /// </summary>
        public static List<LhFeatureClass> FilterByEsriType(LhStringKeyDictionary<LhFeatureClass> featureClasses,
                                                            params LhNetworkType[] networkTypes)
        {
            List<LhFeatureClass> list = new List<LhFeatureClass>();
            foreach (LhNetworkType networkType in networkTypes)
            {
                list.AddRange(FilterByEsriType(featureClasses, networkType));
            }

            return list;
        }

        public static List<LhFeatureClass> FilterByEsriType(LhStringKeyDictionary<LhFeatureClass> featureClasses,
                                                            LhNetworkType networkType)
        {
            List<LhFeatureClass> list = new List<LhFeatureClass>();
            // Enumerating the dictionary goes through its snapshot enumerator, so values come with
            // their original-case keys.
            foreach (KeyValuePair<string, LhFeatureClass> fc in featureClasses)
            {
                if (fc.Value.NetworkType == networkType)
                {
                    list.Add(fc.Value);
                }
            }

            return list;
        }
    }

    public class LhTablePermissionException : LhGdbException
    {
        public const string PermissionMessage = "Current user has insufficient permissions to query {0}.";
        private const string EsriPermissionsMessage =
            "Current user has insufficient permissions to load tables. ESRI message: {0}";

        /// <summary>
        /// Used when a named table cannot be queried.
        /// </summary>
        public LhTablePermissionException(string tableName)
            : base(string.Format(PermissionMessage, tableName))
        {
        }

        /// <summary>
        /// Wraps a failure from ArcGIS and keeps it as the inner exception, with its message placed
        /// into the text.
        /// </summary>
        public LhTablePermissionException(Exception innerException) :
            base(
                string.Format(
                    EsriPermissionsMessage,
                    innerException.Message), innerException)
        {
        }
    }

    public class LhInvalidTableException : LhGdbException
    {
        public const string InvalidTableMessage =
            "Table ({0}) does not exist in Geodatabase. Make sure user has permission on table and the test " +
            "suite was built with current connection.\n\nPlease ensure that the data is viewable in ArcGIS Pro.";

        public LhInvalidTableException(string tableName)
            : base(string.Format(InvalidTableMessage, tableName))
        {
        }

        /// <summary>
        /// Formats the numeric dataset ID into the same message as the name overload.
        /// </summary>
        public LhInvalidTableException(int dsid)
            : base(string.Format(InvalidTableMessage, dsid))
        {
        }
    }

    public class LhInvalidColumnException : LhGdbException
    {
        public const string InvalidColumnMessage = "Column ({0}) does not exist in table {1}.";

        public LhInvalidColumnException(string column, string tableName)
            : base(string.Format(InvalidColumnMessage, column, tableName))
        {
        }
    }

    /// <summary>
    /// A dictionary whose string keys are case-insensitive.
    /// E.g. keys "A" == keys "a"
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LhStringKeyDictionary<T> : IDictionary<string, T>
    {
        public class LhKeyNotFoundException : Exception
        {
            internal LhKeyNotFoundException(string key) : base("The given key " + key + " was not present in the dictionary.")
            {
            }
        }

        /// <summary>
        /// Key wrapper that compares on an upper-cased copy while keeping the caller's spelling for
        /// display, for Keys and for enumeration. The key must not be null, because ToUpper is
        /// called on it.
        /// </summary>
        private class LhStringKey
        {
            private readonly string originalValue;
            private readonly string keyValue;

            public LhStringKey(string key)
            {
                // ToUpper uses the current culture, so which keys count as equal can depend on the
                // culture in effect.
                keyValue = key.ToUpper();
                originalValue = key;
            }

            public string OriginalValue => originalValue;

            public string KeyValue => keyValue;

            public override string ToString() { return originalValue; }

            public override bool Equals(object obj)
            {
                var result = false;
                if (obj is LhStringKey)
                {
                    result = keyValue.Equals(((LhStringKey)obj).keyValue);
                }

                return result;
            }

            /// <summary>
            /// The hash comes from the same upper-cased value used by Equals, which keeps "Poles"
            /// and "POLES" in the same bucket.
            /// </summary>
            public override int GetHashCode() { return keyValue.GetHashCode(); }
        }

        private readonly Dictionary<LhStringKey, T> dictionary = new Dictionary<LhStringKey, T>();

        #region IDictionary<string,T> Members

        public bool ContainsKey(string key) { return dictionary.ContainsKey(new LhStringKey(key)); }

        /// <summary>
        /// Uses the indexer setter, so adding an existing key in any casing replaces the value
        /// instead of throwing. The stored key keeps the spelling from the first insert.
        /// </summary>
        public void Add(string key, T value) { dictionary[new LhStringKey(key)] = value; }

        public bool Remove(string key) { return dictionary.Remove(new LhStringKey(key)); }

        public bool TryGetValue(string key, out T value) { return dictionary.TryGetValue(new LhStringKey(key), out value); }

        /// <summary>
        /// A missing key raises LhKeyNotFoundException, which carries the requested key, rather
        /// than the standard KeyNotFoundException.
        /// </summary>
        public T this[string key]
        {
            get
            {
                LhStringKey lhKey = new LhStringKey(key);
                if (dictionary.ContainsKey(lhKey))
                {
                    return dictionary[lhKey];
                }

                throw new LhKeyNotFoundException(key);
            }
            set { dictionary[new LhStringKey(key)] = value; }
        }

        /// <summary>
        /// Returns an array snapshot of the original spellings. Later changes to the dictionary are
        /// not reflected in it.
        /// </summary>
        public ICollection<string> Keys => dictionary.Keys.Select(key => key.OriginalValue).ToArray();

        /// <summary>
        /// Unlike Keys, this exposes the live value collection of the inner dictionary.
        /// </summary>
        public ICollection<T> Values => dictionary.Values;

        /// <summary>
        /// The members that take a KeyValuePair are not supported and always throw, so callers must
        /// use the string-key methods.
        /// </summary>
        public void Add(KeyValuePair<string, T> item) { throw new NotSupportedException(); }

        public void Clear() { dictionary.Clear(); }

        public bool Contains(KeyValuePair<string, T> item) { throw new NotSupportedException(); }

        public void CopyTo(KeyValuePair<string, T>[] array, int arrayIndex) { throw new NotSupportedException(); }

        public bool Remove(KeyValuePair<string, T> item) { throw new NotSupportedException(); }

        public int Count => dictionary.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Copies the entries into a new dictionary keyed by their original spellings and
        /// enumerates that copy. Keys that are equal upper-cased are already one entry, so the copy
        /// has no collisions, and changing this dictionary during enumeration does not affect the
        /// loop.
        /// </summary>
        IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string, T>>.GetEnumerator()
        {
            Dictionary<string, T> orgDict = new Dictionary<string, T>();
            foreach (var pair in dictionary)
            {
                orgDict[pair.Key.OriginalValue] = pair.Value;
            }

            return orgDict.GetEnumerator();
        }

        /// <summary>
        /// Public enumeration goes through the explicit interface method above, so it uses the same
        /// snapshot.
        /// </summary>
        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<string, T>>)this).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Throws LhInvalidTableException when no entry has this name.
        /// </summary>
        public void VerifyTableExists(string name)
        {
            // Uses the case-insensitive ContainsKey, so "poles" passes when "Poles" is stored.
            if (!ContainsKey(name))
            {
                throw new LhInvalidTableException(name);
            }
        }

        #endregion
    }

    /// <summary>
    /// Maps subtype codes to their names for one table definition and keeps the codes in definition
    /// order.
    /// </summary>
    public class LhSubtypes : ILhSubtypes
    {
        public LhSubtypes(TableDefinition tableDef)
        {
            SubtypeField = tableDef.GetSubtypeField();
            var codes = new List<int>();
            foreach (var subtype in tableDef.GetSubtypes())
            {
                codes.Add(subtype.GetCode());
                // The indexer below reads from this map, and an unknown code throws the standard
                // KeyNotFoundException from Dictionary.
                subtypeDescriptions[subtype.GetCode()] = subtype.GetName();
            }
            SubtypeCodes = codes.ToArray();
        }

        public string SubtypeField { get; private set; }

        public int[] SubtypeCodes { get; private set; }

        public string this[int subtypeCode] { get { return subtypeDescriptions[subtypeCode]; } }

        #region Private members

        /// <summary>
        /// Field initializers run before the constructor body, so this map already exists when the
        /// constructor fills it.
        /// </summary>
        private readonly IDictionary<int, string> subtypeDescriptions = new Dictionary<int, string>();

        #endregion
    }

    /// <summary>
    /// Plain table descriptor that adds only cloning to the base metadata.
    /// </summary>
    public class LhTable : LhDataset, ICloneable
    {
        public LhTable(string fullName, Table table) : base(fullName, table)
        {
        }

        public LhTable(string fullName) : base(fullName)
        {
        }

        object ICloneable.Clone() { return Clone(); }

        /// <summary>
        /// Builds the copy from FullName and then copies the metadata, so the result matches the
        /// source without needing an open Table.
        /// </summary>
        public LhTable Clone()
        {
            LhTable grp = new LhTable(FullName);
            grp.CopyProperties(this);
            return grp;
        }
    }
}
