using SelviTix.GeoData.RandomSampler.DataAccess;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Factory for creating dtos for <see cref="SampleDetails"/>
    /// </summary>
    class SampleDetailsDtoFactory : ISampleDetailsDtoFactory
    {
        /// <summary>
        /// Creates the sample details dto.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        /// <param name="details">The details.</param>
        /// <returns></returns>
        public SelviTix.GeoData.RandomSampler.DataAccess.SampleDetailsDto CreateSampleDetailsDto(IMemoryStreamSerializer serializer, SampleDetails details)
        {
            var blobMemoryStream = serializer.SerializeToStream(details);

            // Only the id, name and blob are set. The audit fields and the lock are left at their
            // defaults.
            var detailsDto = new SampleDetailsDto
            {
                Id = details.SampleId,
                SampleName = details.SampleName,
                Blob = blobMemoryStream

                // We do not set the last edited, last edited by, created date time, or locked flag.
                // Let the locking methods or saving methods set them as neccessary.    
            };
            return detailsDto;
        }
    }
}
