/*
 * Static helpers for the ArcGIS Pro data API that build query filters and subfield lists, open
 * cursors and selections, collect object IDs, and turn coded domain values into readable text.
 * GetGrids divides a feature class into cells, counting features through FeatureCountSafe and
 * recursing on halved envelopes. Every Search helper opens a recycling cursor, so the row object
 * is refilled on each MoveNext and callers must copy what they need. GetDomain,
 * GetDescriptiveValue and GetColumnValue work together to find a row's subtype-aware domain and
 * format a value with its description.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

using SelviTix.GeoData.Common.DataAccess;

using System;
using System.Collections.Generic;
using System.Linq;


namespace SelviTix.GeoData.Common.Util
{
    /// <summary>
    /// Provides flexible esri database open functions
    /// </summary>
    public class EsriUtil
    {
        /// <summary>
        /// Builds a comma-separated subfield list in a fixed order: requested columns, reference
        /// columns, the exception column when enabled, the shape field for feature class datasets,
        /// then the object ID, GlobalID, subtype, asset group and asset type fields. Names the
        /// table lacks are skipped, and duplicates are dropped by an exact, case-sensitive
        /// comparison. With prefix "t", columns {"NAME","OBJECTID"} on a table holding both give a
        /// list starting "t.NAME,t.OBJECTID".
        /// </summary>
        public static string GetSubfields(string[] columns, string[] referenceColumns, Table table, LhDataset dataset, bool isExceptionEnabled, string exceptionColumn, string prefix = null)
        {
            var cols = new List<string>();
            foreach (var column in columns)
            {
                if (!cols.Contains(column) && IsFieldValid(column, table))
                {
                    cols.Add(column);
                }
            }
            foreach (var column in referenceColumns)
            {
                if (!cols.Contains(column) && IsFieldValid(column, table))
                {
                    cols.Add(column);
                }
            }

            if (isExceptionEnabled && !cols.Contains(exceptionColumn) && IsFieldValid(exceptionColumn, table))
            {
                cols.Add(exceptionColumn);
            }

            if (dataset is LhFeatureClass)
            {
                if (!cols.Contains(((LhFeatureClass)dataset).ShapeField) && IsFieldValid(((LhFeatureClass)dataset).ShapeField, table))
                {
                    cols.Add(((LhFeatureClass)dataset).ShapeField);
                }
            }

            if (!cols.Contains(dataset.OidFieldName) && IsFieldValid(dataset.OidFieldName, table))
            {
                cols.Add(dataset.OidFieldName);
            }

            if (!cols.Contains(dataset.GidFieldName) && IsFieldValid(dataset.GidFieldName, table))
            {
                cols.Add(dataset.GidFieldName);
            }

            if (!cols.Contains(dataset.SubtypeName) && IsFieldValid(dataset.SubtypeName, table))
            {
                cols.Add(dataset.SubtypeName);
            }

            if (!cols.Contains(dataset.AssetGroupFieldName) && IsFieldValid(dataset.AssetGroupFieldName, table))
            {
                cols.Add(dataset.AssetGroupFieldName);
            }

            if (!cols.Contains(dataset.AssetTypeFieldName) && IsFieldValid(dataset.AssetTypeFieldName, table))
            {
                cols.Add(dataset.AssetTypeFieldName);
            }

            if (prefix == null)
            {
                return cols.Join(",");
            }
            return cols.Select(w => prefix + "." + w).Join(",");
        }

        private static bool IsFieldValid(string fieldName, FeatureClass featureClass)
        {
            var tabledef = featureClass.GetDefinition();

            return tabledef.FindField(fieldName) > -1;
        }

        /// <summary>
        /// True when the table definition has a field by that name.
        /// </summary>
        private static bool IsFieldValid(string fieldName, Table table)
        {
            var tabledef = table.GetDefinition();

            return tabledef.FindField(fieldName) > -1;
        }

        /// <summary>
        /// An empty or null clause gives a null filter rather than one with an empty where clause.
        /// </summary>
        public static QueryFilter CreateQueryFilter(string whereClause)
        {
            QueryFilter filter = null;

            if (!string.IsNullOrEmpty(whereClause))
            {
                filter = new QueryFilter()
                {
                    WhereClause = whereClause
                };
            }

            return filter;
        }

        /// <summary>
        /// Recursively halves the extent, alternating vertical and horizontal cuts, until each cell
        /// holds fewer than cutoff matching features or is no larger than the XY tolerance, and
        /// appends the cells to grids. A null extent means the whole class.
        /// </summary>
        public static void GetGrids(FeatureClass featClass, string whereClause, Envelope extent, int cutoff, bool vertical, ref List<GridInfo> grids)
        {
            // split by maxFeatureCount
            QueryFilter queryFilter = new QueryFilter();
            // Without an extent the count covers the whole class. With one, features that
            // intersect the cell are counted, so a feature crossing a cut is counted in both
            // halves.
            if (extent != null)
            {
                queryFilter = new SpatialQueryFilter()
                {
                    FilterGeometry = extent,
                    SpatialRelationship = SpatialRelationship.Intersects
                };
            }

            queryFilter.WhereClause = whereClause;

            long count = featClass.FeatureCountSafe(queryFilter);

            // With a cutoff of 1000, a cell holding 999 matches is kept and one holding 1000 is
            // split. When the first call is already below the cutoff, the single cell keeps a null
            // extent.
            if (count < cutoff)
            {
                grids.Add(new GridInfo()
                {
                    Extent = extent,
                    count = count
                });
            }
            else
            {
                if (extent == null)
                {
                    // The full class extent is needed only once splitting starts from a null
                    // extent.
                    extent = featClass.GetExtent();
                }

                // A cell no larger than the XY tolerance cannot separate its features, so it is kept as is.
                double tolerance = featClass.GetDefinition().GetSpatialReference().XYTolerance;
                if (extent.Width <= tolerance && extent.Height <= tolerance)
                {
                    grids.Add(new GridInfo()
                    {
                        Extent = extent,
                        count = count
                    });
                    return;
                }

                // Split the extent into quadrants;

                List<double[]> quads = new List<double[]>();

                // When vertical is true the height is halved: extent (0,0)-(100,50) gives
                // (0,0)-(100,25) and (0,25)-(100,50). Otherwise the width is halved into left and
                // right cells.
                if (vertical)
                {
                    quads.Add(new[] { extent.XMin, extent.YMin, extent.XMax, extent.YMin + (extent.Height / 2.0) });
                    quads.Add(new[] { extent.XMin, (extent.YMin + (extent.Height / 2.0)), extent.XMax, extent.YMax });
                }
                else
                {
                    quads.Add(new[] { extent.XMin, extent.YMin, extent.XMin + (extent.Width / 2.0), extent.YMax });
                    quads.Add(new[] { extent.XMin + (extent.Width / 2.0), extent.YMin, extent.XMax, extent.YMax });
                }
                foreach (var quadrant in quads)
                {
                    // Each half is built in the class's spatial reference so that the next level's
                    // intersect count uses matching coordinates.
                    Envelope quadExtent = EnvelopeBuilderEx.CreateEnvelope(quadrant[0], quadrant[1], quadrant[2], quadrant[3], featClass.GetDefinition().GetSpatialReference());

                    // The direction flips at each level, so cells stay roughly square. A dense
                    // point cluster that never drops below cutoff stops at the XY tolerance.
                    GetGrids(featClass, whereClause, quadExtent, cutoff, !vertical, ref grids);
                }
            }
        }

        /// <summary>
        /// A null extent yields a plain attribute filter; otherwise the result is an intersects
        /// filter on the extent carrying the same subfields and where clause.
        /// </summary>
        public static QueryFilter CreateQueryFilter(string whereClause, string subFields, Envelope extent)
        {
            if (extent == null)
            {
                return CreateQueryFilter(whereClause, subFields);
            }

            return new SpatialQueryFilter()
            {
                SubFields = subFields,
                WhereClause = whereClause,
                FilterGeometry = extent,
                SpatialRelationship = SpatialRelationship.Intersects
            };
        }

        public static QueryFilter CreateQueryFilter(string whereClause, string subFields)
        {
            return new QueryFilter()
            {
                SubFields = subFields,
                WhereClause = whereClause
            };
        }

        /// <summary>
        /// Copies the attribute where clause onto the spatial filter, replacing any it had, and
        /// with attributeSearchFirst asks for the attribute condition to be evaluated first. The
        /// returned cursor recycles rows.
        /// </summary>
        public static RowCursor CreateCursor(SpatialQueryFilter spatialFilter, FeatureClass featureClass, QueryFilter filter, bool attributeSearchFirst)
        {
            if (filter != null)
            {
                spatialFilter.WhereClause = filter.WhereClause;
                if (attributeSearchFirst)
                {
                    spatialFilter.SearchOrder = SearchOrder.Attribute;
                }
            }

            return Search(featureClass, spatialFilter);
        }

        public static List<long> GetIds(FeatureClass feature)
        {
            return GetIds(feature, string.Empty);
        }

        /// <summary>
        /// Requests only the object ID field, so no other columns are fetched; an empty clause
        /// matches every row. Disposing the cursor afterwards is fine because only the long IDs are
        /// kept.
        /// </summary>
        public static List<long> GetIds(FeatureClass feature, string whereClause)
        {
            FeatureClassDefinition featureClassdef = feature.GetDefinition();

            QueryFilter queryFilter = CreateQueryFilter(whereClause, featureClassdef.GetObjectIDField());

            List<long> objIds;
            using (RowCursor cursor = Search(feature, queryFilter))
            {
                objIds = GetIds(cursor);
            }

            return objIds;
        }

        /// <summary>
        /// Reads the cursor to its end without disposing it; the caller still owns it.
        /// </summary>
        public static List<long> GetIds(RowCursor cursor)
        {
            List<long> objIds = new List<long>();

            while (cursor.MoveNext())
            {
                Row feature = cursor.Current;
                objIds.Add(feature.GetObjectID());
            }

            return objIds;
        }

        /// <summary>
        /// Returns the IDs of the compared selection that also appear in the report selection, in
        /// the compared order, keeping any duplicates. Each ID scans the whole report list, so the
        /// cost grows with the product of both sizes.
        /// </summary>
        public static List<long> GetComparedList(Selection comparedSelectionSet, Selection reportSelectionSet)
        {
            List<long> objIds = GetIds(comparedSelectionSet);

            List<long> reportIds = GetIds(reportSelectionSet);

            List<long> newIds;

            if (objIds.Count > 0) // If reporting on a selection, filter by that Selection
            {
                List<long> objWithinSel = new List<long>();

                foreach (long j in objIds)
                {
                    bool flagged = false;

                    foreach (long k in reportIds)
                    {
                        if (j == k)
                        {
                            flagged = true;
                            break;
                        }
                    }
                    if (flagged)
                    {
                        objWithinSel.Add(j);
                    }
                }

                newIds = objWithinSel;
            }
            else // otherwise, just do everything
            {
                newIds = objIds;
            }

            return newIds;
        }

        /// <summary>
        /// A null selection gives an empty list.
        /// </summary>
        public static List<long> GetIds(Selection selectionSet)
        {
            List<long> objIds = new List<long>();

            if (selectionSet != null)
            {
                IReadOnlyList<long> ids = selectionSet.GetObjectIDs();

                objIds.AddRange(ids);
            }

            return objIds;
        }

        /// <summary>
        /// The output spatial reference is set to the class's own, so returned shapes come back in
        /// that reference.
        /// </summary>
        public static SpatialQueryFilter CreateSpatialFilter(Geometry geometry, FeatureClass featureClass, bool withSpatialIndex, SpatialRelationship spatialRel)
        {
            SpatialQueryFilter spatialFilter = new SpatialQueryFilter()
            {
                FilterGeometry = geometry
            };
            string shapeFieldName = featureClass.GetDefinition().GetShapeField();

            spatialFilter.OutputSpatialReference = featureClass.GetDefinition().GetSpatialReference();

            spatialFilter.SpatialRelationship = spatialRel;

            return spatialFilter;
        }

        /// <summary>
        /// Recycling cursor: the row object is refilled on each MoveNext, so rows must not be kept
        /// past it.
        /// </summary>
        public static RowCursor Search(Selection selectionSet, QueryFilter filter)
        {
            return selectionSet.Search(filter, true);
        }

        public static RowCursor Search(FeatureClass featureClass, QueryFilter filter)
        {
            return featureClass.Search(filter, true);
        }

        /// <summary>
        /// Unlike GetIds, this fetches all fields for the listed object IDs.
        /// </summary>
        public static RowCursor Search(FeatureClass featureClass, IEnumerable<long> oids)
        {
            QueryFilter queryFilter = new QueryFilter()
            {
                ObjectIDs = oids.ToList()
            };

            return featureClass.Search(queryFilter, true);
        }

        public static RowCursor Search(Table table, QueryFilter filter)
        {
            return table.Search(filter, true);
        }

        /// <summary>
        /// Any exception from Select is swallowed and null is returned, whereas the feature class
        /// overload below lets exceptions propagate.
        /// </summary>
        public static Selection Select(Table table, QueryFilter filter)
        {
            try
            {
                return table.Select(filter, ArcGIS.Core.Data.SelectionType.ObjectID, ArcGIS.Core.Data.SelectionOption.Normal);
            }
            catch
            {
                return null;
            }
        }

        public static Selection Select(FeatureClass featureClass, QueryFilter filter)
        {
            return featureClass.Select(filter, ArcGIS.Core.Data.SelectionType.ObjectID, ArcGIS.Core.Data.SelectionOption.Normal);
        }

        /// <summary>
        /// Compares codes by their string forms, so a short code 1 matches an int value 1, and the
        /// first match wins. A null value matches nothing and gives null.
        /// </summary>
        public static string GetDescriptiveValue(CodedValueDomain domain, object value)
        {
            string descriptiveValue = null;

            foreach (var codedValue in domain.GetCodedValuePairs())
            {
                if (codedValue.Key.ToString() == value?.ToString())
                {
                    descriptiveValue = codedValue.Value;
                    break;
                }
            }

            return descriptiveValue;
        }

        /// <summary>
        /// A coded value with a non-empty description is shown as the description followed by the
        /// raw code: code 2 labelled "Steel" gives "Steel (2)". Anything else gives
        /// FormatColumnValue's text.
        /// </summary>
        public static string GetColumnValue(Object columnValue, Domain domain)
        {
            string columnValueStr;
            if (domain != null && domain is CodedValueDomain)
            {

                string descriptiveValue = GetDescriptiveValue((CodedValueDomain)domain, columnValue);

                if (!string.IsNullOrEmpty(descriptiveValue))
                {
                    columnValueStr = descriptiveValue + " (" + FormatColumnValue(columnValue) + ")";
                }
                else
                {
                    columnValueStr = FormatColumnValue(columnValue);
                }
            }
            else
            {
                columnValueStr = FormatColumnValue(columnValue);
            }

            return columnValueStr;
        }

        /// <summary>
        /// Null and DBNull both render as the text NULL; other values use ToString.
        /// </summary>
        public static string FormatColumnValue(Object columnValue)
        {
            string columnValueStr;
            if (columnValue == null || columnValue == DBNull.Value)
            {
                columnValueStr = "NULL";
            }
            else
            {
                columnValueStr = columnValue.ToString();
            }

            return columnValueStr;
        }

        /// <summary>
        /// Finds the field by name, ignoring case, reads the row's subtype code, and returns that
        /// subtype's domain for the field. When that is null, the field's default domain is used
        /// instead.
        /// </summary>
        public static Domain GetDomain(string referenceColumn, int referenceColumnFieldIndex, Row row, TableDefinition tableDef)
        {
            #region Get existing CodedValueDomain
            Field referenceColumnField = tableDef.GetFields().FirstOrDefault(w => w.Name.ToUpper() == referenceColumn.ToUpper());

            // Assumes the table has a subtype field; otherwise the lookup throws. A null subtype
            // gives -1, which matches no subtype.
            object subtypeObject = row[tableDef.FindField(tableDef.GetSubtypeField())];
            int subTypeValue = subtypeObject is DBNull || subtypeObject == null ? -1 : Convert.ToInt32(subtypeObject);

            Subtype subType = tableDef.GetSubtypes().FirstOrDefault(w => w.GetCode() == subTypeValue);

            Domain columnDomain = referenceColumnField.GetDomain(subType);

            if (columnDomain == null)
            {
                columnDomain = referenceColumnField.GetDomain(null);
            }

            #endregion

            return columnDomain;
        }

        /// <summary>
        /// True only when the given index is the subtype field's index; a table without a subtype
        /// field gives false.
        /// </summary>
        public static bool IsReferenceColumnSubType(int referenceColumnFieldIndex, TableDefinition tableDef)
        {


            if (tableDef.GetSubtypeField() == null)
            {
                return false;
            }
            return referenceColumnFieldIndex == tableDef.FindField(tableDef.GetSubtypeField());
        }
    }
}
