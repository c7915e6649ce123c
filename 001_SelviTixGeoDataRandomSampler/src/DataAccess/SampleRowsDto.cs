/*
 * A sample record carrying the SampleRows blob, which is null when that field is empty.
 */
using ESRI.ArcGIS.esriSystem;

namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    public class SampleRowsDto : SampleDbRowDto
    {
        public IMemoryBlobStream Blob { get; set; }
    }
}
