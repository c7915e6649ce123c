/*
 * Chooses the report exporter for a requested export type. The injected dataset repository is
 * handed on only to the detailed sample export path, through SampleExportFactory; the management
 * view exporter needs no repository.
 */
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.ViewModels;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    public class ReportExporterFactory : IReportExporterFactory
    {
        /// <summary>
        /// The repository is held for the lifetime of the factory and shared by every
        /// SampleExportFactory it creates.
        /// </summary>
        private readonly IEsriDatasetRepository datasetRepository;

        internal ReportExporterFactory(IEsriDatasetRepository datasetRepository)
        {
            this.datasetRepository = datasetRepository;
        }

        /// <summary>
        /// Only ExportType.Details gets the sample exporter; every other value falls back to the
        /// management view.
        /// </summary>
        public IReportExporter Create(ExportType exportType)
        {
            IReportExporter exporter;
            if (exportType == ExportType.Details)
            {
                exporter = new SampleExporter(new SampleExportFactory(this.datasetRepository));
            }
            else
            {
                exporter = new ManagementViewExporter();
            }

            return exporter;
        }
    }
}
