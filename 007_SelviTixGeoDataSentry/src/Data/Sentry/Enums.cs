namespace SelviTix.GeoData.Sentry.Data.Sentry;

/// <summary>
/// What a null test looks for; anything other than Null or Zero counts as blank.
/// </summary>
public enum NullDataType
{
    Null,
    Zero,
    Blank
}

/// <summary>
/// The kind of character list a valid-list test checks.
/// </summary>
public enum ValidListDataType
{
    NonStandardValues,
    NonNumeric
}

/// <summary>
/// Which keys a relationship test checks: source keys missing from the destination, the
/// reverse, or both.
/// </summary>
public enum RelationshipDirection
{
    SourceToDestination,
    DestinationToSource,
    Both
}

[Serializable]
public class UnicodeCharacterCollection : List<UnicodeCharacter>
{
}
