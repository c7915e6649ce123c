namespace SelviTix.GeoData.RandomSampler.Domain
{
    using SelviTix.GeoData.RandomSampler.DataAccess;

    /// <summary>
    /// This interface describes a factory to create SampleErrors from the associated DTO object.
    /// </summary>
    public interface ISampleErrorsFactory
    {
        /// <summary>
        /// Creates the sample errors object.
        /// </summary>
        /// <param name="serializer">Serializer used in schema</param>
        /// <param name="dto">Object to create from</param>
        /// <returns>SampleErrors object</returns>
        SampleErrors CreateSampleErrors(IMemoryStreamSerializer serializer, SampleErrorDto dto);
    }
}
