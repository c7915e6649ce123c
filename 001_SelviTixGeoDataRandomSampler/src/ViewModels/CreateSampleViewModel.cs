/*
 * Loads the choices for the create-sample screen (layers, AQL values, reviewers) and creates
 * samples from requests. Each public operation runs through the base InvokeMethod, which raises
 * InvokeStarted and InvokeEnded around it and turns exceptions into ErrorOccured. Results are sent
 * back only through events, and each load step runs only if its event has a subscriber. To create
 * a sample, OIDs are drawn from every layer in the request, then stored through the sample
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.License;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    internal class CreateSampleViewModel : ViewModel, ICreateSampleViewModel
    {
        #region Constructor

        /// <summary>
        /// The base constructor opens the workspace and may throw a license exception before any
        /// repository here is built. The dataset repository reads the document's focus map.
        /// </summary>
        internal CreateSampleViewModel(IApplication app)
            : base(app)
        {
            SampleRepository = new SampleRepository(FeatureWorkspace);
            OidFactory = new SampleOidFactory();
            var document = (IMxDocument) Application.Document;
            DatasetRepository = new EsriDatasetRepository(document.FocusMap);
        }

        /// <summary>
        /// Leaves every repository, the factory and the base Application and FeatureWorkspace null.
        /// All three internal properties must be assigned before any operation is called.
        /// </summary>
        internal CreateSampleViewModel()
        {
        }

        #endregion

        internal ISampleOidFactory OidFactory { get; set; }
        internal ISampleRepository SampleRepository { get; set; }
        internal IEsriDatasetRepository DatasetRepository { get; set; }

        #region ICreateSampleViewModel Members
        
        public event EventHandler<EventArgs<UiItem<IEsriDatasetDetails>[]>> DataSetsLoadComplete;
        public event EventHandler<EventArgs<string[]>> AqlValuesLoadComplete;
        public event EventHandler<EventArgs<CreateSampleRequest>> CreateComplete;
        public event EventHandler<EventArgs<string[]>> ReviewersLoadComplete;

        public void Load()
        {
            // All three load steps run inside one delegate, so an exception in the layer step
            // skips the AQL and reviewer loads.
            this.InvokeMethod(LoadDo);
        }

        public void CreateSamples(params CreateSampleRequest[] details)
        {
            this.InvokeMethod(this.CreateSamplesCompleteDo, details);
        }

        public bool IsSampleNameUnique(string sampleName)
        {
            // Unlike the other view model's check, this one has no try/catch, so repository
            // exceptions reach the caller.
            return this.SampleRepository.IsSampleNameUnique(sampleName);
        }

        public string[] GetCommonFields(IList<IEsriDatasetDetails> datasets)
        {
            return SelectFieldsViewModel.GetCommonFields(datasets);
        }

        #endregion

        #region Private methods

        private void LoadDo()
        {
            if (this.DataSetsLoadComplete != null)
            {
                IEsriDatasetDetails[] allLayers;

                // Personal product installs are offered only layers whose data source is of the
                // personal type.
                if (ProductManager.Instance.ProductType == ProductType.Personal)
                {
                    allLayers = this.DatasetRepository.GetByDatasourceType(EsriDatasetDetails.EsriDatasourceType.Personal);
                }
                else
                {
                    allLayers = this.DatasetRepository.GetAll();
                }

                // Layers with no records are dropped. Each remaining layer is labelled with its
                // name and record count, e.g. a layer Roads with 42 records shows as "Roads (42)".
                var layerDetails = allLayers
                    .Where(details => details.RecordCount > 0)
                    .Select(
                        details => new UiItem<IEsriDatasetDetails>(
                                       String.Format("{0} ({1})", details.FeatureLayerName, details.RecordCount),
                                       details))
                    .ToList();

                this.DataSetsLoadComplete(this, new EventArgs<UiItem<IEsriDatasetDetails>[]>
                {
                    Data = layerDetails.ToArray()
                });               
            }

            if(AqlValuesLoadComplete != null)
            {
                this.LoadAqlValues();
            }

            if (ReviewersLoadComplete != null)
            {
                this.LoadReviewers();
            }
        }
        
        private void LoadReviewers()
        {
            var reviewerNames = new List<string>();
            // The list begins with a blank entry, ahead of the configured reviewers.
            reviewerNames.Add(String.Empty);
            reviewerNames.AddRange(RandomSamplerConfig.Instance.Reviewers);
            this.ReviewersLoadComplete(this, new EventArgs<string[]>
            {
                Data = reviewerNames.ToArray()
            });
        }

        private void LoadAqlValues()
        {
            var values = new List<string>();

            string query = "SELECT AQL FROM [ColumnNumbers-AQL]";

            // The using block disposes the reader even if a read throws. The exception then
            // propagates to InvokeMethod.
            using(OleDbDataReader reader = SampleGeneratorUtil.QuerySamplingAccessDatabase(query))
            {
                while(reader.Read())
                {
                    // Each AQL value is turned into text with a percent sign added, e.g. 1.5
                    // becomes "1.5%".
                    values.Add(reader.GetValue(reader.GetOrdinal("AQL")) + "%");
                }
            }

            this.AqlValuesLoadComplete(this, new EventArgs<string[]>
            {
                Data = values.ToArray()
            });
        }
            
        private void CreateSamplesCompleteDo(CreateSampleRequest[] samples)
        {
            var failedSampleCreation = new List<string>();
            // A failed request does not stop the loop; later requests are still created.
            foreach(var req in samples)
            {
                if(!CreateSample(req))
                {
                    failedSampleCreation.Add(req.SampleDetails.SampleName);
                }
            }

            if (failedSampleCreation.Count > 0)
            {
                var failedSamples = new System.Text.StringBuilder();
                foreach(var failedSample in failedSampleCreation)
                {
                    failedSamples.Append(failedSample).Append(",");    
                }
                // Drops the trailing comma, e.g. "A,B," becomes "A,B". This is reached only when
                // at least one name was appended, so the length is never zero here.
                failedSamples.Remove(failedSamples.Length - 1, 1);
                var message = "No sample data returned for the following samples: " + failedSamples;
                // This message is built without an exception, so its ErrorOccured is false.
                this.InvokeErrorOccured(new EventArgs<UiUpdateMessage>
                {
                    Data = new UiUpdateMessage(message)
                });
            }                
        }
        
        private bool CreateSample(CreateSampleRequest request)
        {
            var success = true;
            var oids = CreateOids(request);

            // When no OIDs were produced, nothing is stored and CreateComplete is not raised; the
            // false result adds the name to the failure list.
            if(oids.Length > 0)
            {
                // The layers' dataset names are written into the details before saving, so the
                // stored sample records which datasets it came from.
                request.SampleDetails.Datasets = request.Layers.Select(dataset => dataset.DatasetName).ToArray();
                SampleRepository.CreateSample(request.SampleDetails, oids);
                if(CreateComplete != null)
                {
                    CreateComplete(this, new EventArgs<CreateSampleRequest>
                    {
                        Data = request
                    });    
                }                
            }
            else
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// OIDs from every layer in the request are merged into one array. Selection types other
        /// than FeatureLayers and SelectedFeatures add nothing for that layer.
        /// </summary>
        private SampleOid[] CreateOids(CreateSampleRequest request)
        {
            var oids = new List<SampleOid>();
            foreach(IEsriDatasetDetails dataset in request.Layers)
            {
                // A layer that is not an EsriDatasetDetails throws InvalidCastException here.
                // InvokeMethod reports it, and the remaining requests are not processed.
                var esriDataset = (EsriDatasetDetails) dataset;
                var sample = request.SampleDetails;
                if (sample.SampleSelectionType == DataAccess.SampleSelectionType.FeatureLayers)
                {
                    if (esriDataset.DatasetType == EsriDatasetDetails.EsriDatasetType.FeatureClass)
                    {
                        // If a definition expression selection set is present, sampling is limited
                        // to it; otherwise the whole feature class is used.
                        if (esriDataset.DefinitionExpressionSelectionSet == null)
                        {
                            oids.AddRange(OidFactory.CreateOids(sample, esriDataset.FeatureClass));
                        }
                        else
                        {
                            oids.AddRange(OidFactory.CreateOids(sample, esriDataset.DefinitionExpressionSelectionSet, esriDataset.FeatureClass));
                        }
                    }
                    else
                    {
                        // Datasets that are not feature classes are sampled from their Table.
                        oids.AddRange(OidFactory.CreateOids(sample, esriDataset.Table));
                    }                    
                }
                else if (sample.SampleSelectionType == DataAccess.SampleSelectionType.SelectedFeatures)
                {
                    oids.AddRange(OidFactory.CreateOids(sample, esriDataset.SelectedFeatures, esriDataset.FeatureClass));
                }
            }

            return oids.ToArray();
        }

        #endregion      
    }
}
