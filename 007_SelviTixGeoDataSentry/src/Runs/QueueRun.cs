/*
 * Runs a queue of test suites against one geodatabase and merges their results into a single queue
 * result, optionally recording each reported error row to a CSV file and to a temporary SQLite
 * cache. Each next suite is started from inside the completion notification of the one before, so
 * the whole queue runs synchronously within Execute and the nesting deepens with each suite. The
 * two event argument classes carry a found error row and a finished test's result up through
 * SuiteRun to QueueRun. The CSV writer and cache are created lazily on the first error and
 * released once Execute's chain returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Sqlite;
using ArcGIS.Core.Data;

namespace SelviTix.GeoData.Sentry.Runs
{
    /// <summary>
    /// Carries one error row reported by a test; QueueRun reads table, description and type from
    /// Data only when it is TestData.
    /// </summary>
    public class ErrorFoundEventArgs : EventArgs
    {
        public RunData Data { get; set; }
        public ResultRow ResultRow { get; set; }
    }


    /// <summary>
    /// SuiteRun fills SuiteData with the suite's data, not the test's, when it passes the result
    /// on.
    /// </summary>
    public class TestCompletedEventArgs : EventArgs
    {
        public RunData SuiteData { get; set; }
        public RunResult Result { get; set; }
    }


    public class QueueRun : Run<RunQueueData>, IDisposable
    {
        public delegate void OnErrorFoundHandler(object sender, ErrorFoundEventArgs e);

        /// <summary>
        /// Accumulates every finished suite's result; a new one is made at each Execute.
        /// </summary>
        private QueueRunResult runResult;
        private SuiteRun currentSuiteRun;
        private ILhGeodatabase geodatabase;
        /// <summary>
        /// Progress counter, advanced once for each suite notification other than Completed (such
        /// as its start and each test it finishes with more to go), then set to Data.TestCount when
        /// the queue ends.
        /// </summary>
        private int runNumberExecuting;
        /// <summary>
        /// Number of suites already started, which is also the position of the next one in
        /// Data.Suites.
        /// </summary>
        private int index = 0;
        private int runQueueId = 0;
        /// <summary>
        /// Opened on the first reported error when ExportAllErrors is set; closed at the end of
        /// Execute.
        /// </summary>
        private TextWriter _csvTextWriter;
        /// <summary>
        /// Created on the first reported error when ExportSpreadsheet is set; disposed at the end
        /// of Execute, which deletes its database file.
        /// </summary>
        private SqliteCacheManager _sqliteCacheManager;

        public QueueRun(RunQueueData data) : base(data)
        {
        }

        public int RunNumberExecuting
        {
            get { return runNumberExecuting; }
        }

        internal void SetRunQueueId(int runQueueId)
        {
            this.runQueueId = runQueueId;
        }

        public int RunQueueId
        {
            get { return runQueueId; }
        }

        protected override void Execute(ILhGeodatabase geodatabase)
        {
            this.geodatabase = geodatabase;
            var runQueueData = Data;
            runResult = new QueueRunResult(runQueueData);
     
            _csvTextWriter = null;


            // Removes CSV output left under Location/Id by an earlier run before any new file is
            // written.
            var csvDir = Path.Combine(Path.Combine(Data.Location, Data.Id), "CSV");
            if (Directory.Exists(csvDir))
            {
                Directory.Delete(csvDir, true);
            }
          
            // Returns only after every suite has run or the queue stopped, because each next suite
            // starts inside the previous suite's completion callback; the queue's listeners have
            // already seen it complete by then.
            RunNextSuite();

            if (_csvTextWriter != null)
            {
                _csvTextWriter.Close();
                _csvTextWriter.Dispose();
                _csvTextWriter = null;
            }

            // Disposing deletes the cache database, so GetErrorDetails returns null once Execute
            // has finished.
            if (_sqliteCacheManager != null)
            {
                _sqliteCacheManager.Dispose();
                _sqliteCacheManager = null;
            }




        }

        /// <summary>
        /// Yields cached rows lazily from SQLite, only those flushed so far; null when no
        /// spreadsheet cache exists. Queue Completed listeners run inside Execute, before the cache
        /// is released, so they can still read it.
        /// </summary>
        public IEnumerable<ErrorInfo> GetErrorDetails()
        {
            return _sqliteCacheManager?.GetErrors();
        }

        /// <summary>
        /// Passes the stop to the running suite, which passes it to its current test; the base then
        /// marks the queue Stopping so no further suite starts.
        /// </summary>
        protected override void Stopping()
        {
            if (currentSuiteRun != null)
            {
                currentSuiteRun.Stop();
            }
        }

        /// <summary>
        /// Used when stopped while still Waiting, so no suite result is added.
        /// </summary>
        protected override RunResult CreateStoppedResult()
        {
            return new QueueRunResult(Data) { CompletionCode = CompletionCode.Stopped };
        }
    
    
        /// <summary>
        /// Two queue runs are equal when their data are equal; GetHashCode uses the same data so
        /// hashed collections agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            if (obj is QueueRun)
            {
                equals = (obj as QueueRun).Data.Equals(Data);
            }

            return equals;
        }

        public override int GetHashCode()
        {
            return Data.GetHashCode();
        }

        private bool HasNext
        {
            get
            {
                bool result = false;
                if (Data.Suites.Count > index)
                {
                    result = true;
                }

                return result;
            }
        }


        /// <summary>
        /// Disposes the previous suite first, which happens inside that suite's own completion
        /// callback. The error and test handlers are detached once Start returns, by which point
        /// this suite has finished and any later suites have run from its completion; UpdateEvent
        /// stays attached until the next call or Dispose.
        /// </summary>
        private void RunNextSuite()
        {
            ClearUpdateEvent();

            // The post-increment leaves index on the suite after this one, which HasNext checks.
            SuiteRunData suiteData = Data.Suites[index++];
            currentSuiteRun = suiteData.CreateRun();
            currentSuiteRun.UpdateEvent += CurrentUpdateEvent;
            currentSuiteRun.OnErrorFound += CurrentSuiteRun_OnErrorFound;
            currentSuiteRun.OnTestCompleted += CurrentSuiteRun_OnTestCompleted;
            currentSuiteRun.Start(geodatabase);
            currentSuiteRun.OnErrorFound -= CurrentSuiteRun_OnErrorFound;
            currentSuiteRun.OnTestCompleted -= CurrentSuiteRun_OnTestCompleted;
        }

        /// <summary>
        /// Writes buffered error rows to SQLite after each test, so the cache holds every row of
        /// finished tests; any exception is discarded and the run continues.
        /// </summary>
        private void CurrentSuiteRun_OnTestCompleted(object sender, TestCompletedEventArgs e)
        {
            try
            {
                if (_sqliteCacheManager != null)
                {
                    _sqliteCacheManager.Flush();

                }

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// The test running now inside the current suite, or null before the first suite starts.
        /// </summary>
        public TestRun CurrentTest
        {
            get
            {
                return currentSuiteRun?.Current;
            }
        }

        /// <summary>
        /// Records one error row to the cache and/or the CSV; any exception is caught and discarded
        /// so the run keeps going.
        /// </summary>
        private void CurrentSuiteRun_OnErrorFound(object sender, ErrorFoundEventArgs e)
        {
            try
            {
                // Created on the first error, so a run with no errors never makes a database file.
                if (Data.ExportSpreadsheet && _sqliteCacheManager == null)
                {
                    _sqliteCacheManager = new SqliteCacheManager(Path.Combine(Data.Location, Data.Id));
                }

                var suite = currentSuiteRun.Data;
                string tableName = string.Empty;
                string description = string.Empty;
                string testType = string.Empty;
                // For other data, table, description and type stay empty strings; the row's own
                // table name wins over the test's first table.
                if (e.Data is TestData)
                {
                    TestData data = (TestData)e.Data;
                    tableName = e.ResultRow.TableName ?? data.TableOne.Name;
                    description = CSVUtils.TestDescriptionFromTestType(data.TestDataType);
                    testType = data.PresentationName;
                }

                if (Data.ExportSpreadsheet)
                {
                    // Subtype prefers the subtype description and falls back to the asset group
                    // when that is null.
                    _sqliteCacheManager.AddErrorInfo(new ErrorInfo()
                    {
                        TableName = tableName,
                        TestNum = e.Data.Id,
                        TestSuite = suite.Id,
                        TestType = testType,
                        OID = e.ResultRow.RowId,
                        GlobalID = e.ResultRow.GlobalId,
                        TestDescription = description,
                        TimeStamp = DateTime.Now,
                        Subtype = e.ResultRow.SubtypeDescription ?? e.ResultRow.AssetGroup,
                        AssetType = e.ResultRow.AssetType
                    });
                }

                if (Data.ExportAllErrors)
                {
                    // Opens AllFeatures.csv on the first error and writes a header whose seven
                    // columns match the order of the row fields below; an existing file of that
                    // name is overwritten.
                    if (_csvTextWriter == null)
                    {
                        string path = Path.Combine(Path.Combine(Data.Location, Data.Id), "CSV");
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }

                        var headers = new List<string>();
                        headers.Add("TableName");
                        headers.Add("TestNum");
                        headers.Add("TestSuite");
                        headers.Add("OID");
                        headers.Add("GlobalID");
                        headers.Add("TestDescription");
                        headers.Add("TimeStamp");


                        var filePath = Path.Combine(path, "AllFeatures.csv");
                        _csvTextWriter = new StreamWriter(filePath);
                        _csvTextWriter.WriteLine(String.Join(",", headers.ToArray()));
                    }

                    var row = new List<string>();
                    row.Add(tableName);
                    row.Add(e.Data.Id);
                    row.Add(suite.Id);
                    row.Add(e.ResultRow.RowId);
                    row.Add(e.ResultRow.GlobalId);
                    row.Add(description);
                    // Two-digit day and month, four-digit year, a colon, then 24-hour hours,
                    // minutes and seconds.
                    row.Add(DateTime.Now.ToString("ddMMyyyy:HHmmss"));
                    _csvTextWriter.WriteLine(String.Join(",", row.ToArray()));
                }

            }
            catch(Exception)
            {

            }

        }

        /// <summary>
        /// Only a Completed suite merges its result and then starts the next suite or finishes the
        /// queue; every other update just advances the progress counter and is forwarded to the
        /// queue's listeners.
        /// </summary>
        private void CurrentUpdateEvent(Run<SuiteRunData> updatingRun)
        {
            var run = (SuiteRun)updatingRun;

            if (run.State == RunState.Completed)
            {
                SuiteRunResult subResult = (SuiteRunResult)run.Result;
                runResult.Add(subResult);
                runResult.NumTestsCompleted += subResult.Count;

                // Failed always wins and ErrorOccured only replaces a code that is not Failed:
                // suites ending ErrorOccured then Failed leave Failed, and Failed then
                // ErrorOccured also leave Failed. FailuresCount grows by the suite's own count.
                if (subResult.CompletionCode == CompletionCode.Failed || subResult.CompletionCode == CompletionCode.ErrorOccured)
                {
                    if (subResult.CompletionCode == CompletionCode.ErrorOccured
                        && runResult.CompletionCode != CompletionCode.Failed)
                    {
                        runResult.CompletionCode = CompletionCode.ErrorOccured;
                    }
                    else
                    {
                        runResult.CompletionCode = CompletionCode.Failed;
                    }

                    runResult.FailuresCount += subResult.FailuresCount;
                }

                // A stopping queue skips the remaining suites and finishes at once; Completed then
                // reports it as Stopped.
                if (State != RunState.Stopping && HasNext)
                {
                    RunNextSuite();
                }
                else
                {
                    // The code is Init here only if no suite ended Failed or ErrorOccured, since
                    // those branches replace it; the last suite's failure count then decides
                    // between Failed and Passed.
                    if (runResult.CompletionCode == CompletionCode.Init)
                    {
                        runResult.FailuresCount += subResult.FailuresCount;
                        if (runResult.FailuresCount > 0)
                        {
                            runResult.CompletionCode = CompletionCode.Failed;
                        }
                        else
                        {
                            runResult.CompletionCode = CompletionCode.Passed;
                        }
                    }

                    // Progress jumps to the full test count whether the queue ended normally or by
                    // a stop.
                    runNumberExecuting = Data.TestCount;
                    // Finishing stores the result; Completed stamps the stop date and moves to
                    // Completed, which notifies the queue's listeners.
                    Finishing(runResult);
                    Completed(runResult);
                }
            }
            else
            {
                runNumberExecuting++;
                UpdateListeners();
            }
        }

        /// <summary>
        /// Detaches from and disposes the current suite; the field keeps the disposed reference
        /// until it is replaced.
        /// </summary>
        private void ClearUpdateEvent()
        {
            if (currentSuiteRun != null)
            {
                currentSuiteRun.UpdateEvent -= CurrentUpdateEvent;
                currentSuiteRun.Dispose();
            }
        }

        public void Dispose()
        {
            ClearUpdateEvent();
        }
    }
}
