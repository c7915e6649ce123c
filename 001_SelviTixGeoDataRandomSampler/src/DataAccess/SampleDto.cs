/*
 * A full sample record that groups its details, rows and error DTOs, each built from the same
 * table row.
 */
namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    public class SampleDto : SampleDbRowDto
    {
        public SampleDetailsDto SampleDetails { get; set; }
        public SampleRowsDto Rows { get; set; }
        public SampleErrorDto Errors { get; set; }
    }
}
