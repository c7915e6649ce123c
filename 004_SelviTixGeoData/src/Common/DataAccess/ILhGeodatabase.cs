/*
 * Contract for one open geodatabase as the rest of the code sees it. It gives its kind and SDE
 * backend, its schema (columns, feature classes and tables keyed by string, domains) and dataset
 * lookup by name, row or numeric id. It also exposes the owner, the raw Workspace with its handle
 * cache, grid and test queries, and an ownership check. Disposing it ends its use.
 */
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.Util;
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Common.DataAccess
{
    public interface ILhGeodatabase : IDisposable
    {
        GeodatabaseProperties Properties { get; }

        GeodatabaseType GeodatabaseType { get; }

        SdeConnectionType SdeConnectionType { get; }

        LhColumn[] AllColumns { get; }

        LhStringKeyDictionary<LhFeatureClass> FeatureClasses { get; }

        LhStringKeyDictionary<LhTable> Tables { get; }

        Domains Domains { get; }

        LhDataset GetDataset(String name);

        LhDataset GetDataset(ArcGIS.Core.Data.Row row);

        LhDataset GetDataset(int dsid);

        String DbOwner { get; }

        Geodatabase Workspace { get; }

        ILhWorkspaceCache WorkspaceCache { get; }

        IList<GridInfo> GetGridInfo(String tableName, String whereClause, int cutoff);

        void GetTestInfo(string tableName, out string featureDataset, out string geometricNetwork);

        bool IsOwner(String tableName);
    }
}
