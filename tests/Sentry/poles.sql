-- Poles and their owners for the GeoData Sentry attribute tests, in the layout of stubs/GdbStorage/GdbStore.cs.
-- Each pole row breaks some rules: the tests name the rows they expect to fail.
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description) VALUES ('Material', 'Coded', 'Integer', 'Pole material');
INSERT INTO GDB_CodedValues (Domain, Position, Code, Name) VALUES ('Material', 1, 1, 'Wood'), ('Material', 2, 2, 'Steel');
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description, MinValue, MaxValue) VALUES ('Height', 'Range', 'Double', 'm', 0, 100);
INSERT INTO GDB_Domains (Name, Kind, FieldType, Description, MinValue, MaxValue) VALUES ('WoodHeight', 'Range', 'Double', 'm', 0, 20);

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, GlobalIDField, SubtypeField, DefaultSubtype)
  VALUES (1, 'Poles', 'Table', 'OBJECTID', 'GLOBALID', 'KIND', 1);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Poles', 0, 'OBJECTID', 'OID', 4, 0, NULL),
  ('Poles', 1, 'NAME', 'String', 10, 1, NULL),
  ('Poles', 2, 'HEIGHT', 'Double', 8, 1, 'Height'),
  ('Poles', 3, 'MATERIAL', 'Integer', 4, 1, 'Material'),
  ('Poles', 4, 'INSTALLED', 'Date', 8, 1, NULL),
  ('Poles', 5, 'KIND', 'Integer', 4, 1, NULL),
  ('Poles', 6, 'OWNERID', 'Integer', 4, 1, NULL),
  ('Poles', 7, 'TAG', 'String', 10, 1, NULL),
  ('Poles', 8, 'GLOBALID', 'GlobalID', 38, 0, NULL);
INSERT INTO GDB_Subtypes (Dataset, Code, Name) VALUES ('Poles', 1, 'Wood pole'), ('Poles', 2, 'Steel pole');
INSERT INTO GDB_SubtypeDomains (Dataset, SubtypeCode, Field, Domain) VALUES ('Poles', 1, 'HEIGHT', 'WoodHeight');
CREATE TABLE Poles (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, HEIGHT REAL, MATERIAL INTEGER, INSTALLED TEXT, KIND INTEGER,
  OWNERID INTEGER, TAG TEXT, GLOBALID TEXT);
INSERT INTO Poles VALUES
  (1, 'P1', 10, 1, '2015-06-01', 1, 1, 'A1', '{00000000-0000-4000-8000-000000000001}'),
  (2, NULL, 50, 2, '2016-06-01', 2, 1, 'A2', '{00000000-0000-4000-8000-000000000002}'),
  (3, ' ', 120, 1, '1990-01-01', 1, 2, 'A#3', '{00000000-0000-4000-8000-000000000003}'),
  (4, '0', NULL, 3, '2017-06-01', 2, 3, 'A1', '{00000000-0000-4000-8000-000000000004}'),
  (5, 'PQ', 30, NULL, NULL, 7, 1, 'B5', '{00000000-0000-4000-8000-000000000005}'),
  (6, NULL, 15, 2, '2018-06-01', NULL, 2, 'O''B', '{00000000-0000-4000-8000-000000000006}');

-- Its object-ID field has another name than the poles' one.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField) VALUES (2, 'Owners', 'Table', 'OID');
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable, Domain) VALUES
  ('Owners', 0, 'OID', 'OID', 4, 0, NULL),
  ('Owners', 1, 'OWNERID', 'Integer', 4, 1, NULL),
  ('Owners', 2, 'NAME', 'String', 20, 1, NULL);
CREATE TABLE Owners (OID INTEGER PRIMARY KEY, OWNERID INTEGER, NAME TEXT);
INSERT INTO Owners VALUES (1, 1, 'City'), (2, 2, 'Utility'), (3, 5, 'Nobody');
