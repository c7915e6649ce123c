using SelviTix.GeoData.RandomSampler.DataAccess;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>Factory to create dtos from the domain model layer</summary>
    class SampleErrorDtoFactory : ISampleErrorDtoFactory
    {
        /// <summary>
        /// Creates the sample errors dto.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        /// <param name="details">The details.</param>
        /// <returns></returns>
        public SampleErrorDto CreateSampleErrorDto(IMemoryStreamSerializer serializer, SampleErrors details)
        {
            // Only the Errors array is serialized. SampleId goes into the dto Id instead.
            var memoryStream = serializer.SerializeToStream(details.Errors);

            var sampleErrorDto = new SampleErrorDto
            {
                Id = details.SampleId,
                Blob = memoryStream
            };
            return sampleErrorDto;
        }
    }
}
