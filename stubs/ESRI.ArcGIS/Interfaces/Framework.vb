' Stand-in for the ArcObjects application framework interfaces (ESRI.ArcGIS.Framework, SystemUI, Catalog, CatalogUI,
' Editor): declarations only, with the members that the project calls or implements. The host's side of them is in
' ESRI.ArcGIS.csproj (Framework.cs).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Framework

    Public Enum esriCommandTypes
        esriCmdTypeCommand
        esriCmdTypeMenu
        esriCmdTypeToolbar
    End Enum

    ''' <summary>
    ''' esriDockBottom is 0 in this stub, unlike ArcObjects, where 0 is esriDockNoChange and
    ''' esriDockBottom is the flag 8.
    ''' </summary>
    Public Enum esriDockFlags
        esriDockBottom
    End Enum

    Public Interface IApplication
        ReadOnly Property Document As IDocument
        Function FindExtensionByName(extensionName As String) As IExtension
        Function FindExtensionByCLSID(extensionCLSID As UID) As IExtension
    End Interface

    Public Interface IDocument
        ReadOnly Property CommandBars As ICommandBars
    End Interface

    Public Interface IDocumentEvents_Event
        Event NewDocument()
        Event OpenDocument()
    End Interface

    Public Interface ICommandItem
        ReadOnly Property ID As UID
        ReadOnly Property Type As esriCommandTypes
        Sub Delete()
        Sub Refresh()
        Sub Execute()
    End Interface

    Public Interface ICommandBar
        Function Find(id As Object, noRecurse As Boolean) As ICommandItem
        Function Add(id As Object, ByRef index As Object) As ICommandItem
    End Interface

    Public Interface ICommandBars
        Function Find(identifier As Object, noRecurse As Boolean, noCreate As Boolean) As ICommandItem
    End Interface

    Public Interface IDockableWindow
        ReadOnly Property UserData As Object
        Sub Show(show As Boolean)
        Sub Dock(dockFlags As esriDockFlags)
    End Interface

    Public Interface IDockableWindowManager
        Function GetDockableWindow(dockWindowCLSID As UID) As IDockableWindow
    End Interface

    Public Interface IDockableWindowDef
        ReadOnly Property Name As String
        ReadOnly Property Caption As String
        ReadOnly Property ChildHWND As Integer
        ReadOnly Property UserData As Object
        Sub OnCreate(hook As Object)
        Sub OnDestroy()
    End Interface

End Namespace

Namespace ESRI.ArcGIS.SystemUI

    Public Interface ICommand
        ReadOnly Property Bitmap As Integer
        ReadOnly Property Caption As String
        ReadOnly Property Category As String
        ReadOnly Property Checked As Boolean
        ReadOnly Property Enabled As Boolean
        ReadOnly Property HelpContextID As Integer
        ReadOnly Property HelpFile As String
        ReadOnly Property Message As String
        ReadOnly Property Name As String
        ReadOnly Property Tooltip As String
        Sub OnClick()
        Sub OnCreate(hook As Object)
    End Interface

    Public Interface IItemDef
        WriteOnly Property ID As String
        WriteOnly Property Group As Boolean
    End Interface

    Public Interface IMenuDef
        ReadOnly Property Caption As String
        ReadOnly Property Name As String
        ReadOnly Property ItemCount As Integer
        Sub GetItemInfo(pos As Integer, itemDef As IItemDef)
    End Interface

    Public Interface IRootLevelMenu
    End Interface

End Namespace

Namespace ESRI.ArcGIS.Catalog

    Public Interface IGxObject
    End Interface

    Public Interface IGxDatabase
        Inherits IGxObject
        ReadOnly Property Workspace As IWorkspace
    End Interface

End Namespace

Namespace ESRI.ArcGIS.CatalogUI

    Public Interface IGxApplication
        ReadOnly Property SelectedObject As ESRI.ArcGIS.Catalog.IGxObject
    End Interface

End Namespace

Namespace ESRI.ArcGIS.Editor

    Public Enum esriEditState
        esriStateNotEditing
        esriStateEditing
    End Enum

    Public Interface IEditTask
        ReadOnly Property Name As String
    End Interface

    <ComImport, Guid("94859952-BE1C-4A89-ADC4-03ABD2A3D41D")>
    Public Interface IEditor
        ReadOnly Property Map As ESRI.ArcGIS.Carto.IMap
        ReadOnly Property EditState As esriEditState
        ReadOnly Property TaskCount As Integer
        ReadOnly Property Task(index As Integer) As IEditTask
        WriteOnly Property CurrentTask As IEditTask
        Sub StartEditing(workspace As IWorkspace)
        Sub StartOperation()
        Sub StopOperation(menuText As String)
        Sub AbortOperation()
    End Interface

End Namespace
