/*
 * Wraps an ArcObjects map so callers can work with features identified only by a dataset name and
 * object ID (MapFeature) rather than by layer objects. Each operation resolves the dataset name to
 * a feature layer through MapUtil, then fetches the feature by OID from that layer's feature
 * class. PanToFeature and SelectFeatures both clear the existing selection first, so afterwards
 * the map's selection holds only what that call added. GetFirstSelectedFeature reads the selection
 * back in the same MapFeature form.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using SelviTix.Desktop.Map.Util;

namespace SelviTix.GeoData.RandomSampler.Esri
{
    public class EsriMap
    {
        public EsriMap(IMap map)
        {
            this.Map = map;
        }

        public IMap Map { get; set; }

        public void ClearSelection()
        {
            // The clear is skipped when nothing is selected, so an empty selection is left
            // untouched.
            if (this.Map.SelectionCount != 0)
            {
                this.Map.ClearSelection();
            }
        }

        public void PanToFeature(MapFeature mapFeature)
        {
            this.ClearSelection();
            var featureLayer = MapUtil.FindFeatureLayerByDatasetName(this.Map, mapFeature.DatasetName);

            // When no layer or feature is found, the method ends after clearing the selection,
            // with no pan and no refresh.
            if (featureLayer != null)
            {
                IFeature feature = featureLayer.FeatureClass.GetFeature(mapFeature.FeatureOid);
                if (feature != null)
                {
                    IGeometry geometry = feature.Shape;
                    // Projecting into the map's spatial reference puts the centroid in the same
                    // coordinates as the display's visible bounds, so centering lands on the
                    // feature even when data and map use different references.
                    geometry.Project(this.Map.SpatialReference);
                    IEnvelope envelope = geometry.Envelope;
                    IPoint centroid = ((IArea)envelope).Centroid;
                    var transform = ((IActiveView)this.Map).ScreenDisplay.DisplayTransformation;
                    // The current visible extent is recentred rather than replaced, so the zoom
                    // level stays the same and only the view position moves.
                    IEnvelope boundsEnvelope = transform.VisibleBounds;
                    boundsEnvelope.CenterAt(centroid);
                    transform.VisibleBounds = boundsEnvelope;
                    ((IActiveView)this.Map).Refresh();
                    this.Map.SelectFeature(featureLayer, feature);
                }
            }
        }

        public void SelectFeatures(params MapFeature[] mapFeatures)
        {
            this.ClearSelection();
            // Names with no matching layer or feature are skipped, and the view is refreshed once
            // after the loop rather than once per feature.
            foreach (var mapFeature in mapFeatures)
            {
                var featureLayer = MapUtil.FindFeatureLayerByDatasetName(this.Map, mapFeature.DatasetName);
                if (featureLayer != null)
                {
                    var feature = featureLayer.FeatureClass.GetFeature(mapFeature.FeatureOid);
                    if (feature != null)
                    {
                        this.Map.SelectFeature(featureLayer, feature);
                    }
                }
            }
            ((IActiveView)this.Map).Refresh();
        }

        /// <summary>Takes a list of dataset names and returns the first selected feature found in those datasets, or null if none is selected.</summary>
        public MapFeature GetFirstSelectedFeature(params string[] datasetNames)
        {
            MapFeature firstSelectedFeature = null;
            // Dataset names are checked in the order given, so an earlier name wins when several
            // layers have selections; only the first ID from that layer's selection set is
            // returned.
            foreach (var datasetName in datasetNames)
            {
                var featureLayer = MapUtil.FindFeatureLayerByDatasetName(this.Map, datasetName);
                if (featureLayer != null)
                {
                    var selection = ((IFeatureSelection)featureLayer).SelectionSet;
                    if (selection.Count > 0)
                    {
                        firstSelectedFeature = new MapFeature { DatasetName = datasetName, FeatureOid = selection.IDs.Next() };
                        break;
                    }
                }
            }
            return firstSelectedFeature;
        }

        public class MapFeature
        {
            public int FeatureOid { get; set; }
            public string DatasetName { get; set; }
        }
    }
}
