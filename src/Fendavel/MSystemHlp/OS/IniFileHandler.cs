using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// Reads and writes INI files the way the kernel32 profile functions do: "[Section]" lines,
    /// "Key=Value" lines, names compared without case, blanks around names and values and one pair of
    /// quotes around a value dropped; lines starting with ';' are comments. Writing keeps all other
    /// lines of the file as they are. Files are read and written in the system's ANSI code page.
    /// </summary>
    public static class IniFileHandler
    {
        private static readonly object _fileLock = new object();

        /// <summary>
        /// value gets the key's value, or defaultValue when the file, section or key is missing
        /// (ERROR_FILE_NOT_FOUND resp. ERROR_NOT_FOUND).
        /// </summary>
        public static SystemErrorCodes GetPrivateProfileString(string section, string key, string defaultValue, string fileName, ref string value)
        {
            value = defaultValue;
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(key) || string.IsNullOrEmpty(fileName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            string[] lines;
            SystemErrorCodes rc = ReadLines(fileName, out lines);
            if (rc != SystemErrorCodes.ERROR_SUCCESS)
                return rc;
            int index = FindKey(lines, section, key);
            if (index < 0)
                return SystemErrorCodes.ERROR_NOT_FOUND;
            value = Unquote(lines[index].Substring(lines[index].IndexOf('=') + 1).Trim());
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// Sets key=value in section, adding the section or key when missing and creating the file
        /// when it does not exist. A null value removes the key.
        /// </summary>
        public static SystemErrorCodes WritePrivateProfileString(string section, string key, string value, string fileName)
        {
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(key) || string.IsNullOrEmpty(fileName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            lock (_fileLock)
            {
                string[] existing;
                SystemErrorCodes rc = ReadLines(fileName, out existing);
                if (rc == SystemErrorCodes.ERROR_FILE_NOT_FOUND)
                    existing = new string[0];
                else if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    return rc;

                List<string> lines = new List<string>(existing);
                int index = FindKey(existing, section, key);
                if (index >= 0)
                {
                    if (value == null)
                        lines.RemoveAt(index);
                    else
                        lines[index] = key + "=" + value;
                }
                else if (value != null)
                {
                    int sectionLine = FindSection(existing, section);
                    if (sectionLine < 0)
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(key + "=" + value);
                    }
                    else
                    {
                        // After the section's last non-blank line.
                        int insertAt = sectionLine + 1;
                        for (int i = sectionLine + 1; i < existing.Length && !IsSection(existing[i]); i++)
                        {
                            if (existing[i].Trim().Length > 0)
                                insertAt = i + 1;
                        }
                        lines.Insert(insertAt, key + "=" + value);
                    }
                }
                try
                {
                    string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    File.WriteAllLines(fileName, lines.ToArray(), Encoding.Default);
                }
                catch (UnauthorizedAccessException)
                {
                    return SystemErrorCodes.ERROR_ACCESS_DENIED;
                }
                catch (IOException)
                {
                    return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
                }
                return SystemErrorCodes.ERROR_SUCCESS;
            }
        }

        /// <summary>All key/value pairs of a section in file order; empty when it is missing.</summary>
        internal static List<KeyValuePair<string, string>> GetSection(string section, string fileName)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
            string[] lines;
            if (ReadLines(fileName, out lines) != SystemErrorCodes.ERROR_SUCCESS)
                return result;
            int start = FindSection(lines, section);
            if (start < 0)
                return result;
            for (int i = start + 1; i < lines.Length && !IsSection(lines[i]); i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0 && !IsComment(lines[i]))
                    result.Add(new KeyValuePair<string, string>(lines[i].Substring(0, eq).Trim(), Unquote(lines[i].Substring(eq + 1).Trim())));
            }
            return result;
        }

        /// <summary>The value of key in the first section that holds it, or null.</summary>
        internal static string FindValueInAnySection(string key, string fileName)
        {
            string[] lines;
            if (ReadLines(fileName, out lines) != SystemErrorCodes.ERROR_SUCCESS)
                return null;
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !IsComment(line) && !IsSection(line)
                    && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return Unquote(line.Substring(eq + 1).Trim());
                }
            }
            return null;
        }

        private static SystemErrorCodes ReadLines(string fileName, out string[] lines)
        {
            lines = null;
            try
            {
                if (!File.Exists(fileName))
                    return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
                lines = File.ReadAllLines(fileName, Encoding.Default);
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
            catch (ArgumentException)
            {
                return SystemErrorCodes.ERROR_INVALID_NAME;
            }
        }

        private static bool IsComment(string line)
        {
            string t = line.TrimStart();
            return t.StartsWith(";", StringComparison.Ordinal) || t.StartsWith("#", StringComparison.Ordinal);
        }

        private static bool IsSection(string line)
        {
            string t = line.Trim();
            return t.StartsWith("[", StringComparison.Ordinal) && t.IndexOf(']') > 0;
        }

        private static int FindSection(string[] lines, string section)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                if (!IsSection(lines[i]))
                    continue;
                string t = lines[i].Trim();
                string name = t.Substring(1, t.IndexOf(']') - 1).Trim();
                if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private static int FindKey(string[] lines, string section, string key)
        {
            int start = FindSection(lines, section);
            if (start < 0)
                return -1;
            for (int i = start + 1; i < lines.Length && !IsSection(lines[i]); i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0 && !IsComment(lines[i])
                    && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private static string Unquote(string value)
        {
            if (value.Length >= 2 && ((value[0] == '"' && value[value.Length - 1] == '"') || (value[0] == '\'' && value[value.Length - 1] == '\'')))
                return value.Substring(1, value.Length - 2);
            return value;
        }
    }
}
