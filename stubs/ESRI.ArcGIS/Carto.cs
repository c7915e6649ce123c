// Stand-in for ArcObjects maps (ESRI.ArcGIS.Carto, Display, CartoUI): the map, its layers, standalone tables and
// selections as data. Nothing is drawn: display and refresh calls are the host's part and change no data here.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public class MapClass : IMap, IActiveView, ITableCollection
    {
        private readonly List<ILayer> layers = new List<ILayer>();
        private readonly List<ITable> tables = new List<ITable>();

        /// <summary>Taken from the first layer added that has one.</summary>
        public ISpatialReference SpatialReference { get; private set; }
        public IScreenDisplay ScreenDisplay { get; } = new ScreenDisplayClass();

        public void AddLayer(ILayer layer)
        {
            layers.Add(layer);
            SpatialReference = SpatialReference ?? ((layer as IFeatureLayer)?.FeatureClass as IGeoDataset)?.SpatialReference;
        }

        public void AddTable(ITable table) => tables.Add(table);

        public int LayerCount => layers.Count;
        public ILayer get_Layer(int index) => layers[index];

        /// <summary>The layers that implement the interface whose GUID the uid holds (all layers for a null uid).</summary>
        public IEnumLayer get_Layers(UID uid, bool recursive)
        {
            Guid? type = uid?.Value == null ? (Guid?)null : new Guid(uid.Value.ToString());
            return new EnumLayer(Walk(layers, recursive).Where(l => type == null || l.GetType().GetInterfaces().Any(i => i.GUID == type)));
        }

        public int SelectionCount => Walk(layers, true).OfType<IFeatureSelection>().Sum(l => l.SelectionSet.Count);

        public void SelectFeature(ILayer layer, IFeature feature) =>
            ((GdbSelectionSet)((IFeatureSelection)layer).SelectionSet).Add(feature.OID);

        public void ClearSelection()
        {
            foreach (var layer in Walk(layers, true).OfType<IFeatureSelection>())
                ((GdbSelectionSet)layer.SelectionSet).Clear();
        }

        public int TableCount => tables.Count;
        public ITable get_Table(int index) => tables[index];

        public void Refresh()
        {
        }

        public void PartialRefresh(esriViewDrawPhase phase, object data, IEnvelope envelope)
        {
        }

        private static IEnumerable<ILayer> Walk(IEnumerable<ILayer> layers, bool recursive)
        {
            foreach (var layer in layers)
            {
                yield return layer;
                if (recursive && layer is ICompositeLayer group)
                {
                    foreach (var inner in Walk(Enumerable.Range(0, group.Count).Select(group.get_Layer), true))
                        yield return inner;
                }
            }
        }
    }

    public class FeatureLayerClass : IGeoFeatureLayer, IFeatureLayerDefinition2, IFeatureSelection, IDataset
    {
        private ISelectionSet selectionSet;

        public string Name { get; set; }
        public IFeatureClass FeatureClass { get; set; }
        public bool Valid => FeatureClass != null;
        public bool Selectable { get; set; } = true;

        /// <summary>The kind of data source, e.g. "File Geodatabase Feature Class".</summary>
        public string DataSourceType => ((IDataset)FeatureClass)?.Category;

        /// <summary>
        /// This layer only stores the expression. In ArcMap, a layer's definition query limits the
        /// features the layer draws and queries.
        /// </summary>
        public string DefinitionExpression { get; set; }
        public ISelectionSet DefinitionSelectionSet { get; set; }

        /// <summary>The selected features; empty at first.</summary>
        public ISelectionSet SelectionSet
        {
            get => selectionSet ?? (selectionSet = new GdbSelectionSet((GdbTable)FeatureClass, new int[0]));
            set => selectionSet = value;
        }

        string IDataset.Name => ((IDataset)FeatureClass).Name;
        public string Category => ((IDataset)FeatureClass).Category;
        public IWorkspace Workspace => ((IDataset)FeatureClass).Workspace;
        public IName FullName => ((IDataset)FeatureClass).FullName;
        public void Delete() => ((IDataset)FeatureClass).Delete();
    }

    public class GroupLayerClass : ILayer, ICompositeLayer
    {
        private readonly List<ILayer> layers = new List<ILayer>();

        public string Name { get; set; }
        public bool Valid => true;
        public int Count => layers.Count;
        public ILayer get_Layer(int index) => layers[index];
        public void Add(ILayer layer) => layers.Add(layer);
    }

    internal sealed class EnumLayer : IEnumLayer
    {
        private readonly List<ILayer> layers;
        private int position;

        internal EnumLayer(IEnumerable<ILayer> layers)
        {
            this.layers = layers.ToList();
        }

        public ILayer Next() => position < layers.Count ? layers[position++] : null;
        public void Reset() => position = 0;
    }

    public class InvalidAreaClass : IInvalidArea
    {
        public IDisplay Display { private get; set; }

        public void Invalidate(short screenCache)
        {
        }
    }
}

