namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// The kind of a test; saved by name in suite files.
/// </summary>
public enum TestDataType
{
    CodedDomain,
    ColumnLength,
    CustomQuery,
    Cutback,
    DisconnectedEdge,
    Duplicate,
    DuplicateVertex,
    EdgeToEdge,
    EdgeToEdgeWithFilters,
    Geometry,
    Intersect,
    JunctionToEdge,
    JunctionWithValentFilters,
    MinimumLength,
    NonStandardValues,
    Null,
    Overlap,
    Overshoot,
    RangeDomain,
    Relationship,
    SingleValue,
    Subtype,
    SubtypeDependency,
    SubtypeNull,
    UNConnectivity,
    UniqueMultipleColumn,
    UniqueSingleColumn
}

public static class TestDataTypeExtensions
{
    /// <summary>
    /// The words of the name, e.g. UniqueSingleColumn gives "Unique Single Column".
    /// </summary>
    public static string ToUiString(this TestDataType testDataType)
    {
        var name = testDataType.ToString();
        var words = new System.Text.StringBuilder();
        for (int i = 0; i < name.Length; i++)
        {
            if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1]))
            {
                words.Append(' ');
            }
            words.Append(name[i]);
        }
        return words.ToString();
    }
}
