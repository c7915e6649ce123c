namespace SelviTix.GeoData.Sentry.Common;

/// <summary>
/// An error of GeoData Sentry itself, such as a test kind it cannot run.
/// </summary>
public class SentryException : Exception
{
    public SentryException(string message)
        : base(message)
    {
    }

    public SentryException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
