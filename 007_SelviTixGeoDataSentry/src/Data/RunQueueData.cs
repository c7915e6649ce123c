using System.Linq;

namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// The suites of one report run. The report goes to Location\Id, and each suite is given that
/// folder, the error limit and the export setting of the run.
/// </summary>
public class RunQueueData : RunData
{
    private readonly List<SuiteRunData> suites;

    public RunQueueData(string name, string location, IEnumerable<SuiteRunData> suites, int maxErrors, bool exportAllErrors, bool exportSpreadsheet)
        : base(name, maxErrors, exportAllErrors, exportSpreadsheet, location)
    {
        this.suites = new List<SuiteRunData>(suites);
        foreach (SuiteRunData suite in this.suites)
        {
            suite.Location = Path.Combine(location, name);
            suite.MaxErrors = maxErrors;
            suite.ExportAllErrors = exportAllErrors;
        }
    }

    public IList<SuiteRunData> Suites
    {
        get { return suites; }
    }

    public int TestCount
    {
        get { return suites.Sum(suite => suite.Tests.Count); }
    }

    public bool GenerateRandomSample { get; set; }

    public string RandomSampleDetails { get; set; }
}
