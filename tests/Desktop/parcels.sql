-- Parcels and a road for the SelviTix.Desktop (003) tests, in the layout of stubs/GdbStorage/GdbStore.cs.
INSERT INTO GDB_Datasets (ID, Name, Kind, OIDField, ShapeField, ShapeType, WKID) VALUES
  (1, 'Parcels', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polygon', 2193),
  (2, 'Roads', 'FeatureClass', 'OBJECTID', 'SHAPE', 'Polyline', 2193);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable) VALUES
  ('Parcels', 0, 'OBJECTID', 'OID', 4, 0),
  ('Parcels', 1, 'OWNER', 'String', 50, 1),
  ('Parcels', 2, 'ZONE', 'String', 20, 1),
  ('Parcels', 3, 'SHAPE', 'Geometry', 0, 1),
  ('Roads', 0, 'OBJECTID', 'OID', 4, 0),
  ('Roads', 1, 'NAME', 'String', 50, 1),
  ('Roads', 2, 'BUILT', 'Date', 8, 1),
  ('Roads', 3, 'SHAPE', 'Geometry', 0, 1);
CREATE TABLE Parcels (OBJECTID INTEGER PRIMARY KEY, OWNER TEXT, ZONE TEXT, SHAPE TEXT);
INSERT INTO Parcels VALUES
  (1, 'Ngata', 'Residential', 'POLYGON ((0 0, 10 0, 10 10, 0 10, 0 0))'),
  (2, 'O''Brien', 'Rural', 'POLYGON ((10 0, 20 0, 20 10, 10 10, 10 0))'),
  (3, 'Smith', 'Residential', 'POLYGON ((20 0, 30 0, 30 10, 20 10, 20 0))'),
  (4, 'Tane', 'Rural', 'POLYGON ((30 0, 40 0, 40 10, 30 10, 30 0))');
CREATE TABLE Roads (OBJECTID INTEGER PRIMARY KEY, NAME TEXT, BUILT TEXT, SHAPE TEXT);
INSERT INTO Roads VALUES (1, 'Main Road', '2024-03-05', 'LINESTRING (0 -5, 40 -5)');
