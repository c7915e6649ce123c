namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// An interface defining a small DAO from mapping a SampleDetails and behavior to the persistent store.
    /// This is a pure conversion from a domain strongly-typed object to the persistent store.
    /// </summary>
    public interface ISampleDetailsRepository : IAbstractSampleRepository
    {
        /// <summary>
        /// Gets the given details by its Id.
        /// </summary>
        /// <param name="id">Unique sample Id</param>
        /// <returns>SampleDetails found, or null if not found.</returns>
        SampleDetails GetDetailsById(int id);

        /// <summary>
        /// Saves the given details.
        /// </summary>
        /// <param name="sample">Details to save.</param>
        void Save(SampleDetails sample);

        /// <summary>
        /// Get all the sample details.
        /// </summary>
        /// <returns>Sample details found, or empty array if not found.</returns>
        SampleDetails[] GetAll();
    }
}
