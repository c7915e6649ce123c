/*
 * Finds feature layers in an ArcGIS map by display name or by dataset name, looks up the workspace
 * behind layers, tables and feature classes, controls whether layers can be selected, flashes a
 * feature's shape on screen, and builds date literals for query text in the syntax of each
 * database type. The layer lookups all follow one pattern: they walk the map's top-level layers in
 * order, test what kind of layer each one is, and hand composite layers to a recursive helper that
 * returns the first match. Date formatting goes from a feature class or table to its workspace,
 * then through GetGeodatabaseType to a switch that picks the literal syntax. Every member shown is
 * static and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using IActiveView = ESRI.ArcGIS.Carto.IActiveView;
using IDataset = ESRI.ArcGIS.Geodatabase.IDataset;
using ILayer = ESRI.ArcGIS.Carto.ILayer;
using IUID = ESRI.ArcGIS.esriSystem.IUID;
using RgbColor = ESRI.ArcGIS.Display.RgbColor;
using UID = ESRI.ArcGIS.esriSystem.UID;
using UIDClass = ESRI.ArcGIS.esriSystem.UIDClass;
using ArcMapUI = ESRI.ArcGIS.ArcMapUI;

namespace SelviTix.Desktop.Map.Util
{
    public partial class MapUtil
    {
        #region | Find layers |

        /// <summary>
        /// Returns the first layer whose name matches, ignoring case, in top-level order, or null
        /// if none does. An annotation layer whose name matches is returned through a cast to
        /// IFeatureLayer. A composite layer is searched in depth with FindCompositeLayerByName.
        /// </summary>
        public static IFeatureLayer FindFeatureLayerByName(IMap map, string layerName)
        {
            IFeatureLayer featureLayer = null;

            for (int i = 0; i < map.LayerCount; i++)
            {
                ILayer layer = map.Layer[i];
                if (layer is IFeatureLayer)
                {
                    if (layer.Name.Equals(layerName, StringComparison.OrdinalIgnoreCase))
                    {
                        featureLayer = (IFeatureLayer)layer;
                    }
                }
                else if (layer is IAnnotationLayer)
                {
                    if (layer.Name.Equals(layerName, StringComparison.OrdinalIgnoreCase))
                    {
                        featureLayer = (IFeatureLayer)layer;
                    }
                }
                else if (layer is ICompositeLayer)
                {
                    // This assignment replaces featureLayer with the result of the group search.
                    // The loop stops only when that result is non-null, so a null from one group
                    // just lets the scan go on to the next sibling.
                    featureLayer = FindCompositeLayerByName(map, (ICompositeLayer)layer, layerName);
                }
                if (featureLayer != null)
                { break; }
            }

            return featureLayer;
        }

        /// <summary>
        /// Compares the short feature class name from GetFeatureClassName, so any remote-database
        /// owner prefix is ignored. Layers with definition queries still count as matches.
        /// </summary>
        public static IFeatureLayer FindFeatureLayerByFeatureClassName(IMap map, string datasetName)
        {
            return FindFeatureLayerByDatasetName(map, datasetName, false, false);
        }

        /// <summary>
        /// Compares the full dataset name, including any prefix the workspace puts in
        /// IDataset.Name. Layers with definition queries still count as matches.
        /// </summary>
        public static IFeatureLayer FindFeatureLayerByDatasetName(IMap map, string datasetName)
        {
            return FindFeatureLayerByDatasetName(map, datasetName, false, true);
        }

        public static IFeatureLayer FindFeatureLayerByDatasetName(IMap map, string datasetName, bool noDefinition)
        {
            return FindFeatureLayerByDatasetName(map, datasetName, noDefinition, true);
        }

        /// <summary>
        /// This is the overload the others delegate to. A null or empty datasetName returns null
        /// without scanning. Only valid feature layers whose feature class can be read as an
        /// IDataset are compared, ignoring case under the current culture. When noDefinition is
        /// true, a matching layer that has a definition expression or selection set is skipped, and
        /// the scan goes on to later layers.
        /// </summary>
        public static IFeatureLayer FindFeatureLayerByDatasetName(IMap map, string datasetName, bool noDefinition, bool useFullDatasetName)
        {
            IFeatureLayer featureLayer = null;

            if (!string.IsNullOrEmpty(datasetName))
            {
                for (int i = 0; i < map.LayerCount; i++)
                {
                    ILayer layer = map.Layer[i];
                    if (layer is IFeatureLayer)
                    {
                        if (layer.Valid)
                        {
                            IFeatureLayer layerTmp = layer as IFeatureLayer;
                            if (layerTmp != null)
                            {
                                IDataset layerDataset = layerTmp.FeatureClass as IDataset;

                                if (layerDataset != null)
                                {
                                    string layerDatasetName = layerDataset.Name;
                                    // For example, a remote dataset named "OWNER.ROADS" is
                                    // compared as "ROADS" here. The names of local datasets pass
                                    // through unchanged.
                                    if (!useFullDatasetName)
                                    {
                                        layerDatasetName = GetFeatureClassName(layerDataset);
                                    }

                                    if (layerDatasetName.Equals(datasetName, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        if (noDefinition)
                                        {
                                            if (!IsDefinitionLayer(layerTmp))
                                            {
                                                featureLayer = layerTmp;
                                            }
                                        }
                                        else
                                        {
                                            featureLayer = layerTmp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (layer is ICompositeLayer)
                    {
                        // The search inside composite layers picks its helper from
                        // useFullDatasetName alone. The noDefinition filter is not applied to
                        // layers found inside groups.
                        featureLayer = useFullDatasetName
                                           ? FindCompositeLayerByFeatureDatasetName(map, (ICompositeLayer)layer, datasetName)
                                           : FindCompositeLayerByFeatureClassName(map, (ICompositeLayer)layer, datasetName);
                    }
                    if (featureLayer != null)
                    { break; }
                }
            }

            return featureLayer;
        }

        /// <summary>
        /// Returns true when the layer shows only a subset of its feature class. That is the case
        /// when it has a definition selection set or a non-empty definition expression. A null or
        /// empty expression with no selection set gives false.
        /// </summary>
        public static bool IsDefinitionLayer(IFeatureLayer featureLayer)
        {
            ISelectionSet selSet = ((IFeatureLayerDefinition2)featureLayer).DefinitionSelectionSet;
            if (selSet != null)
            { return true; }

            if (!string.IsNullOrEmpty(((IFeatureLayerDefinition2)featureLayer).DefinitionExpression))
            { return true; }

            return false;
        }

        /// <summary>
        /// Returns an empty string for a null dataset. For a remote database it keeps only the text
        /// after the last dot, so "DB.OWNER.PARCELS" becomes "PARCELS". With no dot, LastIndexOf
        /// gives -1 and Substring(0) returns the whole name.
        /// </summary>
        public static string GetFeatureClassName(IDataset dataset)
        {
            string featureClassName = string.Empty;

            if (dataset != null)
            {
                IWorkspace workspace = dataset.Workspace;
                if (IsRemoteDatabase(workspace))
                {
                    int position = dataset.Name.LastIndexOf('.');
                    featureClassName = dataset.Name.Substring(position + 1);
                }
                else
                {
                    featureClassName = dataset.Name;
                }
            }

            return featureClassName;
        }

        /// <summary>
        /// Reads one workspace connection property as text. Any exception, whether from the lookup
        /// or from calling ToString on its result, is swallowed and gives an empty string.
        /// </summary>
        private static string GetWorkspaceProperty(IWorkspace workspace, string property)
        {
            string propertyValue = string.Empty;
            try
            {
                propertyValue = workspace.ConnectionProperties.GetProperty(property).ToString();
            }
            catch { }
            return propertyValue;
        }

        /// <summary>
        /// Only the remote database workspace type counts. GetFeatureClassName uses this test to
        /// decide whether to strip the owner prefix.
        /// </summary>
        private static bool IsRemoteDatabase(IWorkspace workspace)
        {
            return workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace;
        }

        /// <summary>
        /// Searches depth first: a nested group is searched completely before the siblings that
        /// follow it, so the first match in drawing order wins. Layers are matched by display name,
        /// ignoring case.
        /// </summary>
        public static IFeatureLayer FindCompositeLayerByName(IMap map, ICompositeLayer compositeLayer, string layerName)
        {
            IFeatureLayer featureLayer = null;

            for (int i = 0; i < compositeLayer.Count; i++)
            {
                ILayer layer = compositeLayer.Layer[i];
                if (layer is ICompositeLayer)
                {
                    featureLayer = FindCompositeLayerByName(map, (ICompositeLayer)layer, layerName);
                    if (featureLayer != null)
                    { break; }
                }
                else if (layer is IFeatureLayer && layer.Name.Equals(layerName, StringComparison.OrdinalIgnoreCase))
                {
                    featureLayer = (IFeatureLayer)layer;
                    break;
                }
            }

            return featureLayer;
        }

        /// <summary>
        /// Uses the same depth-first walk, but only valid feature layers are compared. The
        /// comparison uses the short feature class name, ignoring case under the current culture.
        /// </summary>
        public static IFeatureLayer FindCompositeLayerByFeatureClassName(IMap map, ICompositeLayer compositeLayer, string featureClassName)
        {
            IFeatureLayer featureLayer = null;

            for (int i = 0; i < compositeLayer.Count; i++)
            {
                ILayer layer = compositeLayer.Layer[i];
                if (layer is ICompositeLayer)
                {
                    featureLayer = FindCompositeLayerByFeatureClassName(map, (ICompositeLayer)layer, featureClassName);
                    if (featureLayer != null)
                    { break; }
                }
                else if (layer is IFeatureLayer && layer.Valid)
                {
                    IFeatureLayer layerTmp = layer as IFeatureLayer;
                    if (layerTmp != null)
                    {
                        IDataset layerDataset = layerTmp.FeatureClass as IDataset;
                        // GetFeatureClassName returns an empty string for a null dataset, so this
                        // call cannot fail. The layerDataset null test on the next line then
                        // rejects that layer.
                        string layerDatasetName = GetFeatureClassName(layerDataset);
                        if (layerDataset != null && layerDatasetName.Equals(featureClassName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            featureLayer = (IFeatureLayer)layer;
                            break;
                        }
                    }
                }
            }

            return featureLayer;
        }

        /// <summary>
        /// Uses the same depth-first walk as the feature class search. It compares the full
        /// IDataset.Name, as in FindFeatureLayerByDatasetName with useFullDatasetName set.
        /// </summary>
        public static IFeatureLayer FindCompositeLayerByFeatureDatasetName(IMap map, ICompositeLayer compositeLayer, string datasetName)
        {
            IFeatureLayer featureLayer = null;

            for (int i = 0; i < compositeLayer.Count; i++)
            {
                ILayer layer = compositeLayer.Layer[i];
                if (layer is ICompositeLayer)
                {
                    featureLayer = FindCompositeLayerByFeatureDatasetName(map, (ICompositeLayer)layer, datasetName);
                    if (featureLayer != null)
                    { break; }
                }
                else if (layer is IFeatureLayer && layer.Valid)
                {
                    IFeatureLayer layerTmp = layer as IFeatureLayer;
                    if (layerTmp != null)
                    {
                        IDataset layerDataset = layerTmp.FeatureClass as IDataset;
                        string layerDatasetName = layerDataset.Name;
                        if (layerDataset != null && layerDatasetName.Equals(datasetName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            featureLayer = (IFeatureLayer)layer;
                            break;
                        }
                    }
                }
            }

            return featureLayer;
        }

        #endregion

        /// <summary>
        /// Collects layers from the map's recursive enumeration, filtered by FeatureLayerClassID.
        /// Any composite layer the enumeration returns is flattened with the overload below. Any
        /// exception ends the walk quietly, and the layers gathered so far are still returned.
        /// </summary>
        public static IFeatureLayer[] GetFeatureLayers(IMap map)
        {
            List<IFeatureLayer> featureLayerList = new List<IFeatureLayer>();

            IUID cLSID = new UIDClass {Value = FeatureLayerClassID};
            try
            {
                IEnumLayer enumLayer = map.get_Layers((UID)cLSID, true);
                // Reset puts the enumerator before its first element, so the first Next returns
                // the first layer.
                enumLayer.Reset();
                ILayer layer = enumLayer.Next();
                while (layer != null)
                {
                    if (layer is IFeatureLayer)
                    {
                        featureLayerList.Add((IFeatureLayer)layer);
                    }
                    else if (layer is ICompositeLayer)
                    {
                        featureLayerList.AddRange(GetFeatureLayers((ICompositeLayer)layer));
                    }
                    layer = enumLayer.Next();
                }
            }
            catch
            { }
            return featureLayerList.ToArray();
        }

        /// <summary>
        /// Flattens one group depth first, keeping the order of its children. Nested groups are
        /// expanded in place.
        /// </summary>
        public static IFeatureLayer[] GetFeatureLayers(ICompositeLayer compositeLayer)
        {
            List<IFeatureLayer> featureLayerList = new List<IFeatureLayer>();
            for (int i = 0; i < compositeLayer.Count; i++)
            {
                ILayer layer = compositeLayer.Layer[i];
                if (layer is IFeatureLayer)
                {
                    featureLayerList.Add((IFeatureLayer)layer);
                }
                else if (layer is ICompositeLayer)
                {
                    featureLayerList.AddRange(GetFeatureLayers((ICompositeLayer)layer));
                }
            }
            return featureLayerList.ToArray();
        }

        /// <summary>
        /// Returns the workspace PathName for the named layer. The result is an empty string when
        /// the layer is missing or invalid, because GetWorkspace then returns null.
        /// </summary>
        public static string GeodatabaseName(IMap map, string layerName)
        {
            string geodatabaseName = string.Empty;
            IWorkspace workspace = GetWorkspace(map, layerName);
            if (workspace != null)
            {
                geodatabaseName = workspace.PathName;
            }
            return geodatabaseName;
        }

        /// <summary>
        /// Looks the layer up by display name; a missing layer passes null through to GetWorkspace,
        /// which then returns null.
        /// </summary>
        public static IWorkspace GetWorkspace(IMap map, string layerName)
        {
            IFeatureLayer featureLayer = FindFeatureLayerByName(map, layerName);

            return GetWorkspace(featureLayer);
        }

        public static IWorkspace GetWorkspace(IFeatureLayer featureLayer)
        {
            // The cast to ILayer makes the call bind to the ILayer overload. Without it, overload
            // resolution would pick this same method, and it would call itself forever.
            return GetWorkspace((ILayer)featureLayer);
        }

        /// <summary>
        /// Null when layer is null, which happens when the name lookup in GetWorkspace(map,
        /// layerName) finds nothing. The cast to IDataset assumes the layer class implements it.
        /// </summary>
        public static IWorkspace GetWorkspace(ILayer layer)
        {
            IWorkspace workspace = null;
            // An invalid layer, one whose data source cannot be reached, also gives null here.
            if (layer != null && layer.Valid)
            {
                workspace = ((IDataset)layer).Workspace;
            }

            return workspace;
        }

        /// <summary>
        /// There is no null check here. The workspace is read straight from the table's IDataset.
        /// </summary>
        public static IWorkspace GetWorkspace(ITable table)
        {
            return ((IDataset)table).Workspace;
        }

        /// <summary>
        /// Returns false unless the document's active view is a map (data view) and its focus map
        /// exists. In that case the named layer must also be found by FindFeatureLayerByName and be
        /// valid.
        /// </summary>
        public static bool IsLayerValid(IApplication app, string layerName)
        {
            bool layerValid = false;

            ArcMapUI.IMxDocument mxDoc = (ArcMapUI.IMxDocument)app.Document;
            IMap map = mxDoc.FocusMap;

            if (mxDoc.ActiveView is IMap && map != null)
            {
                IFeatureLayer featureLayer = FindFeatureLayerByName(map, layerName);
                if (featureLayer != null)
                {
                    layerValid = featureLayer.Valid;
                }
            }

            return layerValid;
        }

        /// <summary>
        /// Names are compared with ToUpper on both sides. Only the first feature layer that matches
        /// is made selectable, and every other layer is left as it was.
        /// </summary>
        public static void SetLayerSelectable(IMap map, string layerName)
        {
            UID cLSID = new UIDClass {Value = FeatureLayerClassID};
            IEnumLayer e = map.Layers[cLSID, true];
            ILayer layer = e.Next();
            while (layer != null)
            {
                // The cast relies on the FeatureLayerClassID filter, so that the enumeration
                // returns only feature layers.
                IFeatureLayer featureLayer = (IFeatureLayer)layer;
                if (layer.Name.ToUpper() == layerName.ToUpper())
                {
                    featureLayer.Selectable = true;
                    break;
                }
                layer = e.Next();
            }
        }

        /// <summary>
        /// There is no break, so every layer with a matching name is made selectable. When onlyOne
        /// is true, every other feature layer is also made unselectable, so only the named layers
        /// stay selectable.
        /// </summary>
        public static void SetLayerSelectable(IMap map, string layerName, bool onlyOne)
        {
            UID cLSID = new UIDClass {Value = FeatureLayerClassID};
            IEnumLayer e = map.Layers[cLSID, true];
            ILayer layer = e.Next();
            while (layer != null)
            {
                IFeatureLayer featureLayer = (IFeatureLayer)layer;
                if (layer.Name.ToUpper() == layerName.ToUpper())
                {
                    featureLayer.Selectable = true;
                }
                else if (onlyOne)
                {
                    featureLayer.Selectable = false;
                }
                layer = e.Next();
            }
        }

        /// <summary>
        /// Draws the feature's shape straight onto the screen in red, four times, with a pause of
        /// interval milliseconds between draws. This blocks the calling thread for three intervals,
        /// so an interval of 150 takes 450 ms. A null feature draws nothing. Geometry types other
        /// than polyline, polygon, point and multipoint only open and close the drawing session.
        /// </summary>
        public static void FlashGeometry(IMap map, IFeature feature, int interval)
        {
            ISymbol symbol;

            IActiveView activeView = (IActiveView)map;
            IScreenDisplay screenDisplay = activeView.ScreenDisplay;

            if (feature != null)
            {
                IGeometry growGeometry = feature.Shape;
                IGeometry shrinkGeometry = feature.Shape;

                IRgbColor rgbColor = new RgbColor {Red = 255};

                // StartDrawing with device context 0 and no screen cache draws on the window
                // itself. It has to be paired with the FinishDrawing call after the switch.
                screenDisplay.StartDrawing(0, (short)esriScreenCache.esriNoScreenCache);

                switch (growGeometry.GeometryType)
                {
                    case (esriGeometryType.esriGeometryPolyline):
                        ISimpleLineSymbol lineSymbol = new SimpleLineSymbol();
                        symbol = (ISymbol)lineSymbol;
                        // With the NotXOrPen raster op, drawing the same shape twice puts back the
                        // pixels underneath. So each pair of draws turns the highlight on and then
                        // off, and no lasting image is left behind.
                        symbol.ROP2 = esriRasterOpCode.esriROPNotXOrPen;
                        lineSymbol.Width = 4.0;
                        lineSymbol.Color = rgbColor;
                        screenDisplay.SetSymbol(symbol);
                        screenDisplay.DrawPolyline(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPolyline(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPolyline(shrinkGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPolyline(shrinkGeometry);
                        break;
                    case (esriGeometryType.esriGeometryPolygon):
                        ISimpleFillSymbol polygonSymbol = new SimpleFillSymbol();
                        symbol = (ISymbol)polygonSymbol;
                        symbol.ROP2 = esriRasterOpCode.esriROPNotXOrPen;
                        polygonSymbol.Color = rgbColor;
                        screenDisplay.SetSymbol(symbol);
                        screenDisplay.DrawPolygon(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPolygon(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPolygon(shrinkGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPolygon(growGeometry);
                        break;
                    case (esriGeometryType.esriGeometryPoint):
                        ISimpleMarkerSymbol markerSymbol = new SimpleMarkerSymbol();
                        symbol = (ISymbol)markerSymbol;
                        symbol.ROP2 = esriRasterOpCode.esriROPNotXOrPen;
                        markerSymbol.Color = rgbColor;
                        markerSymbol.Size = 12;
                        screenDisplay.SetSymbol(symbol);
                        screenDisplay.DrawPoint(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPoint(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPoint(shrinkGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawPoint(shrinkGeometry);
                        break;
                    case (esriGeometryType.esriGeometryMultipoint):
                        SimpleMarkerSymbol multipointSymbol = new SimpleMarkerSymbol();
                        symbol = (ISymbol)multipointSymbol;
                        // Multipoints use the XOrPen raster op instead. Drawing twice still undoes
                        // itself, because XOR applied twice restores the original pixels.
                        symbol.ROP2 = esriRasterOpCode.esriROPXOrPen;
                        multipointSymbol.Color = rgbColor;
                        multipointSymbol.Size = 12;
                        screenDisplay.SetSymbol(symbol);
                        screenDisplay.DrawMultipoint(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawMultipoint(growGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawMultipoint(shrinkGeometry);
                        Thread.Sleep(interval);
                        screenDisplay.DrawMultipoint(shrinkGeometry);
                        break;
                }

                screenDisplay.FinishDrawing();
            }
        }

        #region | FeatureClass stuff |

        /// <summary>
        /// Matches by full dataset name, so for a remote database the search name has to include
        /// the same prefix as IDataset.Name. The result is null when no valid layer matches.
        /// </summary>
        public static IFeatureClass FindFeatureClassByName(IMap map, string featureClassName)
        {
            IFeatureClass featureClass = null;

            IFeatureLayer featureLayer = FindFeatureLayerByDatasetName(map, featureClassName);

            if (featureLayer != null && featureLayer.Valid)
            {
                featureClass = featureLayer.FeatureClass;
            }

            return featureClass;
        }

        /// <summary>
        /// Unlike the ITable overload, a null feature class gives a null workspace instead of an
        /// exception.
        /// </summary>
        public static IWorkspace GetWorkspace(IFeatureClass featureClass)
        {
            IWorkspace workspace = null;

            if (featureClass != null)
            {
                workspace = ((IDataset)featureClass).Workspace;
            }

            return workspace;
        }

        /// <summary>
        /// A file-system workspace, such as a folder of shapefiles, is classed as File. Any other
        /// workspace that is not a local database is read as a database connection, giving Oracle,
        /// SqlServer, or Unknown for any other DBMS.
        /// </summary>
        public static GeodatabaseType GetGeodatabaseType(IWorkspace workspace)
        {
            if (workspace.Type == esriWorkspaceType.esriFileSystemWorkspace)
            {
                return GeodatabaseType.File;
            }
            if (workspace.Type == esriWorkspaceType.esriLocalDatabaseWorkspace)
            {
                string pfgCLSID = "{DD48C96A-D92A-11D1-AA81-00C04FA33A15}";

                // A local database workspace is classed as Personal when its factory class ID
                // matches this value; every other local database workspace is treated as File.
                if (workspace.WorkspaceFactory.GetClassID().Value.ToString() == pfgCLSID)
                {
                    return GeodatabaseType.Personal;
                }
                return GeodatabaseType.File;
            }
            // This cast is reached for every workspace type other than file system and local
            // database.
            esriConnectionDBMS dbType = ((IDatabaseConnectionInfo2)workspace).ConnectionDBMS;
            if (dbType == esriConnectionDBMS.esriDBMS_Oracle)
            {
                return GeodatabaseType.Oracle;
            }
            if (dbType == esriConnectionDBMS.esriDBMS_SQLServer)
            {
                return GeodatabaseType.SqlServer;
            }
            return GeodatabaseType.Unknown;
        }

        /// <summary>
        /// A null feature class gives a null workspace. GetGeodatabaseType then throws inside the
        /// try in the formatter, so the caller gets an empty string.
        /// </summary>
        public static string GetDateString(IFeatureClass featureClass, DateTime dateTime)
        {
            IWorkspace workspace = GetWorkspace(featureClass);

            return GetDateString(workspace, dateTime);
        }

        /// <summary>
        /// Unlike the feature class overload, a null table fails inside GetWorkspace, outside the
        /// formatter's try block.
        /// </summary>
        public static string GetDateString(ITable table, DateTime dateTime)
        {
            IWorkspace workspace = GetWorkspace(table);

            return GetDateString(workspace, dateTime);
        }

        public static string GetDateTimeString(IFeatureClass featureClass, DateTime dateTime)
        {
            IWorkspace workspace = GetWorkspace(featureClass);

            return GetDateTimeString(workspace, dateTime);
        }

        public static string GetDateTimeString(ITable table, DateTime dateTime)
        {
            IWorkspace workspace = GetWorkspace(table);

            return GetDateTimeString(workspace, dateTime);
        }

        /// <summary>
        /// Returns a date literal in the syntax of the workspace's database, for use in query text.
        /// Any exception, including one from a null workspace, gives an empty string. In the padded
        /// forms, d4 and d2 make month 3 come out as "03". In the Personal and SqlServer forms it
        /// stays "3".
        /// </summary>
        private static string GetDateString(IWorkspace workspace, DateTime dateTime)
        {
            string dateString = string.Empty;
            try
            {
                GeodatabaseType type = GetGeodatabaseType(workspace);
                switch (type)
                {
                    case GeodatabaseType.File:
                        // File and Unknown produce the same DATE 'yyyy-mm-dd' literal, so any
                        // unrecognised DBMS falls back to the file geodatabase form.
                        dateString = string.Format("DATE '{0:d4}-{1:d2}-{2:d2}'", dateTime.Year, dateTime.Month, dateTime.Day);
                        break;
                    case GeodatabaseType.Personal:
                        // In the Personal form, month comes before day and the value is wrapped in
                        // # delimiters, without zero padding.
                        dateString = string.Format("#{0}/{1}/{2}#", dateTime.Month, dateTime.Day, dateTime.Year);
                        break;
                    case GeodatabaseType.Oracle:
                        // The format mask 'YYYY-MM-DD' matches the padded year, month and day that
                        // Format writes inside the quotes.
                        dateString = string.Format(@"TO_DATE('{0:d4}-{1:d2}-{2:d2}', 'YYYY-MM-DD')", dateTime.Year, dateTime.Month, dateTime.Day);
                        break;
                    case GeodatabaseType.SqlServer:
                        // Month comes before day, without padding, and the text has no surrounding
                        // quotes or delimiters.
                        dateString = string.Format("{0}/{1}/{2} ", dateTime.Month, dateTime.Day, dateTime.Year);
                        break;
                    case GeodatabaseType.Unknown:
                        dateString = string.Format("DATE '{0:d4}-{1:d2}-{2:d2}'", dateTime.Year, dateTime.Month, dateTime.Day);
                        break;
                }
            }
            catch (Exception)
            {
            }

            return dateString;
        }

        /// <summary>
        /// Uses the same dispatch as GetDateString, but adds the time to the second from the
        /// 24-hour Hour property. For example, hour 9, minute 5, second 0 gives "09:05:00" in the
        /// File, Oracle and Unknown forms and "9:5:0" in the Personal and SqlServer forms.
        /// </summary>
        private static string GetDateTimeString(IWorkspace workspace, DateTime dateTime)
        {
            string dateString = string.Empty;
            try
            {
                GeodatabaseType type = GetGeodatabaseType(workspace);
                switch (type)
                {
                    case GeodatabaseType.File:
                        dateString = string.Format("DATE '{0:d4}-{1:d2}-{2:d2} {3:d2}:{4:d2}:{5:d2}'",
                            dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                        break;
                    case GeodatabaseType.Personal:
                        dateString = string.Format("#{0}/{1}/{2} {3}:{4}:{5}#",
                            dateTime.Month, dateTime.Day, dateTime.Year, dateTime.Hour, dateTime.Minute, dateTime.Second);
                        break;
                    case GeodatabaseType.Oracle:
                        // HH24 in the mask matches the 0–23 value of DateTime.Hour. A 12-hour mask
                        // would misread afternoon times.
                        dateString = string.Format("TO_DATE('{0:d4}-{1:d2}-{2:d2} {3:d2}:{4:d2}:{5:d2}', 'YYYY-MM-DD HH24:MI:SS')",
                            dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                        break;
                    case GeodatabaseType.SqlServer:
                        dateString = string.Format("{0}/{1}/{2} {3}:{4}:{5}",
                            dateTime.Month, dateTime.Day, dateTime.Year, dateTime.Hour, dateTime.Minute, dateTime.Second);
                        break;
                    case GeodatabaseType.Unknown:
                        dateString = string.Format("DATE '{0:d4}-{1:d2}-{2:d2} {3:d2}:{4:d2}:{5:d2}'",
                            dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                        break;
                }
            }
            catch (Exception)
            {
            }

            return dateString;
        }

        #endregion

    }
}
