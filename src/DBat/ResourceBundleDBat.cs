/*
 * Supplies DBat's localized strings. GetResourceBundle creates one ResourceBundleDBat on first use
 * and returns that same instance afterwards, and the override names DBat.DBatStrings as the
 * bundle's resource location.
 */
using XRite.Localization;

namespace DBat
{
    public class ResourceBundleDBat :  ResourceBundle
    {
        private static ResourceBundleDBat m_resourceBundle;
        private const string RESX_LOCATION = "DBat.DBatStrings";

        public ResourceBundleDBat()
        {
        }

        internal static ResourceBundle GetResourceBundle()
        {
            if (m_resourceBundle == null)
            {
                m_resourceBundle = new ResourceBundleDBat();
            }
            return m_resourceBundle;
        }

        protected override string GetResXStringLocation()
        {
            return RESX_LOCATION;
        }
    }
}
