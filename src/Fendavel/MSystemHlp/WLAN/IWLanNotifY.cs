using System;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Receiver of the decoded wlanapi notifications (WLanNotificationDecoder): one method per ACM and MSM
    /// notification code, with the adapter and the notification's data.
    /// </summary>
    public interface IWLanNotifY
    {
        void SignalACM_AutoconfEnabled(Guid InterfaceGuid);
        void SignalACM_AutoconfDisabled(Guid InterfaceGuid);
        void SignalACM_BackgroundScanEnabled(Guid InterfaceGuid);
        void SignalACM_BackgroundScanDisabled(Guid InterfaceGuid);
        void SignalACM_BssTypeChange(Guid InterfaceGuid, WlanAcmBssTypeNotificationData notify);
        void SignalACM_PowerSettingChange(Guid InterfaceGuid, WlanAcmPowerSettingNotificationData notify);
        void SignalACM_ScanComplete(Guid InterfaceGuid);
        void SignalACM_ScanFail(Guid InterfaceGuid, WlanAcmScanFailNotificationData notify);
        void SignalACM_ConnectionStart(Guid InterfaceGuid, WlanConnectionNotificationData notify);
        void SignalACM_ConnectionComplete(Guid InterfaceGuid, WlanConnectionNotificationData? notify);
        void SignalACM_ConnectionAttemptFail(Guid InterfaceGuid, WlanConnectionNotificationData notify);
        void SignalACM_FilterListChange(Guid InterfaceGuid);
        void SignalACM_InterfaceArrival(Guid InterfaceGuid);
        void SignalACM_InterfaceRemoval(Guid InterfaceGuid);
        void SignalACM_ProfileChange(Guid InterfaceGuid);
        void SignalACM_ProfileNameChange(Guid InterfaceGuid, WlanAcmProfileNameNotificationData notify);
        void SignalACM_ProfilesExhausted(Guid InterfaceGuid);
        void SignalACM_NetworkNotAvailable(Guid InterfaceGuid);
        void SignalACM_NetworkAvailable(Guid InterfaceGuid);
        void SignalACM_Disconnecting(Guid InterfaceGuid, WlanConnectionNotificationData notify);
        void SignalACM_Disconnected(Guid InterfaceGuid, WlanConnectionNotificationData? notify);
        void SignalACM_AdhocNetworkStateChange(Guid InterfaceGuid, WlanAcmAdhocNetworkStateNotificationData notify);
        void SignalACM_ProfileUnblocked(Guid InterfaceGuid);
        void SignalACM_ScreenPowerChange(Guid InterfaceGuid, WlanAcmScreenPowerNotificationData notify);
        void SignalACM_ProfileBlocked(Guid InterfaceGuid);
        void SignalACM_ScanListRefresh(Guid InterfaceGuid);
        void SignalMSM_Start(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_Associating(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_Associated(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_Authenticating(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_Connected(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_Roaming_start(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_Roaming_end(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_RadioStateChange(Guid interfaceGuid, WlanPhyRadioState notifyData);
        void SignalMSM_SignalQualityChange(Guid interfaceGuid, WlanMsmSignalQualityNotificationData notifyData);
        void SignalMSM_Disassociating(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_Disconnected(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_PeerJoin(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_PeerLeave(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_AdapterRemoval(Guid interfaceGuid, WlanMsmNotificationData notifyData);
        void SignalMSM_AdapterOperationModeChange(Guid interfaceGuid, WlanMsmAdapterOperationModeNotificationData notifyData);
    }
}
