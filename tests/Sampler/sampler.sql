-- Example and test data of the GeoData Random Sampler (001) in the layout of stubs/GdbStorage/GdbStore.cs: 20 parcels
-- (ZONE Residential for OBJECTID 1-10, Rural 11-16, Commercial 17-20), a Water feature dataset with 12 hydrants and
-- 6 mains (both with ASSET_ID), and a standalone table of 8 inspections. The catalog tables come from
-- stubs/GdbStorage/schema.sql (see the README).
INSERT INTO GDB_Datasets (ID, Name, Kind, FeatureDataset, OIDField, ShapeField, ShapeType, WKID) VALUES
  (1, 'Parcels', 'FeatureClass', NULL, 'OBJECTID', 'SHAPE', 'Polygon', 2193),
  (2, 'Water', 'FeatureDataset', NULL, NULL, NULL, NULL, 2193),
  (3, 'Hydrants', 'FeatureClass', 'Water', 'OBJECTID', 'SHAPE', 'Point', 2193),
  (4, 'Mains', 'FeatureClass', 'Water', 'OBJECTID', 'SHAPE', 'Polyline', 2193),
  (5, 'Inspections', 'Table', NULL, 'OBJECTID', NULL, NULL, NULL);
INSERT INTO GDB_Fields (Dataset, Position, Name, Type, Length, Nullable) VALUES
  ('Parcels', 0, 'OBJECTID', 'OID', 4, 0), ('Parcels', 1, 'PARCEL_ID', 'String', 10, 1),
  ('Parcels', 2, 'OWNER', 'String', 50, 1), ('Parcels', 3, 'ZONE', 'String', 20, 1), ('Parcels', 4, 'SHAPE', 'Geometry', 0, 1),
  ('Hydrants', 0, 'OBJECTID', 'OID', 4, 0), ('Hydrants', 1, 'ASSET_ID', 'String', 10, 1),
  ('Hydrants', 2, 'PRESSURE', 'Double', 8, 1), ('Hydrants', 3, 'SHAPE', 'Geometry', 0, 1),
  ('Mains', 0, 'OBJECTID', 'OID', 4, 0), ('Mains', 1, 'ASSET_ID', 'String', 10, 1),
  ('Mains', 2, 'MATERIAL', 'String', 20, 1), ('Mains', 3, 'SHAPE', 'Geometry', 0, 1),
  ('Inspections', 0, 'OBJECTID', 'OID', 4, 0), ('Inspections', 1, 'ASSET_ID', 'String', 10, 1),
  ('Inspections', 2, 'RESULT', 'String', 20, 1);
