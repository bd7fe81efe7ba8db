using System;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Hands a Vista notification (WlanApiHelper.WlanConnectionNotificationVistaExEvent) on to the IWLanNotifY
    /// method of its source and code, with its data. Other sources and unknown codes are dropped.
    /// </summary>
    public static class WLanNotificationDecoder
    {
        internal const uint SourceAcm = 0x00000008;
        internal const uint SourceMsm = 0x00000010;

        public static void DecodeEventArgs(WlanConnectionNotificationVistaExEventArgs e, IWLanNotifY target)
        {
            if (e == null || target == null)
            {
                return;
            }
            Guid g = e.InterfaceGuid;
            object d = e.Data;
            if (e.NotificationSource == SourceAcm)
            {
                switch (e.NotificationCode)
                {
                    case 1: target.SignalACM_AutoconfEnabled(g); break;
                    case 2: target.SignalACM_AutoconfDisabled(g); break;
                    case 3: target.SignalACM_BackgroundScanEnabled(g); break;
                    case 4: target.SignalACM_BackgroundScanDisabled(g); break;
                    case 5: target.SignalACM_BssTypeChange(g, Get<WlanAcmBssTypeNotificationData>(d)); break;
                    case 6: target.SignalACM_PowerSettingChange(g, Get<WlanAcmPowerSettingNotificationData>(d)); break;
                    case 7: target.SignalACM_ScanComplete(g); break;
                    case 8: target.SignalACM_ScanFail(g, Get<WlanAcmScanFailNotificationData>(d)); break;
                    case 9: target.SignalACM_ConnectionStart(g, Get<WlanConnectionNotificationData>(d)); break;
                    case 10: target.SignalACM_ConnectionComplete(g, d as WlanConnectionNotificationData?); break;
                    case 11: target.SignalACM_ConnectionAttemptFail(g, Get<WlanConnectionNotificationData>(d)); break;
                    case 12: target.SignalACM_FilterListChange(g); break;
                    case 13: target.SignalACM_InterfaceArrival(g); break;
                    case 14: target.SignalACM_InterfaceRemoval(g); break;
                    case 15: target.SignalACM_ProfileChange(g); break;
                    case 16: target.SignalACM_ProfileNameChange(g, Get<WlanAcmProfileNameNotificationData>(d)); break;
                    case 17: target.SignalACM_ProfilesExhausted(g); break;
                    case 18: target.SignalACM_NetworkNotAvailable(g); break;
                    case 19: target.SignalACM_NetworkAvailable(g); break;
                    case 20: target.SignalACM_Disconnecting(g, Get<WlanConnectionNotificationData>(d)); break;
                    case 21: target.SignalACM_Disconnected(g, d as WlanConnectionNotificationData?); break;
                    case 22: target.SignalACM_AdhocNetworkStateChange(g, Get<WlanAcmAdhocNetworkStateNotificationData>(d)); break;
                    case 23: target.SignalACM_ProfileUnblocked(g); break;
                    case 24: target.SignalACM_ScreenPowerChange(g, Get<WlanAcmScreenPowerNotificationData>(d)); break;
                    case 25: target.SignalACM_ProfileBlocked(g); break;
                    case 26: target.SignalACM_ScanListRefresh(g); break;
                }
            }
            else if (e.NotificationSource == SourceMsm)
            {
                WlanMsmNotificationData m = d as WlanMsmNotificationData;
                switch (e.NotificationCode)
                {
                    case 0: target.SignalMSM_Start(g, m); break;
                    case 1: target.SignalMSM_Associating(g, m); break;
                    case 2: target.SignalMSM_Associated(g, m); break;
                    case 3: target.SignalMSM_Authenticating(g, m); break;
                    case 4: target.SignalMSM_Connected(g, m); break;
                    case 5: target.SignalMSM_Roaming_start(g, m); break;
                    case 6: target.SignalMSM_Roaming_end(g, m); break;
                    case 7: target.SignalMSM_RadioStateChange(g, Get<WlanPhyRadioState>(d)); break;
                    case 8: target.SignalMSM_SignalQualityChange(g, Get<WlanMsmSignalQualityNotificationData>(d)); break;
                    case 9: target.SignalMSM_Disassociating(g, m); break;
                    case 10: target.SignalMSM_Disconnected(g, m); break;
                    case 11: target.SignalMSM_PeerJoin(g, m); break;
                    case 12: target.SignalMSM_PeerLeave(g, m); break;
                    case 13: target.SignalMSM_AdapterRemoval(g, m); break;
                    case 14: target.SignalMSM_AdapterOperationModeChange(g, Get<WlanMsmAdapterOperationModeNotificationData>(d)); break;
                }
            }
        }

        private static T Get<T>(object data) where T : struct
        {
            return data is T ? (T)data : default(T);
        }
    }
}
