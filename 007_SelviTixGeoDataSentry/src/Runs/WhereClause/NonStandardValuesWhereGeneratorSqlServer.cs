/*
 * Builds a where clause that finds rows whose first column holds any listed character, as
 * CHARINDEX(CHAR(code),column) > 0 tests joined by OR, one for each entry's AnsiCode. An is NULL
 * test is appended when nulls are not allowed, and a NonNumeric list type leaves the clause empty.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class NonStandardValuesWhereGeneratorSqlServer : WhereGenerator
    {
        public NonStandardValuesWhereGeneratorSqlServer(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        public override string GenerateWhereClause()
        {
            var tempData = (ValidListData)Data;

            var unicodeCharacterCollection = tempData.ListOfValues;
            var colName = tempData.TableOne.Columns[0];

            var whereList = new List<string>();
            if (tempData.ListDataType != ValidListDataType.NonNumeric)
            {
                if (unicodeCharacterCollection.Count == 1)
                {
                    whereList.Add($"CHARINDEX(CHAR({unicodeCharacterCollection[0].AnsiCode}),{colName}) > 0 ");

                }
                else if (unicodeCharacterCollection.Count > 1)
                {
                    // CHARINDEX returns 0 when the character is absent, so each test matches only
                    // rows containing it; codes A and B give CHARINDEX(CHAR(A),col) > 0  OR
                    // CHARINDEX(CHAR(B),col) > 0.
                    whereList.Add($"CHARINDEX(CHAR({unicodeCharacterCollection[0].AnsiCode}),{colName}) > 0 ");
                    for (var i = 1; i < unicodeCharacterCollection.Count; i++)
                    {
                        whereList.Add(" OR ");
                        whereList.Add($"CHARINDEX(CHAR({unicodeCharacterCollection[i].AnsiCode}),{colName}) > 0 ");
                    }
                }
                if (!tempData.AllowNull)
                {
                    whereList.Add(" OR " + colName + " is NULL");
                }
            }

            return string.Concat(whereList.ToArray());
        }
    }
}
