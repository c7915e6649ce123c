/*
 * Checks the valence of features. For every TableOne feature matching its where clause, it counts
 * the features in each filter's table that touch it and meet the filter's clause, and flags the
 * feature when that count breaks the filter's comparison with its Valence. Execute collects the
 * flagged object IDs, and ProcessErrors re-reads the same rows to build result rows, honouring an
 * exception column and the MaxErrors limit. The internal static reference-column helpers turn a
 * row's listed columns into table.column display values, resolving subtype names and domains. A
 * filter that throws marks itself invalid and turns the run into ErrorOccured.
 */
namespace SelviTix.GeoData.Sentry.Runs.Connectivity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ArcGIS.Core.Data;
    using SelviTix.GeoData.Common;
    using SelviTix.GeoData.Common.DataAccess;
    using SelviTix.GeoData.Common.Util;
    using Data;
    using Data.Connectivity;

    public class ValenceRun : TestRun
    {
        public ValenceRun(ValenceTestData data)
            : base(data)
        {
        }

        protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
        {
            Results? results = null;
            var valenceTestData = (ValenceTestData) Data;            
            // JunctionWithValentFilters needs at least one filter; with none, the run stops with
            // ErrorOccured before any feature class is opened. Other test types with no filters
            // carry on but have nothing to compare, so they flag no features.
            if (valenceTestData.Filters.Length == 0 && valenceTestData.TestDataType == TestDataType.JunctionWithValentFilters)
            {
                result.CompletionCode = CompletionCode.ErrorOccured;
                result.ErrorMessage =
                    "No filters are defined for this test. Junction With Valent Filter requires at least one edge filter to be defined.";
                return;
            }

            // The feature class is looked up by TableOne's name in the geodatabase's feature class
            // map and opened through the shared workspace cache.
            LhFeatureClass reportFeatureClassLh = geodatabase.FeatureClasses[valenceTestData.TableOne.Name];
            var reportFeatureClass = reportFeatureClassLh.OpenFeatureClass(geodatabase.WorkspaceCache);
            reportFeatureClass.GetDefinition();
            string subfields = EsriUtil.GetSubfields(valenceTestData.TableOne.Columns, valenceTestData.TableOne.ReferenceColumns,
                (Table) reportFeatureClass, reportFeatureClassLh, SentrySettings.Default.IsExceptionEnabled,
                SentrySettings.Default.ExceptionColumn, null);
            // This one query filter, built from TableOne's where clause and these subfields,
            // drives the count, the scan below and the second pass in ProcessErrors.
            var reportFilters = EsriUtil.CreateQueryFilter(valenceTestData.TableOne.WhereClause, subfields);
            // TotalRowsTested counts the rows matching the where clause. At zero the scan is
            // skipped, and the run ends as Passed unless ErrorOccured was already set.
            result.TotalRowsTested = reportFeatureClass.FeatureCountSafe(reportFilters);
            if (result.TotalRowsTested > 0)
            {
                var errorIds = new List<long>();
                var invalidFilterFound = false;

                // The cursor is opened as recycling (second argument true), so current is valid
                // only until the next MoveNext. Within each iteration, only its shape and object
                // ID are used.
                using (RowCursor reportCursor = reportFeatureClass.Search(reportFilters, true))
                {
                    while (reportCursor.MoveNext())
                    {
                        var current = (Feature) reportCursor.Current;
                        // One spatial filter per feature selects features that touch its shape.
                        // Each filter overwrites its WhereClause in turn, so every count uses the
                        // current filter's clause.
                        SpatialQueryFilter spatialQueryFilters = EsriUtil.CreateSpatialFilter(current.GetShape(),
                            reportFeatureClass, false, SpatialRelationship.Touches);
                        foreach (ValenceFilter valenceFilter in valenceTestData.Filters)
                        {
                            try
                            {
                                // An exception while opening the filter's table lands in the same
                                // catch as an exception from a bad where clause.
                                FeatureClass filterFeatureClass =
                                    geodatabase.FeatureClasses[valenceFilter.Table]
                                        .OpenFeatureClass(geodatabase.WorkspaceCache);
                                spatialQueryFilters.WhereClause = valenceFilter.WhereClause;
                                long filterRowCount = filterFeatureClass.FeatureCountSafe(spatialQueryFilters);
                                // Each case flags the feature when the count breaks the rule. With
                                // Valence 2 and EqualToOrGreaterThan, a count of 1 flags it, while
                                // counts of 2 or 3 pass. A feature that fails several filters is
                                // added once per failing filter, so errorIds can hold duplicates.
                                switch (valenceFilter.EqualityType)
                                {
                                    case TestEqualityType.EqualTo:
                                    {
                                        if (filterRowCount != valenceFilter.Valence)
                                        {
                                            errorIds.Add(current.GetObjectID());
                                        }

                                        break;
                                    }
                                    case TestEqualityType.EqualToOrGreaterThan:
                                    {
                                        if (filterRowCount < valenceFilter.Valence)
                                        {
                                            errorIds.Add(current.GetObjectID());
                                        }

                                        break;
                                    }
                                    case TestEqualityType.EqualToOrLessThan:
                                    {
                                        if (filterRowCount > valenceFilter.Valence)
                                        {
                                            errorIds.Add(current.GetObjectID());
                                        }

                                        break;
                                    }
                                    case TestEqualityType.GreaterThan:
                                    {
                                        if (filterRowCount <= valenceFilter.Valence)
                                        {
                                            errorIds.Add(current.GetObjectID());
                                        }

                                        break;
                                    }
                                    case TestEqualityType.LessThan:
                                    {
                                        if (filterRowCount >= valenceFilter.Valence)
                                        {
                                            errorIds.Add(current.GetObjectID());
                                        }

                                        break;
                                    }
                                    case TestEqualityType.NotEqualTo:
                                    {
                                        if (filterRowCount == valenceFilter.Valence)
                                        {
                                            errorIds.Add(current.GetObjectID());
                                        }

                                        break;
                                    }
                                }
                            }
                            catch
                            {
                                // Inform the UI and halt running
                                valenceFilter.Valid = false; //The filter whereClause in valenceFilter.WhereClause is incorrect. 
                                // The break leaves only the filter loop for this feature, so its
                                // remaining filters go unchecked. The cursor then moves on to
                                // later features.
                                invalidFilterFound = true;
                                break;
                            }
                        }
                    }
                }


                // An invalid filter takes precedence over flagged rows: no result rows are built,
                // and the run ends with ErrorOccured even when errorIds is not empty.
                if (errorIds.Count > 0 || invalidFilterFound)
                {
                    // numberOfErrors counts entries in errorIds, duplicates included, and is only
                    // logged. The failure count reported below comes from the results
                    // ProcessErrors returns.
                    int numberOfErrors = errorIds.Count;
                    LogDebug("Number of errors: " + numberOfErrors);
                    if (invalidFilterFound == false)
                    {
                        results = GetListOfRows(valenceTestData, geodatabase, errorIds, numberOfErrors,
                            reportFeatureClass, reportFilters);
                    }
                    else
                    {
                        //The whereClause was invalid
                        result.CompletionCode = CompletionCode.ErrorOccured;
                        result.ErrorMessage = "Failed to complete test due to incorrect filter syntax.";
                    }
                }
            }

            // When results is null or reports no errors, the run becomes Passed only if
            // ErrorOccured was not set above, so the error branches are not overwritten.
            if (results != null && results.NumberOfErrors > 0)
            {
                result.FailuresCount = results.NumberOfErrors;
                result.CompletionCode = CompletionCode.Failed;
                result.Rows = results.Rows;
            }
            else if (result.CompletionCode != CompletionCode.ErrorOccured)
            {
                result.CompletionCode = CompletionCode.Passed;
            }
        }

        /// <summary>
        /// Wraps ProcessErrors between two debug log lines.
        /// </summary>
        private Results GetListOfRows(
            ValenceTestData valenceTestData,
            ILhGeodatabase geodatabase,
            IEnumerable<long> errorIds,
            int numberOfErrors,
            FeatureClass reportFeatureClass,
            QueryFilter reportFilter)
        {
            LogDebug("Start process Errors -  Count: " + numberOfErrors);
            Results results = ProcessErrors(geodatabase, valenceTestData, errorIds, reportFeatureClass, reportFilter);
            LogDebug("End process Errors");
            return results;
        }

        private Results ProcessErrors(
            ILhGeodatabase geodatabase,
            ValenceTestData valenceTestData,
            IEnumerable<long> errorList,
            FeatureClass reportFeatureClass,
            QueryFilter reportFilter)
        {
            FeatureClassDefinition reportFeatureClassDefinition = reportFeatureClass.GetDefinition();
            // Appends the exception column to the caller's filter so its value can be read below.
            // This changes reportFilter itself, which Execute no longer uses afterwards.
            if (SentrySettings.Default.IsExceptionEnabled)
            {
                reportFilter.SubFields =
                    $"{reportFilter.SubFields},{SentrySettings.Default.ExceptionColumn}";
            }

            // Re-runs the same search as Execute instead of fetching rows by ID, and keeps only
            // the rows whose object ID is in errorList.
            using (RowCursor cursor = reportFeatureClass.Search(reportFilter, true))
            {
                var results = new Results();
                try
                {
                    var rrFailed = new List<ResultRow>();
                    int i = 0;
                    while (cursor.MoveNext())
                    {
                        var feature = (Feature) cursor.Current;
                        long reportId = feature.GetObjectID();

                        LogDebug("ProcessErrors(LhFeatureClass) : getting reportId: " + reportId);
                        // errorList.Contains scans the sequence for every row, so the cost grows
                        // with rows times flagged IDs.
                        if (errorList.Contains(reportId))
                        {
                            bool isException = true;
                            // Skips a feature already represented in rrFailed. The comparison goes
                            // through ResultRow equality against a row built with no reference
                            // columns.
                            if (
                                !rrFailed.Contains(new ResultRow(Geodatabase, feature, new ResultRow.ReferenceColumn[0])
                                )
                            )
                            {
                                ResultRow.ReferenceColumn[] referenceColumns = CreateReferenceColumns(
                                    geodatabase,
                                    valenceTestData,
                                    feature,
                                    reportFeatureClassDefinition);
                                // With exceptions enabled, a row whose exception-column text
                                // equals ExceptionValue is treated as an accepted exception and is
                                // not counted. A missing column or a null value leaves the row an
                                // error.
                                if (SentrySettings.Default.IsExceptionEnabled)
                                {
                                    int valueIndex = feature.FindField(SentrySettings.Default.ExceptionColumn);
                                    if (valueIndex != -1)
                                    {
                                        object? valueAsObject = feature[valueIndex];
                                        if (valueAsObject != null)
                                        {
                                            string colValue = valueAsObject.ToString();
                                            if (SentrySettings.Default.ExceptionValue == colValue)
                                            {
                                                isException = false;
                                            }
                                        }
                                    }
                                }
                                //else no exceptions are being worried about- its error

                                if (isException)
                                {
                                    // i counts every error, including those past the limit. With
                                    // MaxErrors 100, the 101st error sets limitReached, so
                                    // rrFailed never holds more than MaxErrors rows.
                                    i++;
                                    bool limitReached = i > Data.MaxErrors;
                                    if (limitReached == false ||
                                        Data.ExportAllErrors)
                                    {
                                        // Past the limit, a row is still built and raised when
                                        // ExportAllErrors is set, but it is not added to rrFailed.
                                        var rr = new ResultRow(Geodatabase, feature, referenceColumns);
                                        OnTestErrorFound(rr);
                                        if (limitReached == false)
                                        {
                                            rrFailed.Add(rr);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // GetErrorResults receives the full error count i, the kept rows (at most
                    // MaxErrors) and the limit itself.
                    GetErrorResults(i, rrFailed, results, Data.MaxErrors);
                }
                catch (Exception ex)
                {
                    // The failure is logged and rethrown unchanged. The using block disposes the
                    // cursor either way.
                    LogDebug("ProcessErrors Failed: " + ex.Message);
                    throw;
                }

                return results;
            }
        }

        /// <summary>
        /// Takes the subtype-aware path only when the class has a subtype field. Otherwise domains
        /// come from the column metadata or from the field's own domain.
        /// </summary>
        internal static ResultRow.ReferenceColumn[] CreateReferenceColumns(
            ILhGeodatabase geodatabase,
            TestData data,
            Row featureClassOneRow,
            FeatureClassDefinition featureClassOne)
        {
            var retVal = new List<ResultRow.ReferenceColumn>();
            if (!string.IsNullOrEmpty(featureClassOne.GetSubtypeField()))
            {
                AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, retVal, featureClassOne);
            }
            else
            {
                AddReferenceColumns(geodatabase, featureClassOneRow, data.TableOne, retVal);
            }

            return retVal.ToArray();
        }

        internal static void AddReferenceColumns(
            ILhGeodatabase geodatabase,
            Row row,
            TableTestData table,
            List<ResultRow.ReferenceColumn> referenceColumns,
            TableDefinition tableDef)
        {
            // Test columns are added before reference columns, so a name listed in both appears
            // twice in the output.
            foreach (string referenceColumn in table.Columns)
            {
                AddReferenceColumn(table, referenceColumn, row, tableDef, referenceColumns, geodatabase);
            }

            foreach (string referenceColumn in table.ReferenceColumns)
            {
                AddReferenceColumn(table, referenceColumn, row, tableDef, referenceColumns, geodatabase);
            }
        }

        private static void AddReferenceColumn(
            TableTestData table,
            string referenceColumn,
            Row row,
            TableDefinition tableDef,
            ICollection<ResultRow.ReferenceColumn> referenceColumns,
            ILhGeodatabase geodatabase)
        {
            // Empty names and fields missing from the row are skipped without adding an entry.
            if (string.IsNullOrEmpty(referenceColumn))
            {
                return;
            }

            int referenceColumnFieldIndex = row.FindField(referenceColumn);
            if (referenceColumnFieldIndex == -1)
            {
                return;
            }

            object? columnValueAsObject = row[referenceColumnFieldIndex];
            // A null value is recorded as an empty string, with no domain lookup.
            if (columnValueAsObject == null)
            {
                referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, string.Empty));
                return;
            }

            // For the subtype field itself, the display value is the subtype name: the raw value
            // is parsed as an int and matched to a subtype code. If the value does not parse, or
            // no code matches, FirstOrDefault yields null and GetName throws, and the catch falls
            // back to the raw text.
            if (EsriUtil.IsReferenceColumnSubType(
                    referenceColumnFieldIndex,
                    tableDef)) // first check if the column is the subtype
            {
                string value;
                try
                {
                    value = tableDef.GetSubtypes()
                        .FirstOrDefault(w => w.GetCode() == int.Parse(columnValueAsObject.ToString()))!.GetName();
                }
                catch
                {
                    value = columnValueAsObject.ToString();
                }

                referenceColumns.Add(
                    new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, value));
                return;
            }

            // A null subtype gives -1, which matches no subtype.
            object subtypeObject = row[tableDef.GetSubtypeField()];
            int subTypeValue = subtypeObject is DBNull || subtypeObject == null ? -1 : Convert.ToInt32(subtypeObject);
            Domain? domain = null;
            // A subtyped domain recorded in the geodatabase's column metadata for this row's
            // subtype is tried first, then found by name among the workspace domains. For subtype
            // 3, it takes the SubtypedDomain whose SubtypeCode is 3.
            if (geodatabase.FeatureClasses.ContainsKey(table.Name))
            {
                LhColumn column = geodatabase.FeatureClasses[table.Name].GetColumn(referenceColumn);
                SubtypedDomain? matchingSubtypedDomain =
                    column.SubtypedDomains.Find(subtypedDomain => subtypedDomain.SubtypeCode == subTypeValue);
                if (matchingSubtypedDomain != null)
                {
                    domain = geodatabase.Workspace.GetDomains().FirstOrDefault(w =>
                        w.GetName() == matchingSubtypedDomain.DomainName);
                }
            }

            // Otherwise the field's domain for the row's subtype is used, falling back to the
            // field's default domain.
            domain ??= GetDomain(referenceColumn, subTypeValue, referenceColumnFieldIndex, row, tableDef);
            string stringValue = EsriUtil.GetColumnValue(columnValueAsObject, domain);
            referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, stringValue));
        }

        /// <summary>
        /// Variant for classes without a subtype field. It keeps the same column order as the
        /// overload above, but has no empty-name or null-value shortcut.
        /// </summary>
        private static void AddReferenceColumns(
            ILhGeodatabase geodatabase,
            Row row,
            TableTestData table,
            ICollection<ResultRow.ReferenceColumn> referenceColumns)
        {
            foreach (string referenceColumn in table.Columns)
            {
                AddReferenceColumn(geodatabase, referenceColumns, referenceColumn, row, table);
            }

            foreach (string referenceColumn in table.ReferenceColumns)
            {
                AddReferenceColumn(geodatabase, referenceColumns, referenceColumn, row, table);
            }
        }

        private static void AddReferenceColumn(
            ILhGeodatabase geodatabase,
            ICollection<ResultRow.ReferenceColumn> referenceColumns,
            string referenceColumn,
            Row row,
            TableTestData table)
        {
            int referenceColumnFieldIndex = row.FindField(referenceColumn);
            if (referenceColumnFieldIndex == -1)
            {
                return;
            }

            Field referenceColumnField = row.GetFields()[referenceColumnFieldIndex];
            var valueAsObject = row[referenceColumnFieldIndex];
            Domain? domain = null;
            if (geodatabase.FeatureClasses.ContainsKey(table.Name))
            {
                LhColumn column = geodatabase.FeatureClasses[table.Name].GetColumn(referenceColumn);
                // Here the column's own value, when it parses as an int, serves as the subtype
                // code: a value of 3 selects the subtyped domain with SubtypeCode 3.
                if (int.TryParse(valueAsObject.ToString(), out int subtypeValue))
                {
                    SubtypedDomain? matchingSubtypedDomain =
                        column.SubtypedDomains.Find(subtypedDomain => subtypedDomain.SubtypeCode == subtypeValue);
                    if (matchingSubtypedDomain != null)
                    {
                        domain = geodatabase.Workspace.GetDomains().FirstOrDefault(w =>
                            w.GetName() == matchingSubtypedDomain.DomainName);
                    }
                }
            }

            // Falls back to the field's own domain. GetColumnValue then formats the value with
            // whichever domain was found.
            domain ??= referenceColumnField.GetDomain()!;
            string value = EsriUtil.GetColumnValue(valueAsObject, domain);
            referenceColumns.Add(new ResultRow.ReferenceColumn(table.Name + "." + referenceColumn, value));
        }

        /// <summary>
        /// Looks up the subtype with the given code (none matches -1) and asks the field for that
        /// subtype's domain, falling back to the field's default domain.
        /// </summary>
        private static Domain GetDomain(
            string referenceColumn,
            int subTypeValue,
            int referenceColumnFieldIndex,
            Row row,
            TableDefinition tableDef)
        {
            Subtype? subType = tableDef.GetSubtypes().FirstOrDefault(w => w.GetCode() == subTypeValue);
            Field referenceColumnField = row.GetFields()[referenceColumnFieldIndex];

            Domain? domain = referenceColumnField.GetDomain(subType) ?? referenceColumnField.GetDomain();
            return domain;
        }
    }
}
