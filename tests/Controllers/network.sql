-- A geometric network of water mains, laterals and valves, and a utility network of electric lines and junctions,
-- for the network suite generators (layout of stubs/GdbStorage; network definitions are GDB_Items rows).
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, SubtypeField, DefaultSubtype, WKID, XYTolerance)
  VALUES (2, 'WaterMains', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 'SUBTYPECD', 1, 2193, 0.001),
         (3, 'Valves', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Point', 'SUBTYPECD', 1, 2193, 0.001),
         (4, 'Laterals', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 'SUBTYPECD', 1, 2193, 0.001);
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, WKID, XYTolerance)
  VALUES (5, 'Water_Net_Junctions', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Point', 2193, 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable) VALUES
  ('WaterMains', 0, 'OBJECTID', 'OID', 4, 0), ('WaterMains', 1, 'SUBTYPECD', 'Integer', 4, 1),
  ('WaterMains', 2, 'ENABLED', 'SmallInteger', 2, 1), ('WaterMains', 3, 'SHAPE', 'Geometry', 0, 1),
  ('Valves', 0, 'OBJECTID', 'OID', 4, 0), ('Valves', 1, 'SUBTYPECD', 'Integer', 4, 1),
  ('Valves', 2, 'ENABLED', 'SmallInteger', 2, 1), ('Valves', 3, 'SHAPE', 'Geometry', 0, 1),
  ('Laterals', 0, 'OBJECTID', 'OID', 4, 0), ('Laterals', 1, 'SUBTYPECD', 'Integer', 4, 1),
  ('Laterals', 2, 'ENABLED', 'SmallInteger', 2, 1), ('Laterals', 3, 'SHAPE', 'Geometry', 0, 1),
  ('Water_Net_Junctions', 0, 'OBJECTID', 'OID', 4, 0), ('Water_Net_Junctions', 1, 'ENABLED', 'SmallInteger', 2, 1),
  ('Water_Net_Junctions', 2, 'SHAPE', 'Geometry', 0, 1);
INSERT INTO GDB_Subtypes (Dataset, Code, Name) VALUES
  ('WaterMains', 1, 'Distribution'), ('WaterMains', 2, 'Transmission'), ('Valves', 1, 'Gate'), ('Valves', 2, 'Ball'),
  ('Laterals', 1, 'Service');
CREATE TABLE WaterMains (OBJECTID INTEGER PRIMARY KEY, SUBTYPECD INTEGER, ENABLED INTEGER, SHAPE TEXT);
INSERT INTO WaterMains VALUES (1, 1, 1, 'LINESTRING (0 0, 100 0)'), (2, 2, 1, 'LINESTRING (100 0, 200 0)');
CREATE TABLE Valves (OBJECTID INTEGER PRIMARY KEY, SUBTYPECD INTEGER, ENABLED INTEGER, SHAPE TEXT);
INSERT INTO Valves VALUES (1, 1, 1, 'POINT (0 0)'), (2, 2, 1, 'POINT (100 0)');
CREATE TABLE Laterals (OBJECTID INTEGER PRIMARY KEY, SUBTYPECD INTEGER, ENABLED INTEGER, SHAPE TEXT);
INSERT INTO Laterals VALUES (1, 1, 1, 'LINESTRING (100 0, 100 50)');
CREATE TABLE Water_Net_Junctions (OBJECTID INTEGER PRIMARY KEY, ENABLED INTEGER, SHAPE TEXT);

INSERT INTO GDB_Items (Name, Type, Definition) VALUES
  ('WaterMains', 'Feature Class', '<DEFeatureClassInfo><Name>WaterMains</Name><DSID>2</DSID><FeatureType>esriFTSimpleEdge</FeatureType></DEFeatureClassInfo>'),
  ('Valves', 'Feature Class', '<DEFeatureClassInfo><Name>Valves</Name><DSID>3</DSID><FeatureType>esriFTSimpleJunction</FeatureType></DEFeatureClassInfo>'),
  ('Laterals', 'Feature Class', '<DEFeatureClassInfo><Name>Laterals</Name><DSID>4</DSID><FeatureType>esriFTSimpleEdge</FeatureType></DEFeatureClassInfo>'),
  ('Water_Net_Junctions', 'Feature Class',
   '<DEFeatureClassInfo><Name>Water_Net_Junctions</Name><DSID>5</DSID><FeatureType>esriFTSimpleJunction</FeatureType></DEFeatureClassInfo>');
-- Valves of subtype 1 may join mains of both subtypes, valves of subtype 2 laterals; a lateral meets a
-- distribution main at a valve of subtype 2, two transmission mains meet at a valve of subtype 1.
INSERT INTO GDB_Items (Name, Type, Definition) VALUES ('Water_Net', 'Geometric Network',
'<DEGeometricNetwork xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:typens="http://www.esri.com/schemas/ArcGIS/10.1" xsi:type="typens:DEGeometricNetwork">
  <Name>Water_Net</Name>
  <FeatureClassNames><Name>WaterMains</Name><Name>Valves</Name><Name>Laterals</Name><Name>Water_Net_Junctions</Name></FeatureClassNames>
  <ConnectivityRules>
    <ConnectivityRule xsi:type="typens:JunctionConnectivityRule"><RuleID>1</RuleID><EdgeClassID>2</EdgeClassID><EdgeSubtypeCode>1</EdgeSubtypeCode><JunctionClassID>3</JunctionClassID><SubtypeCode>1</SubtypeCode></ConnectivityRule>
    <ConnectivityRule xsi:type="typens:JunctionConnectivityRule"><RuleID>2</RuleID><EdgeClassID>2</EdgeClassID><EdgeSubtypeCode>2</EdgeSubtypeCode><JunctionClassID>3</JunctionClassID><SubtypeCode>1</SubtypeCode></ConnectivityRule>
    <ConnectivityRule xsi:type="typens:JunctionConnectivityRule"><RuleID>3</RuleID><EdgeClassID>4</EdgeClassID><EdgeSubtypeCode>1</EdgeSubtypeCode><JunctionClassID>3</JunctionClassID><SubtypeCode>2</SubtypeCode></ConnectivityRule>
    <ConnectivityRule xsi:type="typens:EdgeConnectivityRule"><RuleID>4</RuleID><FromClassID>2</FromClassID><FromEdgeSubtypeCode>1</FromEdgeSubtypeCode><ToClassID>4</ToClassID><ToEdgeSubtypeCode>1</ToEdgeSubtypeCode>
      <JunctionSubtypes><JunctionSubtype><ClassID>3</ClassID><SubtypeCode>2</SubtypeCode></JunctionSubtype></JunctionSubtypes></ConnectivityRule>
    <ConnectivityRule xsi:type="typens:EdgeConnectivityRule"><RuleID>5</RuleID><FromClassID>2</FromClassID><FromEdgeSubtypeCode>2</FromEdgeSubtypeCode><ToClassID>2</ToClassID><ToEdgeSubtypeCode>2</ToEdgeSubtypeCode>
      <JunctionSubtypes><JunctionSubtype><ClassID>3</ClassID><SubtypeCode>1</SubtypeCode></JunctionSubtype></JunctionSubtypes></ConnectivityRule>
  </ConnectivityRules>
  <OrphanJunctionFeatureClassName>Water_Net_Junctions</OrphanJunctionFeatureClassName>
</DEGeometricNetwork>');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, GlobalIDField, ShapeField, ShapeType, WKID, XYTolerance)
  VALUES (6, 'ElecLine', 'FeatureClass', 'OBJECTID', 'GLOBALID', 'SHAPE', 'Polyline', 2193, 0.001),
         (7, 'ElecJunction', 'FeatureClass', 'OBJECTID', 'GLOBALID', 'SHAPE', 'Point', 2193, 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable) VALUES
  ('ElecLine', 0, 'OBJECTID', 'OID', 4, 0), ('ElecLine', 1, 'GLOBALID', 'GlobalID', 38, 0),
  ('ElecLine', 2, 'ASSETGROUP', 'Integer', 4, 1), ('ElecLine', 3, 'ASSETTYPE', 'Integer', 4, 1),
  ('ElecLine', 4, 'LIFECYCLESTATUS', 'Integer', 4, 1), ('ElecLine', 5, 'SHAPE', 'Geometry', 0, 1),
  ('ElecJunction', 0, 'OBJECTID', 'OID', 4, 0), ('ElecJunction', 1, 'GLOBALID', 'GlobalID', 38, 0),
  ('ElecJunction', 2, 'ASSETGROUP', 'Integer', 4, 1), ('ElecJunction', 3, 'ASSETTYPE', 'Integer', 4, 1),
  ('ElecJunction', 4, 'SHAPE', 'Geometry', 0, 1);
CREATE TABLE ElecLine (OBJECTID INTEGER PRIMARY KEY, GLOBALID TEXT, ASSETGROUP INTEGER, ASSETTYPE INTEGER, LIFECYCLESTATUS INTEGER, SHAPE TEXT);
INSERT INTO ElecLine VALUES
  (1, '{8A000000-0000-4000-8000-000000000001}', 1, 1, 8, 'LINESTRING (0 0, 100 0)'),
  (2, '{8A000000-0000-4000-8000-000000000002}', 1, 2, 8, 'LINESTRING (100 0, 200 0)'),
  (3, '{8A000000-0000-4000-8000-000000000003}', 1, 1, 8, 'LINESTRING (500 500, 600 500)');
CREATE TABLE ElecJunction (OBJECTID INTEGER PRIMARY KEY, GLOBALID TEXT, ASSETGROUP INTEGER, ASSETTYPE INTEGER, SHAPE TEXT);
INSERT INTO ElecJunction VALUES
  (1, '{8B000000-0000-4000-8000-000000000001}', 1, 1, 'POINT (0 0)'),
  (2, '{8B000000-0000-4000-8000-000000000002}', 2, 1, 'POINT (100 0)');
-- Taps may join both conductor types; an overhead and an underground conductor meet at a splice.
INSERT INTO GDB_Items (Name, Type, Definition) VALUES ('Electric_UN', 'Utility Network',
'<DEUtilityNetwork>
  <Name>Electric_UN</Name>
  <DomainNetworks><DomainNetwork>
    <DomainNetworkName>Elec</DomainNetworkName><DomainNetworkID>2</DomainNetworkID><TierDefinition>Hierarchical</TierDefinition>
    <Sources>
      <Source><SourceName>ElecLine</SourceName><UsageType>Line</UsageType><AssetGroups>
        <AssetGroup><AssetGroupCode>1</AssetGroupCode><AssetGroupName>Conductor</AssetGroupName><AssetTypes>
          <AssetType><AssetTypeCode>1</AssetTypeCode><AssetTypeName>Overhead</AssetTypeName><ConnectivityPolicy>EndVertex</ConnectivityPolicy></AssetType>
          <AssetType><AssetTypeCode>2</AssetTypeCode><AssetTypeName>Underground</AssetTypeName><ConnectivityPolicy>EndVertex</ConnectivityPolicy></AssetType>
        </AssetTypes></AssetGroup></AssetGroups></Source>
      <Source><SourceName>ElecJunction</SourceName><UsageType>Junction</UsageType><AssetGroups>
        <AssetGroup><AssetGroupCode>1</AssetGroupCode><AssetGroupName>Connector</AssetGroupName><AssetTypes>
          <AssetType><AssetTypeCode>1</AssetTypeCode><AssetTypeName>Tap</AssetTypeName></AssetType></AssetTypes></AssetGroup>
        <AssetGroup><AssetGroupCode>2</AssetGroupCode><AssetGroupName>Splice</AssetGroupName><AssetTypes>
          <AssetType><AssetTypeCode>1</AssetTypeCode><AssetTypeName>Inline</AssetTypeName></AssetType></AssetTypes></AssetGroup>
      </AssetGroups></Source>
    </Sources>
  </DomainNetwork></DomainNetworks>
  <Rules>
    <Rule><RuleType>JunctionEdgeConnectivity</RuleType><RuleElements>
      <RuleElement><SourceName>ElecJunction</SourceName><AssetGroupCode>1</AssetGroupCode><AssetTypeCode>1</AssetTypeCode></RuleElement>
      <RuleElement><SourceName>ElecLine</SourceName><AssetGroupCode>1</AssetGroupCode><AssetTypeCode>1</AssetTypeCode></RuleElement></RuleElements></Rule>
    <Rule><RuleType>JunctionEdgeConnectivity</RuleType><RuleElements>
      <RuleElement><SourceName>ElecJunction</SourceName><AssetGroupCode>1</AssetGroupCode><AssetTypeCode>1</AssetTypeCode></RuleElement>
      <RuleElement><SourceName>ElecLine</SourceName><AssetGroupCode>1</AssetGroupCode><AssetTypeCode>2</AssetTypeCode></RuleElement></RuleElements></Rule>
    <Rule><RuleType>EdgeJunctionEdgeConnectivity</RuleType><RuleElements>
      <RuleElement><SourceName>ElecLine</SourceName><AssetGroupCode>1</AssetGroupCode><AssetTypeCode>1</AssetTypeCode></RuleElement>
      <RuleElement><SourceName>ElecLine</SourceName><AssetGroupCode>1</AssetGroupCode><AssetTypeCode>2</AssetTypeCode></RuleElement>
      <RuleElement><SourceName>ElecJunction</SourceName><AssetGroupCode>2</AssetGroupCode><AssetTypeCode>1</AssetTypeCode></RuleElement></RuleElements></Rule>
  </Rules>
</DEUtilityNetwork>');
