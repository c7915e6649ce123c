/*
 * Opens an enterprise geodatabase from a database connection file whose path is given as a URI
 * string. A string that Uri cannot parse throws before any connection is attempted.
 */
using ArcGIS.Core.Data;
using System;

namespace SelviTix.GeoData.Common.DataAccess.WorkspaceFactories
{
    internal class SdeWorkspaceFactory : IWorkspaceFactory
    {
        /// <summary>
        /// Holds the workspace it was built for and an enabled flag that starts true.
        /// </summary>
        class SdeWorkspaceFactoryCache : IWorkspaceFactoryCache
        {
            private readonly Geodatabase workspace;
            private bool enabled;

            internal SdeWorkspaceFactoryCache(Geodatabase workspace)
            {
                this.workspace = workspace;
                enabled = true;
            }
           
            public void Dispose()
            {
                DisableCache();
            }

            private void DisableCache()
            {
                // The flag only ever goes from true to false, so a second Dispose does nothing.
                if (enabled)
                {
                    enabled = false;
                }
            }
        }

        private SdeWorkspaceFactoryCache cache;

        public Geodatabase Create(string connectionString)
        {
            DatabaseConnectionFile dbConnection = new DatabaseConnectionFile(new Uri(connectionString));
            var gdb =  new Geodatabase(dbConnection);

            return gdb;
        }

        public IWorkspaceFactoryCache Cache { get { return cache; } }
    }
}
