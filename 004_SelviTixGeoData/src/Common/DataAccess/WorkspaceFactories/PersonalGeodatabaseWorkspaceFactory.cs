/*
 * Opens personal geodatabase workspaces from a file through the Access workspace factory and does
 * no workspace caching.
 */
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using log4net;

namespace SelviTix.GeoData.Common.DataAccess.WorkspaceFactories {
  public class PersonalGeodatabaseWorkspaceFactory : IWorkspaceFactory {
    public IWorkspace Create(string connectionString) {
      ESRI.ArcGIS.Geodatabase.IWorkspaceFactory workspaceFact = new AccessWorkspaceFactoryClass();
      // The connection string is used directly as the file path, and 0 is passed as the parent
      // window handle.
      return workspaceFact.OpenFromFile(connectionString, 0);
    }

    public IWorkspaceFactoryCache Cache {
      get {
        return new WorkspaceFactoryCacheNull();
      }
    }
  }
}
