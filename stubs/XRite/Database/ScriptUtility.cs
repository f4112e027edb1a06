// Stand-in for the maker's XRite utility library: XRite.Utility.Database.ScriptUtility, which
// hands out the SQL scripts that ship with the program.
using System;
using System.IO;

namespace XRite.Utility.Database
{
    /// <summary>Reads SQL scripts from files beside the program.</summary>
    public class ScriptUtility
    {
        public static ScriptUtility CreateScriptUtility()
        {
            return new ScriptUtility();
        }

        /// <summary>The text of the script file of that name in the program's folder.</summary>
        public string GetScript(string strScriptName)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strScriptName));
        }
    }
}
