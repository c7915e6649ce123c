/*
 * Opens a feature workspace from a connection string by choosing an opener from its ending: a .gdb
 * suffix picks one opener and any other string the fallback. The workspace it opens is cast to
 * IFeatureWorkspace.
 */
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.WorkspaceFactories
{
    public partial class FeatureWorkspaceFactory : IFeatureWorkspaceFactory
    {
        public IFeatureWorkspace Create(string connectionString)
        {
            IWorkspaceOpener factory;
            // ToUpper makes the suffix check case-insensitive, so both .gdb and .GDB match.
            if (connectionString.ToUpper().EndsWith(".GDB"))
            {
                factory = new SuffixWorkspaceOpener();
            }
            else
            {
                factory = new FallbackWorkspaceOpener();
            }

            return (IFeatureWorkspace)factory.OpenWorkspace(connectionString);
        }

        private sealed partial class SuffixWorkspaceOpener : IWorkspaceOpener
        {
        }

        private sealed partial class FallbackWorkspaceOpener : IWorkspaceOpener
        {
        }

        internal interface IWorkspaceOpener
        {
            IWorkspace OpenWorkspace(string connectionString);
        }
    }
}
