namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// An interface defining a small DAO from mapping the SampleErrorDto to the persistent store.
    /// This is a pure conversion from a domain strongly-typed object to the persistent store.
    /// </summary>
    public interface ISampleErrorsRepository
    {
        /// <summary>
        /// Get error details by sample Id.
        /// </summary>
        /// <param name="sampleId">Sample Id to get errors for</param>
        /// <returns>Sample Errors based on the sample Id, or empty sample errors if SampleId not found.</returns>
        SampleErrors GetErrorDetailsBySampleId(int sampleId);

        /// <summary>
        /// Saves the given details. Calling this REPLACES the previous behavior of (1) delete + create new row OR (2) create new row.
        /// </summary>
        /// <param name="details">Details to save</param>
        void Save(SampleErrors details);
    }
}
