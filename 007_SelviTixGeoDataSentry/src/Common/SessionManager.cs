using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Common;

/// <summary>
/// The one session of the program: the geodatabase connection it works on and its suites.
/// </summary>
public class SessionManager : ISession
{
    private static readonly SessionManager instance = new SessionManager();

    private readonly GeodatabaseManager geodatabaseManager = new GeodatabaseManager();

    private SessionManager()
    {
    }

    public static SessionManager Instance
    {
        get { return instance; }
    }

    public GeodatabaseManager GeodatabaseManager
    {
        get { return geodatabaseManager; }
    }

    private readonly ISerializer serializer = new Serializer();

    private RunSuites currentSuites = new RunSuites();

    /// <summary>
    /// Raised after the suites were written.
    /// </summary>
    public event Action SuitesPersisted;

    public RunSuites CurrentSuites
    {
        get { return currentSuites; }
        set { currentSuites = value; }
    }

    /// <summary>
    /// Adds the suites of another suites file after the current ones.
    /// </summary>
    public void Append(RunSuites suites)
    {
        foreach (SuiteRunData suite in suites.Data)
        {
            currentSuites.AddSuite(suite);
        }
    }

    public void AddSuite(SuiteRunData suite)
    {
        currentSuites.AddSuite(suite);
    }

    /// <summary>
    /// Writes the suites to the suites file of the settings (LastSuitesLocation), which is
    /// loaded again at the next start; with no file chosen yet nothing is written.
    /// </summary>
    public void Persist()
    {
        string location = SentrySettings.Default.LastSuitesLocation;
        if (!string.IsNullOrEmpty(location))
        {
            serializer.Serialize(location, currentSuites);
        }

        SuitesPersisted?.Invoke();
    }
}
