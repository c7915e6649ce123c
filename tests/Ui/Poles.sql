-- Test geodatabase of the UI tests: a point feature class, a line feature class and a table,
-- in the layout of stubs/GdbStorage (GdbStore.cs).
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, WKID, XYTolerance, XMin, YMin, XMax, YMax)
VALUES (1, 'Poles', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Point', 4326, 0.001, -180, -90, 180, 90),
       (2, 'Lines', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 4326, 0.001, -180, -90, 180, 90);
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField) VALUES (3, 'Inspections', 'Table', 'OBJECTID');
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable) VALUES
  ('Poles', 0, 'OBJECTID', 'OID', 4, 0), ('Poles', 1, 'NAME', 'String', 20, 1), ('Poles', 2, 'HEIGHT', 'Double', 8, 1),
  ('Poles', 3, 'SHAPE', 'Geometry', 0, 1),
  ('Lines', 0, 'OBJECTID', 'OID', 4, 0), ('Lines', 1, 'NAME', 'String', 20, 1), ('Lines', 2, 'SHAPE', 'Geometry', 0, 1),
  ('Inspections', 0, 'OBJECTID', 'OID', 4, 0), ('Inspections', 1, 'POLENAME', 'String', 20, 1),
  ('Inspections', 2, 'NOTE', 'String', 50, 1);
CREATE TABLE Poles (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, HEIGHT REAL, SHAPE TEXT);
CREATE TABLE Lines (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, SHAPE TEXT);
CREATE TABLE Inspections (OBJECTID INTEGER PRIMARY KEY, POLENAME TEXT, NOTE TEXT);
INSERT INTO Poles VALUES (1, 'P1', 10, 'POINT (1 1)'), (2, 'P2', 60, 'POINT (2 2)'), (3, 'A very long pole name', 80, 'POINT (2 2)');
INSERT INTO Lines VALUES (1, 'L1', 'LINESTRING (1 1, 2 2)'), (2, 'L2', 'LINESTRING (2 2, 3 3)');
INSERT INTO Inspections VALUES (1, 'P1', 'ok'), (2, 'P2', 'leaning');
