' Stand-in for the ArcObjects geodatabase interfaces (ESRI.ArcGIS.Geodatabase): declarations only, with the members
' that the project calls. They are implemented in ESRI.ArcGIS.csproj over the .gdb storage of stubs/GdbStorage.
' Interfaces with indexed properties are <ComImport> so that C# can read them as row.Value[i].
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase

    Public Enum esriFieldType
        esriFieldTypeSmallInteger
        esriFieldTypeInteger
        esriFieldTypeSingle
        esriFieldTypeDouble
        esriFieldTypeString
        esriFieldTypeDate
        esriFieldTypeOID
        esriFieldTypeGeometry
        esriFieldTypeBlob
        esriFieldTypeRaster
        esriFieldTypeGUID
        esriFieldTypeGlobalID
        esriFieldTypeXML
    End Enum

    ''' <summary>
    ''' Both members take 0 and 1 here, unlike ArcObjects, where esriDTFeatureClass is 5 and
    ''' esriDTTable is 10.
    ''' </summary>
    Public Enum esriDatasetType
        esriDTFeatureClass
        esriDTTable
    End Enum

    Public Enum esriWorkspaceType
        esriFileSystemWorkspace
        esriLocalDatabaseWorkspace
        esriRemoteDatabaseWorkspace
    End Enum

    ''' <summary>
    ''' Numbering starts at Oracle in this stub, while ArcObjects keeps 0 for esriDBMS_Unknown and
    ''' gives Oracle 1.
    ''' </summary>
    Public Enum esriConnectionDBMS
        esriDBMS_Oracle
        esriDBMS_SQLServer
    End Enum

    ''' <summary>
    ''' Numbered from 0 here, unlike ArcObjects, where esriSelectionTypeIDSet is 1 and
    ''' esriSelectionTypeHybrid is 3; likewise esriSelectionOptionNormal below is 0 here and 1
    ''' there.
    ''' </summary>
    Public Enum esriSelectionType
        esriSelectionTypeIDSet
        esriSelectionTypeHybrid
    End Enum

    Public Enum esriSelectionOption
        esriSelectionOptionNormal
    End Enum

    Public Enum esriSQLPrivilege
        esriSelectPrivilege = 1
        esriUpdatePrivilege = 2
        esriInsertPrivilege = 4
        esriDeletePrivilege = 8
    End Enum

    ''' <summary>
    ''' esriSpatialRelIntersects is 0 in this stub, unlike ArcObjects, where 0 is
    ''' esriSpatialRelUndefined and Intersects is 1.
    ''' </summary>
    Public Enum esriSpatialRelEnum
        esriSpatialRelIntersects
    End Enum

    Public Enum esriDomainType
        esriDTCodedValue
        esriDTRange
    End Enum

    Public Interface IField
        ReadOnly Property Name As String
        ReadOnly Property AliasName As String
        ReadOnly Property Type As esriFieldType
        ReadOnly Property Editable As Boolean
        ReadOnly Property Required As Boolean
        ReadOnly Property DefaultValue As Object
    End Interface

    Public Interface IFieldEdit
        Inherits IField
        WriteOnly Property Name_2 As String
        WriteOnly Property AliasName_2 As String
        WriteOnly Property Type_2 As esriFieldType
        WriteOnly Property Editable_2 As Boolean
    End Interface

    Public Interface IFieldEdit2
        Inherits IFieldEdit
        WriteOnly Property Required_2 As Boolean
    End Interface

    <ComImport, Guid("32C42342-5F1A-499F-847F-5BA32F184E17")>
    Public Interface IFields
        ReadOnly Property FieldCount As Integer
        ReadOnly Property Field(index As Integer) As IField
        Function FindField(name As String) As Integer
    End Interface

    Public Interface IFieldsEdit
        Inherits IFields
        Sub AddField(field As IField)
    End Interface

    <ComImport, Guid("2CF11331-AE8C-4066-8406-D6731BF2A6C3")>
    Public Interface IRowBuffer
        Property Value(index As Integer) As Object
        ReadOnly Property Fields As IFields
    End Interface

    <ComImport, Guid("140E8548-2DC7-41E0-B972-E807636C0F31")>
    Public Interface IRow
        Inherits IRowBuffer
        ReadOnly Property OID As Integer
        ReadOnly Property Table As ITable
        Sub Store()
        Sub Delete()
    End Interface

    <ComImport, Guid("5478A015-276E-4D92-BD08-3C005B43D5BC")>
    Public Interface IObject
        Inherits IRow
    End Interface

    <ComImport, Guid("4403F9AD-F2A1-4BC3-B130-859B5307D68E")>
    Public Interface IFeature
        Inherits IObject
        Property Shape As IGeometry
    End Interface

    Public Interface INetworkFeature
        Sub Disconnect()
    End Interface

    Public Interface ICursor
        Function NextRow() As IRow
        Function InsertRow(buffer As IRowBuffer) As Object
        Sub Flush()
    End Interface

    Public Interface IFeatureCursor
        Function NextFeature() As IFeature
    End Interface

    Public Interface IQueryFilter
        Property WhereClause As String
        Property SubFields As String
    End Interface

    Public Interface ISpatialFilter
        Inherits IQueryFilter
        Property Geometry As IGeometry
        Property GeometryField As String
        Property SpatialRel As esriSpatialRelEnum
    End Interface

    Public Interface IEnumIDs
        Function [Next]() As Integer
        Sub Reset()
    End Interface

    Public Interface ISelectionSet
        ReadOnly Property Count As Integer
        ReadOnly Property IDs As IEnumIDs
        Sub Search(filter As IQueryFilter, recycling As Boolean, <Out> ByRef cursor As ICursor)
        Function [Select](filter As IQueryFilter, selectionType As esriSelectionType, selectionOption As esriSelectionOption, selectionContainer As IWorkspace) As ISelectionSet
    End Interface

    Public Interface IClass
        ReadOnly Property Fields As IFields
        Function FindField(name As String) As Integer
    End Interface

    Public Interface ITable
        Inherits IClass
        Function Search(filter As IQueryFilter, recycling As Boolean) As ICursor
        Function RowCount(filter As IQueryFilter) As Integer
        Function CreateRowBuffer() As IRowBuffer
        Function Insert(useBuffering As Boolean) As ICursor
        Function GetRow(oid As Integer) As IRow
        Function [Select](filter As IQueryFilter, selectionType As esriSelectionType, selectionOption As esriSelectionOption, selectionContainer As IWorkspace) As ISelectionSet
    End Interface

    Public Interface IObjectClass
        Inherits IClass
        ReadOnly Property AliasName As String
    End Interface

    ''' <summary>Type tested as "table is ObjectClass": what every geodatabase table and feature class is.</summary>
    Public Interface ObjectClass
        Inherits IObjectClass
    End Interface

    Public Interface IFeatureClass
        Inherits IObjectClass
        ReadOnly Property ShapeFieldName As String
        ReadOnly Property FeatureDataset As IFeatureDataset
        Function FeatureCount(filter As IQueryFilter) As Integer
        Function Search(filter As IQueryFilter, recycling As Boolean) As IFeatureCursor
        Function Update(filter As IQueryFilter, recycling As Boolean) As IFeatureCursor
        Function GetFeature(oid As Integer) As IFeature
        Function GetFeatures(fids As Object, recycling As Boolean) As IFeatureCursor
        Function [Select](filter As IQueryFilter, selectionType As esriSelectionType, selectionOption As esriSelectionOption, selectionContainer As IWorkspace) As ISelectionSet
    End Interface

    Public Interface IGeoDataset
        ReadOnly Property SpatialReference As ISpatialReference
    End Interface

    Public Interface IDataset
        ReadOnly Property Name As String
        ReadOnly Property Category As String
        ReadOnly Property Workspace As IWorkspace
        ReadOnly Property FullName As IName
        Sub Delete()
    End Interface

    Public Interface IFeatureDataset
        Inherits IDataset
    End Interface

    Public Interface IDatasetName
        ReadOnly Property Name As String
    End Interface

    Public Interface IEnumDatasetName
        Function [Next]() As IDatasetName
    End Interface

    Public Interface ISQLPrivilege
        ReadOnly Property SQLPrivileges As Integer
    End Interface

    Public Interface ISQLSyntax
        Function QualifyTableName(dbName As String, ownerName As String, tableName As String) As String
    End Interface

    Public Interface IDatabaseConnectionInfo2
        ReadOnly Property ConnectionDBMS As esriConnectionDBMS
    End Interface

    <ComImport, Guid("02FE9694-3E0E-4428-B127-7F5B29891259")>
    Public Interface IWorkspace
        ReadOnly Property ConnectionProperties As IPropertySet
        ReadOnly Property PathName As String
        ReadOnly Property Type As esriWorkspaceType
        ReadOnly Property WorkspaceFactory As IWorkspaceFactory
        ReadOnly Property DatasetNames(datasetType As esriDatasetType) As IEnumDatasetName
    End Interface

    <ComImport, Guid("CBE621A8-5C08-4E14-B073-C6C6268DEFB0")>
    Public Interface IWorkspace2
        Inherits IWorkspace
        ReadOnly Property NameExists(datasetType As esriDatasetType, name As String) As Boolean
    End Interface

    Public Interface IFeatureWorkspace
        Function OpenTable(name As String) As ITable
        Function CreateTable(name As String, fields As IFields, clsid As UID, extClsid As UID, configKeyword As String) As ITable
    End Interface

    Public Interface IWorkspaceFactory
        Function GetClassID() As UID
        Function OpenFromFile(fileName As String, hWnd As Integer) As IWorkspace
    End Interface

    Public Interface IDomain
        ReadOnly Property Name As String
        ReadOnly Property Type As esriDomainType
    End Interface

    <ComImport, Guid("B3628539-E731-411E-96ED-249E0580CA7A")>
    Public Interface ICodedValueDomain
        Inherits IDomain
        ReadOnly Property CodeCount As Integer
        ReadOnly Property Value(index As Integer) As Object
        Overloads ReadOnly Property Name(index As Integer) As String
    End Interface

End Namespace
