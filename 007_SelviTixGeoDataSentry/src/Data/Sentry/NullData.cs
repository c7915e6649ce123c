namespace SelviTix.GeoData.Sentry.Data.Sentry;

/// <summary>
/// Finds rows whose first column is null, blank or zero, as NullType lists.
/// </summary>
[Serializable]
public class NullData : WhereClauseData
{
    public NullData()
    {
    }

    public NullData(TableTestData tableTestData, NullDataType[] nullType)
        : base(tableTestData, TestDataType.Null)
    {
        NullType = nullType;
    }

    public NullDataType[] NullType { get; set; }
}