CREATE TABLE Parcels (OBJECTID INTEGER PRIMARY KEY, PARCEL_ID TEXT, OWNER TEXT, ZONE TEXT, SHAPE TEXT);
INSERT INTO Parcels VALUES
  (1, 'P-001', 'Tane', 'Residential', 'POLYGON ((0 0, 100 0, 100 100, 0 100, 0 0))'),
  (2, 'P-002', 'Kaur', 'Residential', 'POLYGON ((100 0, 200 0, 200 100, 100 100, 100 0))'),
  (3, 'P-003', 'Tuhoe', 'Residential', 'POLYGON ((200 0, 300 0, 300 100, 200 100, 200 0))'),
  (4, 'P-004', 'Smith', 'Residential', 'POLYGON ((300 0, 400 0, 400 100, 300 100, 300 0))'),
  (5, 'P-005', 'Patel', 'Residential', 'POLYGON ((400 0, 500 0, 500 100, 400 100, 400 0))'),
  (6, 'P-006', 'Wilson', 'Residential', 'POLYGON ((0 100, 100 100, 100 200, 0 200, 0 100))'),
  (7, 'P-007', 'OBrien', 'Residential', 'POLYGON ((100 100, 200 100, 200 200, 100 200, 100 100))'),
  (8, 'P-008', 'Walker', 'Residential', 'POLYGON ((200 100, 300 100, 300 200, 200 200, 200 100))'),
  (9, 'P-009', 'Brown', 'Residential', 'POLYGON ((300 100, 400 100, 400 200, 300 200, 300 100))'),
  (10, 'P-010', 'Ngata', 'Residential', 'POLYGON ((400 100, 500 100, 500 200, 400 200, 400 100))'),
  (11, 'P-011', 'Tane', 'Rural', 'POLYGON ((0 200, 100 200, 100 300, 0 300, 0 200))'),
  (12, 'P-012', 'Kaur', 'Rural', 'POLYGON ((100 200, 200 200, 200 300, 100 300, 100 200))'),
  (13, 'P-013', 'Tuhoe', 'Rural', 'POLYGON ((200 200, 300 200, 300 300, 200 300, 200 200))'),
  (14, 'P-014', 'Smith', 'Rural', 'POLYGON ((300 200, 400 200, 400 300, 300 300, 300 200))'),
  (15, 'P-015', 'Patel', 'Rural', 'POLYGON ((400 200, 500 200, 500 300, 400 300, 400 200))'),
  (16, 'P-016', 'Wilson', 'Rural', 'POLYGON ((0 300, 100 300, 100 400, 0 400, 0 300))'),
  (17, 'P-017', 'OBrien', 'Commercial', 'POLYGON ((100 300, 200 300, 200 400, 100 400, 100 300))'),
  (18, 'P-018', 'Walker', 'Commercial', 'POLYGON ((200 300, 300 300, 300 400, 200 400, 200 300))'),
  (19, 'P-019', 'Brown', 'Commercial', 'POLYGON ((300 300, 400 300, 400 400, 300 400, 300 300))'),
  (20, 'P-020', 'Ngata', 'Commercial', 'POLYGON ((400 300, 500 300, 500 400, 400 400, 400 300))');
CREATE TABLE Hydrants (OBJECTID INTEGER PRIMARY KEY, ASSET_ID TEXT, PRESSURE REAL, SHAPE TEXT);
INSERT INTO Hydrants VALUES
  (1, 'H-01', 41.5, 'POINT (40 130)'),
  (2, 'H-02', 43.0, 'POINT (80 250)'),
  (3, 'H-03', 44.5, 'POINT (120 370)'),
  (4, 'H-04', 46.0, 'POINT (160 10)'),
  (5, 'H-05', 47.5, 'POINT (200 130)'),
  (6, 'H-06', 49.0, 'POINT (240 250)'),
  (7, 'H-07', 50.5, 'POINT (280 370)'),
  (8, 'H-08', 52.0, 'POINT (320 10)'),
  (9, 'H-09', 53.5, 'POINT (360 130)'),
  (10, 'H-10', 55.0, 'POINT (400 250)'),
  (11, 'H-11', 56.5, 'POINT (440 370)'),
  (12, 'H-12', 58.0, 'POINT (480 10)');
CREATE TABLE Mains (OBJECTID INTEGER PRIMARY KEY, ASSET_ID TEXT, MATERIAL TEXT, SHAPE TEXT);
INSERT INTO Mains VALUES
  (1, 'M-01', 'Cast Iron', 'LINESTRING (0 60, 500 60)'),
  (2, 'M-02', 'Ductile Iron', 'LINESTRING (0 120, 500 120)'),
  (3, 'M-03', 'PVC', 'LINESTRING (0 180, 500 180)'),
  (4, 'M-04', 'Cast Iron', 'LINESTRING (0 240, 500 240)'),
  (5, 'M-05', 'Ductile Iron', 'LINESTRING (0 300, 500 300)'),
  (6, 'M-06', 'PVC', 'LINESTRING (0 360, 500 360)');
CREATE TABLE Inspections (OBJECTID INTEGER PRIMARY KEY, ASSET_ID TEXT, RESULT TEXT);
INSERT INTO Inspections VALUES
  (1, 'H-01', 'Fail'),
  (2, 'H-02', 'Pass'),
  (3, 'H-03', 'Pass'),
  (4, 'H-04', 'Pass'),
  (5, 'H-05', 'Fail'),
  (6, 'H-06', 'Pass'),
  (7, 'H-07', 'Pass'),
  (8, 'H-08', 'Pass');
