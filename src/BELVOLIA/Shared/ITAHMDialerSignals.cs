/*
 * Declares the callbacks the dialer uses to report successful and failed dial attempts, RAS, WLAN,
 * TalvoZo and mobile broadband connections made from NM, and a request to show an access error
 * dialog for an owner window.
 */
using System;
using System.Windows;

using Fendavel.MSystemHlp.Container;
using ObmeRia.MView;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Signals of the dialer about established and failed connections
    /// </summary>
    public interface ITAHMDialerSignals
    {
        void SuccessfullDialOccurred(VMConnectionType Type, VMWLanBssidType bssidType, string ProfileName);
        void CurrentDialAttemptFailed(VMConnectionType Type);
        void RasConnectionConnectedFromNM(string ProfileName);
        void WLanConnectionConnectedFromNM(Guid adapterGUID, string wlanssid, MACAddress wlanbssid);
        /// <summary>
        /// Takes the same arguments as WLanConnectionConnectedFromNM, plus a flag telling whether
        /// the connection is online without WISPr.
        /// </summary>
        void TalvoZoConnectionConnectedFromNM(Guid adapterGUID, string wlanssid, MACAddress wlanbssid, bool IsOnlineWithoutWISPr);
        void MbnConnectionConnectedFromNM(string InterfaceID, string ProfileName);
        void ShowWizAccessError(Window owner);
    }
}
