-- Example geodatabase for the GeoData Sentry console program (see the README), in the layout of
-- stubs/GdbStorage/GdbStore.cs: make it with
--   mkdir example.gdb && cat stubs/GdbStorage/schema.sql example.sql | sqlite3 example.gdb/gdb.sqlite
-- Poles 2 and 3 have no pole id, and poles 3 and 4 a material outside the Material domain; every pole has an owner.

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
