/*
 * Extends the generator input with the geometric network name and the tolerance flag read by the
 * connectivity generator.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    public class GNConnectivityGeneratorData : GeneratorData
    {
        public string GeometricNetwork { get; set; }
        public bool UseTolerance { get; set; }
    }
}
