/*
 * Generator input that adds a column length string to the base generator data.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    public class ColumnLengthGeneratorData : GeneratorData
   {
      public string ColumnLength { get; set; }
   }
}
