using SelviTix.GeoData.RandomSampler.DataAccess;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Factory to create <see cref="SampleDetails"/>
    /// </summary>
    class SampleDetailsFactory : ISampleDetailsFactory
    {


        /// <summary>
        /// Creates the sample details.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        /// <param name="dto">The dto.</param>
        public SampleDetails CreateSampleDetails(IMemoryStreamSerializer serializer, SampleDetailsDto dto)
        {
            // The name, id, lock and audit fields come from the table columns and overwrite
            // whatever the blob held.
            var details = (SampleDetails)serializer.UnSerialize(dto.Blob, typeof(SampleDetails));

            // Dataset name is saved on the sample rows therefore this must come from the blob
            details.SampleName = dto.SampleName;
            details.SampleId = dto.Id;
            details.IsLocked = dto.IsLocked;
            details.LastEditUserId = dto.UserId;
            details.LastEditDateTime = dto.LastEditedDateTime;
            details.CreatedDateTime = dto.CreatedDateTime;

            // Pre-version 1 we used either previuosly saved blob samples or samples created before the blob change.
            if (dto.VersionMajor < 1)
            {
                // Check previous blob
                if (details.SampleMethodOld == SampleMethodsOld.General
                    && details.SampleType == SampleType.AbsoluteValue)
                {
                    details.SampleMethod = SampleMethods.Absolute;
                }
                else
                {
                    details.SampleMethod = SampleMethods.Percentage;
                }
                details.Datasets = new string[] { details.DataSetName };
            }
            else if (dto.VersionMajor == 1 && dto.VersionMinor == 0)
            {
                // Version 1.0 already has SampleMethod but still holds only one dataset name.
                details.Datasets = new string[] { details.DataSetName };
            }

            return details;
        }

    }
}
