-- The tables, columns and server functions that the program's SQL and ORM mappers use,
-- in their plainest working form. Loaded into a local PostgreSQL for the tests (build/start-postgres.sh).
-- One section a part; each part adds to its own section.

-- 031 Infrastructure

-- 004 Domain

-- 005 DomainServices

-- 017 FrontendInfrastructure

-- 030 TorvozaGaltenixClasses

-- 037 TorvozaGaltenix

-- 013 ProjectLibrary

-- 029 galteNix

-- 008 IfcBaseIfcClasses

-- 035 IntegrationConcepts

-- 002/003 IFC import

-- 033 DesktopCommon

-- 006 Reports

-- 027 Rooms

-- 009/028/041 ArchiCAD add-in
