namespace SelviTix.GeoData.Sentry.Data.Sentry;

/// <summary>
/// Finds null values of the first column within one subtype; SubtypeCode -1 means every subtype.
/// </summary>
[Serializable]
public class SubtypeNullData : WhereClauseData
{
    public SubtypeNullData()
        : base(TestDataType.SubtypeNull)
    {
    }

    public string SubtypeField { get; set; }

    public int SubtypeCode { get; set; }
}
