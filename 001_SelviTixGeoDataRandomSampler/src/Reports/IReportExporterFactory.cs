/*
 * Creates the report exporter that matches a requested export type.
 */
namespace SelviTix.GeoData.RandomSampler.Reports
{
    using ViewModels;

    public interface IReportExporterFactory
    {
        IReportExporter Create(ExportType exportType);
    }
}
