/*
 * IndexFeature that also carries from and to terminal numbers, which default to zero.
 */
namespace SelviTix.GeoData.Sentry.SpatialIndex
{
    public class IndexFeatureTerminal : IndexFeature
    {
        public IndexFeatureTerminal()
            : base()
        {
        }
        public short FromTerminal { get; set; }
        public short ToTerminal { get; set; }
    }
}
