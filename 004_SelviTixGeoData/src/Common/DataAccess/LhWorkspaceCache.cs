/*
 * Opens tables and feature classes from one geodatabase by full name and keeps each handle in a
 * dictionary, so later requests return the same object. A first open checks select permission.
 * When permission is missing it throws LhTablePermissionException and caches nothing. Each
 * successful open also records the dataset's feature dataset name, which GetDatasetInfo reads
 * back. Dispose releases every held handle through ClearCache.
 */
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.Util;
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Common.DataAccess
{
    public class LhWorkspaceCache : ILhWorkspaceCache, IDisposable
    {
        private readonly Geodatabase featureWorkspace;
        private readonly IDictionary<string, FeatureClass> featureClasses = new Dictionary<string, FeatureClass>();
        private readonly IDictionary<string, Table> tables = new Dictionary<string, Table>();

        /// <summary>
        /// Keyed by FullName like the handle dictionaries. ClearCache leaves it untouched, so info
        /// entries outlive the released handles.
        /// </summary>
        private readonly IDictionary<string, DatasetInfo> datasetInfos = new Dictionary<string, DatasetInfo>();

        public LhWorkspaceCache(Geodatabase featureWorkspace)
        {
            this.featureWorkspace = featureWorkspace;
        }

        /// <summary>
        /// Both names start as empty strings, so a table outside any feature dataset reads as ""
        /// rather than null.
        /// </summary>
        public class DatasetInfo
        {
            public DatasetInfo()
            {
                FeatureDataset = "";
                GeometricNetwork = "";
            }
            public string FeatureDataset { get; set; }
            public string GeometricNetwork { get; set; }
        }

        /// <summary>
        /// Returns null for any dataset not yet opened through this cache.
        /// </summary>
        public DatasetInfo GetDatasetInfo(LhDataset dataset)
        {
            return datasetInfos.ContainsKey(dataset.FullName) ? datasetInfos[dataset.FullName] : null;
        }

        public ArcGIS.Core.Data.Table OpenTable(LhDataset dataset)
        {
            // Feature classes are routed to their own dictionary instead of the plain table one.
            if (dataset is LhFeatureClass)
            {
                return OpenFeatureClass((LhFeatureClass)dataset);
            }

            ArcGIS.Core.Data.Table retVal;
            if (tables.ContainsKey(dataset.FullName))
            {
                retVal = tables[dataset.FullName];
            }
            else
            {
                retVal = featureWorkspace.OpenDataset<ArcGIS.Core.Data.Table>(dataset.FullName);

                if (EsriPermissionsUtil.HasSelectPermissions(retVal))
                {
                    tables[dataset.FullName] = retVal;
                }
                else
                {
                    throw new LhTablePermissionException(dataset.FullName);
                }
            }

            // Runs on cache hits as well and rebuilds the info entry each time. OpenFeatureClass
            // records it only on the first open.
            AddDatasetInfo(dataset.FullName, retVal);

            return retVal;
        }

        private void AddDatasetInfo(string fullName, ArcGIS.Core.Data.Table table)
        {
            string geometricNetwork = "";
            string featureDataset = "";

            // Only feature classes can sit in a feature dataset, so a plain table keeps the empty
            // name.
            if (table is FeatureClass)
            {
                FeatureClass featureClass = (FeatureClass)table;

                // GetFeatureDataset gives null for a class at the geodatabase root, which leaves
                // the name empty.
                if (featureClass.GetFeatureDataset() != null)
                {
                    featureDataset = featureClass.GetFeatureDataset().GetName();
                }
            }

            datasetInfos[fullName] = new DatasetInfo()
            {
                FeatureDataset = featureDataset,
                GeometricNetwork = geometricNetwork
            };
        }

        public ArcGIS.Core.Data.FeatureClass OpenFeatureClass(LhFeatureClass lhFeatureClass)
        {
            FeatureClass retVal;
            if (featureClasses.ContainsKey(lhFeatureClass.FullName))
            {
                retVal = featureClasses[lhFeatureClass.FullName];
            }
            else
            {
                retVal = featureWorkspace.OpenDataset<ArcGIS.Core.Data.FeatureClass>(lhFeatureClass.FullName);

                // A dataset without select permission is never stored, so every later request
                // opens and checks it again.
                if (EsriPermissionsUtil.HasSelectPermissions(retVal))
                {
                    featureClasses[lhFeatureClass.FullName] = retVal;
                }
                else
                {
                    throw new LhTablePermissionException(lhFeatureClass.FullName);
                }

                AddDatasetInfo(lhFeatureClass.FullName, retVal);
            }

            return retVal;
        }

        internal void ClearCache()
        {
            // Since we retain these handles to the datasets/definitions,
            // we need to release them properly to avoid exceeding the DBMS table locks allowed limit
            foreach (KeyValuePair<String, FeatureClass> kvp in featureClasses)
            {
                kvp.Value.Dispose();
            }
            // Emptied after disposing, so a later open fetches a fresh handle instead of returning
            // a disposed one.
            featureClasses.Clear();

            foreach (KeyValuePair<String, ArcGIS.Core.Data.Table> kvp in tables)
            {
                kvp.Value.Dispose();
            }
            tables.Clear();
        }

        /// <summary>
        /// Only the cached handles are released; the geodatabase passed to the constructor is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
            ClearCache();
        }
    }
}
