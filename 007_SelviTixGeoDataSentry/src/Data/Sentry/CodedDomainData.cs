namespace SelviTix.GeoData.Sentry.Data.Sentry;

/// <summary>
/// Finds values of the first column outside a list: a coded domain, values given here, or the
/// values of a column of a domain table.
/// </summary>
[Serializable]
public class CodedDomainData : WhereClauseData
{
    public enum DomainType
    {
        ValidValues,
        Coded,
        DomainTable
    }

    public CodedDomainData()
        : base(TestDataType.CodedDomain)
    {
    }

    public CodedDomainData(TableTestData tableTestData, string domainName, bool allowNull)
        : base(tableTestData, TestDataType.CodedDomain, allowNull)
    {
        DomainName = domainName;
        CodedDomainType = DomainType.Coded;
    }

    public DomainType CodedDomainType { get; set; }

    public string[] ValidValues { get; set; }

    public string DomainName { get; set; }

    public string DomainTable { get; set; }

    public string DomainColumn { get; set; }
}
