namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// How a run ended; Init until it ends.
/// </summary>
public enum CompletionCode
{
    Init,
    Unknown,
    Passed,
    Failed,
    ErrorOccured,
    Stopped
}

public enum RunState
{
    Waiting,
    Running,
    Stopping,
    FinishingUp,
    Completed
}

/// <summary>
/// The comparison a valence filter makes.
/// </summary>
public enum TestEqualityType
{
    EqualTo,
    EqualToOrGreaterThan,
    EqualToOrLessThan,
    GreaterThan,
    LessThan,
    NotEqualTo
}

public enum TestCategory
{
    LogicalConnectivity,
    SingleColumnAttribute,
    MultiColumnAttribute,
    SpatialRelationship,
    ReferentialIntegrity
}
