using System.Collections.Generic;
using System.Linq;
using SelviTix.GeoData.RandomSampler.DataAccess;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Factory to create <see cref="Sample"/>
    /// </summary>
    class SampleFactory : ISampleFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SampleFactory"/> class.
        /// </summary>
        internal SampleFactory()
        {
            this.SampleDetailsFactory = new SampleDetailsFactory();
            this.SampleErrorsFactory = new SampleErrorsFactory();
        }

        /// <summary>
        /// Gets or sets the sample details factory.
        /// </summary>
        /// <value>
        /// The sample details factory.
        /// </value>
        internal ISampleDetailsFactory SampleDetailsFactory { get; set; }

        /// <summary>
        /// Gets or sets the sample errors factory.
        /// </summary>
        /// <value>
        /// The sample errors factory.
        /// </value>
        internal ISampleErrorsFactory SampleErrorsFactory { get; set; }

        /// <summary>
        /// Creates the sample.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        /// <param name="dto">The dto.</param>
        /// <param name="isVersionUpdatedNeeded">Out param indicating if we needed to update a version.</param>
        /// <returns></returns>
        public Sample CreateSample(IMemoryStreamSerializer serializer, SampleDto dto, out bool isVersionUpdatedNeeded)
        {
            isVersionUpdatedNeeded = false;
            var sample = new Sample();
            // Rows are nullable.     
            if (dto.Rows != null)
            {
                // Rows without a blob become an empty array, so later loops over Rows never see
                // null.
                sample.Rows = (SampleRow[])serializer.UnSerialize(dto.Rows.Blob, typeof(SampleRow[]));
            }
            else
            {
                sample.Rows = new SampleRow[0];
            }

            if (dto.SampleDetails != null)
            {
                // When there are no details, Details stays null. The version upgrade below then
                // reads Details.DataSetName.
                sample.Details = SampleDetailsFactory.CreateSampleDetails(serializer, dto.SampleDetails);
            }

            sample.Errors = this.SampleErrorsFactory.CreateSampleErrors(serializer, dto.Errors);

            // Pre version 1.0 GUIDs must be generated and dataset must be updated. (pre .7.2)    
            if (dto.VersionMajor < 1 || (dto.VersionMajor == 1 && dto.VersionMinor == 0 && dto.VersionRevision == 0))
            {
                // Must run before UpdateErrorSampleGuids, because that method copies the newly
                // generated row GUIDs onto the errors.
                UpdateGuidsAndDatasetName(sample);
                UpdateErrorSampleGuids(sample);
                isVersionUpdatedNeeded = true;
            }

            return sample;
        }

        /// <summary>
        /// Updates the error's sample GUIDs.
        /// </summary>
        /// <param name="sample">The sample.</param>
        private static void UpdateErrorSampleGuids(Sample sample)
        {
            List<SampleErrors.Error> newErrors = new List<SampleErrors.Error>();
            foreach (SampleRow row in sample.Rows)
            {
                // Errors are matched by the old ObjectId. Errors that match no row are dropped,
                // and an error is added again for each row that shares its ObjectId.
                var matchingErrors = sample.Errors.Errors.Where(item => item.SampleRowId == row.ObjectId);
                foreach (SampleErrors.Error error in matchingErrors)
                {
                    error.SampleRowGuid = row.Guid;
                    newErrors.Add(error);
                }
            }
            sample.Errors.Errors = newErrors.ToArray();
        }

        /// <summary>
        /// Updates the GUIDs and dataset name.
        /// </summary>
        /// <param name="sample">The sample.</param>
        private static void UpdateGuidsAndDatasetName(Sample sample)
        {
            foreach (var row in sample.Rows)
            {
                row.Guid = System.Guid.NewGuid();
                row.DatasetName = sample.Details.DataSetName;
            }
        }

    }
}
