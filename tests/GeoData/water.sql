-- A small water network for the GeoData tests, in the layout of stubs/GdbStorage/GdbStore.cs.
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description) VALUES ('Material', 'Coded', 'SmallInteger', 'Pipe material');
INSERT INTO GDB_CodedValues (Domain, Position, Code, Name) VALUES ('Material', 1, 1, 'Steel'), ('Material', 2, 2, 'PVC');
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description) VALUES ('PlasticMaterial', 'Coded', 'SmallInteger', 'Plastics');
INSERT INTO GDB_CodedValues (Domain, Position, Code, Name) VALUES ('PlasticMaterial', 1, 2, 'PVC'), ('PlasticMaterial', 2, 3, 'PE');
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description) VALUES ('ValveType', 'Coded', 'String', 'Valve types');
INSERT INTO GDB_CodedValues (Domain, Position, Code, Name) VALUES ('ValveType', 1, 'GATE', 'Gate valve'), ('ValveType', 2, 'BALL', 'Ball valve');
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description, MinValue, MaxValue) VALUES ('Diameter', 'Range', 'Double', 'mm', 50, 600);
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description, MinValue, MaxValue) VALUES ('InspectionDate', 'Range', 'Date', NULL, '2000-01-01', '2030-12-31');

INSERT INTO GDB_Datasets (ID, Name, Kind) VALUES (1, 'Water', 'FeatureDataset');

INSERT INTO GDB_Datasets (ID, Name, Kind, FeatureDataset, OIDField, GlobalIDField, ShapeField, ShapeType, SubtypeField, DefaultSubtype, WKID, XYTolerance)
  VALUES (2, 'Mains', 'FeatureClass', 'Water', 'OBJECTID', 'GLOBALID', 'SHAPE', 'Polyline', 'SUBTYPECD', 1, 2193, 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Mains', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Mains', 1, 'GLOBALID', 'GlobalID', 38, 0, NULL),
  ('Mains', 2, 'SUBTYPECD', 'Integer', 4, 1, NULL),
  ('Mains', 3, 'MATERIAL', 'SmallInteger', 2, 1, 'Material'),
  ('Mains', 4, 'DIAMETER', 'Double', 8, 1, 'Diameter'),
  ('Mains', 5, 'STREET', 'String', 50, 1, NULL),
  ('Mains', 6, 'SHAPE', 'Geometry', 0, 1, NULL);
INSERT INTO GDB_Subtypes (Dataset, Code, Name) VALUES ('Mains', 1, 'Distribution'), ('Mains', 2, 'Transmission');
INSERT INTO GDB_SubtypeDomains (Dataset, SubtypeCode, Field, Domain) VALUES ('Mains', 2, 'MATERIAL', 'PlasticMaterial');
CREATE TABLE Mains (OBJECTID INTEGER PRIMARY KEY, GLOBALID TEXT, SUBTYPECD INTEGER, MATERIAL INTEGER, DIAMETER REAL, STREET TEXT, SHAPE TEXT);
INSERT INTO Mains VALUES
  (1, '{5D8E2A10-0000-4000-8000-000000000001}', 1, 1, 150, 'High Street', 'LINESTRING (0 0, 100 0)'),
  (2, '{5D8E2A10-0000-4000-8000-000000000002}', 1, 2, 100, 'Mill Lane', 'LINESTRING (100 0, 100 100)'),
  (3, '{5D8E2A10-0000-4000-8000-000000000003}', 2, 3, 450, 'Mill#Lane', 'LINESTRING (100 100, 300 100)'),
  (4, '{5D8E2A10-0000-4000-8000-000000000004}', 2, 2, 700, NULL, 'LINESTRING (300 100, 300 300)');

INSERT INTO GDB_Datasets (ID, Name, Kind, FeatureDataset, OIDField, GlobalIDField, ShapeField, ShapeType, WKID, XYTolerance)
  VALUES (3, 'Valves', 'FeatureClass', 'Water', 'OBJECTID', 'GLOBALID', 'SHAPE', 'Point', 2193, 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Valves', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Valves', 1, 'GLOBALID', 'GlobalID', 38, 0, NULL),
  ('Valves', 2, 'VALVETYPE', 'String', 10, 1, 'ValveType'),
  ('Valves', 3, 'SHAPE', 'Geometry', 0, 1, NULL);
