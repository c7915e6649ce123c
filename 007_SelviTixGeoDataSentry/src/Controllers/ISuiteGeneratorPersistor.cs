/*
 * Three overloads each return one SuiteRunData for a TestDataType: the first two take locator
 * columns and a tolerance flag, and the third takes its settings in GeneratorData.
 */
using ArcGIS.Core.Data.UtilityNetwork;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Controllers.Generators;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Controllers
{
    /// <summary>
    /// Generates suites from the open geodatabase.
    /// </summary>
    public interface ISuiteGeneratorPersistor
    {
        /// <summary>
        /// The network overload also names the domain network within the definition.
        /// </summary>
        SuiteRunData GenerateSuiteData(UtilityNetworkDefinition network, string domainNetwork, TestDataType testDataType, LhColumn[] locatorColumns, bool useTolerance);

        SuiteRunData GenerateSuiteData(string gn, TestDataType testDataType, LhColumn[] locatorColumns, bool useTolerance);

        SuiteRunData GenerateSuiteData(TestDataType testDataType, GeneratorData generateData);
    }
}
