/*
 * Builds the personal geodatabase single-value filter. It compares the first column with = or <>
 * against the value that CreateValue builds from TableOne.WhereClause, and appends an OR on NULL
 * when nulls are not allowed.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class SingleValuePersonalGdbWhereGenerator : WhereGenerator
    {
        public SingleValuePersonalGdbWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            string compare = " <> ";
            if (Data.IsEqual)
            {
                compare = " = ";
            }

            var whereClause = new List<string>();
            string column = Data.TableOne.Columns[0];
            string value = Data.TableOne.WhereClause;
            whereClause.Add(column + compare + CreateValue(Data.TableOne.Name, column, value));

            //if we don't allow nulls then add/append the OR
            if (!Data.AllowNull)
            {
                // Example: column Status, IsEqual false and AllowNull false give "Status <> v OR
                // Status is NULL", where v is the CreateValue result.
                whereClause.Add(" OR " + column + " is NULL");
            }

            return string.Concat(whereClause.ToArray());
        }
    }
}
