/*
 * Builds a where clause that finds rows whose first column contains any listed character, as
 * POSITION('symbol' IN column) > 0 tests joined by OR, with each entry's Symbol placed inside
 * single quotes. A NonNumeric list type yields an empty clause, and an is NULL test is appended
 * when nulls are not allowed.
 */
using System.Text;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class NonStandardValuesWhereGeneratorFilebase : WhereGenerator
    {
        public NonStandardValuesWhereGeneratorFilebase(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        public override string GenerateWhereClause()
        {
            var tempData = (ValidListData)Data;

            var unicodeCharacterCollection = tempData.ListOfValues;
            var colName = tempData.TableOne.Columns[0];

            var whereList = new StringBuilder();
            if (tempData.ListDataType != ValidListDataType.NonNumeric)
            {
                if (unicodeCharacterCollection.Count == 1)
                {
                    whereList.Append($"POSITION('{unicodeCharacterCollection[0].Symbol}' IN {colName}) > 0 ");
                }
                else if (unicodeCharacterCollection.Count > 1)
                {
                    // Only the later tests get a leading OR, so symbols A and B give POSITION('A'
                    // IN col) > 0  OR POSITION('B' IN col) > 0.
                    whereList.Append($"POSITION('{unicodeCharacterCollection[0].Symbol}' IN {colName}) > 0 ");
                    for (var i = 1; i < unicodeCharacterCollection.Count; i++)
                    {
                        whereList.Append(" OR ");
                        whereList.Append($"POSITION('{unicodeCharacterCollection[i].Symbol}' IN {colName}) > 0 ");
                    }
                }
                if (!tempData.AllowNull)
                {
                    whereList.Append(" OR " + colName + " is NULL");
                }
            }
            return whereList.ToString();
        }
    }
}
