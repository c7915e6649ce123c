/*
 * Contract for looking up dataset details: all of them, those of one datasource type, or one by
 * layer or dataset name.
 */
namespace SelviTix.GeoData.RandomSampler.Domain
{
    public interface IEsriDatasetRepository
    {
        IEsriDatasetDetails[] GetAll();

        IEsriDatasetDetails[] GetByDatasourceType(EsriDatasetDetails.EsriDatasourceType datasourceType);

        IEsriDatasetDetails GetByLayerName(string featureLayerName);

        IEsriDatasetDetails GetByDatasetName(string datasetName);
    }
}
