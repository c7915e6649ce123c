/*
 * Turns a Sample into a SampleExport by pairing each row with values read from its source dataset
 * and each error with its row. Additional field values come from fetching the row's feature or
 * table row by ObjectId through the dataset repository, one lookup per sampled row.
 */
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.Desktop.Util;
using SelviTix.GeoData.RandomSampler.Domain;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    /// <summary>
    /// Builds the export form of a sample: its rows with the values of the additional fields read
    /// from the sampled features or table rows, and its errors joined to their rows by row Guid.
    /// </summary>
    internal class SampleExportFactory : ISampleExportFactory
    {
        private readonly IEsriDatasetRepository datasetRepository;

        internal SampleExportFactory(IEsriDatasetRepository datasetRepository)
        {
            this.datasetRepository = datasetRepository;
        }

        public SampleExport Create(Sample sample, string[] namesOfAdditionalFields)
        {
            var exportRows = sample.Rows
                .Select(row => new SampleExport.ExportSampleRow
                {
                    SampleRow = row,
                    AdditionalFields = GetAdditionalFields(row, namesOfAdditionalFields)
                })
                .ToArray();

            var exportErrors = sample.Errors.Errors
                .Select(error => new SampleExport.ExportErrorRow
                {
                    SampleError = error,
                    ExportSampleRow = exportRows.FirstOrDefault(row => row.SampleRow.Guid == error.SampleRowGuid)
                })
                .ToArray();

            return new SampleExport
            {
                SampleDetails = sample.Details,
                ExportSampleRows = exportRows,
                ExportErrorRows = exportErrors,
                NamesOfAdditionalFields = namesOfAdditionalFields
            };
        }

        private object[] GetAdditionalFields(SampleRow row, string[] namesOfAdditionalFields)
        {
            // With no field names requested, the dataset lookup and feature fetch are skipped.
            if (namesOfAdditionalFields.Length == 0)
            {
                return new object[0];
            }

            var dataset = datasetRepository.GetByDatasetName(row.DatasetName);
            // Any dataset type other than FeatureClass is read as a table.
            var sourceObject = dataset.DatasetType == EsriDatasetDetails.EsriDatasetType.FeatureClass
                                   ? (IObject)dataset.FeatureClass.GetFeature(row.ObjectId)
                                   : (IObject)dataset.Table.GetRow(row.ObjectId);

            // Values keep the order of the names, so index i lines up with
            // namesOfAdditionalFields[i] in the export.
            return namesOfAdditionalFields
                .Select(name => EsriFieldsUtil.Instance.GetFieldValue(sourceObject, name))
                .ToArray();
        }
    }
}
