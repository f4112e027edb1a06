using System.IO;

namespace ATSIICore
{
    public static class ApplicationLoader
    {
        public static void CreateLogDirectoryIfNecessary(string strLogDirectory)
        {
            // Does nothing when the directory is already there.
            Directory.CreateDirectory(strLogDirectory);
        }
    }
}
