using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.Desktop;
using SelviTix.Desktop.Util;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Manipulates various Esri datasets and returns the appropriate dataset details objects.
    /// </summary>
    internal class EsriDatasetRepository : IEsriDatasetRepository
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="map">The IMap to have datasets retrieved (from).</param>
        internal EsriDatasetRepository(IMap map)
        {
            this.map = map;
        }
        #endregion

        #region Data Members
        /// <summary>
        /// Serves as a cache filled on the first GetAll call. A map with no layers or tables leaves
        /// it empty, so that map is rescanned on every call.
        /// </summary>
        private IEsriDatasetDetails[] datasets = new IEsriDatasetDetails[0];
        private readonly IMap map;
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns IEsriDatasetDetails objects for datasets with the same datastore type.
        /// </summary>
        /// <param name="datasourceType">The type of datastore.</param>
        /// <returns>An array of IESriDatasetDetails objects for the specified datastore.</returns>
        public IEsriDatasetDetails[] GetByDatasourceType(EsriDatasetDetails.EsriDatasourceType datasourceType)
        {
            return GetAll().Where(item => item.DatasourceType == datasourceType).ToArray();
        }

        /// <summary>
        /// Returns all the feature layers and tables in the current map.
        /// </summary>
        /// <returns>An array of IESriDatasetDetails objects for all data (Esri datasets and tables).</returns>
        public IEsriDatasetDetails[] GetAll()
        {
            // Once filled, the cache is never refreshed. Layers added to the map later are not
            // seen by this instance.
            if (datasets.Length == 0)
            {
                var tmpList = new List<EsriDatasetDetails>();

                tmpList.AddRange(GetFeatureDatasets()); 
                tmpList.AddRange(GetTableDatasets());
                datasets = tmpList.ToArray();
            }

            return datasets;
        }

        /// <summary>
        /// Given a unique layer name, if the dataset is available an object containing details about the dataset
        /// will be returned.
        /// </summary>
        /// <param name="layerName">A TOC display name that is associated with the feature class or other table.</param>
        /// <returns>A run time object containing information on the dataset (Esri feature class) that is in the map.
        /// If no data for for the layer name is available then an exception is thrown.</returns>
        public IEsriDatasetDetails GetByLayerName(string layerName)
        {
            try
            {
                // Returns the first match only. When several layers share a display name, the
                // others cannot be reached through this method.
                return GetAll().First(item => item.FeatureLayerName == layerName);
            }
            catch
            {
                // The catch also swallows any other failure raised inside GetAll and reports it as
                // a missing layer.
                throw new LhException("No map layer exists with layer name " + layerName + ". Please include the layer in the Map document.");
            }
        }

        /// <summary>
        /// Given a unique Esri dataset name, if the dataset is available an object containing details about the dataset
        /// will be returned.
        /// </summary>
        /// <param name="datsetName">The actual name of an Esri dataset.</param>
        /// <returns>A run time object containing information on the dataset (Esri feature class) that is in the map.
        /// If no data for for the layer name is available then an exception is thrown.</returns>
        public IEsriDatasetDetails GetByDatasetName(string datsetName)
        {
            try
            {
                return GetAll().First(item => item.DatasetName == datsetName);
            }
            catch
            {
                throw new LhException("No map layer contains the DataSet " + datsetName + ". Please include a layer containg the DataSet in the Map document.");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets all available tables.
        /// </summary>
        /// <returns>An array of domain specific tables.</returns>
        private EsriDatasetDetails[] GetTableDatasets()
        {
            //get a list of all standalone tables from the range of standalone tables
            List<ITable> standAloneTables = GetListOfTables();

            return
                standAloneTables.Select(table => CreateDataSetFromTable(table)).ToArray();
        }

        /// <summary>
        /// Gets all feature layers in the toc, that are either spatial or have an associated table.
        /// </summary>
        /// <returns>All feature layers containable within the TOC.</returns>
        private EsriDatasetDetails[] GetFeatureDatasets()
        {
            List<IFeatureLayer> layers = GetFeatureLayers();

            return layers.Select(layer => CreateDataSetFromFeatureLayer(layer)).ToArray();
        }

        /// <summary>
        /// Gets all of the tables in this document (in all the groups and sub-layers and whatnot..
        /// </summary>
        /// <returns>a flat list of ITables found in the document only (not including the spatial parts of the layers in the TOC)</returns>
        private List<ITable> GetListOfTables()
        {
            var itables = new List<ITable>();
            
            var tableCollection = (ITableCollection)map;
            for (int i = 0; i < tableCollection.TableCount; i++)
            {
                ITable table = tableCollection.get_Table(i);
                
                // Keeps only tables that are ObjectClass instances, which the later IObjectClass
                // cast relies on.
                if (table is ObjectClass)
                {
                    itables.Add(table);
                }
            }

            return itables;
        }

        /// <summary>
        /// Gets all feature layers w/in the map
        /// </summary>
        /// <returns>all available feature layers with an associated feature dataset. This methods work hard to 
        /// examine all group layers.</returns>
        private List<IFeatureLayer> GetFeatureLayers()
        {
            var list = new List<IFeatureLayer>();
            for (int i = 0; i < map.LayerCount; i++)
            {
                ILayer layer = map.get_Layer(i);

                if (layer is IFeatureLayer)
                {
                    var featureLayer = (IFeatureLayer)layer;
                    // Skips layers whose data source is broken, which would otherwise fail when
                    // counted.
                    if (featureLayer.FeatureClass != null)
                    {
                        list.Add(featureLayer);
                    }
                }
                else if (layer is ICompositeLayer)
                {
                    list.AddRange(GetFeatureLayersFromComposite((ICompositeLayer)layer));
                }
            }

            return list;
        }

        private static List<IFeatureLayer> GetFeatureLayersFromComposite(ICompositeLayer compositeLayer)
        {
            var list = new List<IFeatureLayer>();
            for (int i = 0; i < compositeLayer.Count; i++)
            {
                ILayer layer = compositeLayer.get_Layer(i);

                if (layer is IFeatureLayer)
                {
                    var featureLayer = (IFeatureLayer)layer;
                    if (featureLayer.FeatureClass != null)
                    {
                        list.Add(featureLayer);
                    }
                }
                else if (layer is ICompositeLayer)
                {
                    list.AddRange(GetFeatureLayersFromComposite((ICompositeLayer)layer));
                }
            }

            return list;
        }

        private static EsriDatasetDetails CreateDataSetFromFeatureLayer(IFeatureLayer featureLayer)
        {
            // Starts from the unfiltered count, which is replaced when a definition selection or
            // definition expression narrows it.
            int featureClassCount = featureLayer.FeatureClass.FeatureCount(null);
            ISelectionSet selectionSet = null;
            // Tests IFeatureLayerDefinition but casts to IFeatureLayerDefinition2, so the cast
            // fails for a layer that has only the first interface.
            if (featureLayer is IFeatureLayerDefinition)
            {
                selectionSet = ((IFeatureLayerDefinition2) featureLayer).DefinitionSelectionSet;
                if (selectionSet != null)
                {
                    featureClassCount = selectionSet.Count;
                }
                else if (!string.IsNullOrEmpty(((IFeatureLayerDefinition2) featureLayer).DefinitionExpression))
                {
                    var fClass = featureLayer.FeatureClass;
                    if (fClass != null)
                    {
                        var queryFilter = FilterUtil.CreateQueryFilter(((IFeatureLayerDefinition2) featureLayer).DefinitionExpression);
                        try
                        {
                            // A hybrid selection is used to obtain the definition-expression
                            // subset and its count.
                            selectionSet = fClass.Select(queryFilter, esriSelectionType.esriSelectionTypeHybrid,
                                                         esriSelectionOption.esriSelectionOptionNormal, null);

                            if (selectionSet != null)
                            {
                                featureClassCount = selectionSet.Count;
                            }
                        }
                        catch
                        {
                            // An invalid definition expression does not stop the listing. The
                            // layer is reported with 0 records and the error is logged.
                            featureClassCount = 0;
                            RandomSamplerLogger.Instance.Error("Feature Layer " + featureLayer.Name + " has an invalid Definition Expression.");
                        }
                    }
                }
            }
            return new EsriDatasetDetails()
                       {
                           DatasetType = EsriDatasetDetails.EsriDatasetType.FeatureClass,
                           FeatureLayerName = featureLayer.Name,
                           DatasetName = ((IDataset)featureLayer.FeatureClass).Name,
                           FeatureClass = featureLayer.FeatureClass,
                           RecordCount = featureClassCount,
                           Fields = EsriFieldsUtil.Instance.GetNamesOfValidFields(featureLayer.FeatureClass),
                           DatasourceType = GetDataSourceType((IDataset)featureLayer.FeatureClass),
                           DefinitionExpressionSelectionSet = selectionSet,
                           SelectedFeatures = ((IFeatureSelection)featureLayer).SelectionSet,
                           SelectedCount = ((IFeatureSelection)featureLayer).SelectionSet.Count
                       };
        }

        private static EsriDatasetDetails CreateDataSetFromTable(ITable table)
        {
            var objectClass = (IObjectClass)table;

            return new EsriDatasetDetails()
                       {
                           DatasetType = EsriDatasetDetails.EsriDatasetType.Table,
                           DatasetName = ((IDataset)table).Name,
                           FeatureLayerName = objectClass.AliasName,
                           RecordCount = table.RowCount(null),
                           Fields = EsriFieldsUtil.Instance.GetNamesOfValidFields(table),
                           Table = table,
                           DatasourceType = GetDataSourceType((IDataset)table)
                       };
        }

        /// <summary>
        /// Matches on the start of dataset.Category, for example "Personal Geodatabase Feature
        /// Class" maps to Personal. Any category not recognised here maps to Unkown.
        /// </summary>
        private static EsriDatasetDetails.EsriDatasourceType GetDataSourceType(IDataset dataset)
        {
            EsriDatasetDetails.EsriDatasourceType datasourceType;
            if (dataset.Category.StartsWith("Personal"))
            {
                datasourceType = EsriDatasetDetails.EsriDatasourceType.Personal;
            }
            else if (dataset.Category.StartsWith("SDE"))
            {
                datasourceType = EsriDatasetDetails.EsriDatasourceType.Sde;
            }
            else if (dataset.Category.StartsWith("File"))
            {
                datasourceType = EsriDatasetDetails.EsriDatasourceType.File;
            }
            else
            {
                datasourceType = EsriDatasetDetails.EsriDatasourceType.Unkown;
            }

            return datasourceType;
        }
        #endregion
    }
}
