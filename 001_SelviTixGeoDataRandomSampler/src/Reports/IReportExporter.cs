/*
 * Exports samples to a path, together with any additional field names given.
 */
namespace SelviTix.GeoData.RandomSampler.Reports
{
    using SelviTix.GeoData.RandomSampler.Domain;

    public interface IReportExporter
    {
        void Export(string path, Sample[] samples, params string[] namesOfAdditionalFields);
    }
}
