using XRite.Utility.IniFile;

namespace ATSIICore
{
    /// <summary>
    /// The settings file "ATS2.ini" that the ATSII applications share.
    /// </summary>
    public class ATS2IniFile
    {
        public const string FILE_NAME = "ATS2.ini";
        private const string SETTINGS_SECTION = "Settings";
        private const string CULTURE_KEY = "Culture";

        private readonly IFormattedINIFile m_iniFile;

        public ATS2IniFile(INIFileFactory factory)
        {
            m_iniFile = factory.CreateINIFile(FILE_NAME);
        }

        /// <summary>
        /// The culture name, such as "de-DE"; null when none is set.
        /// </summary>
        public string GetCultureName()
        {
            return m_iniFile.GetIniValue(SETTINGS_SECTION, CULTURE_KEY);
        }
    }
}
