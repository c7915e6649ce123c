using ESRI.ArcGIS.Geodatabase;
using SelviTix.Desktop;
using SelviTix.Desktop.Util;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Turns a filtered set of feature class, selection set or table rows into sampled oids, each
    /// tagged with the dataset name. Every overload returns an empty array, never null, when no
    /// rows match.
    /// </summary>
    public class SampleOidFactory: ISampleOidFactory
    {
        public SampleOidFactory()
        {
            
        }

        ///<summary>Creates the oids that need to be included in the sample</summary>
        ///<param name="details">Details about the sample, includes which fields in the .dbf to sample and what sample method to use</param>
        ///<param name="featureClass">The features to include in the sample</param>
        ///<param name="queryFilter">The query filter to use. If the features are related to a layer definition  then this filter should include this information</param>
        ///<returns>an array of sample oids</returns>
        public SampleOid[] CreateOids(SampleDetails details, IFeatureClass featureClass, IQueryFilter queryFilter)
        {
            // Stays empty when the count is zero, so callers get an empty array rather than null.
            SampleOid[] oids = new SampleOid[0];

            int rowCount;
            // The row count is taken before the cursor is read, and GetOids uses it as the
            // population size for the statistical method.
            using (LhComObject<ICursor> cursor = CreateCursor(featureClass, out rowCount, queryFilter))
            {
                // With no matching rows the cursor is never read and details.RejectionSize is left
                // as it was.
                if (rowCount > 0)
                {
                    oids = GetOids(details, rowCount, cursor.Item);

                    foreach (var sampleOid in oids)
                    {
                        // The dataset name is stamped here because GetOidsForDataBeingSampled only
                        // records the oid and the custom field.
                        sampleOid.DatasetName = ((IDataset)featureClass).Name;    
                    }
                    
                }
            }
            return oids;
        }

        /// <summary>
        /// Creates the oids that need to be included in the sample. This overload will just use the definition
        /// filter for the featureclass; the where sql text will not be used.
        /// </summary>
        /// <param name="details">Details about the sample, including which fields in the .dbf to sample and what sample method to use</param>
        /// <param name="featureClass">The features to include in the sample</param>
        /// <returns>an array of sample oids</returns>
        public SampleOid[] CreateOids(SampleDetails details, IFeatureClass featureClass)
        {
            SampleOid[] oids = new SampleOid[0];

            int rowCount;
            // The feature cursor is cast to ICursor below so that all overloads share GetOids.
            using (LhComObject<IFeatureCursor> cursor = CreateCursor(featureClass, details, out rowCount))
            {
                if (rowCount > 0)
                {
                    oids = GetOids(details, rowCount, (ICursor)cursor.Item);

                    foreach (var sampleOid in oids)
                    {
                        sampleOid.DatasetName = ((IDataset)featureClass).Name;
                    }

                }
            }
            return oids;
        }

        /// <summary>
        /// Creates the oids that need to be included in the sample. This overload will just use the spatial filter
        /// of the selectionset; the where sql text will not be used.
        /// </summary>
        /// <param name="details">Details about the sample, including which fields in the .dbf to sample and what sample method to use</param>
        /// <param name="featureClass">The features to include in the sample</param>
        /// <param name="selectionSet"></param>
        /// <returns>an array of sample oids</returns>
        public SampleOid[] CreateOids(SampleDetails details, ISelectionSet selectionSet, IFeatureClass featureClass)
        {
            SampleOid[] oids = new SampleOid[0];

            int rowCount;
            // The row count comes from the selection set filtered by details.WhereClause, the same
            // clause the cursor is searched with.
            using (LhComObject<ICursor> cursor = CreateCursor(selectionSet, details, out rowCount))
            {
                if (rowCount > 0)
                {
                    oids = GetOids(details, rowCount, cursor.Item);

                    foreach (var sampleOid in oids)
                    {
                        sampleOid.DatasetName = ((IDataset)featureClass).Name;
                    }

                }
            }
            return oids;
        }

        /// <summary>
        /// Creates the oids that need to be included in the sample. This overload will just use the definition
        /// filter for the featureclass; the where sql text will not be used.
        /// </summary>
        /// <param name="details">Details about the sample, including which fields in the .dbf to sample and what sample method to use</param>
        /// <param name="table">The features to include in the sample</param>
        /// <returns>an array of sample oids</returns>
        public SampleOid[] CreateOids(SampleDetails details, ITable table)
        {
            SampleOid[] oids = new SampleOid[0];

            int rowCount;
            using (LhComObject<ICursor> cursor = CreateCursor(table, details, out rowCount))
            {
                if (rowCount > 0)
                {
                    oids = GetOids(details, rowCount, cursor.Item);

                    foreach (var sampleOid in oids)
                    {
                        sampleOid.DatasetName = ((IDataset)table).Name;
                    }

                }
            }
            return oids;
        }

        /// <summary>
        /// Writes the rejection size back into details as a side effect, so details must not be
        /// shared between concurrent calls.
        /// </summary>
        private static SampleOid[] GetOids(SampleDetails details, int rowCount, ICursor cursor)
        {
            double rejectionSize;
            SampleOid[] oids = GenerateSampleOids(details, cursor, out rejectionSize, rowCount);
            details.RejectionSize = rejectionSize;
            return oids;
        }

        private static LhComObject<IFeatureCursor> CreateCursor(IFeatureClass featureClass, SampleDetails details, out int rowCount)
        {
            // A null filter means all rows are counted and searched.
            IQueryFilter queryFilter = null;
            if (!string.IsNullOrEmpty(details.WhereClause))
            {
                queryFilter = new QueryFilter { WhereClause = details.WhereClause };
            }

            try
            {
                // An invalid where clause fails here, at counting time, and is reported as an
                // LhException with the provider's message.
                rowCount = featureClass.FeatureCount(queryFilter);
            }
            catch (System.Exception ex)
            {
                throw new LhException("Invalid SQL in where clause. " + ex.Message);
            }
            return SearchUtil.Instance.Search(featureClass, queryFilter);
        }

        private static LhComObject<ICursor> CreateCursor(ISelectionSet selectionSet, SampleDetails details, out int rowCount)
        {
            IQueryFilter queryFilter = null;
            if (!string.IsNullOrEmpty(details.WhereClause))
            {
                queryFilter = new QueryFilter { WhereClause = details.WhereClause };
            }

            try
            {
                rowCount = queryFilter == null
                    ? selectionSet.Count
                    : selectionSet.Select(queryFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null).Count;
            }
            catch (System.Exception ex)
            {
                throw new LhException("Invalid SQL in where clause. " + ex.Message);
            }
            return SearchUtil.Instance.Search(selectionSet, queryFilter);
        }

        private static LhComObject<ICursor> CreateCursor(ITable table, SampleDetails details, out int rowCount)
        {
            IQueryFilter queryFilter = null;
            if (!string.IsNullOrEmpty(details.WhereClause))
            {
                queryFilter = new QueryFilter { WhereClause = details.WhereClause };
            }

            try
            {
                rowCount = table.RowCount(queryFilter);
            }
            catch (System.Exception ex)
            {
                throw new LhException("Invalid SQL in where clause. " + ex.Message);
            }
            // Passes true for recycling, so each returned IRow may be reused by the next NextRow
            // call. Only values copied out of the row can be kept.
            return new LhComObject<ICursor>(table.Search(queryFilter, true));
        }

        private static LhComObject<ICursor> CreateCursor(IFeatureClass featureClass, out int rowCount, IQueryFilter queryFilter)
        {
            try
            {
                rowCount = featureClass.FeatureCount(queryFilter);
            }
            catch (System.Exception ex)
            {
                throw new LhException("Invalid SQL in where clause. " + ex.Message);
            }

            return new LhComObject<ICursor>((ICursor)featureClass.Search(queryFilter, true));

        }
                
        /// <summary>
        /// Absolute, Percentage and Statistical are the methods handled here. Any other value gives
        /// an empty array and a rejection size of 0.
        /// </summary>
        private static SampleOid[] GenerateSampleOids(SampleDetails details, ICursor cursor, out double rejectionSize, int count)
        {
            rejectionSize = 0.0;
            SampleOid[] oids = new SampleOid[0];

            if (count > 0)
            {
                // This is a separate if rather than part of the else-if chain below. That is
                // harmless only because the cursor is read in just one branch: a second read of a
                // forward cursor would return no rows.
                if (details.SampleMethod == SampleMethods.Absolute)
                {
                    SampleOid[] values = GetOidsForDataBeingSampled(cursor, details.CustomColumnName);
                    var customAmount = details.AbsoluteValue;

                    //just choose all
                    if(values.Length < customAmount)
                    {
                        // Caps the requested count at the population size. For example, asking for
                        // 50 rows from 30 samples all 30.
                        customAmount = values.Length;
                    }
                    oids = SampleGeneratorUtil.CreateAbsoluteSample(values, customAmount);
                }
                
                if (details.SampleMethod == SampleMethods.Percentage)
                {
                    SampleOid[] values = GetOidsForDataBeingSampled(cursor, details.CustomColumnName);
                    oids = SampleGeneratorUtil.CreatePercentageSample(values, details.SamplePercentage);
                }

                else if (details.SampleMethod == SampleMethods.Statistical)
                {
                    SampleOid[] values = GetOidsForDataBeingSampled(cursor, details.CustomColumnName);
                    // Passes both the precounted total and the number of rows actually read.
                    oids = SampleGeneratorUtil.CreateStatisticalSample(values, details.InspectionLevel, details.AcceptableQualityLevel, details.InspectionType, count, values.Length, out rejectionSize);   
                }
            }

            return oids;
        }

        ///<summary>Gets the oids from the cursor, this is required because we need to distinctly shuffle the ids</summary>
        ///<param name="cursor">An ESRI cursor</param>
        ///<returns>the sample oid of each row</returns>
        private static SampleOid[] GetOidsForDataBeingSampled(ICursor cursor, string customColumnName)
        {
            var oids = new System.Collections.Generic.List<SampleOid>();
            for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
            {
                SampleOid oid = new SampleOid { Oid = row.OID  };
                if (!string.IsNullOrEmpty(customColumnName))
                {
                    oid.CustomFieldName = customColumnName;
                    // Reads the custom field value now, while the row is current, because recycled
                    // rows change on the next NextRow.
                    oid.CustomFieldValue = EsriFieldsUtil.Instance.GetFieldValue((IObject)row, customColumnName);
                }
                oids.Add(oid);
            }
            return oids.ToArray();
        }
    }
}
