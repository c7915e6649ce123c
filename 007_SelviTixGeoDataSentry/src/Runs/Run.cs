/*
 * Base life cycle for runs such as QueueRun and SuiteRun: a run goes from Waiting to Running and
 * ends Completed, passing through Stopping when stopped, and each state change notifies
 * UpdateEvent subscribers under a lock on the run. Start checks the state and calls the subclass's
 * Execute; subclasses report the end through Finishing and Completed and may override Stopping and
 * CreateStoppedResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using ArcGIS.Core.Data;

namespace SelviTix.GeoData.Sentry.Runs
{
    public delegate void RunUpdate<T>(Run<T> updatingRun) where T : RunData;

    public abstract class Run<T> where T : RunData
    {
        private readonly T data;
        private RunState state = RunState.Waiting;
        private RunResult result;
        private ILhGeodatabase geodatabase;

        protected Run(T data)
        {
            this.data = data;
        }

        public event RunUpdate<T> UpdateEvent;

        public T Data
        {
            get { return data; }
        }

        public RunState State
        {
            get { return state; }
            // Listeners run while the lock is held; the lock is reentrant for the same thread, so
            // a handler may change state again.
            set 
            {
                lock (this)
                {                
                    state = value;
                    UpdateListeners();
                }
            }
        }

        /// <summary>
        /// Turns a value into a CSV field: null, DBNull and the text NULL become empty, and text
        /// containing a comma is wrapped in double quotes, so a,b becomes "a,b".
        /// </summary>
        protected static String FormatValue(object value)
        {
            string res;
            if (value == null || value == DBNull.Value)
            {
                res = "";
            }
            else
            {
                res = value.ToString();
            }

            if (res == "NULL")
            {
                res = "";
            }

            if (res.Contains(","))
            {
                res = "\"" + res + "\"";
            }

            return res;
        }

        /// <summary>
        /// Only a Waiting run starts, so a second call does nothing; the state becomes Running
        /// before the null check.
        /// </summary>
        public void Start(ILhGeodatabase geodatabase)
        {
            this.geodatabase = geodatabase;
            if (State == RunState.Waiting)
            {
                State = RunState.Running;
                if (geodatabase == null)
                { 
                    throw new LhGdbException("Geodatabase is null");
                }
                Execute(geodatabase);
            }
        }

        protected abstract void Execute(ILhGeodatabase geodatabase);

        public ILhGeodatabase Geodatabase
        {
            get
            {
                return geodatabase;
            }
        }


        /// <summary>
        /// A run stopped before it starts completes at once with the subclass's stopped result;
        /// otherwise the subclass forwards the stop to its child and the state turns Stopping,
        /// which the run checks before starting its next child.
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                if (state == RunState.Waiting)
                {
                    result = CreateStoppedResult();
                    Completed(result);
                }
                else
                {
                    Stopping();
                    State = RunState.Stopping;
                }
            }
        }

        public RunResult Result
        {
            get { return result; }
            set { result = value; }
        }

        public Geodatabase Workspace
        {
            get
            { return geodatabase.Workspace; }
        }

        /// <summary>
        /// Stores the result without announcing completion; Completed follows.
        /// </summary>
        protected void Finishing(RunResult runResult)
        {
            lock (this)
            {
                result = runResult;
                // A stopping run stays Stopping, so that Completed reports it as Stopped.
                if (State != RunState.Stopping)
                {
                    State = RunState.FinishingUp;
                }
                Logger.Debug("Run Completed: " + result.CompletionCode.ToString());
            }
        }

        /// <summary>
        /// Stamps the stop date and turns a stopping run's code into Stopped before the state
        /// change notifies listeners.
        /// </summary>
        protected void Completed(RunResult runResult)
        {
            lock (this)
            {
                result = runResult;
                runResult.SetStopDate(DateTime.Now);
                if (State == RunState.Stopping)
                {
                    runResult.CompletionCode = CompletionCode.Stopped;
                }
                State = RunState.Completed;
                Logger.Debug("Run Completed: " + result.CompletionCode.ToString());
            }
        }

        internal void UpdateListeners()
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(this);
            }
        }

        /// <summary>
        /// At or below maxErrors the count is the number of rows kept, above it the full total:
        /// with maxErrors 100, 250 errors give NumberOfErrors 250, and 40 errors give the row
        /// count.
        /// </summary>
        protected static void GetErrorResults(int numberOfErrors, List<ResultRow> listOfRows, Results results, int maxErrors)
        {
            results.Rows = listOfRows.ToArray();
            results.NumberOfErrors = numberOfErrors <= maxErrors ? listOfRows.Count : numberOfErrors;
        }

        /// <summary>
        /// The default stopped result carries only the Stopped code.
        /// </summary>
        protected virtual RunResult CreateStoppedResult()
        {
            return new RunResult(data) { CompletionCode = CompletionCode.Stopped };
        }

        protected virtual void Stopping()
        {
            // Do nothing
        }

    }
}
