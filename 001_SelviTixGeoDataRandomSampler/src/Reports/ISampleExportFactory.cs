/*
 * Builds one sample export from a sample plus additional field names.
 */
namespace SelviTix.GeoData.RandomSampler.Reports
{
    using Domain;

    public interface ISampleExportFactory
    {
        SampleExport Create(Sample sample, string[] namesOfAdditionalFields);
    }
}
