/*
 * Opens a file geodatabase from a path given as a URI string; a string Uri cannot parse throws
 * before any open.
 */
using ArcGIS.Core.Data;
using System;

namespace SelviTix.GeoData.Common.DataAccess.WorkspaceFactories
{
    internal class FileGeodatabaseWorkspaceFactory : IWorkspaceFactory
    {
        public Geodatabase Create(string connectionString)
        {
            var dbConnection = new FileGeodatabaseConnectionPath(new Uri(connectionString));
            var gdb = new Geodatabase(dbConnection);

            return gdb;
        }

        /// <summary>
        /// Returns a fresh WorkspaceFactoryCacheNull on every read rather than a shared instance.
        /// </summary>
        public IWorkspaceFactoryCache Cache { get { return new WorkspaceFactoryCacheNull(); } }
    }
}
