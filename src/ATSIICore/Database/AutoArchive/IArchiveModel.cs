/*
 * SetConnection comes before the calls that reach the database: in ArchiveModel,
 * CanAutoArchiveBePerformed is false without a connection, and the other database calls use it.
 */
using System;
using System.Data.SqlClient;

namespace ATSIICore.Database.AutoArchive
{
    public interface IArchiveModel
    {
        void SetConnection(SqlConnection connection);
        bool CanAutoArchiveBePerformed { get; }
        string ArchivePath { get; set; }
        TAutoArchiveOptionsInfo GetAutoArchiveOptionsInfo();
        void SaveArchiveOptions(EAutoArchiveMode autoArchiveMode, int iCheckMonthlyFrequency, int iDeleteSheetAgeMonths,
                                DateTime nextArchiveCheckDateTime, string strArchivePath);
        bool GetDatabaseSupportsArchivingLogic();
        string GetArchiveFullPath(DateTime startTime);
        /// <summary>
        /// Null when no other computer uses the database, otherwise each computer's name followed
        /// by a line break.
        /// </summary>
        string CheckNoConnectedComputers();
        void SetDatabaseExclusiveLockState(bool bExclusive);
        void CreateAutoArchiveExecuteScript();
        void RunManualArchive(string strArchiveFullPath, int iDeleteSheetAgeMonths);
    }
}
