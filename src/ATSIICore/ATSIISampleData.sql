-- A few projects, jobs and sheets to try the program on; run after ATSIISchema.sql.
INSERT INTO Jobs (JobID, ProjectName, JobName, LockedBy) VALUES (1, 'Packaging', 'Cereal Box', NULL)
GO
INSERT INTO Jobs (JobID, ProjectName, JobName, LockedBy) VALUES (2, 'Packaging', 'Soap Wrapper', NULL)
GO
INSERT INTO Jobs (JobID, ProjectName, JobName, LockedBy) VALUES (3, 'Labels', 'Wine Label', NULL)
GO
INSERT INTO Sheets (SheetID, JobID, SheetName, SheetDate, SheetData) VALUES (1, 1, 'Sheet 1', '2024-03-01 10:00:00', 'C=20 M=40 Y=60 K=0')
GO
INSERT INTO Sheets (SheetID, JobID, SheetName, SheetDate, SheetData) VALUES (2, 1, 'Sheet 2', '2026-11-20 09:30:00', 'C=21 M=39 Y=61 K=0')
GO
INSERT INTO Sheets (SheetID, JobID, SheetName, SheetDate, SheetData) VALUES (3, 2, 'Sheet 1', '2026-12-01 14:15:00', 'C=0 M=80 Y=10 K=5')
GO
INSERT INTO Sheets (SheetID, JobID, SheetName, SheetDate, SheetData) VALUES (4, 3, 'Sheet 1', '2025-06-15 08:00:00', 'C=5 M=5 Y=5 K=90')
GO
