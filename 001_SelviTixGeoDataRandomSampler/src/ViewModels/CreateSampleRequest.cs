/*
 * Pairs a sample's settings with the layers whose records are sampled into it.
 */
using SelviTix.GeoData.RandomSampler.Domain;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    public class CreateSampleRequest
    {
        public SampleDetails SampleDetails { get; set; }
        public IEsriDatasetDetails[] Layers { get; set; }
    }
}
