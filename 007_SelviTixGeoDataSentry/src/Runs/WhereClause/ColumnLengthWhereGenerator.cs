using System.Text;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    /// <summary>
    /// Child class of the WhereGenerator base class. This class will generate where clauses for the column length
    /// to find the fields that are too long for the column.
    /// </summary>
    public class ColumnLengthWhereGenerator : WhereGenerator
    {
        /// <summary>
        /// The length function differs by engine. File geodatabases use CHAR_LENGTH, SQL Server and
        /// personal geodatabases use LEN, and every other SDE connection uses LENGTH.
        /// </summary>
        private const string FileBasedLengthKeyWord = "CHAR_LENGTH";
        private const string OracleLengthKeyWord = "LENGTH";
        private const string LengthKeyWord = "LEN";      
        public ColumnLengthWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }

        /// <summary>
        /// Generates the where clause for a check
        /// </summary>
        /// <returns></returns>
        public override string GenerateWhereClause()
        {
            var classQuery = new StringBuilder();

            if (Gdb.GeodatabaseType == GeodatabaseType.PersonalGdb)
            {
                classQuery.Append(LengthKeyWord);
            }

            else if (Gdb.GeodatabaseType == GeodatabaseType.Sde)
            {
                if (Gdb.SdeConnectionType == SdeConnectionType.SqlServer)
                {
                    classQuery.Append(LengthKeyWord);
                }
                else
                {
                    classQuery.Append(OracleLengthKeyWord);
                }               
            }          
            else // FileBased GDB        
            {
                classQuery.Append(FileBasedLengthKeyWord);
            }

            classQuery.Append("(");
            classQuery.Append(Data.TableOne.Columns[0]);
            classQuery.Append(") <> ");
            // The table's WhereClause is appended as the expected length, so rows of any other
            // length are flagged, e.g. "LEN(NAME) <> 10".
            classQuery.Append(Data.TableOne.WhereClause);
            // The length of a null is null, so null rows never match the <> test and need their
            // own OR.
            if (!Data.AllowNull)
            {
                classQuery.Append(" OR " + Data.TableOne.Columns[0] + " is NULL");
            }

            return classQuery.ToString();
        }      
    }
}
