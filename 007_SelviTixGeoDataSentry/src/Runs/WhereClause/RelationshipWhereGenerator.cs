/*
 * Builds a SQL filter for a relationship check that selects rows whose key value has no match in
 * the related table. GenerateWhereClause picks one of three subquery templates by geodatabase
 * type. It then fills the four slots from the source and destination tables, and swaps the two
 * tables when the direction is not SourceToDestination. Only the first column of each table is
 * used as the key.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class RelationshipWhereGenerator : WhereGenerator
    {
        /// <summary>
        /// Placeholders: {0} and {1} are the checked table and its key column, {2} and {3} the
        /// other table and its column; this form finds matches through an inner join.
        /// </summary>
        private const string PersonalGdbWhereClause = "{0}.{1} NOT IN (SELECT {0}.{1} FROM {0} INNER JOIN {2} ON {0}.{1} = {2}.{3})";
        /// <summary>
        /// Correlated form: the subquery only returns rows equal to the outer key.
        /// </summary>
        private const string SdeGdbWhereClause = "{0}.{1} NOT IN (SELECT {2}.{3} FROM {2} WHERE {2}.{3} = {0}.{1})";
        /// <summary>
        /// Uncorrelated form: compares against every value of the other column.
        /// </summary>
        private const string FilelGdbWhereClause = "{0}.{1} NOT IN (SELECT {2}.{3} FROM {2} )";

        public RelationshipWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            //get the correct base sql based on the geodatabase type
            var data = (RelationshipData)Data;
            string relate;
            switch (Gdb.GeodatabaseType)
            {
                case GeodatabaseType.File:
                    relate = FilelGdbWhereClause;
                    break;
                case GeodatabaseType.PersonalGdb:
                    relate = PersonalGdbWhereClause;
                    break;
                case GeodatabaseType.Sde:
                    relate = SdeGdbWhereClause;
                    break;
                default:
                    // Any geodatabase type other than file, personal or SDE stops the check with a
                    // SentryException.
                    throw new SentryException("Connection type " + Gdb.GeodatabaseType.ToString() +
                                              " not supported with Relationship test.");
            }

            //setup the where clause
            string whereClause = string.Empty;
            if (data.Direction == RelationshipDirection.SourceToDestination)
            {
                // Example with the file template: if ConcatOwner returns P and A, with key columns
                // Id and PoleId, the result is "P.Id NOT IN (SELECT A.PoleId FROM A )", which
                // selects source rows with no destination row.
                whereClause = string.Format(relate, new object[]
                                                        {
                                                            ConcatOwner(data.SourceTable.Name),
                                                            data.SourceTable.Columns[0],
                                                            ConcatOwner(data.DestinationTable.Name),
                                                            data.DestinationTable.Columns[0]
                                                        });
            }
            else
            {
                // The reversed direction checks destination rows against the source instead.
                whereClause = string.Format(relate, new object[]
                                                        {
                                                            ConcatOwner(data.DestinationTable.Name),
                                                            data.DestinationTable.Columns[0],
                                                            ConcatOwner(data.SourceTable.Name),
                                                            data.SourceTable.Columns[0]
                                                        });
            }
            return whereClause;
        }
    }
}
