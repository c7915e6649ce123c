/*
 * Builds the SDE variant of the single-value filter. It tests the first column with IN or NOT IN
 * against a parenthesised value built by CreateValue, and appends OR ... is NULL when nulls are
 * not allowed.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class SingleValueSdeWhereGenerator : WhereGenerator
    {
        /// <summary>
        /// Unlike the sibling generators, this constructor takes the concrete LhGeodatabase rather
        /// than ILhGeodatabase.
        /// </summary>
        public SingleValueSdeWhereGenerator(LhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            string compare = " NOT in ";
            if (Data.IsEqual)
            {
                compare = " in ";
            }

            string value = CreateValue(Data.TableOne.Name, Data.TableOne.Columns[0], Data.TableOne.WhereClause);
            var whereClause = new List<string>();
            // The CreateValue result is wrapped in parentheses because IN needs a list, for
            // example "Code in (v)".
            whereClause.Add(Data.TableOne.Columns[0] + compare + "(" + value + ")");

            //if we don't allow nulls then add/append the OR
            if (!Data.AllowNull)
            {
                whereClause.Add(" OR " + Data.TableOne.Columns[0] + " is NULL");
            }

            return string.Concat(whereClause.ToArray());
        }
    }
}
