/*
 * Base for where-clause builders; it holds the test data and geodatabase, and subclasses implement
 * GenerateWhereClause using CreateValue for literals and ConcatOwner for owner-qualified names.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public abstract class WhereGenerator
    {
        private readonly WhereClauseData data;
        private readonly ILhGeodatabase gdb;

        public WhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data)
        {
            this.data = data;
            gdb = geodatabase;
        }

        /// <summary>
        /// Numeric columns take the value as written; other columns wrap it in single quotes
        /// and double any single quotes inside it. Example: 5 gives 5, and ab gives 'ab'.
        /// </summary>
        protected string CreateValue(string tableName, string columnName, string value)
        {
            string wcValue;
            // Looks up the column's type in the geodatabase on every call.
            if (gdb.GetDataset(tableName).GetColumn(columnName).IsNumeric)
            {
                wcValue = value;
            }
            else
            {
                // A null value becomes '' because string.Concat treats null as empty. Example:
                // O'Brien gives 'O''Brien'.
                wcValue = string.Concat("'", value == null ? value : value.Replace("'", "''"), "'");
            }
            return wcValue;
        }

        protected WhereClauseData Data
        {
            get { return data; }
        }

        public ILhGeodatabase Gdb
        {
            get { return gdb; }
        }

        public string ConcatOwner(string value)
        {
            string result = value;

            // Example: owner gis and value ROADS give gis.ROADS; a null or empty owner returns the
            // value unchanged.
            if (!string.IsNullOrEmpty(gdb.DbOwner))
            {
                return gdb.DbOwner + "." + value;
            }

            return result;
        }

      
        public abstract string GenerateWhereClause();
    }
}
