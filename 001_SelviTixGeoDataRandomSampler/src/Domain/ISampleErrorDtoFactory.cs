namespace SelviTix.GeoData.RandomSampler.Domain
{
    using SelviTix.GeoData.RandomSampler.DataAccess;

    /// <summary>
    /// This interface describes a factory to create SampleErrorDto.
    /// </summary>
    public interface ISampleErrorDtoFactory
    {
        /// <summary>
        /// Creates the sample error dto object from the given sample errors.
        /// </summary>
        /// <param name="serializer">Serializer used in schema</param>
        /// <param name="details">SampleErrors to convert into SampleErrorDto object.</param>
        /// <returns>SampleErrorDto object</returns>
        SampleErrorDto CreateSampleErrorDto(IMemoryStreamSerializer serializer, SampleErrors details);
    }
}
