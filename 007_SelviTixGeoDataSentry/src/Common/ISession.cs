using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Common
{
    /// <summary>
    /// The suites of the current session and how they are kept.
    /// </summary>
    public interface ISession
    {
        RunSuites CurrentSuites { get; set; }

        void Append(RunSuites suites);

        void AddSuite(SuiteRunData suite);

        void Persist();
    }
}
