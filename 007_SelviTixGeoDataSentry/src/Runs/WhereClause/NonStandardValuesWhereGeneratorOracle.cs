/*
 * Builds a where clause that finds rows whose first column holds any listed character, as
 * instr(column,CHR(code)) > 0 tests joined by OR, one for each entry's AnsiCode. An is NULL test
 * is appended when nulls are not allowed, and a NonNumeric list type leaves the clause empty.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class NonStandardValuesWhereGeneratorOracle : WhereGenerator
    {
        public NonStandardValuesWhereGeneratorOracle(ILhGeodatabase geodatabase, WhereClauseData data)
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
                    whereList.Add($"instr({colName},CHR({unicodeCharacterCollection[0].AnsiCode})) > 0 ");

                }
                else if (unicodeCharacterCollection.Count > 1)
                {
                    // instr returns 0 when the character is absent, so each test matches only rows
                    // containing it; codes A and B give instr(col,CHR(A)) > 0  OR
                    // instr(col,CHR(B)) > 0.
                    whereList.Add($"instr({colName},CHR({unicodeCharacterCollection[0].AnsiCode})) > 0 ");
                    for (var i = 1; i < unicodeCharacterCollection.Count; i++)
                    {
                        whereList.Add(" OR ");
                        whereList.Add($"instr({colName},CHR({unicodeCharacterCollection[i].AnsiCode})) > 0 ");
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
