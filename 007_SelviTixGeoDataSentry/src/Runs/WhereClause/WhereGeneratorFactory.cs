/*
 * Chooses the where-clause builder for a test. The choice depends on its TestDataType and, for
 * non-standard values, unique columns and range domains, also on the geodatabase type and SDE
 * connection type. ExecuteRun calls it on each run and uses the new generator straight away. Types
 * without a case throw SentryException.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;

namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class WhereGeneratorFactory
    {
        /// <summary>
        /// Returns a new generator on every call and keeps no state between calls.
        /// </summary>
        public static WhereGenerator CreateGenerator(WhereClauseData data,
                                                     ILhGeodatabase geodatabase)
        {
            WhereGenerator whereGenerator;
            TestDataType testDataType = data.TestDataType;
            switch (testDataType)
            {
                case TestDataType.NonStandardValues:
                    // Under SDE, SQL Server gets its own generator and every other connection type
                    // falls to the Oracle one.
                    if (geodatabase.GeodatabaseType == GeodatabaseType.Sde)
                    {
                        if (geodatabase.SdeConnectionType == SdeConnectionType.SqlServer)
                        {
                            whereGenerator = new NonStandardValuesWhereGeneratorSqlServer(geodatabase, data);
                        }
                        else
                        {
                            whereGenerator = new NonStandardValuesWhereGeneratorOracle(geodatabase, data);
                        }
                    }
                    else if (geodatabase.GeodatabaseType == GeodatabaseType.File)
                    {
                        // File geodatabases get the Filebase variant; any other geodatabase type
                        // gets the generic generator.
                        whereGenerator = new NonStandardValuesWhereGeneratorFilebase(geodatabase, data);
                    }
                    else
                    {
                        whereGenerator = new NonStandardValuesWhereGenerator(geodatabase, data);
                    }
                    break;
                case TestDataType.UniqueSingleColumn:
                // Single-column and multiple-column unique tests share one set of generators.
                case TestDataType.UniqueMultipleColumn:
                    // Unlike the case above, SDE on Oracle is matched explicitly, so an SDE
                    // connection that is neither Oracle nor SQL Server falls to the generic
                    // generator.
                    if (geodatabase.GeodatabaseType == GeodatabaseType.Sde &&
                        geodatabase.SdeConnectionType == SdeConnectionType.Oracle)
                    {
                        whereGenerator = new UniqueColumnWhereGeneratorOracle(geodatabase, data);
                    }
                    else if (geodatabase.GeodatabaseType == GeodatabaseType.Sde &&
                             geodatabase.SdeConnectionType == SdeConnectionType.SqlServer)
                    {
                        whereGenerator = new UniqueColumnWhereGeneratorSqlServer(geodatabase, data);
                    }
                    else if (geodatabase.GeodatabaseType == GeodatabaseType.File)
                    {
                        // On a file geodatabase ExecuteRun finds these unique tests in memory
                        // among the rows this generator's clause returns.
                        whereGenerator = new UniqueColumnWhereGeneratorFile(geodatabase, data);
                    }
                    else
                    {
                        whereGenerator = new UniqueColumnWhereGenerator(geodatabase, data);
                    }
                    break;
                case TestDataType.SingleValue:
                    // The same generator serves every geodatabase type for single-value tests.
                    whereGenerator = new SingleValuePersonalGdbWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.ColumnLength:
                    whereGenerator = new ColumnLengthWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.Null:
                    whereGenerator = new NullWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.SubtypeNull:
                    whereGenerator = new SubtypeNullWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.CodedDomain:
                    whereGenerator = new CodedDomainWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.RangeDomain:
                    // Same choice as for non-standard values: SQL Server, otherwise Oracle under
                    // SDE, then Filebase, and the Personal variant for anything else.
                    if (geodatabase.GeodatabaseType == GeodatabaseType.Sde)
                    {
                        if (geodatabase.SdeConnectionType == SdeConnectionType.SqlServer)
                        {
                            whereGenerator = new RangeDomainWhereGeneratorSqlServer(geodatabase, data);
                        }
                        else
                        {
                            whereGenerator = new RangeDomainWhereGeneratorOracle(geodatabase, data);
                        }
                    }
                    else if (geodatabase.GeodatabaseType == GeodatabaseType.File)
                    {
                        whereGenerator = new RangeDomainWhereGeneratorFilebase(geodatabase, data);
                    }
                    else
                    {
                        whereGenerator = new RangeDomainWhereGeneratorPersonal(geodatabase, data);
                    }

                    break;
                // Subtype, subtype dependency, custom query and relationship tests each use one
                // generator regardless of geodatabase type.
                case TestDataType.Subtype:
                    whereGenerator = new SubtypeWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.SubtypeDependency:
                    whereGenerator = new SubtypeDependencyWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.CustomQuery:
                    whereGenerator = new CustomQueryWhereGenerator(geodatabase, data);
                    break;
                case TestDataType.Relationship:
                    whereGenerator = new RelationshipWhereGenerator(geodatabase, data);
                    break;
                default:
                    // Any test type without a case ends the run here, with the type's name in the
                    // message.
                    throw new SentryException("No Where Generator available for Run type " + data.TestDataType);
            }

            return whereGenerator;
        }


    }
}
