/*
 * Contract for opening Table and FeatureClass handles from LhDataset descriptors; disposable.
 */
using ArcGIS.Core.Data;
using System;

namespace SelviTix.GeoData.Common.DataAccess
{
    public interface ILhWorkspaceCache : IDisposable
    {
        ArcGIS.Core.Data.Table OpenTable(LhDataset lhDataset);
        FeatureClass OpenFeatureClass(LhFeatureClass lhFeatureClass);
    }
}
