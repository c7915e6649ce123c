namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// An abstract repository (a marker interface) that defines two common methods between 
    /// the sample repositories - locked/unlocked, and getting a sample.
    /// </summary>
    public interface IAbstractSampleRepository
    {
        /// <summary>
        /// Unlock the sample. 
        /// </summary>
        /// <param name="sample">Sample determining sample Id and user Id; nothing more is required.</param>
        void Unlock(SampleDetails sample);

        /// <summary>
        /// Attempt to acquire a lock based on the supplied sample Id and user edits Id.
        /// </summary>
        /// <param name="sample">Sample determining sample Id and edit user Id; nothing more is required.</param>
        /// <returns>True if lock is acquired, otherwise false.</returns>
        bool TryLock(SampleDetails sample);
    }
}
