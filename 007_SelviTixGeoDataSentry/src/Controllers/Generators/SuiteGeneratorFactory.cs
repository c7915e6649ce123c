/*
 * Maps a TestDataType to a newly created concrete generator and wraps it in a SuiteGenerator.
 * Because of the wrapper, locator columns and AllowNulls are applied after every generator made
 * here. Any type without a matching case throws a SentryException.
 */
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Creates an instance of a <see cref="ISuiteGenerator"/> class
    /// </summary>
    public class SuiteGeneratorFactory
    {
        /// <summary>
        /// Creates a <see cref="ISuiteGenerator"/> class based on the type specified
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static ISuiteGenerator Create(TestDataType dataType)
        {
            ISuiteGenerator suiteGenerator;
            // Each call creates a fresh generator instance, so no generator state is shared
            // between calls.
            switch (dataType)
            {
                case TestDataType.ColumnLength:
                    suiteGenerator = new ColumnLengthGenerator();
                    break;
                // SingleValueGenerator casts its argument to SingleValueGeneratorData, so callers
                // must pass that type for this case.
                case TestDataType.SingleValue:
                    suiteGenerator = new SingleValueGenerator();
                    break;
                case TestDataType.NonStandardValues:
                    suiteGenerator = new NonStandardValuesGenerator();
                    break;
                case TestDataType.CodedDomain:
                    suiteGenerator = new DomainsGenerator();
                    break;
                case TestDataType.Geometry:
                    suiteGenerator = new GeometryGenerator();
                    break;
                case TestDataType.Duplicate:
                    suiteGenerator = new DuplicateGenerator();
                    break;
                case TestDataType.DuplicateVertex:
                    suiteGenerator = new DuplicateVertexGenerator();
                    break;
                case TestDataType.MinimumLength:
                    suiteGenerator = new MinimumLengthGenerator();
                    break;
                case TestDataType.Cutback:
                    suiteGenerator = new CutbackGenerator();
                    break;
                case TestDataType.DisconnectedEdge:
                    suiteGenerator = new DisconnectedEdgeGenerator();
                    break;
                case TestDataType.Null:
                    suiteGenerator = new NullGenerator();
                    break;
                case TestDataType.Subtype:
                    suiteGenerator = new SubtypeGenerator();
                    break;
                case TestDataType.SubtypeDependency:
                    suiteGenerator = new SubtypeDependencyGenerator();
                    break;
                case TestDataType.UniqueMultipleColumn:
                    suiteGenerator = new UniqueValuesGenerator();
                    break;
                // RelationshipGenerator likewise requires a RelationshipGeneratorData argument.
                case TestDataType.Relationship:
                    suiteGenerator = new RelationshipGenerator();
                    break;
                // TsvCustomQueryGenerator requires a TsvGeneratorData whose file exists, and it
                // reads one table name, where clause and reference column per tab-separated line.
                case TestDataType.CustomQuery:
                    suiteGenerator = new TsvCustomQueryGenerator();
                    break;
                case TestDataType.JunctionToEdge:
                    suiteGenerator = new JunctionEdgeGenerator();
                    break;
                case TestDataType.EdgeToEdgeWithFilters:
                    suiteGenerator = new EdgeToEdgeWithFilterGenerator();
                    break;
                case TestDataType.UNConnectivity:
                    suiteGenerator = new UNConnectivityGenerator();
                    break;
                default:
                    // The message includes the unmatched type's name.
                    throw new SentryException("No ISuiteGenerator exists for type " +dataType.ToString());
            }

            // The wrapper, not the bare generator, is returned, so locator columns and AllowNulls
            // are applied in one place for every generator.
            return new SuiteGenerator(suiteGenerator);
        }
    }
}
