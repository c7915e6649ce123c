using System.Linq;
using SelviTix.GeoData.Sentry.Runs;

namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// A named suite of tests, run in order; its Id is the suite name.
/// </summary>
[Serializable]
public class SuiteRunData : RunData
{
    private List<TestData> tests = new List<TestData>();

    public SuiteRunData()
    {
    }

    public SuiteRunData(string id, string description)
        : base(id, description, null)
    {
    }

    /// <summary>
    /// Never null; null is stored as an empty list.
    /// </summary>
    public List<TestData> Tests
    {
        get { return tests; }
        set { tests = value ?? new List<TestData>(); }
    }

    /// <summary>
    /// A test without a numeric Id (empty, or the default "0") gets the next free number.
    /// </summary>
    public void Add(TestData test)
    {
        if (test.IdAsInt == 0)
        {
            test.Id = ((tests.Count == 0 ? 0 : tests.Max(t => t.IdAsInt)) + 1).ToString();
        }

        tests.Add(test);
        Modified();
    }

    public TestData Find(string id)
    {
        return tests.FirstOrDefault(test => test.Id == id);
    }

    /// <summary>
    /// Copies the suite with a copy of each test.
    /// </summary>
    public SuiteRunData Clone()
    {
        var clone = new SuiteRunData(Id, Description);
        clone.tests = tests.Select(test => (TestData)test.Clone()).ToList();
        clone.LastModified = LastModified;
        return clone;
    }

    public SuiteRun CreateRun()
    {
        return new SuiteRun(this);
    }
}
