/*
 * Builds filters that select rows whose values in the checked columns occur more than once in the
 * table, with one generator per database flavour. The generic and SQL Server versions test each
 * column with its own IN subquery over a GROUP BY of all the columns, joined by AND; the SQL
 * Server one passes the table name through ConcatOwner. The Oracle version compares all columns as
 * one row value, and the file version returns an empty string.
 */
using System;
using System.Text;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class UniqueColumnWhereGenerator : WhereGenerator
    {
        public UniqueColumnWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            //get the table and coulmn list
            string tableName = Data.TableOne.Name;
            string columnList;
            // Several columns are joined with commas for the GROUP BY list; a single column is
            // used as it is.
            if (Data.TableOne.Columns.Length > 1)
            {
                columnList = string.Join(", ", Data.TableOne.Columns);
            }
            else
            {
                columnList = Data.TableOne.Columns[0];
            }

            //final format but need the column name
            string idWhereClause = " FROM " + tableName + " As Tmp GROUP BY " + columnList +
                                   " HAVING Count(*) > 1 ) ";
            string resultClause = "";

            // GetUpperBound(0) + 1 equals the array length, so every column gets one IN test; the
            // first test starts the clause and the rest are joined with AND. Example for table T
            // and columns A, B: "A IN (SELECT A  FROM T As Tmp GROUP BY A, B HAVING Count(*) > 1 )
            // AND B IN (SELECT B ...)".
            for (int index = 0; index < Data.TableOne.Columns.GetUpperBound(0) + 1; index++)
            {
                string columnName = Data.TableOne.Columns[index];
                if (index == 0)
                {
                    resultClause = columnName + " IN (SELECT " + columnName + " " + idWhereClause + " ";
                }
                else
                {
                    resultClause += " AND " + columnName + " IN (SELECT " + columnName + " " + idWhereClause + " ";
                }
            }

            return resultClause;
        }
    }

    public class UniqueColumnWhereGeneratorFile : WhereGenerator
    {
        public UniqueColumnWhereGeneratorFile(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            var whereclause = new StringBuilder("");
            return (whereclause.ToString() +
                    String.Empty);
        }
    }

    public class UniqueColumnWhereGeneratorOracle : WhereGenerator
    {
        /// <summary>
        /// {0}, {1} and {4} take the column list, {2} the owner and {3} the table; for columns A, B
        /// the row value (A, B) matches only when that whole pair appears more than once.
        /// </summary>
        public const string WhereClauseFormat =
            "({0}) IN (SELECT {1} FROM {2}.{3} GROUP BY {4} HAVING COUNT(*) > 1 )";

        public UniqueColumnWhereGeneratorOracle(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            string columns;
            if (Data.TableOne.Columns.Length > 1)
            {
                columns = string.Join(", ", Data.TableOne.Columns);
            }
            else
            {
                columns = Data.TableOne.Columns[0];
            }
            string tableName = Data.TableOne.Name; 

            return string.Format(WhereClauseFormat, columns, columns, Gdb.DbOwner, tableName, columns);
        }
    }

    public class UniqueColumnWhereGeneratorSqlServer : WhereGenerator
    {
        public UniqueColumnWhereGeneratorSqlServer(ILhGeodatabase geodatabase, WhereClauseData data) :
            base(geodatabase, data)
        {
        }

        public override string GenerateWhereClause()
        {
            //get the table and coulmn list
            string tableName = Data.TableOne.Name;
            string columnList;
            if (Data.TableOne.Columns.Length > 1)
            {
                columnList = string.Join(", ", Data.TableOne.Columns);
            }
            else
            {
                columnList = Data.TableOne.Columns[0];
            }

            //final format but need the column name
            string idWhereClause = " FROM " + ConcatOwner(tableName) + " As Tmp GROUP BY " + columnList +
                                   " HAVING Count(*) > 1 ) ";
            string resultClause = string.Empty;

            for (int index = 0; index < Data.TableOne.Columns.GetUpperBound(0) + 1; index++)
            {
                string columnName = Data.TableOne.Columns[index];
                if (index == 0)
                {
                    resultClause = columnName + " IN (SELECT " + columnName + " " + idWhereClause + " ";
                }
                else
                {
                    resultClause += " AND " + columnName + " IN (SELECT " + columnName + " " + idWhereClause + " ";
                }
            }

            return resultClause;
        }
    }
}
