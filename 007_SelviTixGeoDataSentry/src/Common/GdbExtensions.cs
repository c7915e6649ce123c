/*
 * Reduces a possibly qualified geodatabase name to its bare table part, using the owning
 * datastore's SQL syntax parser, which splits a name into database, owner and table parts.
 */
using ArcGIS.Core.Data;

namespace SelviTix.GeoData.Sentry.Common
{
    internal static class GdbExtensions
    {
        #region UnqualifiedNames

        /// <summary>
        /// Only the owner part is handed back through ownerName; the database part is parsed and
        /// then ignored.
        /// </summary>
        public static string UnqualifyName(Geodatabase ws, string name, out string ownerName)
        {

            var nameParts = ws.GetSQLSyntax().ParseTableName(name);
            var databaseName = nameParts.Item1;
            ownerName = nameParts.Item2;
            
            var tableName = nameParts.Item3;

            return tableName;
        }

        #endregion
        

        public static string GetShortName(this Table table)
        {
            var parseTableName = table.GetDatastore().GetSQLSyntax().ParseTableName(table.GetName());
            var datastoreNamePart = parseTableName.Item1;
            var ownerNamePart = parseTableName.Item2;
            var tableNamePart = parseTableName.Item3;
            return tableNamePart;
        }

        /// <summary>
        /// Same parsing as the Table overload, applied to any dataset, such as a feature dataset.
        /// </summary>
        public static string GetShortName(this Dataset table)
        {
            var parseTableName = table.GetDatastore().GetSQLSyntax().ParseTableName(table.GetName());
            var datastoreNamePart = parseTableName.Item1;
            var ownerNamePart = parseTableName.Item2;
            var tableNamePart = parseTableName.Item3;
            return tableNamePart;
        }
    }
}
