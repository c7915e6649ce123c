namespace SelviTix.GeoData.RandomSampler.Domain
{
    using DataAccess;

    /// <summary>
    /// This interface describes the creation of a SampleDto.
    /// </summary>
    public interface ISampleDtoFactory
    {
        /// <summary>
        /// Creates the sample dto object from the given sample.
        /// </summary>
        /// <param name="serializer">Serializer used in schema</param>
        /// <param name="sample">Sample to convert</param>
        /// <returns>SampleDto object</returns>
        SampleDto CreateSampleDto(IMemoryStreamSerializer serializer, Sample sample);
    }
}
