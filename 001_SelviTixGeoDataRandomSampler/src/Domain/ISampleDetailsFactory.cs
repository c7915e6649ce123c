namespace SelviTix.GeoData.RandomSampler.Domain
{
    using SelviTix.GeoData.RandomSampler.DataAccess;

    /// <summary>
    /// This interface describes a factory to create SampleDetails from the associated DTO object.
    /// </summary>
    public interface ISampleDetailsFactory
    {
        /// <summary>
        /// Creates the sample details object.
        /// </summary>
        /// <param name="serializer">Serializer used to unserialize objects</param>
        /// <param name="dto">Object to create from</param>
        /// <returns>SampleDetails object</returns>
        SampleDetails CreateSampleDetails(IMemoryStreamSerializer serializer, SampleDetailsDto dto);
    }
}
