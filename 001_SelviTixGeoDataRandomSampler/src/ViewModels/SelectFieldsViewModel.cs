/*
 * Finds the field names common to every source dataset used by the given samples and raises
 * LoadFieldsCompleted with them. LoadFields picks candidate datasets from the repository,
 * restricted to personal datasources when the product license is Personal, matches each sample's
 * dataset names against them, and intersects their field lists. Nothing is returned; the result
 * only reaches subscribers of the event.
 */
namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::ESRI.ArcGIS.Carto;
    using global::ESRI.ArcGIS.Framework;

    using global::SelviTix.GeoData.RandomSampler.Domain;
    using global::SelviTix.GeoData.RandomSampler.License;

    internal class SelectFieldsViewModel : ViewModel, ISelectFieldsViewModel
    {
        #region Properties

        internal IEsriDatasetRepository DatasetRepository { get; set; }

        #endregion

        #region public events

        public event EventHandler<EventArgs<string[]>> LoadFieldsCompleted;

        #endregion

        #region ctor

        /// <summary>
        /// This constructor builds its own repository from the map; the parameterless one leaves
        /// DatasetRepository null, so it must be set before LoadFields runs.
        /// </summary>
        internal SelectFieldsViewModel(IMap map, IApplication application)
            : base(application)
        {
            this.DatasetRepository = new EsriDatasetRepository(map);
        }

        internal SelectFieldsViewModel()
        {
        }

        #endregion

        #region public methods

        public void LoadFields(SampleDetails[] samples)
        {
            IEsriDatasetDetails[] sourceDatasets;

            if (ProductManager.Instance.ProductType == ProductType.Personal)
            {
                sourceDatasets = this.DatasetRepository.GetByDatasourceType(EsriDatasetDetails.EsriDatasourceType.Personal);
            }
            else
            {
                sourceDatasets = this.DatasetRepository.GetAll();
            }

            var datasets = new List<IEsriDatasetDetails>();

            foreach (var sample in samples)
            {
                foreach (var datasetName in sample.Datasets)
                {
                    // Names with no matching candidate are skipped; a dataset used by several
                    // samples is added once per use, which leaves the intersection unchanged.
                    var dataset = sourceDatasets.FirstOrDefault(d => d.DatasetName == datasetName);
                    if (dataset != null)
                    {
                        datasets.Add(dataset);
                    }
                } 
            }
         
            var fields = GetCommonFields(datasets);
            // With no subscribers the computed fields are simply dropped.
            if (this.LoadFieldsCompleted != null)
            {
                this.LoadFieldsCompleted(this, new EventArgs<string[]>() { Data = fields.ToArray() });
            }
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Starts from the first dataset's fields and keeps only names also found in each later
        /// one, so {A,B,C} and {B,C,D} give {B,C}. Intersect also drops duplicate names, but only
        /// when there are two or more datasets. An empty list yields an empty array.
        /// </summary>
        internal static string[] GetCommonFields(IList<IEsriDatasetDetails> datasets)
        {
            var commonFields = new List<string>();

            if (datasets.Count > 0)
            {
                commonFields.AddRange(datasets[0].Fields);

                if (datasets.Count > 1)
                {
                    for (var i = 1; i < datasets.Count; i++)
                    {
                        commonFields = commonFields.Intersect(datasets[i].Fields).ToList();
                    }                    
                }
            }

            return commonFields.ToArray();
        }

        #endregion
    }
}
