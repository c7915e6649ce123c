/*
 * Holds a subtype dependency check whose dataset name and two field names are read from TableOne,
 * giving empty strings when no table is set.
 */
using SelviTix.GeoData.Sentry.Runs.WhereClause;

namespace SelviTix.GeoData.Sentry.Data.Sentry;

[Serializable]
public class SubtypeDependencyData : WhereClauseData
{
    public string DomainName { get; set; }

    public string SubtypeDescription { get; set; }

    public int SubtypeCode { get; set; }

    public string DatasetName => TableOne != null ? TableOne.Name : string.Empty;

    public string DatasetField => TableOne != null ? TableOne.Columns[0] : string.Empty;

    /// <summary>
    /// Needs at least two entries in Columns: index 0 is the dataset field and index 1 the subtype
    /// field.
    /// </summary>
    public string SubtypeField => TableOne != null ? TableOne.Columns[1] : string.Empty;

    public SubtypeDependencyData() : base(TestDataType.SubtypeDependency)
    {
    }
}
