/*
 * Base class for sample repositories that handles locking and the error texts shown to users. The
 * workspace constructor builds a GdrsTableFactory over the workspace, hands it to a new SampleDao
 * and also creates a MemoryStreamSerializer. Lock and unlock calls go to the Dao with the current
 * account name from Environment.UserName as the user id. Their results are copied onto the
 * SampleDetails passed in.
 */
using System;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Esri;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    public abstract class AbstractSampleRepository : IAbstractSampleRepository
    {
        protected const string NoSampleWithIdMessageText = "No Sample exists with id ({0}).";
        private readonly IGdrsTableFactory gdrsTableFactory;

        protected AbstractSampleRepository(IRandomSamplerWorkspace featureWorkspace)
        {
            gdrsTableFactory = new GdrsTableFactory(featureWorkspace);

            Dao = new SampleDao(gdrsTableFactory);
            Serializer = new MemoryStreamSerializer();
        }

        /// <summary>
        /// Leaves Dao and Serializer null, so they must be assigned through their internal setters
        /// before any member here is used.
        /// </summary>
        protected AbstractSampleRepository()
        {
        }

        protected static readonly string QueryErrorMessageText =
            "Failed to query samples from Random Sampler Table ({0}).  Make sure you have permissions and the table was built correctly using ArcCatalog.";

        protected static readonly string SaveErrorMessageText =
            "Failed to save sample in Random Sampler Table ({0}).  Make sure you have permissions and the table was built correctly using ArcCatalog.";

        protected static readonly string DeleteErrorMessageText =
            "Failed to delete sample from Random Sampler Table ({0}).  Make sure you have permissions and the table was built correctly using ArcCatalog.";

        /// <summary>
        /// The format strings use only {0}, which takes the Dao's table name.
        /// </summary>
        public string QueryErrorMessage
        {
            get
            {
                return string.Format(QueryErrorMessageText, Dao.GeoDataRandomSamplesFullTableName);
            }
        }

        public string SaveErrorMessage
        {
            get
            {
                return string.Format(SaveErrorMessageText, Dao.GeoDataRandomSamplesFullTableName);
            }
        }

        public string DeleteErrorMessage
        {
            get
            {
                return string.Format(DeleteErrorMessageText, Dao.GeoDataRandomSamplesFullTableName);
            }
        }


        internal ISampleDao Dao { get; set; }
        internal IMemoryStreamSerializer Serializer { get; set; }

        /// <summary>
        /// Only the account that holds the lock can release it. Otherwise the Dao returns false and
        /// the sample is left unchanged.
        /// </summary>
        public void Unlock(SampleDetails sample)
        {
            if (Dao.TryUnlock(sample.SampleId, Environment.UserName))
            {
                sample.IsLocked = false;
                sample.LastEditUserId = string.Empty;
            }
        }

        /// <summary>
        /// Returns true when this account already held the lock or has just taken it. Returns false
        /// when another account holds it or the row does not exist.
        /// </summary>
        public bool TryLock(SampleDetails sample)
        {
            var result = false;
            string userIdWithLock;

            if (Dao.TryLock(sample.SampleId, Environment.UserName, out userIdWithLock))
            {
                result = true;
            }
            else
            {
                sample.LastEditUserId = userIdWithLock;
            }
            sample.LastEditUserId = userIdWithLock;

            sample.IsLocked = true;

            return result;
        }
    }
}
