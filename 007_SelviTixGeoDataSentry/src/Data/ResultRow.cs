using ArcGIS.Core.Data;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;

namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// One failing row: its OID, GlobalID, subtype or asset group and type, and the column values
/// shown with it. Two rows are equal when their OID and table are.
/// </summary>
public class ResultRow
{
    /// <summary>
    /// A "Table.Column" label and the value shown for it.
    /// </summary>
    public class ReferenceColumn
    {
        public ReferenceColumn(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }

        public string HtmlValue
        {
            get { return System.Net.WebUtility.HtmlEncode(Value ?? string.Empty); }
        }
    }

    public ResultRow(ILhGeodatabase geodatabase, Row row)
        : this(geodatabase, row, new ReferenceColumn[0])
    {
    }

    public ResultRow(ILhGeodatabase geodatabase, Row row, ReferenceColumn[] referenceColumns)
        : this(geodatabase.GetDataset(row), row, referenceColumns)
    {
    }

    public ResultRow(ILhGeodatabase geodatabase, string tableName, Row row, ReferenceColumn[] referenceColumns)
        : this(geodatabase.GetDataset(tableName), row, referenceColumns)
    {
        TableName = tableName;
    }

    public ResultRow(LhDataset dataset, Row row, ReferenceColumn[] referenceColumns)
        : this(row.GetObjectID().ToString(), row.GlobalID(), referenceColumns, dataset.Name)
    {
        SubtypeDescription = row.Subtype(dataset);
        AssetGroup = row.AssetGroup(dataset);
        AssetType = row.AssetType(dataset);
    }

    public ResultRow(string rowId, string globalId, ReferenceColumn[] referenceColumns, string tableName = null)
    {
        RowId = rowId;
        GlobalId = globalId;
        ReferenceColumns = referenceColumns;
        TableName = tableName;
    }

    public string RowId { get; }

    public string GlobalId { get; }

    public ReferenceColumn[] ReferenceColumns { get; }

    /// <summary>
    /// The table the row belongs to; null where the run names none (then it is the test's first table).
    /// </summary>
    public string TableName { get; }

    public string SubtypeDescription { get; }

    public string AssetGroup { get; }

    public string AssetType { get; }

    public override bool Equals(object obj)
    {
        return obj is ResultRow other && other.RowId == RowId && other.TableName == TableName;
    }

    public override int GetHashCode()
    {
        return (RowId ?? string.Empty).GetHashCode();
    }
}
