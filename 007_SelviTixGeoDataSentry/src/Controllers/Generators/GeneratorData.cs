/*
 * Base input for the suite generators. The column arrays start empty rather than null, and Null is
 * one shared default instance.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    using SelviTix.GeoData.Common.DataAccess;


    public class GeneratorData
    {
        public static readonly GeneratorData Null = new GeneratorData();

        public GeneratorData()
        {
            LocatorColumns = new LhColumn[0];
            Columns = new LhColumn[0];
        }

        public LhColumn[] LocatorColumns { get; set; }

        public LhColumn[] Columns { get; set; }

        public bool AllowNulls { get; set; }
    }
}
