using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.GeoData.RandomSampler.Domain
{
    /// <summary>
    /// Contains information about an ESRI feature dataset or non spatial table within a workspace.
    /// </summary>
    public class EsriDatasetDetails : IEsriDatasetDetails
    {
        /// <summary>
        /// Dataset type could be a table or spatial dataset.
        /// </summary>
        public enum EsriDatasetType
        {
            ///<summary>a dataset with no spatial component</summary>
            Table,
            ///<summary>a spatial dataset</summary>
            FeatureClass
        }

        /// <summary>
        /// Contains the type of workspace the table comes from. 
        /// </summary>
        public enum EsriDatasourceType
        {
            /// <summary>
            /// Don't know what workspace the data is from.
            /// </summary>
            Unkown,

            /// <summary>
            /// The personal geodatabase.
            /// </summary>
            Personal,

            /// <summary>
            /// The SDE geodatabase.
            /// </summary>
            Sde,

            /// <summary>
            /// Any type of shapefile or coverage.
            /// </summary>
            File
        }

        /// <summary>
        /// Gets/ sets the feature layer name that the feature class or table is associated with. Some feature classes 
        /// or tables may have more than one layer file associated with them.
        /// </summary>
        public string FeatureLayerName { get; set; }

        /// <summary>
        /// Gets/ sets the data name of the Feature Class or Feature Dataset.
        /// </summary>
        public string DatasetName { get; set; }

        /// <summary>
        /// The text names of fields in the feature class or table.
        /// </summary>
        public string[] Fields { get; set; }

        /// <summary>
        /// The number of polygons or records in the feature class or table. This is prior to
        /// any definition query or selected features. This is the entire dataset count, unless 
        /// there is no definition query associated with the layer.
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// The number of features selected from the Feature layers.
        /// </summary>
        public int SelectedCount { get; set; }

        /// <summary>
        /// Gets/ sets the type of dataset. Either a spatial dataset or a table.
        /// </summary>
        public EsriDatasetType DatasetType { get; set; }

        /// <summary>
        /// Gets/ sets the workspace the table comes from. 
        /// </summary>
        public EsriDatasourceType DatasourceType { get; set; }

        /// <summary>
        /// Gets/ sets the definition selection (if any) that is currently applied to the feature class 
        /// or table.
        /// </summary>
        public ISelectionSet DefinitionExpressionSelectionSet { get; set; }

        /// <summary>
        /// Gets/ the selected features (or selectionset) that are currently in the map.
        /// </summary>
        public ISelectionSet SelectedFeatures { get; set; }

        /// <summary>
        /// Gets/ sets the Esri table. This object contains lower level information on the table.
        /// </summary>
        public ITable Table { get; set; }

        /// <summary>
        /// Gets/ sets the Esri feature class. This object contains lower level information on the 
        /// dataset and the spatial properties of the feature class.
        /// </summary>
        public IFeatureClass FeatureClass { get; set; }
    }
}
