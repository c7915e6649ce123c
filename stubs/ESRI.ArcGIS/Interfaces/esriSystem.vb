' Stand-in for ArcObjects esriSystem (ESRI.ArcGIS.esriSystem): the interfaces the project calls, and UID, which the
' other interfaces take (the licence types are in ESRI.ArcGIS.csproj, License.cs).
Namespace ESRI.ArcGIS.esriSystem

    Public Enum esriUnits
        esriFeet
        esriMeters
    End Enum

    Public Enum esriExtensionState
        esriESEnabled = 1
        esriESDisabled = 2
        esriESUnavailable = 4
    End Enum

    Public Interface IUID
        Property Value As Object
    End Interface

    ''' <summary>An identifier: a class or interface GUID in braces, or a ProgID.</summary>
    Public Class UID
        Implements IUID

        Public Property Value As Object Implements IUID.Value
    End Class

    Public Class UIDClass
        Inherits UID
    End Class

    Public Interface IPropertySet
        Sub SetProperty(name As String, value As Object)
        Function GetProperty(name As String) As Object
    End Interface

    Public Interface IStream
    End Interface

    Public Interface IMemoryBlobStream
        Inherits IStream
    End Interface

    Public Interface IPersistStream
        Sub Save(stream As IStream, fClearDirty As Integer)
        Sub Load(stream As IStream)
    End Interface

    Public Interface IName
    End Interface

    Public Interface IUnitConverter
        Function ConvertUnits(value As Double, inUnits As esriUnits, outUnits As esriUnits) As Double
    End Interface

    Public Interface IExtension
        ReadOnly Property Name As String
        Sub Startup(ByRef initializationData As Object)
        Sub Shutdown()
    End Interface

    Public Interface IExtensionConfig
        ReadOnly Property ProductName As String
        ReadOnly Property Description As String
        Property State As esriExtensionState
    End Interface

End Namespace
