/*
 * Turns the null kinds chosen for a check into a where clause on the first column that matches
 * null, zero or single-space values. NullDataTypeConverter folds the NullDataType array into three
 * flags, GetTypeOfNull maps those flags to one WhereType, and GenerateWhereClause picks the
 * matching text and puts the column name in front of it.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    /// <summary>
    /// Child class of the WhereGenerator base class. This class will generate where clauses for the null check
    /// to find the different null types predicted by the arcobjects null type.
    /// </summary>
    public class NullWhereGenerator : WhereGenerator
    {
        /// <summary>
        /// These constants are appended straight after the column name, so only EqualNull carries
        /// its own leading space; EqualZero gives col= 0.
        /// </summary>
        private const string EqualZero = "= 0";
        private const string EqualBlank = "= ' '";
        private const string EqualNull = " is NULL";

        /// <summary>
        /// One member for each non-empty mix of null, blank and zero; GetTypeOfNull returns only
        /// these seven values, so the switch below covers every case it can receive.
        /// </summary>
        public enum WhereType
        {
            Null,
            Blank,
            Zero,
            NullAndBlankType,
            NullAndZeroType,
            NullZeroBlankType,
            BlankAndZeroType    
        }

        public NullWhereGenerator(ILhGeodatabase geodatabase, WhereClauseData data)
            : base(geodatabase, data)
        {

        }


        public override string GenerateWhereClause()
        {
            var nullData = (NullData)Data;

            var tempresult = "";
            var columnName = nullData.TableOne.Columns[0];

                switch (NullDataTypeConverter(nullData.NullType))
                {
                    case WhereType.Null:
                        tempresult = EqualNull;
                        break;

                    case WhereType.Blank:
                        // The blank test also requires a non-null value, giving col= ' ' and col
                        // is NOT NULL.
                        tempresult = "= ' ' and " + columnName + " is NOT NULL";
                        break;

                    case WhereType.Zero:
                        tempresult = EqualZero;
                        break;

                    case WhereType.NullAndBlankType:
                        tempresult = " is NULL or " + columnName + EqualBlank;
                        break;

                    case WhereType.NullAndZeroType:
                        tempresult = " is NULL or " + columnName + EqualZero;
                        break;

                    case WhereType.NullZeroBlankType:
                        // All three kinds together give col is NULL or col= 0 or col= ' '.
                        tempresult = " is NULL or " + columnName + "= 0 or " + columnName + EqualBlank;
                        break;

                    case WhereType.BlankAndZeroType:
                        tempresult = "= 0 or " + columnName + EqualBlank;
                        break;
                }
                // The column name opens the clause, and every text chosen above begins with the
                // operator that follows it.
                return columnName + tempresult;          
        }

        public WhereType NullDataTypeConverter(NullDataType[] nulltypes)
        {
            var foundblank = false;
            var foundzero = false;
            var foundnull = false;
            foreach (var type in nulltypes)
            {
                if (type == NullDataType.Null) // Null value
                {
                    foundnull = true;
                }
                else if (type == NullDataType.Zero) // zero values
                {
                    foundzero = true;
                }
                else
                {
                    // Any type that is neither Null nor Zero counts as blank; repeated types only
                    // set the same flag again.
                    foundblank = true;
                }
            }
            return GetTypeOfNull(foundnull, foundblank, foundzero);
        }

        /// <summary>
        /// Null is checked first, then blank; for example null and zero with no blank gives
        /// NullAndZeroType.
        /// </summary>
        private static WhereType GetTypeOfNull(bool nullCheck, bool blankCheck, bool zeroCheck)
        {
            WhereType tempresult;

            if (nullCheck)
            {
                if (blankCheck & zeroCheck)
                {
                    tempresult = WhereType.NullZeroBlankType;
                }
                else if (blankCheck)
                {
                    tempresult = WhereType.NullAndBlankType;
                }
                else if (zeroCheck)
                {
                    tempresult = WhereType.NullAndZeroType;
                }
                else
                {
                    tempresult = WhereType.Null;
                }
            }
            else if (blankCheck)
            {
                if (zeroCheck)
                {
                    tempresult = WhereType.BlankAndZeroType;
                }
                else
                {
                    tempresult = WhereType.Blank;
                }
            }
            else
            {
                // Reached when neither null nor blank is set, including an empty type array, which
                // therefore yields the zero test.
                tempresult = WhereType.Zero;
            }
            return tempresult;
        }       
    }
}
