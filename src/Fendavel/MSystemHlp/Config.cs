using System;
using System.IO;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// Where the program keeps its data: the program data folder of its storage
    /// (ELBERENEnvironment.ProgramDataPath, "%PROGRAMDATA%\Example Vendor\Online Manager", in lower case as the
    /// storage maps it), which holds the users' configurations and secure stores too.
    /// </summary>
    public static class Config
    {
        /// <summary>The data folder; throws SecurityException when the user may not read the path.</summary>
        public static string AppDataBaseFolder
        {
            get
            {
                string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                return Path.Combine(Path.Combine(programData, "Example Vendor"), "Online Manager").ToLower();
            }
        }
    }
}
