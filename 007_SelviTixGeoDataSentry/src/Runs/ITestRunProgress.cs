namespace SelviTix.GeoData.Sentry.Runs;

/// <summary>
/// A run whose progress (0 to 100, or null while unknown) can be read while it runs.
/// </summary>
public interface ITestRunProgress
{
    double? Progress { get; }
}
