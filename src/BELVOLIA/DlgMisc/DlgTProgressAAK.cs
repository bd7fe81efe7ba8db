using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.AakHelper;

namespace DlgMisc
{
    /// <summary>
    /// Checks under a DlgTProgress whether the access configuration (AAK) page can be reached from
    /// this PC: through the default gateway of an active adapter (its web page answers), only by
    /// searching for it by hand (a gateway that does not answer), or not at all (no gateway, or the
    /// user cancelled).
    /// </summary>
    public class DlgTProgressAAK
    {
        private const int GatewayTimeoutMs = 5000;

        private class AakSettings : DlgProgressSettings
        {
            public AakAvailabilityResult Result = AakAvailabilityResult.AAK_AVAIL_NONE;
        }

        public AakAvailabilityResult WaitShowDlgTProgresAAK(Window owner)
        {
            DlgTProgress dlg = new DlgTProgress(owner);
            dlg.CancelAllowed = true;
            AakSettings settings = new AakSettings();
            dlg.RunWorkerThread(settings, CheckWorkerThread);
            dlg.RemoveWndOwnerSafe();
            return dlg.Cancelled ? AakAvailabilityResult.AAK_AVAIL_NONE : settings.Result;
        }

        private static void CheckWorkerThread(object sender, DoWorkEventArgs e)
        {
            AakSettings settings = (AakSettings)e.Argument;
            IPAddress gateway = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().GatewayAddresses)
                .Select(g => g.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.Any.Equals(a));
            if (gateway == null)
            {
                settings.Result = AakAvailabilityResult.AAK_AVAIL_NONE;
                return;
            }
            ((BackgroundWorker)sender).ReportProgress(50);
            settings.Result = GatewayAnswers(gateway)
                ? AakAvailabilityResult.AAK_AVAIL_LAN_ROUTER
                : AakAvailabilityResult.AAK_AVAIL_MANUAL_SEARCH;
        }

        private static bool GatewayAnswers(IPAddress gateway)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + gateway + "/");
                request.Timeout = GatewayTimeoutMs;
                request.Proxy = null;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex)
            {
                // an error page is an answer as well
                return ex.Response != null;
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("DlgTProgressAAK: " + ex.Message);
                return false;
            }
        }
    }
}