namespace ESRI.ArcGIS.Display
{
    /// <summary>
    /// VisibleBounds stays a zero-size envelope at the origin until something sets it. In ArcMap,
    /// it follows the extent that the map window currently shows.
    /// </summary>
    internal sealed class ScreenDisplayClass : IScreenDisplay, IDisplayTransformation
    {
        public IDisplayTransformation DisplayTransformation => this;

        /// <summary>The part of the map in view.</summary>
        public IEnvelope VisibleBounds { get; set; } = new Geometry.Envelope(new NetTopologySuite.Geometries.Envelope(0, 0, 0, 0));

        public void StartDrawing(int hDC, short cacheID)
        {
        }

        public void FinishDrawing()
        {
        }

        public void SetSymbol(ISymbol symbol)
        {
        }

        public void DrawPoint(IGeometry geometry)
        {
        }

        public void DrawMultipoint(IGeometry geometry)
        {
        }

        public void DrawPolyline(IGeometry geometry)
        {
        }

        public void DrawPolygon(IGeometry geometry)
        {
        }
    }

    /// <summary>
    /// Only Red is held here. ArcObjects' RgbColor also has Green, Blue and a packed RGB value.
    /// </summary>
    public class RgbColor : IRgbColor
    {
        public int Red { get; set; }
    }

    public class SimpleLineSymbol : ISimpleLineSymbol, ISymbol
    {
        public double Width { get; set; }
        public IColor Color { get; set; }
        public esriRasterOpCode ROP2 { get; set; }
    }

    public class SimpleFillSymbol : ISimpleFillSymbol, ISymbol
    {
        public IColor Color { get; set; }
        public esriRasterOpCode ROP2 { get; set; }
    }

    public class SimpleMarkerSymbol : ISimpleMarkerSymbol, ISymbol
    {
        public IColor Color { get; set; }
        public double Size { get; set; }
        public esriRasterOpCode ROP2 { get; set; }
    }
}

namespace ESRI.ArcGIS.CartoUI
{
    using ESRI.ArcGIS.Carto;

    /// <summary>Keeps the features to identify; showing them is the host's part.</summary>
    public class IdentifyDialogClass : IIdentifyDialog2
    {
        internal readonly List<KeyValuePair<ILayer, int>> Features = new List<KeyValuePair<ILayer, int>>();

        public IMap BasicMap { private get; set; }
        public IDisplay Display { private get; set; }
        public bool HideContextMenu { private get; set; }
        public bool HideLayersComboBox { private get; set; }
        public bool Visible { get; private set; }

        public void ClearLayers() => Features.Clear();
        public void AddLayerIdentifyOID(ILayer layer, int oid) => Features.Add(new KeyValuePair<ILayer, int>(layer, oid));
        public void Show() => Visible = true;
    }
}
