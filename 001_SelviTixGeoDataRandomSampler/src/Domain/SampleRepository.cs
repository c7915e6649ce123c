/*
 * Stores and retrieves samples through the inherited Dao, converting between Sample and SampleDto
 * with the two factories and the inherited Serializer. CreateSample sorts the chosen oids, then
 * saves them as one sample or, when there are more than details.Breakpoint, as several numbered
 * samples. Every public method lets an LhException pass unchanged and wraps any other exception in
 * an LhException carrying the matching save, query or delete message.
 */
using System.Linq;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Esri;
using SelviTix.Desktop;
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    public class SampleRepository : AbstractSampleRepository, ISampleRepository
    {
        /// <summary>
        /// Wires up the production factories, while the base constructor receives the workspace.
        /// </summary>
        public SampleRepository(IRandomSamplerWorkspace featureWorkspace): base(featureWorkspace)
        {
            SampleFactory = new SampleFactory();
            SampleDtoFactory = new SampleDtoFactory();
        }

        /// <summary>
        /// For testing purposes only
        /// </summary>
        internal SampleRepository()
        {
            
        }

        /// <summary>
        /// Turns a stored SampleDto back into a Sample; the parameterless constructor leaves it
        /// null, so tests must assign it before use.
        /// </summary>
        internal ISampleFactory SampleFactory { get; set; }
        
        /// <summary>
        /// Builds the SampleDto that Dao saves; the parameterless constructor also leaves it unset.
        /// </summary>
        internal ISampleDtoFactory SampleDtoFactory { get; set; }

        public void CreateSample(SampleDetails details, SampleOid[] sampleOids)
        {
            try
            {
                // An empty oid array saves nothing and raises nothing.
                if (sampleOids.Length > 0)
                {
                    // The purpose is to break the sample into multiple dbf when it is too big.
                    Array.Sort(sampleOids);
                    // Breakpoint caps the rows per saved sample; exactly Breakpoint oids still go
                    // to a single sample.
                    if (sampleOids.Length > details.Breakpoint)
                    {
                        BreakUpSamples(details, sampleOids);
                    }
                    else
                    {
                        CreateAndSaveSample(details, sampleOids);
                    }
                }
            }
            catch (LhException)
            {
                throw;
            }
            catch (System.Exception ex)
            {

                throw new LhException(SaveErrorMessage, ex);
            }
        }
        
        public void Save(Sample sample)
        {
            try
            {
                var sampleDto = SampleDtoFactory.CreateSampleDto(Serializer, sample);
                // The process's user name is passed to Dao with every save and delete.
                Dao.SaveSample(sampleDto, Environment.UserName
                    );
            }
            catch (LhException)
            {
               throw; 
            }
            catch (System.Exception ex)
            {
                throw new LhException(SaveErrorMessage, ex);
            }
        }
        
        public Sample GetSampleByName(string sampleName)
        {
            try
            {
                var sampleDto = Dao.GetDtoBySampleName<SampleDto>(sampleName);
                // A missing name becomes a RepositoryException, which the catch below rethrows
                // unchanged only if it is an LhException and otherwise wraps with the query
                // message.
                if (sampleDto == null)
                {
                    throw new RepositoryException(string.Format("Sample ({0}) does not exist.", 
                        sampleName));
                }
                return ConvertDtoToSample(sampleDto);
            }
            catch (System.Exception ex)
            {
                if (ex is LhException)
                {
                    throw;
                }
                throw new LhException(QueryErrorMessage, ex);
            }
        }
        
        public Sample GetSampleById(int sampleId)
        {
            try
            {
                // Looks up by numeric id through an overload of the same Dao method that is used
                // for names.
                var sampleDto = Dao.GetDtoBySampleName<SampleDto>(sampleId);
                if (sampleDto == null)
                {
                    throw new RepositoryException(string.Format(NoSampleWithIdMessageText, sampleId));
                }
                return ConvertDtoToSample(sampleDto);
            }
            catch (System.Exception ex)
            {
                if (ex is LhException)
                {
                    throw;
                }
                throw new LhException(QueryErrorMessage, ex);
            }
        }

        public void Delete(SampleDetails details)
        {
            try
            {
                Dao.DeleteSample(details.SampleId, Environment.UserName);
            }
            catch (System.Exception ex)
            {
                if (ex is LhException)
                {
                    throw;
                }
                throw new LhException(DeleteErrorMessage, ex);
            }
        }

        public bool IsSampleNameUnique(string sampleName)
        {
            try
            {
                string[] names = Dao.GetAllSampleNames();
                // The comparison is exact and case sensitive, so the result is true only when no
                // stored name matches.
                int count = names.Where(sample => sample == sampleName).Count();
                
                return count == 0;
            }
            catch (System.Exception ex)
            {   
                if (ex is LhException)
                {
                    throw;
                }
                throw new LhException(QueryErrorMessage, ex);
            }
        }

        private Sample ConvertDtoToSample(SampleDto sampleDto)
        {
            bool hasBeenRepaired;
            // The repair flag reported by the factory is discarded here.
            var sample = SampleFactory.CreateSample(Serializer,sampleDto, out hasBeenRepaired);

            return sample;
        }

        private void BreakUpSamples(SampleDetails details, ICollection<SampleOid> sampleOids)
        {
            // Rounds the part count up: 2500 oids with Breakpoint 1000 give 2.5, so dbfCount
            // becomes 3.
            double savesDbf = sampleOids.Count / (double)details.Breakpoint;
            int dbfCount = (int)savesDbf;

            if (savesDbf - dbfCount > 0)
            {
                dbfCount++;
            }

            string sampleName = details.SampleName;
            
            for (int i = 1; i < dbfCount+1; i++)
            {
                int rowCount;
                if(i < dbfCount)
                {
                    rowCount = details.Breakpoint;
                }
                else 
                {
                    // The last part takes the remainder; in the example that is 2500 - 1000*2 =
                    // 500 rows starting at index 2000.
                    rowCount = sampleOids.Count - (details.Breakpoint*(i-1));
                }

                // Each part begins where the previous one ended, so with Breakpoint 1000 the parts
                // start at 0, 1000 and 2000.
                int startIndex = (i*details.Breakpoint) - details.Breakpoint;
                
                var oids = new List<SampleOid>(sampleOids);

                var oidSubGroup = new SampleOid[rowCount];
                oids.CopyTo(startIndex, oidSubGroup, 0, rowCount);
                
                // The same details object is reused for every part: its SampleName becomes name_1,
                // name_2 and so on, and it keeps the last part's name after the loop.
                details.SampleName = string.Format("{0}_{1}", sampleName, i);
                CreateAndSaveSample(details, oidSubGroup);
            }
        }

        private void CreateAndSaveSample(SampleDetails details, SampleOid[] sampleOids)
        {
            // Overwrites details.SampleSize with this part's row count before the DTO is built.
            details.SampleSize = sampleOids.Length;
            var sample = new Sample
            {
                Details = details,
                Rows = SampleRowFactory.CreateSampleRows(sampleOids)
            };
            var sampleDto = SampleDtoFactory.CreateSampleDto(Serializer, sample);
            Dao.SaveSample(sampleDto, Environment.UserName);
        }
    }
}
