using System.Xml.Serialization;

namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// A table a test reads: its name, the tested columns, a where clause (or the value some tests
/// compare with) and the reference columns shown with each failing row.
/// </summary>
[Serializable]
public class TableTestData : ICloneable
{
    private string[] columns = new string[0];

    private string[] referenceColumns = new string[0];

    public TableTestData()
    {
    }

    public TableTestData(string name, string[] columns)
        : this(name, columns, null, new string[0])
    {
    }

    public TableTestData(string name, string[] columns, string whereClause)
        : this(name, columns, whereClause, new string[0])
    {
    }

    public TableTestData(string name, string[] columns, string[] referenceColumns)
        : this(name, columns, null, referenceColumns)
    {
    }

    public TableTestData(string name, string[] columns, string whereClause, string[] referenceColumns)
    {
        Name = name;
        Columns = columns;
        WhereClause = whereClause;
        ReferenceColumns = referenceColumns;
    }

    public string Name { get; set; }

    /// <summary>
    /// Never null; null is stored as an empty array.
    /// </summary>
    public string[] Columns
    {
        get { return columns; }
        set { columns = value ?? new string[0]; }
    }

    public string WhereClause { get; set; }

    /// <summary>
    /// Never null; null is stored as an empty array.
    /// </summary>
    public string[] ReferenceColumns
    {
        get { return referenceColumns; }
        set { referenceColumns = value ?? new string[0]; }
    }

    public string DomainSource { get; set; }

    /// <summary>
    /// The qualified name found in the geodatabase when the test last ran.
    /// </summary>
    [XmlIgnore]
    public string FullNameAtRuntime { get; set; }

    public object Clone()
    {
        var clone = (TableTestData)MemberwiseClone();
        clone.columns = (string[])columns.Clone();
        clone.referenceColumns = (string[])referenceColumns.Clone();
        return clone;
    }
}
