' Stand-in for the ArcObjects map interfaces (ESRI.ArcGIS.Carto, Display, CartoUI, ArcMapUI): declarations only, with
' the members that the project calls. The map and layers are implemented in ESRI.ArcGIS.csproj (Carto.cs) as data.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Display

Namespace ESRI.ArcGIS.Carto

    ''' <summary>
    ''' esriViewGeography is 0 in this stub, unlike ArcObjects, where it is 2 and 0 means
    ''' esriViewNone, so the two agree only where code passes the member by name.
    ''' </summary>
    Public Enum esriViewDrawPhase
        esriViewGeography
    End Enum

    Public Interface ILayer
        Property Name As String
        ReadOnly Property Valid As Boolean
    End Interface

    <Guid("40A9E885-5533-11D0-98BE-00805F7CED21")>
    Public Interface IFeatureLayer
        Inherits ILayer
        Property FeatureClass As IFeatureClass
        ReadOnly Property DataSourceType As String
        Property Selectable As Boolean
    End Interface

    <Guid("E156D7E5-22AF-11D3-9F99-00C04F6BC78E")>
    Public Interface IGeoFeatureLayer
        Inherits IFeatureLayer
    End Interface

    Public Interface IAnnotationLayer
    End Interface

    <ComImport, Guid("F0D6D7D7-0D0E-41B6-9BB2-29DCEAE10C6F")>
    Public Interface ICompositeLayer
        ReadOnly Property Count As Integer
        ReadOnly Property Layer(index As Integer) As ILayer
    End Interface

    Public Interface IEnumLayer
        Function [Next]() As ILayer
        Sub Reset()
    End Interface

    Public Interface IFeatureLayerDefinition
    End Interface

    Public Interface IFeatureLayerDefinition2
        Inherits IFeatureLayerDefinition
        ReadOnly Property DefinitionSelectionSet As ISelectionSet
        Property DefinitionExpression As String
    End Interface

    Public Interface IFeatureSelection
        Property SelectionSet As ISelectionSet
    End Interface

    <ComImport, Guid("2D7EEB13-A1A9-4EA8-BB2A-DDECFA94CBD2")>
    Public Interface ITableCollection
        ReadOnly Property TableCount As Integer
        ReadOnly Property Table(index As Integer) As ITable
    End Interface

    Public Interface IActiveView
        ReadOnly Property ScreenDisplay As IScreenDisplay
        Sub Refresh()
        Sub PartialRefresh(phase As esriViewDrawPhase, data As Object, envelope As IEnvelope)
    End Interface

    Public Interface IInvalidArea
        WriteOnly Property Display As IDisplay
        Sub Invalidate(screenCache As Short)
    End Interface

    <ComImport, Guid("F8FDBF03-AB4C-4B75-A94F-7B2E9EEEE327")>
    Public Interface IMap
        ReadOnly Property LayerCount As Integer
        ReadOnly Property Layer(index As Integer) As ILayer
        ReadOnly Property Layers(uid As UID, recursive As Boolean) As IEnumLayer
        ReadOnly Property SelectionCount As Integer
        ReadOnly Property SpatialReference As ISpatialReference
        Sub SelectFeature(layer As ILayer, feature As IFeature)
        Sub ClearSelection()
    End Interface

End Namespace

Namespace ESRI.ArcGIS.Display

    Public Enum esriScreenCache
        esriNoScreenCache = -1
    End Enum

    ''' <summary>
    ''' The two raster operations are 0 and 1 here, unlike ArcObjects, which numbers them as the
    ''' Windows R2 drawing modes (XOrPen 7, NotXOrPen 10).
    ''' </summary>
    Public Enum esriRasterOpCode
        esriROPXOrPen
        esriROPNotXOrPen
    End Enum

    Public Interface IColor
    End Interface

    Public Interface IRgbColor
        Inherits IColor
        Property Red As Integer
    End Interface

    Public Interface ISymbol
        Property ROP2 As esriRasterOpCode
    End Interface

    Public Interface ISimpleLineSymbol
        Property Width As Double
        Property Color As IColor
    End Interface

    Public Interface ISimpleFillSymbol
        Property Color As IColor
    End Interface

    Public Interface ISimpleMarkerSymbol
        Property Color As IColor
        Property Size As Double
    End Interface

    Public Interface IDisplayTransformation
        Property VisibleBounds As IEnvelope
    End Interface

    Public Interface IDisplay
        ReadOnly Property DisplayTransformation As IDisplayTransformation
    End Interface

    Public Interface IScreenDisplay
        Inherits IDisplay
        Sub StartDrawing(hDC As Integer, cacheID As Short)
        Sub FinishDrawing()
        Sub SetSymbol(symbol As ISymbol)
        Sub DrawPoint(geometry As IGeometry)
        Sub DrawMultipoint(geometry As IGeometry)
        Sub DrawPolyline(geometry As IGeometry)
        Sub DrawPolygon(geometry As IGeometry)
    End Interface

End Namespace

Namespace ESRI.ArcGIS.CartoUI

    Public Interface IIdentifyDialog2
        WriteOnly Property BasicMap As ESRI.ArcGIS.Carto.IMap
        WriteOnly Property Display As IDisplay
        WriteOnly Property HideContextMenu As Boolean
        WriteOnly Property HideLayersComboBox As Boolean
        ReadOnly Property Visible As Boolean
        Sub ClearLayers()
        Sub AddLayerIdentifyOID(layer As ESRI.ArcGIS.Carto.ILayer, oid As Integer)
        Sub Show()
    End Interface

End Namespace

Namespace ESRI.ArcGIS.ArcMapUI

    Public Interface IMxApplication
    End Interface

    Public Interface IMxDocument
        ReadOnly Property FocusMap As ESRI.ArcGIS.Carto.IMap
        ReadOnly Property ActiveView As ESRI.ArcGIS.Carto.IActiveView
    End Interface

End Namespace
