-- Feature classes for the spatial and network tests (tests/Spatial), in the layout of stubs/GdbStorage/GdbStore.cs.
-- Every class has the XY tolerance 0.001.

-- Shapes: one valid line and one of each geometry fault.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (1, 'Shapes', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('Shapes', 0, 'OBJECTID', 'OID'), ('Shapes', 1, 'NAME', 'String'), ('Shapes', 2, 'SHAPE', 'Geometry');
CREATE TABLE Shapes (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, SHAPE TEXT);
INSERT INTO Shapes VALUES
  (1, 'valid', 'LINESTRING (0 0, 10 0)'),
  (2, 'null', NULL),
  (3, 'empty', 'LINESTRING EMPTY'),
  (4, 'zero length', 'LINESTRING (5 5, 5 5)'),
  (5, 'short segment', 'LINESTRING (0 0, 10 0, 10 0.0005, 20 0)');

-- Roads: a short road (2), a cutback (3), a right angle (4), a duplicate vertex (5) and a copy of road 1 (6).
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (2, 'Roads', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('Roads', 0, 'OBJECTID', 'OID'), ('Roads', 1, 'NAME', 'String'), ('Roads', 2, 'SHAPE', 'Geometry');
CREATE TABLE Roads (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, SHAPE TEXT);
INSERT INTO Roads VALUES
  (1, 'Main Road', 'LINESTRING (0 0, 100 0)'),
  (2, 'Short Lane', 'LINESTRING (0 10, 3 10)'),
  (3, 'Hairpin', 'LINESTRING (0 20, 50 20, 0 21)'),
  (4, 'Corner', 'LINESTRING (0 30, 50 30, 50 80)'),
  (5, 'Doubled', 'LINESTRING (0 40, 20 40, 20.0005 40, 60 40)'),
  (6, 'Main Road copy', 'LINESTRING (0 0, 100 0)');

-- A small network. Mains 1 and 2 meet at valve 1; mains 2 and 3 meet without a valve; main 5 starts 0.0005 from
-- the end of main 3 (within the tolerance) and ends at valve 3; main 4 and valve 2 touch nothing.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (3, 'Mains', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('Mains', 0, 'OBJECTID', 'OID'), ('Mains', 1, 'KIND', 'String'), ('Mains', 2, 'SHAPE', 'Geometry');
CREATE TABLE Mains (OBJECTID INTEGER PRIMARY KEY, KIND TEXT, SHAPE TEXT);
INSERT INTO Mains VALUES
  (1, 'A', 'LINESTRING (0 0, 100 0)'),
  (2, 'B', 'LINESTRING (100 0, 200 0)'),
  (3, 'A', 'LINESTRING (200 0, 300 0)'),
  (4, 'A', 'LINESTRING (500 500, 600 500)'),
  (5, 'B', 'LINESTRING (300 0.0005, 300 100)');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (4, 'Valves', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Point', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('Valves', 0, 'OBJECTID', 'OID'), ('Valves', 1, 'NAME', 'String'), ('Valves', 2, 'SHAPE', 'Geometry');
CREATE TABLE Valves (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, SHAPE TEXT);
INSERT INTO Valves VALUES
  (1, 'V1', 'POINT (100 0)'),
  (2, 'V2', 'POINT (1000 1000)'),
  (3, 'V3', 'POINT (300 100)');

-- Streets: street 2 stops 0.5 short of street 1; street 3 joins street 1 at its end.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (5, 'Streets', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('Streets', 0, 'OBJECTID', 'OID'), ('Streets', 1, 'NAME', 'String'), ('Streets', 2, 'SHAPE', 'Geometry');
CREATE TABLE Streets (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, SHAPE TEXT);
INSERT INTO Streets VALUES
  (1, 'First Street', 'LINESTRING (0 0, 100 0)'),
  (2, 'Second Street', 'LINESTRING (50 0.5, 50 50)'),
  (3, 'Third Street', 'LINESTRING (100 0, 100 50)'),
  (4, 'Far Street', 'LINESTRING (200 0, 300 0)');

-- Pipes: pipe 2 is pipe 1 drawn the other way; pipes 3 and 4 are the two diagonals of one box.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (11, 'Pipes', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES ('Pipes', 0, 'OBJECTID', 'OID'), ('Pipes', 1, 'SHAPE', 'Geometry');
CREATE TABLE Pipes (OBJECTID INTEGER PRIMARY KEY, SHAPE TEXT);
INSERT INTO Pipes VALUES (1, 'LINESTRING (0 0, 10 0)'), (2, 'LINESTRING (10 0, 0 0)'),
  (3, 'LINESTRING (0 40, 10 50)'), (4, 'LINESTRING (10 40, 0 50)');

-- Lanes, west of the origin: lane 2 stops 0.2 short of lane 1.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (10, 'Lanes', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES ('Lanes', 0, 'OBJECTID', 'OID'), ('Lanes', 1, 'SHAPE', 'Geometry');
CREATE TABLE Lanes (OBJECTID INTEGER PRIMARY KEY, SHAPE TEXT);
INSERT INTO Lanes VALUES (1, 'LINESTRING (-3.5 -5, -3.5 5)'), (2, 'LINESTRING (-20 0, -3.7 0)');

-- Rails and trams: tram 1 runs along rail 1; rail 2 runs 10 away from it.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (6, 'Rails', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('Rails', 0, 'OBJECTID', 'OID'), ('Rails', 1, 'NAME', 'String'), ('Rails', 2, 'SHAPE', 'Geometry');
CREATE TABLE Rails (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, SHAPE TEXT);
INSERT INTO Rails VALUES
  (1, 'R1', 'LINESTRING (0 0, 100 0)'),
  (2, 'R2', 'LINESTRING (0 10, 100 10)');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (7, 'Trams', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('Trams', 0, 'OBJECTID', 'OID'), ('Trams', 1, 'NAME', 'String'), ('Trams', 2, 'SHAPE', 'Geometry');
CREATE TABLE Trams (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, SHAPE TEXT);
INSERT INTO Trams VALUES
  (1, 'T1', 'LINESTRING (20 0, 40 0)'),
  (2, 'T2', 'LINESTRING (0 50, 100 50)');

-- A utility network's devices and lines. Line 1 (group 10) leaves device 1 and line 3 (group 10) ends at device 2,
-- both on terminal 0; line 2 (group 20) leaves device 1 although no rule lets it.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (8, 'ElecDevice', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Point', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('ElecDevice', 0, 'OBJECTID', 'OID'), ('ElecDevice', 1, 'ASSETGROUP', 'Integer'),
  ('ElecDevice', 2, 'ASSETTYPE', 'Integer'), ('ElecDevice', 3, 'SHAPE', 'Geometry');
CREATE TABLE ElecDevice (OBJECTID INTEGER PRIMARY KEY, ASSETGROUP INTEGER, ASSETTYPE INTEGER, SHAPE TEXT);
INSERT INTO ElecDevice VALUES (1, 1, 1, 'POINT (0 0)'), (2, 1, 1, 'POINT (50 50)');

INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, XYTolerance)
  VALUES (9, 'ElecLine', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 0.001);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type) VALUES
  ('ElecLine', 0, 'OBJECTID', 'OID'), ('ElecLine', 1, 'ASSETGROUP', 'Integer'), ('ElecLine', 2, 'ASSETTYPE', 'Integer'),
  ('ElecLine', 3, 'FROMDEVICETERMINAL', 'SmallInteger'), ('ElecLine', 4, 'TODEVICETERMINAL', 'SmallInteger'),
  ('ElecLine', 5, 'SHAPE', 'Geometry');
CREATE TABLE ElecLine (OBJECTID INTEGER PRIMARY KEY, ASSETGROUP INTEGER, ASSETTYPE INTEGER,
  FROMDEVICETERMINAL INTEGER, TODEVICETERMINAL INTEGER, SHAPE TEXT);
INSERT INTO ElecLine VALUES
  (1, 10, 1, 0, 0, 'LINESTRING (0 0, 10 0)'),
  (2, 20, 1, 0, 0, 'LINESTRING (0 0, 0 10)'),
  (3, 10, 1, 0, 0, 'LINESTRING (40 50, 50 50)');
