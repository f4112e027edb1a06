/*
 * Loads the database icon from the resources embedded in this assembly.
 */
using System.Drawing;

namespace ATSIICore.Icons
{
    /// <summary>
    /// The icons embedded in this assembly.
    /// </summary>
    public class IconFactory
    {
        private const string DATABASE_ICON_RESOURCE = "ATSIICore.Icons.Database.ico";

        public Icon GetDatabaseIcon()
        {
            // The name must match the embedded resource exactly, because GetManifestResourceStream
            // returns null when no resource has that name.
            using (var stream = typeof(IconFactory).Assembly.GetManifestResourceStream(DATABASE_ICON_RESOURCE))
            {
                return new Icon(stream);
            }
        }
    }
}
