using System;
using SelviTix.Desktop;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Esri;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Sample Errors Repository responsible for storing and retrieving errors.
    /// </summary>
    public class SampleErrorsRepository : AbstractSampleRepository, ISampleErrorsRepository
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractSampleRepository"/> class.
        /// </summary>
        /// <param name="featureWorkspace">The feature workspace.</param>
        internal SampleErrorsRepository(IRandomSamplerWorkspace featureWorkspace)
            : base(featureWorkspace)
        {
            SampleErrorsFactory = new SampleErrorsFactory();
            // Errors are read through SampleRepository, which loads the whole sample, but they are
            // written directly here.
            SampleRepository = new SampleRepository(featureWorkspace);
            SampleErrorDtoFactory = new SampleErrorDtoFactory();
        }

        /// <summary>
        /// Internal for testing only.
        /// </summary>
        internal SampleErrorsRepository()
        {

        }

        /// <summary>
        /// Gets or sets the sample errors factory.
        /// </summary>
        /// <value>
        /// The sample errors factory.
        /// </value>
        internal ISampleErrorsFactory SampleErrorsFactory { get; set; }

        /// <summary>
        /// Gets or sets the sample error dto factory.
        /// </summary>
        /// <value>
        /// The sample error dto factory.
        /// </value>
        internal ISampleErrorDtoFactory SampleErrorDtoFactory { get; set; }

        /// <summary>
        /// Gets or sets the sample repository.
        /// </summary>
        /// <value>
        /// The sample repository.
        /// </value>
        internal ISampleRepository SampleRepository { get; set; }

        /// <summary>
        /// Gets the error details by sample id.
        /// </summary>
        /// <param name="sampleId">The sample id.</param>
        /// <exception cref="RepositoryException"></exception>
        /// <exception cref="LhException"></exception>
        public SampleErrors GetErrorDetailsBySampleId(int sampleId)
        {
            return this.SampleRepository.GetSampleById(sampleId).Errors;
        }

        /// <summary>
        /// Saves the specified details.
        /// </summary>
        /// <param name="details">The details.</param>
        /// <exception cref="RepositoryException"></exception>
        /// <exception cref="LhException"></exception>
        public void Save(SampleErrors details)
        {
            try
            {
                var detailsDto = this.SampleErrorDtoFactory.CreateSampleErrorDto(this.Serializer, details);
                Dao.SaveErrorDetails(detailsDto, Environment.UserName);
            }
            catch (Exception ex)
            {
                if (ex is LhException)
                {
                    throw;
                }
                else
                {
                    // Failures while saving are wrapped with QueryErrorMessage, not a save
                    // message.
                    throw new LhException(QueryErrorMessage, ex);
                }
            }
        }
    }
}
