/*
 * Builds geodatabase filters: attribute filters from a where clause, spatial filters tied to a
 * feature class's shape field and spatial reference, and simple where clauses checked against a
 * table's fields. The shorter spatial overloads delegate to the three-argument version, which sets
 * the geometry field, the output spatial reference and the relation. The where-clause overload
 * then limits output to OBJECTID.
 */
namespace SelviTix.Desktop.Util
{
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;

    public static class FilterUtil
    {
        public static QueryFilterClass CreateQueryFilter(string whereClause)
        {
            QueryFilterClass queryFilter = null;
            // A null or empty clause returns null instead of a filter, so callers must check the
            // result.
            if (!string.IsNullOrEmpty(whereClause))
            {
                queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = whereClause;
            }
            return queryFilter;
        }

        public static QueryFilterClass CreateQueryFilter(string whereClause, string subFields)
        {
            QueryFilterClass queryFilter = null;
            if (!string.IsNullOrEmpty(whereClause))
            {
                queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = whereClause;
                // Sub-fields apply only when the where clause is non-empty; otherwise they are
                // dropped along with the null result.
                queryFilter.SubFields = subFields;
            }
            return queryFilter;
        }

        public static ISpatialFilter CreateSpatialFilterFromGeometry(IGeometry geometry, IFeatureClass featureClass, esriSpatialRelEnum spatialRel)
        {
            IGeoDataset geoDataset = featureClass as IGeoDataset;
            SpatialFilterClass filter = new SpatialFilterClass();

            filter.Geometry = geometry;

            string shapeFieldName = featureClass.ShapeFieldName;

            filter.GeometryField = shapeFieldName;
            // Output geometries come back in the feature class's own spatial reference, keyed by
            // its shape field name.
            filter.set_OutputSpatialReference(shapeFieldName, geoDataset.SpatialReference);
            filter.SpatialRel = spatialRel;
            return filter;
        }

        public static ISpatialFilter CreateSpatialFilterFromGeometry(IGeometry geometry, IFeatureClass featureClass)
        {
            return CreateSpatialFilterFromGeometry(geometry, featureClass, esriSpatialRelEnum.esriSpatialRelIntersects);
        }

        public static ISpatialFilter CreateSpatialFilterFromGeometry(IGeometry geometry, IFeatureClass featureClass, string whereClause)
        {
            ISpatialFilter filter = CreateSpatialFilterFromGeometry(geometry, featureClass, esriSpatialRelEnum.esriSpatialRelIntersects);
            // Limits fetched fields to OBJECTID; a null or empty where clause is passed through
            // unchanged.
            filter.SubFields = "OBJECTID";
            filter.WhereClause = whereClause;
            return filter;
        }

        public static string CreateSimpleWhereClause(IFeatureClass featureClass, string fieldName, object fieldValue)
        {
            string str = string.Empty;
            // An unsupported field gives an empty string rather than an exception; the ITable
            // overload below behaves the same way.
            if (EsriFieldsUtil.IsFieldSupported(featureClass, fieldName))
            {
                str = EsriFieldsUtil.GetFieldValueSyntax(featureClass, fieldName, fieldValue);
            }
            return str;
        }

        public static string CreateSimpleWhereClause(ITable table, string fieldName, object fieldValue)
        {
            string str = string.Empty;
            if (EsriFieldsUtil.IsFieldSupported(table, fieldName))
            {
                str = EsriFieldsUtil.GetFieldValueSyntax(table, fieldName, fieldValue);
            }
            return str;
        }
    }
}
