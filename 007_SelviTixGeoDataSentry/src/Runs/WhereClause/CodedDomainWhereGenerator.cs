using System.Collections.Generic;
using System.Linq;
using System.Text;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    /// <summary>
    /// Child class of the WhereGenerator base class. This class will generate where clauses for the coded domains
    /// to find invalid values.
    /// </summary>
    public class CodedDomainWhereGenerator : WhereGenerator
    {
        /// <summary>
        /// Sentry CodedDomainWhereGenerator constructor. Calls the base class WhereGenerator constructor 
        /// </summary>
        /// <param name="geodatabase"></param>
        /// <param name="data"></param>
        public CodedDomainWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        /// <summary>
        /// Generates the where clause for a check
        /// </summary>
        /// <returns></returns>
        public override string GenerateWhereClause()
        {

            string[] validValueList = GetValidValues(Data);

            // With no valid values the NOT IN list would have nothing in it, so the check stops
            // with an error instead of building a clause.
            if (validValueList.Length == 0)
            {
                throw new WhereGeneratorException(ErrorMessages.Default.NoValidValues);
            }

            var classQuery = new StringBuilder();

            // Each group becomes its own NOT IN, and the groups are joined with AND, so a value is
            // flagged only when it appears in none of the groups.
            var groups = validValueList.SplitList(1000);
            var fragments = new List<string>();

            foreach (var g in groups)
            {
                string validValueListWithQuotes = g.Select(w => CreateValue(Data.TableOne.Name, Data.TableOne.Columns[0], w))
                    .Join(",");
                fragments.Add($"{Data.TableOne.Columns[0]} NOT IN ( {validValueListWithQuotes} )");
            }

            // The whole AND chain is wrapped in parentheses so the null condition added below with
            // OR or AND applies to all the groups together.
            classQuery.Append($"({fragments.Join(" AND ")})");

            var whereString = classQuery.ToString();


            // If nulls are not allowed then we want to find all the nulls and whatever isn't in the list
            if (!Data.AllowNull)
            {
                // A null column never satisfies NOT IN, so nulls have to be caught by their own
                // test.
                whereString = Data.TableOne.Columns[0] + " is NULL" + " OR " + whereString;
            }
            // If Nulls are allowed we don't want them to show up so we are filtering them out
            else if (Gdb.GeodatabaseType == GeodatabaseType.File && Data.AllowNull)
            {
                // Only file geodatabases get an explicit NOT NULL guard when nulls are allowed;
                // other types keep the clause unchanged.
                whereString = Data.TableOne.Columns[0] + " is NOT NULL" + " AND " + whereString;
            }

            return whereString;
        }

        /// <summary>
        /// Returns the allowed values from a fixed list, a coded domain or a domain table,
        /// depending on the domain type. A type with no matching case returns an empty array, which
        /// GenerateWhereClause rejects.
        /// </summary>
        protected virtual string[] GetValidValues(WhereClauseData data)
        {
            CodedDomainData codedData = (CodedDomainData)data;
            string[] query = new string[0];
            switch (codedData.CodedDomainType)
            {
                case CodedDomainData.DomainType.ValidValues:
                    query = codedData.ValidValues;
                    break;

                case CodedDomainData.DomainType.Coded:
                    query = SessionManager.Instance.GeodatabaseManager.Db.Domains.CodedDomains[codedData.DomainName].Values;
                    break;

                case CodedDomainData.DomainType.DomainTable:
                    {
                        var temp = new List<string>();
                        // Every row of the domain table is read with an empty filter. Each value
                        // is kept as its ToString text, and duplicates are not removed.
                        using (var rowCursor = ((LhDataset)Gdb.Tables[codedData.DomainTable]).OpenTable(Gdb.WorkspaceCache).Search(new QueryFilter()))
                        {
                            while (rowCursor.MoveNext())
                            {
                                var row = rowCursor.Current;
                                var index = row.FindField(codedData.DomainColumn);
                                var objValue = (row[index]).ToString();
                                temp.Add(objValue);
                            }
                        }
                        query = temp.ToArray();
                        break;
                    }
            }

            return query;
        }
    }
}
