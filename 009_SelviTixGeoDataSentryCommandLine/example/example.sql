-- Example geodatabase for the GeoData Sentry console program (see the README), in the layout of
-- stubs/GdbStorage/GdbStore.cs: make it with   mkdir example.gdb && sqlite3 example.gdb/gdb.sqlite < example.sql
-- Poles 2 and 3 have no pole id, and poles 3 and 4 a material outside the Material domain; every pole has an owner.
CREATE TABLE IF NOT EXISTS GDB_Datasets (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE COLLATE NOCASE,
  Kind TEXT NOT NULL DEFAULT 'Table', FeatureDataset TEXT COLLATE NOCASE, Alias TEXT, OIDField TEXT, GlobalIDField TEXT,
  ShapeField TEXT, ShapeType TEXT, SubtypeField TEXT, DefaultSubtype INTEGER, WKID INTEGER, XYTolerance REAL,
  XMin REAL, YMin REAL, XMax REAL, YMax REAL);
CREATE TABLE IF NOT EXISTS GDB_Fields (Dataset TEXT NOT NULL COLLATE NOCASE, Position INTEGER NOT NULL, Name TEXT NOT NULL COLLATE NOCASE,
  Type TEXT NOT NULL, Alias TEXT, Length INTEGER, Nullable INTEGER NOT NULL DEFAULT 1, Domain TEXT COLLATE NOCASE,
  PRIMARY KEY (Dataset, Name));
CREATE TABLE IF NOT EXISTS GDB_Subtypes (Dataset TEXT NOT NULL COLLATE NOCASE, Code INTEGER NOT NULL, Name TEXT NOT NULL,
  PRIMARY KEY (Dataset, Code));
CREATE TABLE IF NOT EXISTS GDB_SubtypeDomains (Dataset TEXT NOT NULL COLLATE NOCASE, SubtypeCode INTEGER NOT NULL,
  Field TEXT NOT NULL COLLATE NOCASE, Domain TEXT COLLATE NOCASE, PRIMARY KEY (Dataset, SubtypeCode, Field));
CREATE TABLE IF NOT EXISTS GDB_Domains (Name TEXT PRIMARY KEY COLLATE NOCASE, Kind TEXT NOT NULL, FieldType TEXT NOT NULL,
  Description TEXT, MinValue, MaxValue);
CREATE TABLE IF NOT EXISTS GDB_CodedValues (Domain TEXT NOT NULL COLLATE NOCASE, Position INTEGER, Code NOT NULL, Name TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS GDB_RelationshipClasses (ID INTEGER PRIMARY KEY, Name TEXT NOT NULL UNIQUE COLLATE NOCASE,
  FeatureDataset TEXT COLLATE NOCASE, OriginClass TEXT COLLATE NOCASE, DestinationClass TEXT COLLATE NOCASE,
  OriginPrimaryKey TEXT, OriginForeignKey TEXT, DestinationPrimaryKey TEXT, DestinationForeignKey TEXT,
  Cardinality TEXT, IsComposite INTEGER NOT NULL DEFAULT 0, IsAttachment INTEGER NOT NULL DEFAULT 0,
  IsAttributed INTEGER NOT NULL DEFAULT 0, ForwardLabel TEXT, BackwardLabel TEXT);
CREATE TABLE IF NOT EXISTS GDB_Items (ObjectID INTEGER PRIMARY KEY, Name TEXT NOT NULL COLLATE NOCASE,
  Type TEXT NOT NULL COLLATE NOCASE, Definition TEXT, UNIQUE (Name, Type));

INSERT INTO GDB_Domains (Name, Kind, FieldType, Description) VALUES ('Material', 'Coded', 'Integer', 'Pole material');
INSERT INTO GDB_CodedValues (Domain, Position, Code, Name) VALUES ('Material', 1, 1, 'Wood'), ('Material', 2, 2, 'Steel');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField) VALUES (1, 'Poles', 'Table', 'OBJECTID');
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Poles', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Poles', 1, 'POLEID', 'String', 10, 1, NULL),
  ('Poles', 2, 'MATERIAL', 'Integer', 4, 1, 'Material'),
  ('Poles', 3, 'OWNER', 'String', 20, 1, NULL);
CREATE TABLE Poles (OBJECTID INTEGER PRIMARY KEY, POLEID TEXT, MATERIAL INTEGER, OWNER TEXT);
INSERT INTO Poles VALUES
  (1, 'P-001', 1, 'City'),
  (2, NULL, 2, 'City'),
  (3, ' ', 7, 'Utility'),
  (4, 'P-004', 9, 'Utility'),
  (5, 'P-005', 2, 'City');
