using System;
using System.Collections.Generic;
using System.IO;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// The names of the local shares that this program created, kept in a file in the program's data
    /// folder (one name a line), so that only those are offered for removal as its own. Share names
    /// are compared without regard to case, as Windows does.
    /// </summary>
    public static class LocalShareUserCreatedList
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// The file of the list; a test or a run may point it elsewhere.
        /// </summary>
        public static string FilePath = Path.Combine(Config.AppDataBaseFolder, "UserCreatedLocalShares.txt");

        private static List<string> Read()
        {
            var list = new List<string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    if (line.Length > 0 && IndexOf(list, line) < 0)
                        list.Add(line);
                }
            }
            return list;
        }

        private static int IndexOf(List<string> list, string name)
        {
            return list.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        private static bool Change(string name, bool add)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            lock (_lock)
            {
                try
                {
                    var list = Read();
                    int index = IndexOf(list, name);
                    if (add == (index >= 0))
                        return add;
                    if (add)
                        list.Add(name);
                    else
                        list.RemoveAt(index);
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    File.WriteAllLines(FilePath, list.ToArray());
                    return true;
                }
                catch (Exception e)
                {
                    OutputHelper.WriteLine("LocalShareUserCreatedList: " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>Notes a share; true when it is noted (also when it already was).</summary>
        public static bool AddShare(string name)
        {
            return Change(name, true);
        }

        /// <summary>Forgets a share; false when it was not noted or the list cannot be saved.</summary>
        public static bool RemoveShare(string name)
        {
            return Change(name, false);
        }

        public static bool IsUserShare(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            lock (_lock)
            {
                try
                {
                    return IndexOf(Read(), name) >= 0;
                }
                catch (Exception e)
                {
                    OutputHelper.WriteLine("LocalShareUserCreatedList: " + e.Message);
                    return false;
                }
            }
        }
    }
}
