/*
 * Wraps a concrete test in a fixed sequence: validate the test data against the geodatabase
 * properties, run the subclass's Execute overload with a shared RunResult, then resolve table full
 * names, call Completed and raise OnTestCompleted, even when the test threw. While it runs,
 * OnTestErrorFound raises OnErrorFound for each error and, when ExportAllErrors is set, writes the
 * error to a CSV file at Data.Location. The CSV writer is kept in a field for the span of one
 * Execute call.
 */
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelviTix.GeoData.Sentry.Runs
{
    public abstract class TestRun : Run<RunData>
    {
        #region Members

        const string LogMessage = "{0} Test Number {1} : {2} Memory: {3}";

        TextWriter _csvTextWriter;
        string _csvHeader;

        #endregion

        #region Constructors

        protected TestRun(RunData data)
            : base(data)
        {
        }

        #endregion

        #region Handler   

        public delegate void OnErrorFoundHandler(object sender, ErrorFoundEventArgs e);
        public event OnErrorFoundHandler OnErrorFound;

        #endregion

        #region TestExecute

        public delegate void OnTestCompletedHandler(object sender, TestCompletedEventArgs e);
        public event OnTestCompletedHandler OnTestCompleted;

        /// <summary>
        /// Any exception from validation or the test body is not propagated; it becomes an
        /// ErrorOccured completion code and an error message on the result.
        /// </summary>
        protected override void Execute(ILhGeodatabase geodatabase)
        {
            //set the data
            var data = (TestData)Data;
            LogDebug("Started");
            var result = new RunResult(Data);

            try
            {
                //validate properties
                data.Validate(geodatabase.Properties);

                // Reset so that a writer from an earlier call is never reused; OnTestErrorFound
                // opens one lazily on the first exported error.
                _csvTextWriter = null;

                //execute the implmented Execution
                Execute(geodatabase, ref result);

                if (_csvTextWriter != null)
                {
                    _csvTextWriter.Close();
                    _csvTextWriter.Dispose();
                    _csvTextWriter = null;
                }
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
                result.CompletionCode = CompletionCode.ErrorOccured;
                var message = $"Exception: {ex.Message}. Stack Trace: {ex.StackTrace} Row Id: {Data.Id} ";

                LogInfo("Failed: " + message);
            }
            finally
            {
                // Needed for the exception path, where the close above was skipped; on success the
                // field is already null here.
                _csvTextWriter?.Dispose();
                _csvTextWriter = null;

                LogDebug("Completed");

                //find full names
                try
                {
                    // Lookup failures in this block are only logged, so Completed and
                    // OnTestCompleted below still run.
                    if (data.TableOne != null && !String.IsNullOrEmpty(data.TableOne.Name))
                        data.TableOne.FullNameAtRuntime = geodatabase.GetDataset(data.TableOne.Name).FullName;
                    if (data.TableTwo != null && !String.IsNullOrEmpty(data.TableTwo.Name))
                        data.TableTwo.FullNameAtRuntime = geodatabase.GetDataset(data.TableTwo.Name).FullName;
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to gather full names of tables at runtime", ex);
                }

                //invoke complete method
                Completed(result);

                //call completed
                OnTestCompleted?.Invoke(this, new TestCompletedEventArgs() { Result = result });
            }
        }

        /// <summary>
        /// Subclass hook holding the actual test; it fills the result through the ref parameter and
        /// can report failing rows through OnTestErrorFound.
        /// </summary>
        protected abstract void Execute(ILhGeodatabase geodatabase, ref RunResult result);

        protected void OnTestErrorFound(ResultRow resultRow)
        {
            //on test error found
            OnErrorFound?.Invoke(this, new ErrorFoundEventArgs() { Data = Data, ResultRow = resultRow });

            if (!Data.ExportAllErrors)
                return;

            // The header comes from the error's reference columns; it is written again where a row
            // carries other columns, e.g. the rows of a relationship test's destination table.
            var headerRow = new List<string>();
            headerRow.Add("OID");
            headerRow.AddRange(resultRow.ReferenceColumns.Select(w => w.Name));
            var header = String.Join(",", headerRow.ToArray());
            if (_csvTextWriter == null)
            {
                //create new csv
                var path = Path.GetDirectoryName(Data.Location);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // A StreamWriter opened on a path overwrites any existing file, so each Execute
                // starts a fresh export.
                _csvTextWriter = new StreamWriter(Data.Location);
                // A new file always begins with a header, since null never equals a joined header
                // string.
                _csvHeader = null;
            }
            // Only the most recent header is remembered, so errors from tables A, B, A in that
            // order write three header lines.
            if (header != _csvHeader)
            {
                _csvHeader = header;
                _csvTextWriter.WriteLine(header);
            }

            //write to csv
            var row = new List<string>();
            row.Add(resultRow.RowId);
            row.AddRange(resultRow.ReferenceColumns.Select(w => FormatValue(w.Value)));
            _csvTextWriter.WriteLine(String.Join(",", row.ToArray()));
        }

        #endregion

        #region Logging

        protected void LogDebug(string message)
        {
            Logger.Debug(CreateLogMessage(message));
        }

        protected void LogInfo(string message)
        {
            Logger.Info(CreateLogMessage(message));
        }

        string CreateLogMessage(string message)
        {
            // Memory is GC.GetTotalMemory(false) divided by 1024, the managed heap estimate in
            // whole kilobytes, taken without forcing a collection.
            return String.Format(LogMessage, ((TestData)Data).TestDataType, Data.Id, message, GC.GetTotalMemory(false) / 1024);
        }

        #endregion
    }


}
