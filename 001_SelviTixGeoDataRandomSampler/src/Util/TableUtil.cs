/*
 * Resolves a name to an ITable in the focused ArcMap map by trying three lookups in order. It
 * first matches feature layer names, then aliases in the map's table collection, then opens the
 * name as a table in a feature layer's workspace. The first non-null result wins, and null means
 * every lookup failed. The first two lookups throw when a name matches more than once rather than
 * picking one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geometry;
using SelviTix.Desktop;

namespace SelviTix.GeoData.RandomSampler.Util
{
    class TableUtil
    {
        public static ITable GetTableAssociatedWithName(string name, IApplication app)
        {
            ITable result = AttemptToGetTableByMapLayerName(name, app);

            if (result == null)
            {
                result = AttemptToGetTableFromMapTableCollection(name, app);
            }

            if (result == null)
            {
                result = AttemptToGetTableByName(name, app);
            }

            return result;
        }

        /// <summary>
        /// Keeps the feature class of each feature layer whose name matches and that has a feature
        /// class; a single match is returned.
        /// </summary>
        private static ITable AttemptToGetTableByMapLayerName(string mapLayerName, IApplication app)
        {
            ITable result = null;
            IMxDocument mxdoc = (IMxDocument)app.Document;
            IEnumLayer layers = MapLayerUtil.GetMapLayerEnumeration(mxdoc.FocusMap);
            IFeatureLayer fLayer = null;

            int foundLayerCount = 0;

            fLayer = layers.Next() as IFeatureLayer;

            while (fLayer != null)
            {
                if (fLayer.Name == mapLayerName)
                {
                    if (fLayer.FeatureClass != null)
                    {
                        result = fLayer.FeatureClass as ITable;
                        foundLayerCount++;
                    }
                }

                fLayer = layers.Next() as IFeatureLayer;
            }

            // For example, two feature layers named Roads give a count of 2, and an
            // ApplicationException is thrown.
            if (foundLayerCount > 1)
            {
                throw new ApplicationException("There are " + foundLayerCount +
                                                 " layers in the map with the name of " + mapLayerName +
                                                 ".  Unable to continue.  " +
                                                   "Please correct and retry.");
            }

            return result;
        }

        /// <summary>
        /// Tries the workspace of each feature layer that has a feature class, in map order. A
        /// failed OpenTable moves on to the next layer, and the first success ends the loop.
        /// </summary>
        private static ITable AttemptToGetTableByName(string tableName, IApplication app)
        {
            ITable result = null;
            IMxDocument mxdoc = (IMxDocument)app.Document;
            IEnumLayer enumMapLayers = MapLayerUtil.GetMapLayerEnumeration(mxdoc.FocusMap);

            for (var lyr = enumMapLayers.Next(); lyr != null; lyr = enumMapLayers.Next())
            {
                if (lyr is IFeatureLayer)
                {
                    var currentFeatureLayer = lyr as IFeatureLayer;
                    if (currentFeatureLayer.FeatureClass != null)
                    {
                        IDataset dataset = (IDataset)currentFeatureLayer.FeatureClass;
                        IFeatureWorkspace workspace = (IFeatureWorkspace)dataset.Workspace;
                        
                        try
                        {
                            result = workspace.OpenTable(tableName);
                        }
                        catch { continue; }
                        
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Matches only tables that are object classes, comparing their AliasName, and returns the
        /// single match.
        /// </summary>
        private static ITable AttemptToGetTableFromMapTableCollection(string tableName, IApplication app)
        {
            ITable result = null;

            int findCount = 0;
            IMxDocument pDoc = app.Document as IMxDocument;
            ITableCollection mapTableCollection = pDoc.FocusMap as ITableCollection;

            for (int index = 0; index < mapTableCollection.TableCount; index++)
            {
                ITable table = mapTableCollection.get_Table(index);
                if (table is IObjectClass)
                {
                    IObjectClass objectClass = table as IObjectClass;
                    if (objectClass.AliasName == tableName)
                    {
                        findCount++;
                        result = table;
                    }
                }
            }

            // Duplicate aliases throw LhException here, while duplicate layer names throw
            // ApplicationException.
            if (findCount > 1)
            {
                throw new LhException("There are " + findCount + 
                    " layers in the map with the name of " + 
                    tableName + ".  Unable to continue.  " +
                    "Please correct and retry.");
            }

            return result;
        }
    }
}
