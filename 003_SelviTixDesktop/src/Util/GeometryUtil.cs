/*
 * Derives geometries from features picked by a query filter: a single polygon from the union of
 * their shapes, a geometry bag of their shapes, or a buffer. Each union or bag binds an
 * EnumFeatureGeometry to either a selection set or a whole feature class, and ArcObjects builds
 * the result from it. BufferGeometryByFeet converts a distance in feet into the geometry's own
 * coordinate units before buffering.
 */
namespace SelviTix.Desktop.Util
{
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using System;

    public static class GeometryUtil
    {
        public static IPolygon CreatePolygon(IQueryFilter queryFilter, ISelectionSet selectionSet)
        {
            try
            {
                EnumFeatureGeometryClass enumeration = new EnumFeatureGeometryClass();
                enumeration.BindGeometrySource(queryFilter, selectionSet);
                ITopologicalOperator topologicalOperator = new PolygonClass();
                topologicalOperator.ConstructUnion(enumeration);
                topologicalOperator.Simplify();
                // An empty union, as when no features match, returns null, and any exception also
                // returns null, so a null result does not tell the two cases apart.
                if (!((IPolygon)topologicalOperator).IsEmpty)
                {
                    return (IPolygon)topologicalOperator;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Works like the selection-set overload but draws its shapes from the whole feature class,
        /// filtered by queryFilter.
        /// </summary>
        public static IPolygon CreatePolygon(IQueryFilter queryFilter, IFeatureClass featureClass)
        {
            try
            {
                EnumFeatureGeometryClass geometryClass = new EnumFeatureGeometryClass();
                geometryClass.BindGeometrySource(queryFilter, featureClass);
                ITopologicalOperator topologicalOperator = new PolygonClass();
                topologicalOperator.ConstructUnion(geometryClass);
                topologicalOperator.Simplify();
                if (!((IPolygon)topologicalOperator).IsEmpty)
                {
                    return (IPolygon)topologicalOperator;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static IGeometry CreateGeometryBag(IQueryFilter queryFilter, ISelectionSet selectionSet)
        {
            EnumFeatureGeometryClass geometryClass = new EnumFeatureGeometryClass();
            geometryClass.BindGeometrySource(queryFilter, selectionSet);

            GeometryEnvironmentClass geometryObj = new GeometryEnvironmentClass();
            // Unlike CreatePolygon, exceptions here reach the caller, and an empty enumeration is
            // not turned into null.
            return geometryObj.CreateGeometryFromEnumerator(geometryClass);
        }

        public static IGeometry BufferGeometry(IGeometry geometry, double distance)
        {
            // The distance is in the geometry's own coordinate units; the cast throws if the
            // geometry lacks ITopologicalOperator.
            ITopologicalOperator topologicalOperator = (ITopologicalOperator)geometry;
            return topologicalOperator.Buffer(distance);
        }

        /// <summary>
        /// distance is in feet. Example: 10 ft becomes 3.048 m, then is divided by the coordinate
        /// unit's conversion factor; for a projected system in feet (factor 0.3048) the buffer is
        /// 10 units. For a geographic system the factor is times the spheroid's semi-major axis,
        /// which gives metres per unit at the equator.
        /// </summary>
        public static IGeometry BufferGeometryByFeet(IGeometry geometry, double distance)
        {
            ESRI.ArcGIS.Geometry.ISpatialReference sr = geometry.SpatialReference;
            // Stays 1.0 when the spatial reference is null or of another kind, so the distance is
            // then used as metres.
            double sourceToWebMercatorFactor = 1.0;
            if (sr is IGeographicCoordinateSystem)
            {
                var gcs = (IGeographicCoordinateSystem)sr;
                var gcsUnit = gcs.CoordinateUnit;
                // For degrees the factor is about 0.0174533 radians per degree; times a 6378137 m
                // axis, that gives about 111319 m per degree.
                sourceToWebMercatorFactor = gcsUnit.ConversionFactor * gcs.Datum.Spheroid.SemiMajorAxis;
            }
            else if (sr is IProjectedCoordinateSystem)
            {
                var pcs = (IProjectedCoordinateSystem)sr;
                var gcsUnit = pcs.CoordinateUnit;
                // The linear unit's factor is metres per unit, for example 1.0 for metres.
                sourceToWebMercatorFactor = gcsUnit.ConversionFactor;
            }
            //----- Convert distance to meters
            ESRI.ArcGIS.esriSystem.IUnitConverter converter = new ESRI.ArcGIS.esriSystem.UnitConverterClass();
            double distanceMeters = converter.ConvertUnits(distance, ESRI.ArcGIS.esriSystem.esriUnits.esriFeet, ESRI.ArcGIS.esriSystem.esriUnits.esriMeters);
            //----- Convert meters to source spatial reference
            distanceMeters /= sourceToWebMercatorFactor;
            ITopologicalOperator topologicalOperator = (ITopologicalOperator)geometry;
            IGeometry bufferedGeometry = topologicalOperator.Buffer(distanceMeters);
            return bufferedGeometry;
        }

        public static IGeometry CreateGeometryBag(IFeatureClass featureClass, IQueryFilter queryFilter)
        {
            EnumFeatureGeometryClass geometryClass = new EnumFeatureGeometryClass();
            // Its argument order is the reverse of the selection-set overload, and it enumerates
            // matching features across the whole class.
            geometryClass.BindGeometrySource(queryFilter, featureClass);

            GeometryEnvironmentClass geometryObj = new GeometryEnvironmentClass();
            return geometryObj.CreateGeometryFromEnumerator(geometryClass);
        }

    }
}
