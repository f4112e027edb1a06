namespace ATSIICore.Database.AutoArchive
{
    /// <summary>
    /// Stored as its number in ArchiveOptions.AutoArchiveMode.
    /// </summary>
    public enum EAutoArchiveMode
    {
        AutoArchiveOff,
        AutoArchive,
        AutoArchiveAndDeleteSheets
    }
}
