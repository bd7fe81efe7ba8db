/*
 * Supplies system facts through ISystem: local time in ticks, the session number from the
 * configuration's online-manager start count, the current user name, new GUIDs, and the statistics
 * database file path.
 */
using System; 
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp; 
using ObmeRia.Model; 
using System.IO;

using Fendavel.Statistics.ConnectionsDatabase; 

namespace BELVOLIA.Adaptor
{
    public class LORRAVEXStatisticsSystemAdaptor : ISystem
    {
        private IConfiguration _config; 

        private LORRAVEXStatisticsSystemAdaptor(IConfiguration config)
        {
            ParameterTester.TestObjectArgumentsOnNull(config); 
            this._config = config;
        }

        public static ISystem Create(IConfiguration config)
        {
            return new LORRAVEXStatisticsSystemAdaptor(config); 
        }

        public long GetCurrentTime()
        {
            // Counts 100-nanosecond ticks of local time, so values jump when the clock or daylight
            // saving changes.
            return DateTime.Now.Ticks; 
        }

        public ulong GetSessionNo()
        {
            return _config.NumberOfOnlineManagerStarts; 
        }

        public string GetUserName()
        {
            return Environment.UserName; 
        }

        public Guid CreateGUID()
        {
            return Guid.NewGuid(); 
        }

        public string GetDataBasePath()
        {
            string path = Path.Combine(Fendavel.MSystemHlp.Config.AppDataBaseFolder, @"statistics\database.bin");
            string folder = Path.Combine(Fendavel.MSystemHlp.Config.AppDataBaseFolder, @"statistics");

            // Creates the statistics folder, and an empty database.bin, only if missing. An
            // existing file is left untouched, so stored data survives.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder); 
            }

            if (!File.Exists(path))
            {
                // Close releases the handle that File.Create opens, so the file can be opened
                // again afterwards.
                File.Create(path).Close(); 
            }

            return path; 
        }
    }
}
