/*
 * One recorded error row as stored in the SQLite cache; the object mapper makes a table named
 * ErrorInfo with a column per property, which the cache's query selects.
 */
using System;

namespace SelviTix.GeoData.Sentry.Sqlite
{
    public class ErrorInfo
    {
        public string TableName { get; set; }
        public string TestNum { get; set; }
        public string TestSuite { get; set; }
        public string TestType { get; set; }
        public string Subtype { get; set; }
        public string AssetType { get; set; }
        public string OID { get; set; }
        public string GlobalID { get; set; }
        public string TestDescription { get; set; }
        public DateTime TimeStamp { get; set; }


    }
}
