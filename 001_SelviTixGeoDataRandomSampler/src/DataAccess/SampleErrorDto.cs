/*
 * A sample record carrying the ErrorDetails blob, which is null when that field is empty.
 */
using ESRI.ArcGIS.esriSystem;

namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    public class SampleErrorDto : SampleDbRowDto
    {
        public IMemoryBlobStream Blob { get; set; }
    }
}
