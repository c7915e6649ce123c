/*
 * Builds a where clause that finds rows whose first column contains any listed character, as
 * Instr( 1, column, chr(code) ) > 0 tests joined by OR, one for each entry's AnsiCode. An is NULL
 * test is appended when nulls are not allowed.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class NonStandardValuesWhereGenerator : WhereGenerator
    {
        public NonStandardValuesWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        public override string GenerateWhereClause()
        {
            var tempData = (ValidListData)Data;

            var unicodeCharacterCollection = tempData.ListOfValues;
            var colName = tempData.TableOne.Columns[0];

            var whereList = new List<string>();
            // A NonNumeric list skips every branch below, so the method returns an empty string.
            if (tempData.ListDataType != ValidListDataType.NonNumeric)
            {
                if (unicodeCharacterCollection.Count == 1)
                {
                    whereList.Add("Instr( 1, " + colName + ", chr(" + unicodeCharacterCollection[0].AnsiCode + ")) > 0 ");
                }
                else if (unicodeCharacterCollection.Count > 1)
                {
                    // The closing parenthesis is added as its own piece, so codes A and B join to
                    // Instr( 1, col, chr(A))> 0  OR Instr( 1, col, chr(B))> 0, with OR only before
                    // the later tests.
                    whereList.Add("Instr( 1, " + colName + ", chr(" + unicodeCharacterCollection[0].AnsiCode + ")");
                    whereList.Add(")> 0 ");
                    for (var i = 1; i < unicodeCharacterCollection.Count; i++)
                    {
                        whereList.Add(" OR ");
                        whereList.Add("Instr( 1, " + colName + ", chr(" + unicodeCharacterCollection[i].AnsiCode + ")");
                        whereList.Add(")> 0");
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
