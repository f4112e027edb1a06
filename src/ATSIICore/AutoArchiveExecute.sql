-- Brings the archiving logic of an older ATSII database (version 1) up to date: the archive
-- options are created afresh with their one row (archiving off, checked monthly, sheets older
-- than 12 months, no folder, never archived) and the database becomes version 2. A version-1
-- database has no archive options in use, so any it holds are replaced. Statements are separated
-- by lines holding only GO.
DROP TABLE IF EXISTS ArchiveOptions
GO
CREATE TABLE ArchiveOptions (AutoArchiveMode INT NOT NULL, CheckMonthlyFrequency INT NOT NULL, DeleteSheetAgeMonths INT NOT NULL, NextArchiveCheckDateTime DATETIME NOT NULL, ArchivePath NVARCHAR(260) NOT NULL, IsInProgress INT NOT NULL, LastArchiveDateTime DATETIME NULL)
GO
INSERT INTO ArchiveOptions (AutoArchiveMode, CheckMonthlyFrequency, DeleteSheetAgeMonths, NextArchiveCheckDateTime, ArchivePath, IsInProgress, LastArchiveDateTime) VALUES (0, 1, 12, '2027-01-01 02:00:00', '', 0, NULL)
GO
UPDATE DatabaseVersion SET Version = 2
GO
