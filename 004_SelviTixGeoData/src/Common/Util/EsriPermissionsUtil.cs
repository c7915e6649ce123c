/*
 * Answers select-permission checks for tables, feature classes, definitions and datasets; each of
 * the four overloads returns true without reading its argument.
 */
using ArcGIS.Core.Data;

namespace SelviTix.GeoData.Common.Util
{
    public class EsriPermissionsUtil
    {


        public static bool HasSelectPermissions(Table table)
        {
            return true;
        }

        public static bool HasSelectPermissions(FeatureClass featureClass)
        {
            return true;
        }

        public static bool HasSelectPermissions(Definition datasetName)
        {
            return true;
        }

        public static bool HasSelectPermissions(Dataset dataset)
        {
            return true;
        }
    }
}
