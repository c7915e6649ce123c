/*
 * A view model behind the grid where one sample is reviewed at a time. Loading a sample by id
 * locks it, turns its rows into a DataTable for binding, and builds a second table of its errors.
 * Saving reads the edited table back into SampleRow objects, recomputes the error and visit totals
 * and stores the sample. Sample errors are saved separately from their own table.
 * currentlyLoadedSample is the shared state behind all of this: both save paths write to it, so
 * LoadSample must run first. Loading another sample, or calling UnLoadSample, releases the
 * previous lock.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ESRI.ArcGIS.Framework;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    internal class RandomSampleGridViewModel : ViewModel, IRandomSampleGridViewModel
    {
        /// <summary>
        /// Error type used in the errors table whenever a stored type is not in ValidErrorTypes.
        /// </summary>
        public static readonly string DefaultErrorType = Settings.Default.DefaultErrorType;
        /// <summary>
        /// The static constructor runs after this initializer and replaces the array, so the final
        /// value is the configured error types with DefaultErrorType appended last.
        /// </summary>
        public static readonly string[] ValidErrorTypes = new string[0];
        
        private readonly ISampleRepository sampleRepository;
        private readonly ISampleErrorsRepository sampleErrorsRepository;
        /// <summary>
        /// The sample currently open in the grid. It is null until the first successful load and is
        /// never reset to null.
        /// </summary>
        private Sample currentlyLoadedSample;

        #region events

        private System.EventHandler<EventArgs<SampleErrors>> saveSampleErrorsDone;
        private System.EventHandler<EventArgs<DataTable>> loadErrorsDone;
        private System.EventHandler<EventArgs<Sample>> loadSampleDone;
        private System.EventHandler<EventArgs<Sample>> saveSampleDone;

        /// <param name="e">Data will contain the saved sample errors. May be null if no errors were saved.</param>
        public event System.EventHandler<EventArgs<SampleErrors>> SaveSampleErrorsDone
        {
            add { saveSampleErrorsDone += value; }
            remove { saveSampleErrorsDone -= value; }
        }

        /// <param name="e">Data will contain the loaded sample errors</param>
        public event System.EventHandler<EventArgs<DataTable>> LoadErrorsDone
        {
            add { loadErrorsDone += value; }
            remove { loadErrorsDone -= value; }
        }

        /// <param name="e">Data will contain the loaded sample</param>
        public event System.EventHandler<EventArgs<Sample>> LoadSampleDone
        {
            add { loadSampleDone += value; }
            remove { loadSampleDone -= value; }
        }

        public event System.EventHandler<EventArgs<Sample>> SaveSampleDone
        {
            add { saveSampleDone += value; }
            remove { saveSampleDone -= value; }
        }

        #endregion events

        static RandomSampleGridViewModel()
        {
            // For example, configured types {"Geometry","Attribute"} with default "Other" give
            // {"Geometry","Attribute","Other"}. A duplicate of the default does no harm, because
            // the array is only used with Contains.
            ValidErrorTypes = new List<string>(RandomSamplerConfig.Instance.ErrorTypes) { DefaultErrorType }.ToArray();
        }

        public RandomSampleGridViewModel(IApplication application)
            : base(application)
        {
            sampleRepository = new SampleRepository(FeatureWorkspace);
            sampleErrorsRepository = new SampleErrorsRepository(FeatureWorkspace);
            
        }

        /// <summary>
        /// Only the sample repository is supplied here. sampleErrorsRepository stays null, so
        /// saving errors needs the other constructor.
        /// </summary>
        public RandomSampleGridViewModel(IApplication application, ISampleRepository sampleRepository)
            : base(application)
        {
            this.sampleRepository = sampleRepository;
        }

        public void LoadSample(int sampleId)
        {
            InvokeMethod(LoadSampleDo, sampleId);            
        }

        public void UnLoadSample()
        {
            // Only releases the lock. currentlyLoadedSample keeps its value, so a later save still
            // targets the same sample.
            InvokeMethod(() =>
            {
                if (currentlyLoadedSample != null)
                {
                    sampleRepository.Unlock(currentlyLoadedSample.Details);
                }
            });
        }

        public void SaveSample(DataTable sampleRowsAsTable)
        {
            InvokeMethod(SaveSampleDo, sampleRowsAsTable);
        }

        public void SaveSampleErrors(DataTable sampleErrors)
        {
            InvokeMethod(SaveSampleErrorsDo, sampleErrors);
        }

        /// <summary>
        /// The table is converted first, so Save stores the grid's edits and recomputed totals. The
        /// event then carries that same object.
        /// </summary>
        private void SaveSampleDo(DataTable sampleRowsAsTable)
        {
            UpdateCurrentlyLoadedSample(sampleRowsAsTable);
            sampleRepository.Save(currentlyLoadedSample);

            if (saveSampleDone != null)
            {
                saveSampleDone(this, new EventArgs<Sample> { Data = currentlyLoadedSample });
            }
        }

        /// <summary>
        /// Nothing happens, not even unlocking, unless LoadSampleDone has a subscriber. The new
        /// sample is read before the old one is unlocked. The sample is shown whether or not
        /// TryLock succeeds.
        /// </summary>
        private void LoadSampleDo(int sampleId)
        {
            if (loadSampleDone != null)
            {
                Sample sample = sampleRepository.GetSampleById(sampleId);
                if (currentlyLoadedSample != null)
                {
                    sampleRepository.Unlock(currentlyLoadedSample.Details);
                }
                currentlyLoadedSample = sample;
                // The table is stored on the sample itself so the view can bind to it from the
                // event data.
                currentlyLoadedSample.SampleRowsAsTable = CreateSampleRowsDataTable(currentlyLoadedSample.Rows);
                sampleRepository.TryLock(currentlyLoadedSample.Details);
                loadSampleDone(this, new EventArgs<Sample> { Data = currentlyLoadedSample});
                if (loadErrorsDone != null)
                {
                    // The errors come from the sample just loaded; no separate repository read
                    // happens here.
                    LoadErrors(currentlyLoadedSample.Errors);
                }
            }
        }

        /// <summary>
        /// Rebuilds every row from the grid table by column name, and replaces Rows wholesale.
        /// Example: three rows with ErrorsCount 2, 0 and 1, of which two are visited, give
        /// Details.ErrorsCount 3 and Details.VisitedCount 2.
        /// </summary>
        private void UpdateCurrentlyLoadedSample(DataTable sampleRowsAsDataTable)
        {
            var SampleRows = new List<SampleRow>();
            int errorsCount = 0;
            int visitsCount = 0;

            foreach (DataRow row in sampleRowsAsDataTable.Rows)
            {
                var sampleRow = new SampleRow
                {
                    Guid = sampleRowsAsDataTable.GetValueAsGuid(row, "Guid"),
                    DatasetName = sampleRowsAsDataTable.GetValueAsString(row, "DatasetName"),
                    Comments = sampleRowsAsDataTable.GetValueAsString(row, "Comments"),
                    CustomColumnValue = sampleRowsAsDataTable.GetValueAsString(row, "CustomColumnValue"),
                    CustomColumnName = sampleRowsAsDataTable.GetValueAsString(row, "CustomColumnName"),
                    ErrorsCount = sampleRowsAsDataTable.GetValueAsInt(row, "ErrorsCount"),
                    HasBeenVisited = sampleRowsAsDataTable.GetValueAsBool(row, "HasBeenVisited"),
                    IsFurtherActionRequired = sampleRowsAsDataTable.GetValueAsBool(row, "IsFurtherActionRequired"),
                    ObjectId = sampleRowsAsDataTable.GetValueAsInt(row, "ObjectId"),
                    LastEditedDateTime = sampleRowsAsDataTable.GetValueAsNullableDateTime(row, "LastEditedDateTime"),
                    UserId = sampleRowsAsDataTable.GetValueAsString(row, "UserId")
                };
                SampleRows.Add(sampleRow);
                errorsCount += sampleRow.ErrorsCount;
                if (sampleRow.HasBeenVisited)
                {
                    visitsCount++;
                }
            }
            currentlyLoadedSample.Details.ErrorsCount = errorsCount;
            currentlyLoadedSample.Details.VisitedCount = visitsCount;
            currentlyLoadedSample.Rows = SampleRows.ToArray();
        }

        /// <summary>
        /// These column names must match the ones UpdateCurrentlyLoadedSample reads back. Column
        /// order only affects how the table is laid out.
        /// </summary>
        private static DataTable CreateSampleRowsDataTable(IEnumerable<SampleRow> rows)
        {
            var sampleRowsAsTable = new DataTable();
            sampleRowsAsTable.Columns.Add("ObjectId", typeof(int));
            sampleRowsAsTable.Columns.Add("CustomColumnValue", typeof(string));
            sampleRowsAsTable.Columns.Add("CustomColumnName", typeof (string));
            sampleRowsAsTable.Columns.Add("HasBeenVisited", typeof(bool));
            sampleRowsAsTable.Columns.Add("IsFurtherActionRequired", typeof(bool));
            sampleRowsAsTable.Columns.Add("ErrorsCount", typeof(int));
            sampleRowsAsTable.Columns.Add("DatasetName", typeof(string));
            sampleRowsAsTable.Columns.Add("Guid", typeof (System.Guid));
            //Comments should not exceed 500 characters, this is an enforcement on the grid level
            var commentsColumn = new DataColumn("Comments", typeof (string)) {MaxLength = 500};
            sampleRowsAsTable.Columns.Add(commentsColumn);
            sampleRowsAsTable.Columns.Add("UserId", typeof (string));
            sampleRowsAsTable.Columns.Add("LastEditedDateTime", typeof(System.DateTime));

            foreach (SampleRow row in rows)
            {
                //add a row to the data table
                var tableRow = sampleRowsAsTable.NewRow();
                tableRow["ObjectId"] = row.ObjectId;
                tableRow["CustomColumnValue"] = row.CustomColumnValue;
                tableRow["CustomColumnName"] = row.CustomColumnName;
                tableRow["HasBeenVisited"] = row.HasBeenVisited;
                tableRow["IsFurtherActionRequired"] = row.IsFurtherActionRequired;
                tableRow["UserId"] = row.UserId;
                tableRow["ErrorsCount"] = row.ErrorsCount;
                tableRow["Comments"] = row.Comments;
                tableRow["Guid"] = row.Guid;
                tableRow["DatasetName"] = row.DatasetName;
                // A null date leaves the cell at its DBNull default instead of assigning a value.
                if (row.LastEditedDateTime != null)
                {
                    tableRow["LastEditedDateTime"] = row.LastEditedDateTime.Value;
                }
                sampleRowsAsTable.Rows.Add(tableRow);
            }
            return sampleRowsAsTable;
        }

        /// <summary>
        /// Every row of the table becomes one error. They are stored under the id of the currently
        /// loaded sample.
        /// </summary>
        private void SaveSampleErrorsDo(DataTable sampleErrorsTable)
        {
            var errors = new List<SampleErrors.Error>();
            foreach (DataRow dataRow in sampleErrorsTable.Rows)
            {
                var errorRow = new SampleErrors.Error
                {
                    SampleRowGuid = sampleErrorsTable.GetValueAsGuid(dataRow, "SampleRowGuid"),
                    Comment = sampleErrorsTable.GetValueAsString(dataRow, "Comment"),
                    ErrorType = sampleErrorsTable.GetValueAsString(dataRow, "ErrorType")
                };
                errors.Add(errorRow);
            }

            var sampleErrors = new SampleErrors
            {
                Errors = errors.ToArray(),
                SampleId = currentlyLoadedSample.Details.SampleId
            };

            // The SampleErrors object that was saved is also the data of the event.
            sampleErrorsRepository.Save(sampleErrors);
            if (saveSampleErrorsDone != null)
            {
                saveSampleErrorsDone(this, new EventArgs<SampleErrors> {Data = sampleErrors});
            }
        }

        /// <summary>
        /// Only reached from LoadSampleDo after it has checked loadErrorsDone for null, so the
        /// delegate is invoked without another check.
        /// </summary>
        private void LoadErrors(SampleErrors sampleErrors)
        {
            var errors = new DataTable("sample errors");
            errors.Columns.Add("SampleRowGuid", typeof(System.Guid));
            errors.Columns.Add("Comment", typeof(string));
            errors.Columns.Add("ErrorType", typeof(string));

            foreach (SampleErrors.Error error in sampleErrors.Errors)
            {
                //add a row to the data table
                var row = errors.NewRow();
                row["SampleRowGuid"] = error.SampleRowGuid;
                row["Comment"] = error.Comment;
                // A type that is no longer configured is shown as DefaultErrorType. The stored
                // value changes only if the errors are saved again.
                row["ErrorType"] = IsErrorTypeValid(error.ErrorType) ? error.ErrorType : DefaultErrorType;
                errors.Rows.Add(row);
            }

            loadErrorsDone(this, new EventArgs<DataTable>{ Data = errors });
        }

        /// <summary>
        /// Uses the default string equality, so the match is exact and case-sensitive.
        /// </summary>
        private static bool IsErrorTypeValid(string errorType)
        {
            return ValidErrorTypes.Contains(errorType);
        }
    }
}
