/*
 * Combines the outcomes of checking a relationship in both directions, source to destination and
 * destination to source, into one result. SetResults stores the two child results, replacing null
 * with RunResult.Null. It then copies or merges their rows, counts, dates and error message into
 * this object and derives one completion code from the two children's codes.
 */
using System;
using System.Linq;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class RelationshipResult : RunResult
    {
        /// <summary>
        /// Holds RunResult.Null until SetResults supplies a result, so the getters and the merge
        /// steps never see null.
        /// </summary>
        private RunResult sourceToDestinationResult = RunResult.Null;
        private RunResult destinationToSourceResult = RunResult.Null;


        public RelationshipResult(RelationshipData data) : base(data)
        {
        }

        /// <summary>
        /// Either argument may be null; it is stored as RunResult.Null, which the later steps treat
        /// as a missing direction.
        /// </summary>
        public void SetResults(RunResult sourceToDestinationResult, RunResult destinationToSourceResult)
        {

            if(sourceToDestinationResult != null)
            {
                this.sourceToDestinationResult = sourceToDestinationResult;
            }
            else
            {
                this.sourceToDestinationResult = RunResult.Null;
            }

            if (destinationToSourceResult != null)
            {
                this.destinationToSourceResult = destinationToSourceResult;
            }
            else
            {
                this.destinationToSourceResult = RunResult.Null;
            }

            SetAttributes();
            SetCompletionCode();
        }


        public RunResult DestinationToSourceResult
        {
            get { return destinationToSourceResult; }
        }

        public RunResult SourceToDestinationResult
        {
            get { return sourceToDestinationResult; }
        }

        /// <summary>
        /// Both directions missing gives Unknown, and both Passed gives Passed. Otherwise an error
        /// in either direction outranks a failure, so ErrorOccured with Failed yields ErrorOccured.
        /// Any other mix, such as Passed with a code not listed here, leaves CompletionCode as it
        /// was.
        /// </summary>
        private void SetCompletionCode()
        {
            if(sourceToDestinationResult == RunResult.Null && destinationToSourceResult == RunResult.Null)
            {
                this.CompletionCode = CompletionCode.Unknown;
            }
            else if (sourceToDestinationResult.CompletionCode == CompletionCode.Passed && destinationToSourceResult.CompletionCode == CompletionCode.Passed)
            {
                this.CompletionCode = CompletionCode.Passed;
            }
            else if (sourceToDestinationResult.CompletionCode == CompletionCode.ErrorOccured || destinationToSourceResult.CompletionCode == CompletionCode.ErrorOccured)
            {
                this.CompletionCode = CompletionCode.ErrorOccured;
            }
            else if (sourceToDestinationResult.CompletionCode == CompletionCode.Failed || destinationToSourceResult.CompletionCode == CompletionCode.Failed)
            {
                this.CompletionCode = CompletionCode.Failed;
            }
        }

        /// <summary>
        /// With one direction missing, the other is copied alone. With both missing, the
        /// destination-to-source value, RunResult.Null, is the one copied.
        /// </summary>
        private void SetAttributes()
        {
            if (sourceToDestinationResult!=RunResult.Null && destinationToSourceResult !=RunResult.Null)
            {
                SetAttributes(sourceToDestinationResult, destinationToSourceResult);
            }
            else if (sourceToDestinationResult != RunResult.Null)
            {
                SetAttributes(sourceToDestinationResult);
            }
            else
            {
                SetAttributes(destinationToSourceResult);
            }
        }

        private void SetAttributes(RunResult result)
        {
            this.Rows = result.Rows;
            this.FailuresCount = result.FailuresCount;
            this.RunDate = result.RunDate;
            SetStopDate(result.StopDate);
            // A blank child message does not clear a message already set on this result.
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                this.ErrorMessage = result.ErrorMessage;
            }
            this.ErrorsCount = result.ErrorsCount;
            this.TotalRowsTested = result.TotalRowsTested;
        }

        private void SetAttributes(RunResult sourceToDestinationResult,RunResult destinationToSourceResult)
        {
            // Rows are concatenated with the source-to-destination rows first, and the counts
            // below are summed, so 3 failures plus 2 failures give 5.
            this.Rows = sourceToDestinationResult.Rows.Concat(destinationToSourceResult.Rows).ToArray();
            this.FailuresCount = sourceToDestinationResult.FailuresCount + destinationToSourceResult.FailuresCount;
            // The merged run spans from the source-to-destination start to the
            // destination-to-source stop.
            this.RunDate = sourceToDestinationResult.RunDate;
            SetStopDate(destinationToSourceResult.StopDate);
            // When both directions carry a message, only the source-to-destination one is kept.
            if (!String.IsNullOrEmpty(sourceToDestinationResult.ErrorMessage))
            {
                ErrorMessage = sourceToDestinationResult.ErrorMessage;
            }
            else if (!String.IsNullOrEmpty(destinationToSourceResult.ErrorMessage))
            {
                ErrorMessage = destinationToSourceResult.ErrorMessage;
            }

            this.ErrorsCount = sourceToDestinationResult.ErrorsCount + destinationToSourceResult.ErrorsCount;
            this.TotalRowsTested = sourceToDestinationResult.TotalRowsTested + destinationToSourceResult.TotalRowsTested;
        }
    }
}
