/*
 * Writes one or more sample exports to a CSV file at a path.
 */
namespace SelviTix.GeoData.RandomSampler.Reports
{
    public interface ICsvWriter
    {
        void WriteToCsv(string path, params SampleExport[] export);
    }
}
