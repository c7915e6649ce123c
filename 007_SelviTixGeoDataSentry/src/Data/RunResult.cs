namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// The outcome of a run: its code, the rows tested and the failing rows kept (up to MaxErrors).
/// </summary>
public class RunResult
{
    /// <summary>
    /// Stands for a part that did not run; it counts as passed.
    /// </summary>
    public static readonly RunResult Null = new RunResult(null) { CompletionCode = CompletionCode.Passed };

    private readonly RunData data;

    private ResultRow[] rows = new ResultRow[0];

    private DateTime stopDate;

    public RunResult(RunData data)
    {
        this.data = data;
        RunDate = DateTime.Now;
    }

    public RunData Data
    {
        get { return data; }
    }

    public CompletionCode CompletionCode { get; set; } = CompletionCode.Init;

    public string ErrorMessage { get; set; }

    public ResultRow[] Rows
    {
        get { return rows; }
        set { rows = value; }
    }

    public int FailuresCount { get; set; }

    public int ErrorsCount { get; set; }

    public long TotalRowsTested { get; set; }

    public DateTime RunDate { get; set; }

    public DateTime StopDate
    {
        get { return stopDate; }
    }

    public void SetStopDate(DateTime date)
    {
        stopDate = date;
    }

    /// <summary>
    /// The time from RunDate to StopDate as hours:minutes:seconds.
    /// </summary>
    public string RunTimeAsString
    {
        get { return (stopDate - RunDate).ToString(@"hh\:mm\:ss"); }
    }
}

/// <summary>
/// The results of a suite's tests in run order.
/// </summary>
public class SuiteRunResult : RunResult
{
    private readonly List<RunResult> results = new List<RunResult>();

    public SuiteRunResult(SuiteRunData data)
        : base(data)
    {
    }

    public void Add(RunResult result)
    {
        results.Add(result);
    }

    public int Count
    {
        get { return results.Count; }
    }

    public IEnumerable<RunResult> Results
    {
        get { return results; }
    }
}

/// <summary>
/// The results of a report run's suites, and where its report was written.
/// </summary>
public class QueueRunResult : RunResult
{
    private readonly List<SuiteRunResult> results = new List<SuiteRunResult>();

    public QueueRunResult(RunQueueData data)
        : base(data)
    {
    }

    public void Add(SuiteRunResult result)
    {
        results.Add(result);
    }

    public IEnumerable<SuiteRunResult> Results
    {
        get { return results; }
    }

    public int NumTestsCompleted { get; set; }

    public string ReportUrl { get; set; }
}
