/*
 * Carries the utility network, domain network name and tolerance setting read by the
 * disconnected-edge generator.
 */
using ArcGIS.Core.Data.UtilityNetwork;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
	public class ConnectivityGeneratorData : GeneratorData
	{
		public UtilityNetworkDefinition UtilityNetwork { get; set; }

		public string DomainNetworkName { get; set; }

		public bool UseTolerance { get; set; }
	}
}
