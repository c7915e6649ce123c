/*
 * Maps each SampleOid to one SampleRow in the same order. Each row gets a fresh Guid and empty
 * comments, and a null custom field value becomes an empty string instead of being converted with
 * ToString.
 */
using System;
using System.Linq;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    public class SampleRowFactory
    {

        public static SampleRow[] CreateSampleRows(SampleOid[] oids)
        {
            var rows = oids.Select
                (oid => new SampleRow
                            {
                                ObjectId = oid.Oid, 
                                CustomColumnValue = oid.CustomFieldValue == null ? string.Empty : oid.CustomFieldValue.ToString(),
                                Comments = string.Empty,
                                DatasetName = oid.DatasetName,
                                Guid = Guid.NewGuid(),
                                CustomColumnName = oid.CustomFieldName
                            }).ToArray();
            return rows;
        }
    }
}
