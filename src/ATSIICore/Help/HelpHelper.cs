using System;
using System.IO;
using System.Windows.Forms;
using XRite.Help.UI;

namespace ATSIICore.Help
{
    public static class HelpHelper
    {
        private const string HELP_DIRECTORY = "Help";

        /// <summary>
        /// The help event for strTopic, a page in the Help folder beside the assembly of type.
        /// </summary>
        public static HelpEvent CreateHelpEvent(Type type, Control owner, string strTopic)
        {
            string strHelpFile = Path.Combine(Path.GetDirectoryName(type.Assembly.Location), HELP_DIRECTORY, strTopic);
            return new HelpEvent(owner, strHelpFile, strTopic);
        }
    }
}
