/*
 * Contract for opening a feature workspace from a connection string.
 */
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.Desktop.WorkspaceFactories
{
    public interface IFeatureWorkspaceFactory
    {
        IFeatureWorkspace Create(string connectionString);
    }
}
