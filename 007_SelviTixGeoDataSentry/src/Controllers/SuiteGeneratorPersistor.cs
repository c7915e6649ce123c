/*
 * Builds suite data by packing network inputs into a generator-data object, getting from a factory
 * the generator for the test data type, and running that generator against the session's
 * geodatabase. The two network-specific overloads only package their arguments and pass them to
 * the general overload, which stamps the result as modified before returning it.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers.Generators;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Controllers
{
   public class SuiteGeneratorPersistor : ISuiteGeneratorPersistor
   {
      public SuiteRunData GenerateSuiteData(UtilityNetworkDefinition network, string domainNetwork, TestDataType testDataType, LhColumn[] locatorColumns, bool useTolerance)
      {
         return GenerateSuiteData(testDataType, new ConnectivityGeneratorData
         {
            UtilityNetwork = network,
            DomainNetworkName = domainNetwork,
            LocatorColumns = locatorColumns,
            UseTolerance = useTolerance
         });
      }

      public SuiteRunData GenerateSuiteData(string gn, TestDataType testDataType, LhColumn[] locatorColumns, bool useTolerance)
      {
         return GenerateSuiteData(testDataType, new GNConnectivityGeneratorData
         {
            GeometricNetwork = gn,
            LocatorColumns = locatorColumns,
            UseTolerance = useTolerance
         });
      }

      public SuiteRunData GenerateSuiteData(TestDataType testDataType, GeneratorData generateData)
      {
         // The database comes from the session singleton rather than a parameter, so the result
         // depends on whichever geodatabase the session currently holds.
         var suiteData = SuiteGeneratorFactory.Create(testDataType)
                                                    .Generate(SessionManager.Instance.GeodatabaseManager.Db, generateData);
         suiteData.Modified();
         return suiteData;
      }
   }
}
