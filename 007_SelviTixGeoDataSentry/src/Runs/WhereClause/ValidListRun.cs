/*
 * For each character in the valid list, selects rows whose first test column contains that
 * character, then merges the per-character outcomes into one result. ExecuteRun builds one filter
 * per character and passes it with a fresh RunResult to ProcessErrors. The override runs the base
 * processing and keeps each filled result in the instance's results list. CompileResult then folds
 * that list into the single result handed back through the ref parameter.
 */
using System.Collections.Generic;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class ValidListRun : WhereClauseRun
    {
        /// <summary>
        /// Receives every RunResult that ProcessErrors fills; CompileResult reads all of them, so
        /// entries add up across calls on the same instance.
        /// </summary>
        private readonly List<RunResult> results = new List<RunResult>();

        public ValidListRun(ValidListData data) : base(data)
        {
        }

        protected override void ExecuteRun(
            WhereClauseData whereData,
            Table table, LhDataset dataset,
            ILhGeodatabase geodatabase,
            ref RunResult result)
        {
            var validListData = (ValidListData) whereData;

            string subfields = EsriUtil.GetSubfields(whereData.TableOne.Columns, whereData.TableOne.ReferenceColumns,
                                                     table, geodatabase.GetDataset(table.DatasetName()),
                                                     SentrySettings.Default.IsExceptionEnabled,
                                                     SentrySettings.Default.ExceptionColumn);

            foreach (UnicodeCharacter unicodeCharacter in validListData.ListOfValues)
            {
                // Instr returns the position of chr(code) in the column value, or 0 when it is
                // absent, so "> 0" keeps rows that contain the character. Example: code 65 keeps
                // rows whose first column holds an A.
                var filter = EsriUtil.CreateQueryFilter($"Instr( 1, {validListData.TableOne.Columns[0]}, chr({unicodeCharacter.AnsiCode})) > 0 ", subfields);
                // Each character's query fills its own result.
                ProcessErrors(geodatabase, whereData, table, filter, new RunResult(Data));
            }

            // Replaces the caller's result; the per-character results reach it only through
            // CompileResult.
            result = CompileResult();
        }

        private RunResult CompileResult()
        {
            var compiledResult = new RunResult(Data);
            var rows = new List<ResultRow>();
            foreach (RunResult runResult in results)
            {
                foreach (ResultRow row in runResult.Rows)
                {
                    // A row matched by several characters is kept once, going by ResultRow's
                    // equality.
                    if (!rows.Contains(row))
                        rows.Add(row);
                }
                // Every result holds the whole table's count from the base ProcessErrors, so the
                // last one stands for all of them.
                compiledResult.TotalRowsTested = runResult.TotalRowsTested;
            }

            compiledResult.Rows = rows.ToArray();
            compiledResult.FailuresCount = rows.Count;
            // Example: characters A and B both match row 7, so the list holds one row,
            // FailuresCount is 1 and the code is Failed.
            compiledResult.CompletionCode = rows.Count > 0 ? CompletionCode.Failed : CompletionCode.Passed;
            return compiledResult;
        }

        protected override void ProcessErrors(ILhGeodatabase geodatabase, WhereClauseData whereData, Table table, QueryFilter filter, RunResult result)
        {
            base.ProcessErrors(geodatabase, whereData, table, filter, result);

            results.Add(result);
        }
    }

}
