using SelviTix.GeoData.RandomSampler.DataAccess;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Factory for creating data access layer <see cref="SampleDto"/>.
    /// </summary>
    class SampleDtoFactory : ISampleDtoFactory
    {
        /// <summary>
        /// Creates the sample dto.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        /// <param name="sample">The sample.</param>
        /// <returns>
        /// The data transfer object to store in the data access layer.
        /// </returns>
        public SampleDto CreateSampleDto(IMemoryStreamSerializer serializer, Sample sample)
        {
            // Details and rows are serialized into separate blobs. Errors are not included in this
            // dto.
            var detailsMemoryStream = serializer.SerializeToStream(sample.Details);

            var rowsMemoryStream = serializer.SerializeToStream(sample.Rows);

            var sampleDto = new SampleDto
            {
                Id = sample.Details.SampleId,
                SampleName = sample.Details.SampleName,
                Rows = new SampleRowsDto { Blob = rowsMemoryStream },
                SampleDetails = new SampleDetailsDto
                {
                    Blob = detailsMemoryStream
                }
            };
            return sampleDto;
        }
    }
}
