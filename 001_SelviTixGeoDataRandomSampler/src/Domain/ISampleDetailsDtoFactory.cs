namespace SelviTix.GeoData.RandomSampler.Domain
{
    using DataAccess;

    /// <summary>
    /// Interface describing the conversion from SampleDetails to SampleDetailsDto.
    /// </summary>
    public interface ISampleDetailsDtoFactory
    {
        /// <summary>
        /// Creates a sample details data transfer object from the sample details.
        /// </summary>
        /// <param name="serializer">Serializer used to serialize objects into nondefined data</param>
        /// <param name="details">Details to convert</param>
        /// <returns>SampleDetailsDto object</returns>
        SampleDetailsDto CreateSampleDetailsDto(IMemoryStreamSerializer serializer, SampleDetails details);
    }
}
