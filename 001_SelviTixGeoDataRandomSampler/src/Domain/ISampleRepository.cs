namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// An interface defining a small DAO from mapping the Sample to the persistent store.
    /// This is a pure conversion from a domain strongly-typed object to the persistent store.
    /// </summary>
    public interface ISampleRepository : IAbstractSampleRepository
    {
        /// <summary>
        /// Creates the initial sample from the given sample oids. Will also create the
        /// initial sample error objects as a member of the sample.
        /// </summary>
        /// <param name="details">Details associated with the sample</param>
        /// <param name="sampleOids">Random sample oids</param>
        void CreateSample(SampleDetails details, SampleOid[] sampleOids);

        /// <summary>
        /// Persists the given sample.  
        /// </summary>
        /// <param name="sample">Sample to save, must not be null.</param>
        void Save(Sample sample);

        /// <summary>
        /// Deletes the given sample.
        /// </summary>
        /// <param name="sample">Sample to delete.</param>
        void Delete(SampleDetails sample);

        /// <summary>
        /// Gets a sample Sample by name.
        /// </summary>
        /// <param name="sampleName">Sample name.</param>
        /// <returns>Sample object, or null if object not found.</returns>
        Sample GetSampleByName(string sampleName);

        /// <summary>
        /// Gets a sample Sample by Id.
        /// </summary>
        /// <param name="sampleId">Unique sample id</param>
        /// <returns>Sample object, or null if object not found.</returns>
        Sample GetSampleById(int sampleId);

        /// <summary>
        /// Determines if given sample name is unique.
        /// </summary>
        /// <param name="sampleName">Sample name to check.</param>
        /// <returns>True if is unique; otherwise false.</returns>
        bool IsSampleNameUnique(string sampleName);
    }
}
