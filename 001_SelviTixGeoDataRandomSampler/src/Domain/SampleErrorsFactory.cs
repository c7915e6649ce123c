using SelviTix.GeoData.RandomSampler.DataAccess;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Factory to create <see cref="SampleErrors"/>
    /// </summary>
    class SampleErrorsFactory : ISampleErrorsFactory
    {
        /// <summary>
        /// Creates the sample errors.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        /// <param name="dto">The dto.</param>
        public SampleErrors CreateSampleErrors(IMemoryStreamSerializer serializer, SampleErrorDto dto)
        {
            SampleErrors sampleErrors = new SampleErrors { SampleId = dto.Id };
            // A null blob leaves Errors as an empty array instead of failing.
            if (dto.Blob != null)
            {
                sampleErrors.Errors = (SampleErrors.Error[])serializer.UnSerialize(
                    dto.Blob,
                    typeof(SampleErrors.Error[]));
            }
            return sampleErrors;
        }
    }
}
