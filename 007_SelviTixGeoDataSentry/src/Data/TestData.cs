using System.Xml.Serialization;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Connectivity;
using SelviTix.GeoData.Sentry.Data.Sentry;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Reports;
using SelviTix.GeoData.Sentry.Runs;

namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// One configured test of a suite: its kind, the table(s) it reads and the run it creates.
/// </summary>
[Serializable]
[XmlInclude(typeof(WhereClauseData))]
[XmlInclude(typeof(ConnectivityTestData))]
[XmlInclude(typeof(UNConnectivityTestData))]
[XmlInclude(typeof(ValenceTestData))]
[XmlInclude(typeof(OverlapData))]
[XmlInclude(typeof(OvershootData))]
[XmlInclude(typeof(DuplicateTestData))]
[XmlInclude(typeof(DuplicateVertexTestData))]
[XmlInclude(typeof(DisconnectedEdgeTestData))]
[XmlInclude(typeof(GeometryTestData))]
[XmlInclude(typeof(IntersectTestData))]
[XmlInclude(typeof(MinimumLengthTestData))]
[XmlInclude(typeof(CutbackTestData))]
public abstract class TestData : RunData, ICloneable, IComparable
{
    private TableTestData tableOne;

    private TableTestData tableTwo;

    private TestDataType testDataType;

    protected TestData()
    {
    }

    protected TestData(TestDataType testDataType)
    {
        this.testDataType = testDataType;
    }

    protected TestData(TableTestData tableOne, TestDataType testDataType)
        : this(tableOne, null, testDataType)
    {
    }

    protected TestData(TableTestData tableOne, TableTestData tableTwo, TestDataType testDataType)
    {
        this.tableOne = tableOne;
        this.tableTwo = tableTwo;
        this.testDataType = testDataType;
    }

    public TableTestData TableOne
    {
        get { return tableOne; }
        set { tableOne = value; }
    }

    public TableTestData TableTwo
    {
        get { return tableTwo; }
        set { tableTwo = value; }
    }

    public TestDataType TestDataType
    {
        get { return testDataType; }
        set { testDataType = value; }
    }

    /// <summary>
    /// The name shown for the test in reports, by default the words of its TestDataType.
    /// </summary>
    public virtual string PresentationName
    {
        get { return testDataType.ToUiString(); }
    }

    /// <summary>
    /// The Id as a number for sorting; an Id that is not a number gives 0.
    /// </summary>
    public int IdAsInt
    {
        get { return int.TryParse(Id, out int id) ? id : 0; }
    }

    public abstract TestRun CreateRun();

    /// <summary>
    /// Reports the test's first table, its columns and filter.
    /// </summary>
    public virtual ReportParametersFactory CreateReportParametersFactory()
    {
        return new WhereReportParametersFactory(this);
    }

    /// <summary>
    /// Throws when a table or a tested column is missing from the geodatabase. A test without a
    /// table name (for example a disconnected edge test) passes.
    /// </summary>
    public void Validate(GeodatabaseProperties properties)
    {
        Validate(properties, tableOne);
        Validate(properties, tableTwo);
    }

    private static void Validate(GeodatabaseProperties properties, TableTestData table)
    {
        if (table == null || string.IsNullOrEmpty(table.Name))
        {
            return;
        }

        LhDataset dataset = properties.GetDataset(table.Name);
        foreach (string column in table.Columns)
        {
            dataset.GetColumn(column);
        }
    }

    /// <summary>
    /// Copies every field and gives the copy its own tables.
    /// </summary>
    public virtual object Clone()
    {
        var clone = (TestData)MemberwiseClone();
        clone.tableOne = (TableTestData)tableOne?.Clone();
        clone.tableTwo = (TableTestData)tableTwo?.Clone();
        return clone;
    }

    /// <summary>
    /// Orders tests by their numeric Id.
    /// </summary>
    public int CompareTo(object obj)
    {
        return IdAsInt.CompareTo(((TestData)obj).IdAsInt);
    }
}
