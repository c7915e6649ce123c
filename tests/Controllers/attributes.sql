-- Pipes, hydrants and their inspections, for the attribute and geometry suite generators (layout of stubs/GdbStorage).
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description) VALUES ('Material', 'Coded', 'SmallInteger', 'Pipe material');
INSERT INTO GDB_CodedValues (Domain, Position, Code, Name) VALUES ('Material', 1, 1, 'Steel'), ('Material', 2, 2, 'PVC');
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description) VALUES ('PlasticMaterial', 'Coded', 'SmallInteger', 'Plastics');
INSERT INTO GDB_CodedValues (Domain, Position, Code, Name) VALUES ('PlasticMaterial', 1, 2, 'PVC'), ('PlasticMaterial', 2, 3, 'PE');
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description, MinValue, MaxValue) VALUES ('Diameter', 'Range', 'Double', 'mm', 50, 600);

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, GlobalIDField, ShapeField, ShapeType, SubtypeField, DefaultSubtype, WKID, XYTolerance)
  VALUES (1, 'Mains', 'FeatureClass', 'OBJECTID', 'GLOBALID', 'SHAPE', 'Polyline', 'SUBTYPECD', 1, 2193, 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Mains', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Mains', 1, 'GLOBALID', 'GlobalID', 38, 0, NULL),
  ('Mains', 2, 'SUBTYPECD', 'Integer', 4, 1, NULL),
  ('Mains', 3, 'MATERIAL', 'SmallInteger', 2, 1, 'Material'),
  ('Mains', 4, 'DIAMETER', 'Double', 8, 1, 'Diameter'),
  ('Mains', 5, 'ASSETID', 'String', 6, 1, NULL),
  ('Mains', 6, 'STREET', 'String', 20, 1, NULL),
  ('Mains', 7, 'SHAPE', 'Geometry', 0, 1, NULL);
INSERT INTO GDB_Subtypes (Dataset, Code, Name) VALUES ('Mains', 1, 'Distribution'), ('Mains', 2, 'Transmission');
INSERT INTO GDB_SubtypeDomains (Dataset, SubtypeCode, Field, Domain) VALUES ('Mains', 2, 'MATERIAL', 'PlasticMaterial');
CREATE TABLE Mains (OBJECTID INTEGER PRIMARY KEY, GLOBALID TEXT, SUBTYPECD INTEGER, MATERIAL INTEGER, DIAMETER REAL, ASSETID TEXT,
  STREET TEXT, SHAPE TEXT);
INSERT INTO Mains VALUES
  (1, '{7B000000-0000-4000-8000-000000000001}', 1, 1, 150, 'M-0001', 'High Street', 'LINESTRING (0 0, 100 0)'),
  (2, '{7B000000-0000-4000-8000-000000000002}', 1, 3, 700, 'M-0001', 'Mill#Lane', 'LINESTRING (100 0, 100 0.0001)'),
  (3, '{7B000000-0000-4000-8000-000000000003}', 2, 2, 300, 'M-0003', NULL, 'LINESTRING (0 0, 100 0)'),
  (4, '{7B000000-0000-4000-8000-000000000004}', 2, 3, 450, 'M-04', ' ', 'LINESTRING (100 0, 200 0, 200 0, 200 100)');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, WKID, XYTolerance)
  VALUES (2, 'Hydrants', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Point', 2193, 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Hydrants', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Hydrants', 1, 'ASSETID', 'String', 6, 1, NULL),
  ('Hydrants', 2, 'SHAPE', 'Geometry', 0, 1, NULL);
CREATE TABLE Hydrants (OBJECTID INTEGER PRIMARY KEY, ASSETID TEXT, SHAPE TEXT);
INSERT INTO Hydrants VALUES (1, 'H-0001', 'POINT (100 0)'), (2, 'H-0002', 'POINT (200 100)');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField) VALUES (3, 'Inspections', 'Table', 'OBJECTID');
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Inspections', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Inspections', 1, 'MAIN_ID', 'Integer', 4, 1, NULL),
  ('Inspections', 2, 'HYDRANT_ID', 'Integer', 4, 1, NULL),
  ('Inspections', 3, 'STREET', 'String', 20, 1, NULL);
CREATE TABLE Inspections (OBJECTID INTEGER PRIMARY KEY, MAIN_ID INTEGER, HYDRANT_ID INTEGER, STREET TEXT);
INSERT INTO Inspections VALUES (1, 1, 1, 'High Street'), (2, 9, NULL, NULL), (3, NULL, 7, 'Mill Lane');

INSERT INTO GDB_RelationshipClasses (ID, Name, OriginClass, DestinationClass, OriginPrimaryKey, OriginForeignKey, Cardinality, IsComposite)
  VALUES (4, 'MainInspections', 'Mains', 'Inspections', 'OBJECTID', 'MAIN_ID', 'OneToMany', 1),
         (5, 'HydrantInspections', 'Hydrants', 'Inspections', 'OBJECTID', 'HYDRANT_ID', 'OneToMany', 0);
