/*
 * Decides whether a table, feature class or dataset name can be written to by reading its SQL
 * privilege flags. Every public overload reduces its argument to an ISQLPrivilege and passes it to
 * the private check. That check requires delete, insert and update all to be granted. Any object
 * whose name does not expose ISQLPrivilege is treated as writable.
 */
using System;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.GeoData.RandomSampler.Esri
{
    public class EsriPermissionsUtil
    {
        public static Boolean HasWritePermissions(ITable table)
        {
            var dataset = (IDataset) table;
            return HasWritePermissions(dataset);
        }
        
        public static bool HasWritePermissions(IFeatureClass featureClass)
        {
            var hasPermissions = true;
            // A feature class inside a feature dataset is judged by the feature dataset's
            // privileges, not its own; if that dataset's name lacks ISQLPrivilege, the result
            // stays true.
            var featureDataset = featureClass.FeatureDataset;
            if (featureDataset == null)
            {
                var dataset = (IDataset) featureClass;
                hasPermissions = HasWritePermissions(dataset);
            }
            else if (featureDataset.FullName is ISQLPrivilege)
            {
                var sqlPrivilege = (ISQLPrivilege) featureDataset.FullName;
                hasPermissions = HasWritePermissions(sqlPrivilege);
            }

            return hasPermissions;
        }

        public static bool HasWritePermissions(IDatasetName datasetName)
        {
            var hasPermissions = true;
            if (datasetName is ISQLPrivilege)
            {
                var sqlPrivilege = (ISQLPrivilege) datasetName;
                hasPermissions = HasWritePermissions(sqlPrivilege);
            }

            return hasPermissions;
        }

        public static bool HasWritePermissions(IDataset dataset)
        {
            var hasPermissions = true;
            if (dataset.FullName is ISQLPrivilege)
            {
                var sqlPrivilege = (ISQLPrivilege) dataset.FullName;
                hasPermissions = HasWritePermissions(sqlPrivilege);
            }

            return hasPermissions;
        }

        /// <summary>
        /// For example, a value granting insert and update but not delete fails the first test, and
        /// the method returns false.
        /// </summary>
        private static bool HasWritePermissions(ISQLPrivilege sqlPrivledges)
        {
            // Each test checks one flag bit of the privilege value; flags are tested individually.
            return ((sqlPrivledges.SQLPrivileges & (int)esriSQLPrivilege.esriDeletePrivilege) != 0
                && (sqlPrivledges.SQLPrivileges & (int)esriSQLPrivilege.esriInsertPrivilege) != 0
                && (sqlPrivledges.SQLPrivileges & (int)esriSQLPrivilege.esriUpdatePrivilege) != 0);
        }
    }
}
