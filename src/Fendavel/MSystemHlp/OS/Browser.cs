using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// The user's default web browser, found through the http URL association in the registry
    /// (UserChoice ProgId, else the http class), and started with an address.
    /// </summary>
    public static class Browser
    {
        public enum FindExecReturn
        {
            Success,
            /// <summary>No program is registered for http.</summary>
            NoAssociation,
            /// <summary>The registered program does not exist.</summary>
            FileNotFound,
        }

        private const string UserChoiceKey = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";

        private static string GetHttpProgId()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(UserChoiceKey))
            {
                string progId = key?.GetValue("ProgId") as string;
                return string.IsNullOrEmpty(progId) ? "http" : progId;
            }
        }

        /// <summary>The open command of the http handler, e.g. "\"C:\...\browser.exe\" -- \"%1\"".</summary>
        private static string GetOpenCommand()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(GetHttpProgId() + @"\shell\open\command"))
            {
                return key?.GetValue(null) as string;
            }
        }

        /// <summary>The display name of the default browser (its application name), else its ProgId.</summary>
        public static string GetDefaultBrowser()
        {
            string progId = GetHttpProgId();
            using (RegistryKey app = Registry.ClassesRoot.OpenSubKey(progId + @"\Application"))
            {
                string name = app?.GetValue("ApplicationName") as string;
                if (!string.IsNullOrEmpty(name) && !name.StartsWith("@", StringComparison.Ordinal))
                    return name;
            }
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId))
            {
                string name = key?.GetValue(null) as string;
                if (!string.IsNullOrEmpty(name))
                    return name;
            }
            string exe;
            if (GetDefaultBrowserExecutable(out exe) == FindExecReturn.Success)
                return Path.GetFileNameWithoutExtension(exe);
            return progId;
        }

        /// <summary>The path of the default browser's executable.</summary>
        public static FindExecReturn GetDefaultBrowserExecutable(out string executable)
        {
            executable = null;
            string command = GetOpenCommand();
            if (string.IsNullOrEmpty(command))
                return FindExecReturn.NoAssociation;
            command = command.Trim();
            if (command.StartsWith("\"", StringComparison.Ordinal))
            {
                int end = command.IndexOf('"', 1);
                executable = end > 0 ? command.Substring(1, end - 1) : command.Substring(1);
            }
            else
            {
                int exeEnd = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                executable = exeEnd > 0 ? command.Substring(0, exeEnd + 4) : command.Split(' ')[0];
            }
            executable = Environment.ExpandEnvironmentVariables(executable);
            return File.Exists(executable) ? FindExecReturn.Success : FindExecReturn.FileNotFound;
        }

        public static bool StartDefaultBrowser(string url, bool newInstance)
        {
            Process process = null;
            return StartDefaultBrowser(url, newInstance, ref process);
        }

        /// <summary>
        /// Opens url (the browser's start page when empty) in the default browser; with newInstance
        /// the browser executable itself is started with the address (a new window), else the
        /// address is handed to the shell. process gets the started process when there is one.
        /// </summary>
        public static bool StartDefaultBrowser(string url, bool newInstance, ref Process process)
        {
            try
            {
                string exe;
                if ((newInstance || string.IsNullOrEmpty(url)) && GetDefaultBrowserExecutable(out exe) == FindExecReturn.Success)
                {
                    ProcessStartInfo info = new ProcessStartInfo(exe);
                    if (!string.IsNullOrEmpty(url))
                        info.Arguments = "\"" + url + "\"";
                    info.UseShellExecute = false;
                    process = Process.Start(info);
                    return true;
                }
                if (string.IsNullOrEmpty(url))
                    return false;
                process = Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return true;
            }
            catch (Win32Exception ex)
            {
                OutputHelper.WriteLine("Browser.StartDefaultBrowser: " + ex.Message);
            }
            catch (FileNotFoundException ex)
            {
                OutputHelper.WriteLine("Browser.StartDefaultBrowser: " + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                OutputHelper.WriteLine("Browser.StartDefaultBrowser: " + ex.Message);
            }
            return false;
        }
    }
}
