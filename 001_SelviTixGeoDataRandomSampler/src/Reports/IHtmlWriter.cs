/*
 * Writes a single sample export to an HTML file at a path.
 */
namespace SelviTix.GeoData.RandomSampler.Reports
{
    public interface IHtmlWriter
    {
        void WriteToHtml(string path, SampleExport sample);
    }
}
