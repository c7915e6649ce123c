/*
 * Checks polyline features for sharp cutbacks. For each pair of consecutive, connected straight
 * segments it measures the turn at their shared vertex and flags the vertex when the turn comes
 * within MinimumAngle of folding back on itself. Execute opens the feature class named by TableOne
 * and passes it to ExecuteRun, which counts the matching rows, walks a cursor over them and sends
 * every bad vertex to ProcessError before it fills RunResult. Bad vertices past MaxErrors are
 * still raised through OnTestErrorFound but are not kept as result rows. A stop request is checked
 * after each feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SelviTix.GeoData.Sentry.Data;
using System.ComponentModel.Design;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using System.Diagnostics;
using System.Runtime;

namespace SelviTix.GeoData.Sentry.Runs.SpatialRelationship;

public class CutbackRun : ProgressableTestRun
{
    public CutbackRun(CutbackTestData data) : base(data)
    { }

    protected override void Execute(ILhGeodatabase geodatabase, ref RunResult result)
    {
        SetProgress(null);
        var cutbackData = (CutbackTestData) Data;
        // The feature class is looked up by TableOne's name, so that table must be a feature class
        // in the geodatabase.
        var reportFeatureClass = geodatabase.FeatureClasses[cutbackData.TableOne.Name].OpenFeatureClass(geodatabase.WorkspaceCache);
        ExecuteRun(cutbackData, reportFeatureClass, geodatabase, ref result);
        SetProgress(null);
    }

    protected virtual void ExecuteRun(CutbackTestData cutbackData, FeatureClass reportFeatureClass, ILhGeodatabase geodatabase, ref RunResult result)
    {
        var testDataset = geodatabase.GetDataset(reportFeatureClass.DatasetName());

        // get the subfields to include
        var subFields = EsriUtil.GetSubfields(cutbackData.TableOne.Columns, cutbackData.TableOne.ReferenceColumns, reportFeatureClass, testDataset, SentrySettings.Default.IsExceptionEnabled, SentrySettings.Default.ExceptionColumn);
        // The same filter drives both the count and the cursor, so the progress denominator
        // matches the rows actually read.
        var queryFilter = EsriUtil.CreateQueryFilter(cutbackData.TableOne.WhereClause, subFields);
        result.TotalRowsTested = reportFeatureClass.FeatureCountSafe(queryFilter);
        LogDebug("Total rows to be tested: " + result.TotalRowsTested);

        var totalRows = result.TotalRowsTested;

        var processdFeatures = 0;
        var errorFeatures = 0;
        var progressManager = GetProgressManager();
        var errorRows = new List<ResultRow>();
        using (var cursor = reportFeatureClass.Search(queryFilter))
        {
            while (cursor.MoveNext())
            {
                var feature = (Feature) cursor.Current;
                var geometry = feature.GetShape();
                // Null or empty shapes skip the angle check but still count as processed for
                // progress.
                if (geometry != null && !geometry.IsEmpty)
                {
                    // The cast requires the tested feature class to hold polylines; any other
                    // shape type throws here.
                    var polyline = (Polyline) geometry;

                    ICollection<Segment> allSegments = new List<Segment>();
                    polyline.GetAllSegments(ref allSegments);
                    // The loop stops one short of the end so every segment i has a successor. A
                    // line with fewer than two segments is never checked.
                    for (var i = 0; i < allSegments.Count - 1; i++)
                    {
                        var segment = allSegments.ElementAt(i);
                        var nextSegment = allSegments.ElementAt(i + 1);

                        // Only segment i is tested for being a curve; the following segment may
                        // still be a curve, and its end coordinate is used as p3.
                        if(segment.IsCurve)
                            continue; //circle arc feature

                        var startCoordinate = segment.StartCoordinate;
                        var endCoordinate = segment.EndCoordinate;

                        var nextStartCoordinate = nextSegment.StartCoordinate;
                        var nextEndCoordinate = nextSegment.EndCoordinate;

                        // Coordinates must match exactly, with no tolerance, for the pair to be
                        // treated as joined.
                        if(endCoordinate.X != nextStartCoordinate.X)
                            continue; //not connected probably a gap
                        if(endCoordinate.Y != nextStartCoordinate.Y)
                            continue; //not connected probably a gap

                        var p1 = startCoordinate;
                        var p2 = endCoordinate;
                        var p3 = nextEndCoordinate;
                        // Each Atan2 lies in (-π, π], so the difference and the degree value lie
                        // in (-360, 360). For example, p1=(0,0), p2=(1,0), p3=(2,0) gives 0 - π,
                        // or -180°, which is a straight run. With p3=(0,0.1) it gives about -5.7°,
                        // a cutback.
                        double angle1 = Math.Atan2(p3.Y - p2.Y, p3.X - p2.X) - Math.Atan2(p1.Y - p2.Y, p1.X - p2.X);
                        double degree = (180.0 / Math.PI) * angle1;

                        var badCutback = false;
                        double actualAngle = degree;
                        // Both ends of the range mean a near reversal. If the direction to p3 is
                        // -175° and the direction to p1 is 180°, degree is -355 and 360 - 355 = 5
                        // is reported. The -5.7° case fails this test (354.3) and is caught by the
                        // next branch.
                        if ( (360d - Math.Abs(degree)) < cutbackData.MinimumAngle)
                        {
                            badCutback = true;
                            actualAngle = 360d - Math.Abs(degree);
                        }
                        else if (Math.Abs(degree) < cutbackData.MinimumAngle)
                        {
                            badCutback = true;
                            actualAngle = Math.Abs(degree);
                        }

                        if (badCutback)
                        {
                            // The count is per bad vertex, so one feature with three sharp
                            // vertices adds three failures.
                            errorFeatures += 1;

                            // With MaxErrors at 100, the 101st bad vertex is still raised as an
                            // event but is not stored.
                            var maxErrorsReached = errorFeatures > Data.MaxErrors;
                            ProcessError(cutbackData, testDataset, feature, actualAngle, errorRows, maxErrorsReached);
                        }
                    }
                }

                processdFeatures++;
                progressManager.SetProgress(processdFeatures, totalRows);
                // Every 10000 features the run logs its position and forces a garbage collection.
                if (processdFeatures % 10000 == 0)
                {
                    Logger.Debug($"Completed {processdFeatures} of {totalRows} features from {cutbackData.TableOne.Name}");
                    GC.Collect();
                }


                // Returning here leaves FailuresCount and Rows unset, even if errors were already
                // found.
                if (State == RunState.Stopping)
                {
                    result.CompletionCode = CompletionCode.Stopped;
                    return;
                }
            }
        }

        var results = new Results();
        if (errorFeatures > 0)
        {
            GetErrorResults(errorFeatures, errorRows, results, Data.MaxErrors);
        }

        if (errorFeatures > 0)
        {
            result.FailuresCount = errorFeatures;
            result.CompletionCode = CompletionCode.Failed;
            result.Rows = results.Rows;
        }
        else
        {
            result.CompletionCode = CompletionCode.Passed;
        }
    }

    private void ProcessError(CutbackTestData minLenData, LhDataset dataset, Feature feature, double angle, List<ResultRow> errorRows, bool maxErrorsReached)
    {
        var includeError = true;
        // While exceptions are enabled a line whose exception column holds ExceptionValue is not
        // reported or kept, although errorFeatures still counts it and the run still fails.
        if (SentrySettings.Default.IsExceptionEnabled)
        {
            int exceptionIndex = feature.FindField(SentrySettings.Default.ExceptionColumn);
            // A feature without the exception column is always reported. A null value is compared
            // as null, so it matches only a null ExceptionValue.
            includeError = exceptionIndex == -1 || SentrySettings.Default.ExceptionValue != feature[exceptionIndex]?.ToString();
        }
        if (includeError)
        {
            // The row is built and raised even after the limit, so listeners see every included
            // error.
            var referenceColumns = CreateReferenceColumns(minLenData, feature, angle);
            var resultRow = new ResultRow(dataset, feature, referenceColumns);
            OnTestErrorFound(resultRow);

            if (!maxErrorsReached)
            {
                errorRows.Add(resultRow);
            }
        }
    }

    /// <summary>
    /// The length parameter carries the cutback angle in degrees, and not a length.
    /// </summary>
    private static ResultRow.ReferenceColumn[] CreateReferenceColumns(TestData data, Row featureClassOneRow, double length)
    {
        var referenceColumns = new List<ResultRow.ReferenceColumn>();
        // Columns come in a fixed order: TableOne's columns, then Angle, then TableOne's reference
        // columns.
        AddReferenceColumns(featureClassOneRow, length, data.TableOne, referenceColumns);
        return referenceColumns.ToArray();
    }

    private static void AddReferenceColumns(Row row, double length, TableTestData table, ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns)
    {
        foreach (var columnFieldName in table.Columns)
        {
            AddReferenceColumn(listOfReferenceColumns, columnFieldName, row, table);
        }

        listOfReferenceColumns.Add(
            new ResultRow.ReferenceColumn("Angle", Math.Round(length,1).ToString()));

        foreach (var referenceColumn in table.ReferenceColumns)
        {
            AddReferenceColumn(listOfReferenceColumns, referenceColumn, row, table);
        }
    }

    private static void AddReferenceColumn(ICollection<ResultRow.ReferenceColumn> listOfReferenceColumns,
        string referenceColumn, Row row, TableTestData table)
    {
        // Names not found on the row are skipped without notice. Found ones are labelled as table
        // name dot column name.
        var index = row.FindField(referenceColumn);
        if (index != -1)
        {
            var field = row.GetFields()[index];
            var value = EsriUtil.GetColumnValue(row[index], field.GetDomain());
            listOfReferenceColumns.Add(new ResultRow.ReferenceColumn($"{table.Name}.{referenceColumn}", value));
        }
    }

    private static long GetTotalRows(Table table)
    {
        // Counts every row in the table, ignoring any where clause.
        return table.GetCount() ;
    }
}
