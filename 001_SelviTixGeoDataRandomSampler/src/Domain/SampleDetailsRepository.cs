using SelviTix.Desktop;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Esri;
using System;
using System.Linq;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Repository for storing and retrieving <see cref="SampleDetails"/>
    /// </summary>
    class SampleDetailsRepository : AbstractSampleRepository, ISampleDetailsRepository
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SampleDetailsRepository"/> class.
        /// </summary>
        /// <param name="featureWorkspace">The feature workspace.</param>
        internal SampleDetailsRepository(IRandomSamplerWorkspace featureWorkspace)
            : base(featureWorkspace)
        {
            // These are concrete types, not interfaces, so tests replace them through the internal
            // setters.
            this.SampleDetailsDtoFactory = new SampleDetailsDtoFactory();
            this.SampleDetailsFactory = new SampleDetailsFactory();
        }

        /// <summary>
        /// Gets or sets the sample details dto factory.
        /// Internal for testing
        /// </summary>
        /// <value>
        /// The sample details dto factory.
        /// </value>
        internal SampleDetailsDtoFactory SampleDetailsDtoFactory { get; set; }

        /// <summary>
        /// Gets or sets the sample details factory.
        /// Internal for testing
        /// </summary>
        /// <value>
        /// The sample details factory.
        /// </value>
        internal SampleDetailsFactory SampleDetailsFactory { get; set; }

        /// <summary>
        /// Saves the specified details.
        /// </summary>
        /// <param name="details">The details.</param>
        /// <exception cref="RepositoryException"></exception>
        public void Save(SampleDetails details)
        {
            try
            {
                var detailsDto = this.SampleDetailsDtoFactory.CreateSampleDetailsDto(this.Serializer, details);
                Dao.SaveDetails(detailsDto, Environment.UserName);
            }
            catch (LhException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new LhException(SaveErrorMessage, ex);
            }
        }

        /// <summary>
        /// Gets the details by id.
        /// </summary>
        /// <exception cref="RepositoryException"></exception>
        /// <returns>The GDRS details class with the specified details in it</returns>
        public SampleDetails GetDetailsById(int id)
        {
            try
            {
                // The lookup is by the numeric id, even though the method name refers to the
                // sample name.
                var detailsDto = Dao.GetDtoBySampleName<SampleDetailsDto>(id);
                return this.SampleDetailsFactory.CreateSampleDetails(this.Serializer, detailsDto);
            }
            catch (LhException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new LhException(QueryErrorMessage, ex);
            }
        }

        /// <summary>
        /// Gets all sample details
        /// </summary>
        /// <returns></returns>
        public SampleDetails[] GetAll()
        {
            try
            {
                SelviTix.GeoData.RandomSampler.DataAccess.SampleDetailsDto[] dtos = Dao.GetSamples();
                // A single blob that fails to read makes the whole call fail with
                // QueryErrorMessage, and no partial list is returned.
                return dtos.Select(dto => this.SampleDetailsFactory.CreateSampleDetails(
                        this.Serializer,
                        dto
                    )
                ).ToArray();

            }
            catch (LhException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new LhException(QueryErrorMessage, ex);
            }
        }

    }
}
