/*
 * Runs the tests of one suite in order, each configured from the suite's settings, and folds their
 * results into a suite result whose code starts at Passed. Each test runs synchronously inside
 * Start, and after it returns the suite checks the test's state directly to merge its result and
 * start the next test. Error and test-completed events from the current test are passed up to the
 * suite's own subscribers, which QueueRun uses.
 */
using System;
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using System.IO;
using ArcGIS.Core.Data;

namespace SelviTix.GeoData.Sentry.Runs
{
    public class SuiteRun : Run<SuiteRunData>, IDisposable
    {
        public delegate void OnErrorFoundHandler(object sender, ErrorFoundEventArgs e);

        public delegate void OnTestCompletedHandler(object sender, TestCompletedEventArgs e);

        private ILhGeodatabase geodatabase;
        /// <summary>
        /// The test running now; null before the first test and briefly between tests.
        /// </summary>
        private TestRun current;
        /// <summary>
        /// Position of the next test in Data.Tests.
        /// </summary>
        private int index = 0;

        public event OnErrorFoundHandler OnErrorFound;
        public event OnTestCompletedHandler OnTestCompleted;

        public SuiteRun(SuiteRunData data) : base(data)
        {
        }

        public TestRun Current
        {
            get
            {
                return current;
            }
        }

        protected override void Stopping()
        {
            if (current != null)
            {
                current.Stop();
            }
        }

        /// <summary>
        /// The code starts at Passed and only a Failed or ErrorOccured test changes it.
        /// </summary>
        protected override void Execute(ILhGeodatabase geodatabase)
        {
            this.geodatabase = geodatabase;
            Result = new SuiteRunResult(Data);
            Result.CompletionCode = CompletionCode.Passed;
            RunNextTest();
        }

        /// <summary>
        /// A suite stopped before starting still lists one Stopped result per test, so every test
        /// is reported.
        /// </summary>
        protected override RunResult CreateStoppedResult()
        {
            SuiteRunResult result = new SuiteRunResult(Data);
            AddStoppedResults(result);
            result.CompletionCode = CompletionCode.Stopped;
            return result;
        }

        private IList<TestData> Tests
        {
            get
            {
                return Data.Tests;
            }
        }

        private bool HasNext
        {
            get
            {
                bool result = false;
                if (Tests.Count > index)
                {
                    result = true;
                }
                return result;
            }
        }

        private void AddStoppedResults(SuiteRunResult suiteRunResult)
        {
            foreach (TestData test in Tests)
            {
                RunResult stoppedResult = new RunResult(test);
                stoppedResult.CompletionCode = CompletionCode.Stopped;
                suiteRunResult.Add(stoppedResult);
            }
        }

        private void RunNextTest()
        {
            ClearUpdateEvent();

            // A null or empty test list completes the suite at once with its Passed result.
            if (Tests == null || Tests.Count == 0)
            {
                Completed(Result);
                return;
            }

            // Each test takes the suite's error limit and export flag; its CSV path is Location,
            // then CSV, then "Test <test id> - <suite id>.csv", so test 4 of suite S1 writes
            // CSV\Test 4 - S1.csv.
            TestData test = Tests[index++];
            test.MaxErrors = Data.MaxErrors;
            test.ExportAllErrors = Data.ExportAllErrors;
            test.Location = Path.Combine(Data.Location, Path.Combine("CSV", "Test " + test.Id + " - " + Data.Id + ".csv"));


            current = test.CreateRun();
 
            current.OnErrorFound += Current_OnErrorFound;
            current.OnTestCompleted += Current_OnTestCompleted;
            // Start runs the whole test before returning; the handlers are detached afterwards.
            current.Start(geodatabase);
            current.OnErrorFound -= Current_OnErrorFound;
            current.OnTestCompleted -= Current_OnTestCompleted;

            // Checked directly rather than through an event, so the suite moves on only if the
            // test reached Completed during Start.
            CurrentUpdateHandler(current);

                   
        }

        private void Current_OnTestCompleted(object sender, TestCompletedEventArgs e)
        {
            if (OnTestCompleted != null)
            {
                // Forwards the result with the suite's data in place of the test's.
                OnTestCompleted(sender, new TestCompletedEventArgs() { Result = e.Result, SuiteData = Data});
            }
        }
 
        private void Current_OnErrorFound(object sender, ErrorFoundEventArgs e)
        {           
            if (OnErrorFound != null)
            {
                OnErrorFound(sender, e);
            }
        }

        private void ClearUpdateEvent()
        {
            if (current != null)
            {
                current = null;
            }
        }

        /// <summary>
        /// Failed always wins over ErrorOccured, as in QueueRun; FailuresCount goes up by one for
        /// each test ending Failed or ErrorOccured.
        /// </summary>
        private void CurrentUpdateHandler(TestRun run)
        {
            if (run.State == RunState.Completed)
            {
                RunResult result = run.Result;
                ((SuiteRunResult)Result).Add(result);

                if (result.CompletionCode == CompletionCode.Failed || result.CompletionCode == CompletionCode.ErrorOccured)
                {
                    if (result.CompletionCode == CompletionCode.ErrorOccured
                        && Result.CompletionCode != CompletionCode.Failed)
                    {
                        Result.CompletionCode = CompletionCode.ErrorOccured;
                    }
                    else
                    {
                        Result.CompletionCode = CompletionCode.Failed;
                    }

                    Result.FailuresCount++;
                }

                // Before the next test, listeners get an update that QueueRun counts as progress;
                // a stopping suite ends after the current test, and Completed marks it Stopped.
                if ((State != RunState.Stopping && HasNext))
                {
                    UpdateListeners();
                    RunNextTest();
                }
                else
                {
                    Completed(Result);
                }
            }
        }

        /// <summary>
        /// Only drops the reference to the current test; the test is neither stopped nor disposed.
        /// </summary>
        public void Dispose()
        {
            ClearUpdateEvent();
        }
    }
}
