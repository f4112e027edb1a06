using XRite.Utility.Application;

namespace ATSIICore
{
    public class AUIUtility
    {
        private readonly BelreroApplicationLevel m_belreroApplicationLevel;

        /// <summary>
        /// The application type is accepted for the agreed signature; no caller's answer
        /// depends on it.
        /// </summary>
        public AUIUtility(BelreroApplicationLevel belreroApplicationLevel, EApplicationType applicationType)
        {
            m_belreroApplicationLevel = belreroApplicationLevel;
        }

        public bool IsBelreroApplication()
        {
            return m_belreroApplicationLevel.IsBelreroApplication;
        }
    }
}
