' Stand-in for the ArcObjects geometry interfaces (ESRI.ArcGIS.Geometry): declarations only, with the members that
' the project calls. They are implemented in ESRI.ArcGIS.csproj (Geometry.cs) with NetTopologySuite.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry

    ''' <summary>
    ''' Members up to esriGeometryEnvelope match ArcObjects (0 to 5), but esriGeometryLine and
    ''' esriGeometryBag are 6 and 7 here, where ArcObjects gives them 13 and 17.
    ''' </summary>
    Public Enum esriGeometryType
        esriGeometryNull
        esriGeometryPoint
        esriGeometryMultipoint
        esriGeometryPolyline
        esriGeometryPolygon
        esriGeometryEnvelope
        esriGeometryLine
        esriGeometryBag
    End Enum

    Public Enum esriSegmentExtension
        esriNoExtension
        esriExtendTangentAtFrom
        esriExtendTangentAtTo
    End Enum

    Public Interface ISpatialReference
    End Interface

    Public Interface IAngularUnit
        ReadOnly Property ConversionFactor As Double
    End Interface

    Public Interface ILinearUnit
        ReadOnly Property ConversionFactor As Double
    End Interface

    Public Interface ISpheroid
        ReadOnly Property SemiMajorAxis As Double
    End Interface

    Public Interface IDatum
        ReadOnly Property Spheroid As ISpheroid
    End Interface

    Public Interface IGeographicCoordinateSystem
        Inherits ISpatialReference
        ReadOnly Property CoordinateUnit As IAngularUnit
        ReadOnly Property Datum As IDatum
    End Interface

    Public Interface IProjectedCoordinateSystem
        Inherits ISpatialReference
        ReadOnly Property CoordinateUnit As ILinearUnit
    End Interface

    Public Interface IGeometry
        ReadOnly Property GeometryType As esriGeometryType
        Property SpatialReference As ISpatialReference
        ReadOnly Property IsEmpty As Boolean
        ReadOnly Property Envelope As IEnvelope
        Sub SetEmpty()
        Sub Project(newReferenceSystem As ISpatialReference)
    End Interface

    Public Interface IPoint
        Inherits IGeometry
        Property X As Double
        Property Y As Double
        Function Compare(otherPoint As IPoint) As Integer
    End Interface

    Public Interface IEnvelope
        Inherits IGeometry
        Sub CenterAt(p As IPoint)
    End Interface

    Public Interface IArea
        ReadOnly Property Centroid As IPoint
    End Interface

    Public Interface ICurve
        Inherits IGeometry
        Property FromPoint As IPoint
        Property ToPoint As IPoint
        ReadOnly Property Length As Double
    End Interface

    Public Interface ISegment
        Inherits ICurve
    End Interface

    Public Interface ILine
        Inherits ISegment
    End Interface

    Public Interface IPolyline
        Inherits ICurve
    End Interface

    Public Interface IPolygon
        Inherits IGeometry
    End Interface

    Public Interface IPointCollection
        Sub AddPoint(inPoint As IPoint, ByRef before As Object, ByRef after As Object)
    End Interface

    <ComImport, Guid("BA14A6A8-757E-4FEB-940F-E700259E9E16")>
    Public Interface ISegmentCollection
        ReadOnly Property SegmentCount As Integer
        ReadOnly Property Segment(index As Integer) As ISegment
    End Interface

    Public Interface IEnumGeometry
        Function [Next]() As IGeometry
        Sub Reset()
    End Interface

    Public Interface ITopologicalOperator
        Sub ConstructUnion(geometries As IEnumGeometry)
        Sub Simplify()
        Function Buffer(distance As Double) As IGeometry
    End Interface

    Public Interface IConstructPoint
        Sub ConstructAlong(curve As ICurve, extension As esriSegmentExtension, distance As Double, asRatio As Boolean)
    End Interface

    Public Interface IConstructAngle
        Function ConstructLine(line As ILine) As Double
    End Interface

End Namespace
