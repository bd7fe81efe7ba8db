using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>The user's default mail program (mailto association).</summary>
    public static class EmailClient
    {
        /// <summary>
        /// Opens a new mail to 'to' with subject and body (body already escaped for a URI) through
        /// the mailto handler; a failure goes to errorHandler with exception, title and text.
        /// </summary>
        public static void OpenEmailClientOverMailto(string to, string subject, string body, Action<Exception, string, string> errorHandler)
        {
            string uri = "mailto:" + to + "?subject=" + Uri.EscapeDataString(subject ?? string.Empty) + "&body=" + body;
            try
            {
                Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("EmailClient.OpenEmailClientOverMailto: " + ex.Message);
                if (errorHandler != null)
                    errorHandler(ex, "E-Mail", ex.Message);
            }
        }

        /// <summary>
        /// The name of the default mail program: HKCU, else HKLM "Software\Clients\Mail" (default
        /// value), its display name when registered.
        /// </summary>
        public static RegistryError GetDefaultEmailClient(out string clientName)
        {
            clientName = null;
            try
            {
                foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
                {
                    using (RegistryKey mail = root.OpenSubKey(@"Software\Clients\Mail"))
                    {
                        string name = mail?.GetValue(null) as string;
                        if (string.IsNullOrEmpty(name))
                            continue;
                        using (RegistryKey client = mail.OpenSubKey(name))
                        {
                            string display = client?.GetValue(null) as string;
                            clientName = string.IsNullOrEmpty(display) ? name : display;
                        }
                        return RegistryError.ErrorSuccess;
                    }
                }
                return RegistryError.KEYVALUE_NOT_FOUND;
            }
            catch (System.Security.SecurityException)
            {
                return RegistryError.NotAvailable;
            }
            catch (UnauthorizedAccessException)
            {
                return RegistryError.NotAvailable;
            }
        }
    }
}
