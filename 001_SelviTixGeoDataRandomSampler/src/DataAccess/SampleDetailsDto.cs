/*
 * A sample record carrying the SampleDetails blob, which is null when that field is empty.
 */
using ESRI.ArcGIS.esriSystem;

namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    public class SampleDetailsDto : SampleDbRowDto
    {
        public IMemoryBlobStream Blob { get; set; }
    }
}
