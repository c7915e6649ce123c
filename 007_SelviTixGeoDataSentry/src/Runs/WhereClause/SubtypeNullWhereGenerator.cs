/*
 * Builds a filter for rows whose first column is NULL, optionally limited to a single subtype.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class SubtypeNullWhereGenerator : WhereGenerator
    {
        private const string EqualZero = "= 0";
        private const string EqualBlank = "= ' '";
        private const string EqualNull = " is NULL";

        public SubtypeNullWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            var data = (SubtypeNullData)Data;
            string column = data.TableOne.Columns[0];
            // An empty subtype field or a code of -1 means no subtype limit; otherwise field
            // SubType, code 2 and column Owner give "SubType = 2 AND Owner IS NULL".
            if (string.IsNullOrEmpty(data.SubtypeField) || data.SubtypeCode == -1)
            {
                return data.TableOne.Columns[0] + " IS NULL";
            }
            return (data.SubtypeField + " = " + data.SubtypeCode + " AND " + data.TableOne.Columns[0] + " IS NULL");
        }
    }
}
