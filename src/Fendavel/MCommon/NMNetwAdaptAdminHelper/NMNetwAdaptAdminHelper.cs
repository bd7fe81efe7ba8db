/*
 * Launches a separate admin executable to enable a network adapter, switch it to DHCP or open its
 * TCP/IP properties dialog, passing quoted switches on the command line. CallAdminProcess starts
 * it through the shell and elevates with "runas" when the caller isn't an administrator. It waits
 * up to ten seconds, then maps launch errors or the process exit code to
 * NMNetwAdaptAdmin_ReturnValues.
 */
using System;

using System.Diagnostics;

using Fendavel.MSystemHlp.OS;


namespace MCommon.NMNetwAdaptAdminHelper
{
    public class NMNetwAdaptAdminHelper
    {
        public static NMNetwAdaptAdmin_ReturnValues EnableNWAdapter(bool acticate, string DeviceID)
        {
            return(CallAdminProcess(
                    "\"/EnableNwAdapter\" "
                    + "\"/DeviceGuid:" + SanitizeArgument(DeviceID) 
                    + "\" \"/Activate:" + acticate.ToString() 
                    + "\""));

        }

        public static NMNetwAdaptAdmin_ReturnValues EnableNWAdapterDHCP(bool acticate, string DeviceGuid)
        {
            return(CallAdminProcess(
                    "\"/EnableDHCP\" "
                    + "\"/DeviceGuid:" + SanitizeArgument(DeviceGuid)
                    + "\""));
        }


        public static NMNetwAdaptAdmin_ReturnValues OpenTCPIPPropertiesDialog(string DeviceGuid, string windowhandle)
        {
            return (CallAdminProcess(
                    "\"/OpenTcpIpPropertiesDlg\" "
                    + "\"/DeviceGuid:" + SanitizeArgument(DeviceGuid)
                    + "\" \"/WindowHandle:" + SanitizeArgument(windowhandle)
                    + "\""));
        }


        /// <summary>
        /// Strips double quotes and trailing backslashes so a value cannot end its surrounding
        /// quoted argument. A trailing backslash would escape the closing quote: "abc\" becomes
        /// "abc", and a"b becomes ab. Null is returned unchanged and concatenates as an empty
        /// string.
        /// </summary>
        private static string SanitizeArgument(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("\"", string.Empty).TrimEnd('\\');
        }


        private static NMNetwAdaptAdmin_ReturnValues CallAdminProcess(string arguements)
        {
            NMNetwAdaptAdmin_ReturnValues ret = NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
            ProcessStartInfo adminproc = null;
            Process myProcess = null;
            bool started = false;
            
            try
            {
                adminproc = new ProcessStartInfo();
                adminproc.CreateNoWindow = true;
                
                adminproc.WorkingDirectory = Environment.CurrentDirectory;
                adminproc.FileName = "OnlineManager_Adapter_Verwaltung";
                 
                
                adminproc.Arguments = arguements;
                adminproc.RedirectStandardOutput = false;
                // UseShellExecute must be true for the "runas" verb to bring up the elevation
                // prompt.
                adminproc.UseShellExecute = true;

                if (!OSInfo.IsAdmin())
                {
                    adminproc.Verb = "runas";
                }
                
                adminproc.WindowStyle = ProcessWindowStyle.Hidden;

                myProcess = new Process();
                myProcess.StartInfo = adminproc;
                started = myProcess.Start();

                // wait for 10 secs
                // the program should be ready in this interval
                myProcess.WaitForExit(10000); 

            }
            catch (System.ComponentModel.Win32Exception wex)
            {
                // ERROR_CANCELLED means the user declined the elevation prompt; native code 2 is
                // ERROR_FILE_NOT_FOUND, meaning the executable wasn't found.
                if (wex.NativeErrorCode == (int)SystemErrorCodes.ERROR_CANCELLED)
                {
                    ret = NMNetwAdaptAdmin_ReturnValues.UserBreak;
                }
                else if (wex.NativeErrorCode == 2)
                {
                    ret = NMNetwAdaptAdmin_ReturnValues.ExeNotFound;
                }
                else
                {
                    ret = NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
                }
            }
            catch (Exception)
            {
                ret = NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
            }

            // In effect this runs only when ret is still Unknown_Failure, which covers a normal
            // start and any non-Win32 exception. If Start failed, started is false and the result
            // stays Unknown_Failure. If the process is still running after the ten-second wait, it
            // also stays Unknown_Failure.
            if ((ret != NMNetwAdaptAdmin_ReturnValues.UserBreak)
                 && (ret == NMNetwAdaptAdmin_ReturnValues.Unknown_Failure)
                 && (ret != NMNetwAdaptAdmin_ReturnValues.ExeNotFound))
            {
                if (myProcess != null && started)
                {
                    if (myProcess.HasExited)
                    {
                        // The helper's exit code is cast directly, so its values must match the
                        // enum.
                        ret = (NMNetwAdaptAdmin_ReturnValues)myProcess.ExitCode;
                    }
                }
                else
                {
                    ret = NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
                }
            }
            
            return (ret); 
        }



    }
}
