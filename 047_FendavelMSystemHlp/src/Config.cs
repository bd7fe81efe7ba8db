using System;
using System.IO;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// Where the program keeps its data: the same per-user folder as its storage (013
    /// ELBERENEnvironment), "%LOCALAPPDATA%\Example Vendor\Online Manager".
    /// </summary>
    public static class Config
    {
        /// <summary>The data folder; throws SecurityException when the user may not read the path.</summary>
        public static string AppDataBaseFolder
        {
            get
            {
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(Path.Combine(localAppData, "Example Vendor"), "Online Manager");
            }
        }
    }
}
