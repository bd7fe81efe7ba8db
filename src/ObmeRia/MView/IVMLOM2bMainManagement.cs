using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.NMUpdate;
using Fendavel.MSystemHlp.OS;
using MCommon;
using ObmeRia.Model;

namespace ObmeRia.MView
{
    /// <summary>
    /// Keeps the main state of the program (online state, connections, hotspot, mobile volume,
    /// update) from the model and the dialers, and reports its changes to the views.
    /// </summary>
    public interface IVMLOM2bMainManagement
    {
        event EventHandler<VMDMainStateEventArgs> MainStateChanged;
        event EventHandler<WlanConnectoidsEventArgs> WlanConnectoidsChanged;

        VMDMain CurrentMainState { get; }
        List<VMDConnection> CurrentConnectoidsWLAN { get; }

        void Start(Dispatcher toRunOn, ModelMain modelMain, IConfiguration config, IAppBaseData appBaseData, bool appWasAutostarted);
        void Stop();

        void DisableHotSpotAutologinForSession();
        void EnableHotSpotAutologin(bool bEnable);
        void HotSpotAutologinInProgress(bool bInProgress);
        void AppUpdateSessionState(ApplicationUpdateSessionState updateState, SystemErrorCodes errorCode, UpdatesIni updatedata = null);

        void TalvoZoConnectionConnectedFromNM(Guid adapterGUID, string ProfileName, MACAddress wlanbssid, bool IsOnlineWithoutWISPr);
        void TalvoZoConnectionSessionAliveError(int ErrorVal);
        void TalvoZoConnectionSessionAlive();
        void TalvoZoConnectionSessionEnded();

        void SuccessfullDialOccurred(VMConnectionType Type, VMWLanBssidType bssidType, string ProfileName);
        void CurrentDialAttemptFailed(VMConnectionType Type);

        void SignalMobileVolume_CutOff(bool isCutOff, string cutOff_PassName, string cutOff_TotalChargeStr, string conn_Identifier4eConnectionType);
        void SignalMobileVolume_Perc80Shown(bool perc80Shown, string conn_Identifier4eConnectionType);

        void EnableNotifications(bool bEnable);
        void SetRouterTransferRateScanning(bool on);
    }
}
