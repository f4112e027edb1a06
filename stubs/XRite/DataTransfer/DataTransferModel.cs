// Stand-in for the maker's XRite data transfer library: XRite.DataTransfer.DataTransferModel, which
// exports a job of the ATSII database with its sheets to a job file and imports one back.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace XRite.DataTransfer
{
    public delegate void ProgressChangedEventHandler(ImportExportTest.ProgressChangedArgs args);

    public class DataTransferModel
    {
        private readonly string m_strConnectionString;

        public DataTransferModel(string strConnectionString)
        {
            m_strConnectionString = strConnectionString;
        }

        public event ProgressChangedEventHandler ProgressChanged;

        #region Export
        public void Export(int iJobID, string strPath)
        {
            OnProgressChanged(0, "Reading the job from the database");
            string strProjectName;
            string strJobName;
            var sheets = new List<ImportExportSheet>();
            using (var connection = new SqlConnection(m_strConnectionString))
            {
                connection.Open();
                using (var command = new SqlCommand("SELECT ProjectName, JobName FROM Jobs WHERE JobID = @jobId", connection))
                {
                    command.Parameters.AddWithValue("@jobId", iJobID);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            throw new ApplicationException(string.Format("Job [{0}] is not in the database.", iJobID));
                        }
                        strProjectName = reader.GetString(0);
                        strJobName = reader.GetString(1);
                    }
                }
                OnProgressChanged(30, "Reading the sheets of job [" + strJobName + "]");
                using (var command = new SqlCommand("SELECT SheetName, SheetDate, SheetData FROM Sheets WHERE JobID = @jobId ORDER BY SheetID", connection))
                {
                    command.Parameters.AddWithValue("@jobId", iJobID);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            sheets.Add(new ImportExportSheet(reader.GetString(0), reader.GetDateTime(1),
                                reader.IsDBNull(2) ? null : reader.GetString(2)));
                        }
                    }
                }
            }
            OnProgressChanged(70, "Writing the job file");
            new ImportExportFile(strProjectName, strJobName, sheets).Save(strPath);
            OnProgressChanged(100, "Job [" + strJobName + "] exported");
        }
        #endregion

        #region Import
        /// <exception cref="DuplicateJobException">a job with the same project and name is in the database</exception>
        public void Import(ImportExportFile file)
        {
            OnProgressChanged(0, "Importing job [" + file.JobName + "]");
            using (var connection = new SqlConnection(m_strConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    if (Convert.ToInt32(Scalar(transaction, "SELECT COUNT(*) FROM Jobs WHERE ProjectName = @project AND JobName = @job",
                                               "@project", file.ProjectName, "@job", file.JobName)) > 0)
                    {
                        throw new DuplicateJobException(string.Format("Job [{0}] - [{1}] already exists in the database.",
                                                                      file.JobName, file.ProjectName));
                    }
                    int iJobID = Convert.ToInt32(Scalar(transaction, "SELECT COALESCE(MAX(JobID), 0) + 1 FROM Jobs"));
                    Scalar(transaction, "INSERT INTO Jobs (JobID, ProjectName, JobName, LockedBy) VALUES (@jobId, @project, @job, NULL)",
                           "@jobId", iJobID, "@project", file.ProjectName, "@job", file.JobName);
                    int iSheetID = Convert.ToInt32(Scalar(transaction, "SELECT COALESCE(MAX(SheetID), 0) + 1 FROM Sheets"));
                    for (int i = 0; i < file.Sheets.Count; i++)
                    {
                        ImportExportSheet sheet = file.Sheets[i];
                        OnProgressChanged(100.0 * i / file.Sheets.Count, "Importing sheet [" + sheet.Name + "]");
                        Scalar(transaction, "INSERT INTO Sheets (SheetID, JobID, SheetName, SheetDate, SheetData) VALUES (@sheetId, @jobId, @name, @date, @data)",
                               "@sheetId", iSheetID + i, "@jobId", iJobID, "@name", sheet.Name, "@date", sheet.Date,
                               "@data", (object)sheet.Data ?? DBNull.Value);
                    }
                    transaction.Commit();
                }
            }
            OnProgressChanged(100, "Job [" + file.JobName + "] imported");
        }

        /// <summary>Runs one statement in the transaction; parameters come as name, value pairs.</summary>
        private static object Scalar(SqlTransaction transaction, string strSql, params object[] arrParameters)
        {
            using (var command = new SqlCommand(strSql, transaction.Connection, transaction))
            {
                for (int i = 0; i < arrParameters.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)arrParameters[i], arrParameters[i + 1]);
                }
                return command.ExecuteScalar();
            }
        }
        #endregion

        private void OnProgressChanged(double dProgress, string strMessage)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(new ImportExportTest.ProgressChangedArgs(dProgress, strMessage));
            }
        }
    }
}
