namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    /// <summary>
    /// High level API for dealing with samples in the DBMS.
    /// </summary>
    public interface ISampleDao
    {
        /// <summary>
        /// Persists the sample as a row within the Sample table. Note that this row contains serialized data fields and NO LOBS.
        /// </summary>
        /// <param name="dto">dto to persist within the Sample table</param>
        /// <param name="userId">Current user Id</param>
        void SaveSample(SampleDto dto, string userId);

        /// <summary>
        /// Save details.
        /// </summary>
        /// <param name="dto">Details to save.</param>
        /// <param name="name">Sample name that details should be saved for.</param>
        void SaveDetails(SampleDetailsDto dto, string name);

        /// <summary>
        /// Save details.
        /// </summary>
        /// <param name="dto">Details to save.</param>
        /// <param name="userId">Current user Id.</param>
        void SaveErrorDetails(SampleErrorDto dto, string userId);

        /// <summary>
        /// Deletes a sample.
        /// Removes from the Sample table and SampleErrors table.
        /// </summary>
        /// <param name="sampleId">sample Id to remove</param>
        /// <param name="userId">user Id used to lock and unlock the sample</param>
        void DeleteSample(int sampleId, string userId);

        /// <summary>
        /// Gets the sample dto based on the sample name
        /// </summary>
        /// <typeparam name="T">Type of dto to get sample for</typeparam>
        /// <param name="sampleName">Name of sample</param>
        /// <returns>SampleDto object</returns>
        T GetDtoBySampleName<T>(string sampleName) where T : SampleDbRowDto, new();

        /// <summary>
        /// Gets the sample dto based on the sample name
        /// </summary>
        /// <typeparam name="T">Type of dto to get sample for</typeparam>
        /// <param name="sampleId">Id of sample</param>
        /// <returns>SampleDto object</returns>
        T GetDtoBySampleName<T>(int sampleId) where T : SampleDbRowDto, new();

        /// <summary>
        /// Get all samples.
        /// </summary>
        /// <returns></returns>
        SampleDetailsDto[] GetSamples();

        /// <summary>
        /// Get all sample names.
        /// </summary>
        /// <returns></returns>
        string[] GetAllSampleNames();

        /// <summary>
        /// Attempts to unlock the sample. Returns true on success, false if the sample was not locked by specified userId.
        /// </summary>
        /// <param name="sampleId">Sample Id to unlock</param>
        /// <param name="userId">User Id attempting the unlock</param>
        /// <returns>True on success, false on failure</returns>
        bool TryUnlock(int sampleId, string userId);

        /// <summary>
        /// Attempts to lock the sample. Returns true on success, false if the sample is already locked. If false,
        /// the out argument "currentUserWithLock" will contain the user name who currently has the sample locked.
        /// </summary>
        /// <param name="sampleId">sample Id to lock</param>
        /// <param name="userId">current user Id</param>
        /// <param name="currentUserWithLock">output argument for current user with lock when return is false</param>
        /// <returns>True on success, false if sample already locked</returns>
        bool TryLock(int sampleId, string userId, out string currentUserWithLock);

        /// <summary>
        /// Full table name including schema prefix, e.g. 'owner.GeoDataRandomSampler'
        /// </summary>
        string GeoDataRandomSamplesFullTableName { get; }
    }
}
