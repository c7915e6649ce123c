using System;

namespace SelviTix.GeoData.Common.DataAccess
{
    /// <summary>
    /// A workspace factory's cache; disposing it releases whatever the factory keeps.
    /// </summary>
    public interface IWorkspaceFactoryCache : IDisposable
    {
    }
}
