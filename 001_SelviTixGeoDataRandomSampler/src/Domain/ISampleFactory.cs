namespace SelviTix.GeoData.RandomSampler.Domain
{
    using SelviTix.GeoData.RandomSampler.DataAccess;

    /// <summary>
    /// This interface describes a factory to create Sample from the associated DTO object.
    /// </summary>
    public interface ISampleFactory
    {
        /// <summary>
        /// Creates the sample object.
        /// </summary>
        /// <param name="serializer">Serializer used in schema</param>
        /// <param name="dto">Object to create from</param>
        /// <param name="isVersionUpdatedNeeded">Output parameter will be true if the version on the dto does not match the current version</param>
        /// <returns>Sample object</returns>
        Sample CreateSample(IMemoryStreamSerializer serializer, SampleDto dto, out bool isVersionUpdatedNeeded);
    }
}
