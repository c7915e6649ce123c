/*
 * An IWorkspaceFactoryCache that holds nothing, so disposing it has no effect.
 */
namespace SelviTix.GeoData.Common.DataAccess
{
	internal class WorkspaceFactoryCacheNull : IWorkspaceFactoryCache
	{
		#region IWorkspaceFactoryCache Members

		public void Dispose()
		{ }

		#endregion
	}
}
