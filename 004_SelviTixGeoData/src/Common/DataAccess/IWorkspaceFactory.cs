using ArcGIS.Core.Data;

namespace SelviTix.GeoData.Common.DataAccess
{
    /// <summary>
    /// each IWorkspaceFactory must implement the ability
    /// to create a geodatabase from a connection string
    /// based on the type of geodatabase.
    /// </summary>
    public interface IWorkspaceFactory
    {
        /// <summary>
        /// Each factory expects a connection string in the form its geodatabase type needs.
        /// </summary>
        Geodatabase Create(string connectionString);
        /// <summary>
        /// May be null or a no-op depending on the factory.
        /// </summary>
        IWorkspaceFactoryCache Cache { get; }
    }
}
