/*
 * Builds a filter that applies a domain check only to rows of one subtype. GenerateWhereClause
 * looks up the domain name among the coded domains and then the range domains, and wraps the
 * matching domain data. It lets WhereGeneratorFactory produce the domain generator and puts the
 * subtype condition in front of that generator's clause.
 */
using System.Text;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class SubtypeDependencyWhereGenerator : WhereGenerator
    {
        public SubtypeDependencyWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            WhereClauseData args = null;
            var data = (SubtypeDependencyData)Data;

            // A name found in both dictionaries is treated as a coded domain, because that lookup
            // comes first.
            if (Gdb.Domains.CodedDomains.ContainsKey(data.DomainName))
            {
                args = new CodedDomainData(data.TableOne, data.DomainName, data.AllowNull);
            }
            else if (Gdb.Domains.RangeDomains.ContainsKey(data.DomainName))
            {
                args = new RangeDomainData(data.TableOne, data.DomainName, data.AllowNull);
            }

            var generator = WhereGeneratorFactory.CreateGenerator(args, Gdb);
            string domainWhereClause = generator.GenerateWhereClause();
            // Example: SubtypeField SubType, SubtypeCode 3 and domain clause X give "SubType = 3
            // AND (X)"; the parentheses keep any OR inside X bound to the subtype test.
            string clause = string.Format("{0} = {1} AND ({2})", data.SubtypeField, data.SubtypeCode, domainWhereClause);
            return clause;
        }

        /// <summary>
        /// Builds a comma-separated list of CreateValue results; domainValues needs at least one
        /// element, since index 0 is read first.
        /// </summary>
        private string GetValidValues(string tableName, string columnName, string[] domainValues)
        {
            var builder = new StringBuilder();
            builder.Append(CreateValue(tableName, columnName, domainValues[0]));

            if (domainValues.Length <= 1) return builder.ToString();

            for (int index = 1; index < domainValues.Length; index++)
            {
                builder.Append(", ");
                builder.Append(CreateValue(Data.TableOne.Name, Data.TableOne.Columns[0], domainValues[index]));
                builder.Append(" ");
            }

            return builder.ToString();
        }
    }
}
