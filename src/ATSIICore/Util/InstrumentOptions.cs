using XRite.Utility.IniFile;

namespace ATSIICore.Util
{
    /// <summary>
    /// The instrument options kept in ATS2.ini.
    /// </summary>
    public class InstrumentOptions
    {
        private const string INSTRUMENT_SECTION = "Instrument";
        private const string HANDHELD_SPECTRO_EYE_KEY = "HandheldSpectroEye";

        private readonly IFormattedINIFile m_iniFile;

        public InstrumentOptions(INIFileFactory factory)
        {
            m_iniFile = factory.CreateINIFile(ATS2IniFile.FILE_NAME);
        }

        /// <summary>
        /// Whether a handheld SpectroEye is in use; false when the key is not set.
        /// </summary>
        public bool GetIsHandheldSpectroEye()
        {
            string strValue = m_iniFile.GetIniValue(INSTRUMENT_SECTION, HANDHELD_SPECTRO_EYE_KEY);
            return strValue != null && bool.Parse(strValue);
        }
    }
}
