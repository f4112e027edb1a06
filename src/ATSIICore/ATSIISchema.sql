-- The ATSII database: projects are the distinct project names of the jobs, each job holds its
-- sheets, one row holds the database password (NULL when none is set), one row the archive
-- options, one row the database version. Statements are separated by lines holding only GO.
CREATE TABLE Jobs (JobID INT NOT NULL PRIMARY KEY, ProjectName NVARCHAR(255) NOT NULL, JobName NVARCHAR(255) NOT NULL, LockedBy NVARCHAR(255) NULL, UNIQUE (ProjectName, JobName))
GO
CREATE TABLE Sheets (SheetID INT NOT NULL PRIMARY KEY, JobID INT NOT NULL REFERENCES Jobs (JobID), SheetName NVARCHAR(255) NOT NULL, SheetDate DATETIME NOT NULL, SheetData NVARCHAR(4000) NULL)
GO
CREATE TABLE DatabasePassword (Password NVARCHAR(255) NULL)
GO
INSERT INTO DatabasePassword (Password) VALUES (NULL)
GO
CREATE TABLE DatabaseVersion (Version INT NOT NULL)
GO
INSERT INTO DatabaseVersion (Version) VALUES (2)
GO
CREATE TABLE ArchiveOptions (AutoArchiveMode INT NOT NULL, CheckMonthlyFrequency INT NOT NULL, DeleteSheetAgeMonths INT NOT NULL, NextArchiveCheckDateTime DATETIME NOT NULL, ArchivePath NVARCHAR(260) NOT NULL, IsInProgress INT NOT NULL, LastArchiveDateTime DATETIME NULL)
GO
INSERT INTO ArchiveOptions (AutoArchiveMode, CheckMonthlyFrequency, DeleteSheetAgeMonths, NextArchiveCheckDateTime, ArchivePath, IsInProgress, LastArchiveDateTime) VALUES (0, 1, 12, '2027-01-01 02:00:00', '', 0, NULL)
GO
