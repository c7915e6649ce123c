using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.WorkspaceFactories
{
    public partial class FeatureWorkspaceFactory
    {
        /// <summary>
        /// Opens a file geodatabase from the path of its .gdb folder.
        /// </summary>
        private sealed partial class SuffixWorkspaceOpener
        {
            public IWorkspace OpenWorkspace(string connectionString)
            {
                return new FileGDBWorkspaceFactoryClass().OpenFromFile(connectionString, 0);
            }
        }

        /// <summary>
        /// Opens an enterprise geodatabase from the path of its connection file.
        /// </summary>
        private sealed partial class FallbackWorkspaceOpener
        {
            public IWorkspace OpenWorkspace(string connectionString)
            {
                return new SdeWorkspaceFactoryClass().OpenFromFile(connectionString, 0);
            }
        }
    }
}