CREATE TABLE Valves (OBJECTID INTEGER PRIMARY KEY, GLOBALID TEXT, VALVETYPE TEXT, SHAPE TEXT);
INSERT INTO Valves VALUES
  (1, '{6A000000-0000-4000-8000-000000000001}', 'GATE', 'POINT (100 0)'),
  (2, '{6A000000-0000-4000-8000-000000000002}', 'BALL', 'POINT (300 100)');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField) VALUES (4, 'Inspections', 'Table', 'OBJECTID');
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Inspections', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Inspections', 1, 'MAIN_ID', 'Integer', 4, 1, NULL),
  ('Inspections', 2, 'INSPECTED', 'Date', 8, 1, 'InspectionDate');
CREATE TABLE Inspections (OBJECTID INTEGER PRIMARY KEY, MAIN_ID INTEGER, INSPECTED TEXT);
INSERT INTO Inspections VALUES (1, 1, '2019-05-01'), (2, 2, '1999-12-31'), (3, 4, NULL);

INSERT INTO GDB_RelationshipClasses (ID, Name, OriginClass, DestinationClass, OriginPrimaryKey, OriginForeignKey, Cardinality)
  VALUES (5, 'MainInspections', 'Mains', 'Inspections', 'OBJECTID', 'MAIN_ID', 'OneToMany');

INSERT INTO GDB_Items (Name, Type, Definition) VALUES ('Mains', 'Feature Class',
'<DEFeatureClassInfo xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:typens="http://www.esri.com/schemas/ArcGIS/10.1" xsi:type="typens:DEFeatureClassInfo">
  <Name>Mains</Name><DSID>2</DSID><FeatureType>esriFTSimpleEdge</FeatureType>
</DEFeatureClassInfo>');
INSERT INTO GDB_Items (Name, Type, Definition) VALUES ('Valves', 'Feature Class',
'<DEFeatureClassInfo xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:typens="http://www.esri.com/schemas/ArcGIS/10.1" xsi:type="typens:DEFeatureClassInfo">
  <Name>Valves</Name><DSID>3</DSID><FeatureType>esriFTSimpleJunction</FeatureType>
</DEFeatureClassInfo>');
INSERT INTO GDB_Items (Name, Type, Definition) VALUES ('Water_Net', 'Geometric Network',
'<DEGeometricNetwork xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:typens="http://www.esri.com/schemas/ArcGIS/10.1" xsi:type="typens:DEGeometricNetwork">
  <Name>Water_Net</Name>
  <FeatureClassNames xsi:type="typens:Names"><Name>Mains</Name><Name>Valves</Name></FeatureClassNames>
  <ConnectivityRules xsi:type="typens:ArrayOfConnectivityRule">
    <ConnectivityRule xsi:type="typens:EdgeConnectivityRule">
      <RuleID>1</RuleID><FromClassID>2</FromClassID><FromEdgeSubtypeCode>1</FromEdgeSubtypeCode>
      <ToClassID>2</ToClassID><ToEdgeSubtypeCode>2</ToEdgeSubtypeCode>
      <DefaultJunctionID>3</DefaultJunctionID><DefaultJunctionSubtypeCode>0</DefaultJunctionSubtypeCode>
      <JunctionSubtypes xsi:type="typens:ArrayOfJunctionSubtype">
        <JunctionSubtype xsi:type="typens:JunctionSubtype"><ClassID>3</ClassID><SubtypeCode>0</SubtypeCode></JunctionSubtype>
      </JunctionSubtypes>
    </ConnectivityRule>
  </ConnectivityRules>
  <OrphanJunctionFeatureClassName>Water_Net_Junctions</OrphanJunctionFeatureClassName>
</DEGeometricNetwork>');
INSERT INTO GDB_Items (Name, Type, Definition) VALUES ('Electric_UN', 'Utility Network',
'<DEUtilityNetwork xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:typens="http://www.esri.com/schemas/ArcGIS/10.8" xsi:type="typens:DEUtilityNetwork">
  <Name>Electric_UN</Name>
  <DomainNetworks xsi:type="typens:ArrayOfDomainNetwork">
    <DomainNetwork xsi:type="typens:DomainNetwork">
      <DomainNetworkName>ElectricDistribution</DomainNetworkName>
      <TierGroups xsi:type="typens:ArrayOfTierGroup"><TierGroup xsi:type="typens:TierGroup"><Name>Radial</Name></TierGroup></TierGroups>
      <Tiers xsi:type="typens:ArrayOfTier">
        <Tier xsi:type="typens:Tier"><Name>Medium Voltage</Name><SubnetworkFieldName>SUBNETWORKNAME</SubnetworkFieldName></Tier>
        <Tier xsi:type="typens:Tier"><Name>Low Voltage</Name><SubnetworkFieldName>LVSUBNETWORK</SubnetworkFieldName></Tier>
      </Tiers>
    </DomainNetwork>
  </DomainNetworks>
</DEUtilityNetwork>');
