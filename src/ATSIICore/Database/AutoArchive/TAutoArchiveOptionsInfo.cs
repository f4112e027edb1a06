using System;

namespace ATSIICore.Database.AutoArchive
{
    /// <summary>
    /// The archive options of a database, as ArchiveModel reads them.
    /// </summary>
    public class TAutoArchiveOptionsInfo
    {
        public EAutoArchiveMode AutoArchiveMode { get; set; }
        public int CheckMonthlyFrequency { get; set; }
        public int DeleteSheetAgeMonths { get; set; }
        public DateTime NextArchiveCheckDateTime { get; set; }
        public string ArchivePath { get; set; }
        public bool IsInProgress { get; set; }
        /// <summary>
        /// The last archive date for display, or "Never".
        /// </summary>
        public string LastArchiveDateDisplay { get; set; }
    }
}
