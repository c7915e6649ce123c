using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Builds a suite of tests from the datasets of a geodatabase.
    /// </summary>
    public interface ISuiteGenerator
    {
        SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData);
    }
}
