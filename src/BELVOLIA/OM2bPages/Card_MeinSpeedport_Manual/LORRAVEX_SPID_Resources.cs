// Typed access to the LORRAVEX_SPID_Resources texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual
{
    internal static class LORRAVEX_SPID_Resources
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string CommonRouter_Entry_SouterPassword_Caption
        {
            get { return Get("CommonRouter_Entry_SouterPassword_Caption"); }
        }

        internal static string Download_Abort_Button
        {
            get { return Get("Download_Abort_Button"); }
        }

        internal static string Download_Error
        {
            get { return Get("Download_Error"); }
        }

        internal static string Download_Error_Add
        {
            get { return Get("Download_Error_Add"); }
        }

        internal static string Download_Size_End
        {
            get { return Get("Download_Size_End"); }
        }

        internal static string Download_Update_Saved
        {
            get { return Get("Download_Update_Saved"); }
        }

        internal static string EasySupportActive_Hint
        {
            get { return Get("EasySupportActive_Hint"); }
        }

        internal static string EasySupportInActive_Hint
        {
            get { return Get("EasySupportInActive_Hint"); }
        }

        internal static string EasySupport_Activate_PageCaps
        {
            get { return Get("EasySupport_Activate_PageCaps"); }
        }

        internal static string FirmwareCommon_Caption_WarningNoRouter
        {
            get { return Get("FirmwareCommon_Caption_WarningNoRouter"); }
        }

        internal static string FirmwareUpdateAvailable_Modus_OKMessageHintNoRouter
        {
            get { return Get("FirmwareUpdateAvailable_Modus_OKMessageHintNoRouter"); }
        }

        internal static string Firmware_FirmwareUpToDate
        {
            get { return Get("Firmware_FirmwareUpToDate"); }
        }

        internal static string Firmware_Router_Version
        {
            get { return Get("Firmware_Router_Version"); }
        }

        internal static string FritzBox_Password_Detail_Text2
        {
            get { return Get("FritzBox_Password_Detail_Text2"); }
        }

        internal static string FritzBox_Restart_Text2
        {
            get { return Get("FritzBox_Restart_Text2"); }
        }

        internal static string IPUsageDuration_DayFormat
        {
            get { return Get("IPUsageDuration_DayFormat"); }
        }

        internal static string IPUsageDuration_DayFormat_Space
        {
            get { return Get("IPUsageDuration_DayFormat_Space"); }
        }

        internal static string IPUsageDuration_HourFormat
        {
            get { return Get("IPUsageDuration_HourFormat"); }
        }

        internal static string IPUsageDuration_Hour_Space
        {
            get { return Get("IPUsageDuration_Hour_Space"); }
        }

        internal static string IPUsageDuration_Hours
        {
            get { return Get("IPUsageDuration_Hours"); }
        }

        internal static string IPUsageDuration_MinuteFormat
        {
            get { return Get("IPUsageDuration_MinuteFormat"); }
        }

        internal static string IPUsageDuration_Minutes
        {
            get { return Get("IPUsageDuration_Minutes"); }
        }

        internal static string IP_Detail_ConnectAction
        {
            get { return Get("IP_Detail_ConnectAction"); }
        }

        internal static string IP_Detail_Text
        {
            get { return Get("IP_Detail_Text"); }
        }

        internal static string IP_Detail_Text2
        {
            get { return Get("IP_Detail_Text2"); }
        }

        internal static string ManualFirmware_Menu_EasySupport_Enabled
        {
            get { return Get("ManualFirmware_Menu_EasySupport_Enabled"); }
        }

        internal static string ManualFirmware_Menu_Status_Available
        {
            get { return Get("ManualFirmware_Menu_Status_Available"); }
        }

        internal static string ManualFirmware_Menu_Status_Loaded
        {
            get { return Get("ManualFirmware_Menu_Status_Loaded"); }
        }

        internal static string ManualFirmware_Menu_Status_No
        {
            get { return Get("ManualFirmware_Menu_Status_No"); }
        }

        internal static string Manual_Button_Download
        {
            get { return Get("Manual_Button_Download"); }
        }

        internal static string Manual_Caption
        {
            get { return Get("Manual_Caption"); }
        }

        internal static string Manual_Not_Available
        {
            get { return Get("Manual_Not_Available"); }
        }

        internal static string Manual_Offline_Modus
        {
            get { return Get("Manual_Offline_Modus"); }
        }

        internal static string Manual_Online_Modus
        {
            get { return Get("Manual_Online_Modus"); }
        }

        internal static string Manual_Show
        {
            get { return Get("Manual_Show"); }
        }

        internal static string Manual_Text2_Available
        {
            get { return Get("Manual_Text2_Available"); }
        }

        internal static string Manual_Text2_Available_Full
        {
            get { return Get("Manual_Text2_Available_Full"); }
        }

        internal static string Manual_Text2_Download_not_possible_Offline
        {
            get { return Get("Manual_Text2_Download_not_possible_Offline"); }
        }

        internal static string Manual_Text2_Downloading
        {
            get { return Get("Manual_Text2_Downloading"); }
        }

        internal static string Manual_Text2_No_Connection
        {
            get { return Get("Manual_Text2_No_Connection"); }
        }

        internal static string Missing_router_password_dialog_caption
        {
            get { return Get("Missing_router_password_dialog_caption"); }
        }

        internal static string Not_Recommended
        {
            get { return Get("Not_Recommended"); }
        }

        internal static string PasswordLogin
        {
            get { return Get("PasswordLogin"); }
        }

        internal static string Password_Detail_Change
        {
            get { return Get("Password_Detail_Change"); }
        }

        internal static string Password_Detail_Enter
        {
            get { return Get("Password_Detail_Enter"); }
        }

        internal static string Password_Detail_Text
        {
            get { return Get("Password_Detail_Text"); }
        }

        internal static string Password_Detail_Text2_1
        {
            get { return Get("Password_Detail_Text2_1"); }
        }

        internal static string Restart
        {
            get { return Get("Restart"); }
        }

        internal static string Restart_Capitation
        {
            get { return Get("Restart_Capitation"); }
        }

        internal static string Restart_Last
        {
            get { return Get("Restart_Last"); }
        }

        internal static string Restart_Timeout_Error
        {
            get { return Get("Restart_Timeout_Error"); }
        }

        internal static string Router_Access_Data_Caption
        {
            get { return Get("Router_Access_Data_Caption"); }
        }

        internal static string Router_Access_Data_Entered
        {
            get { return Get("Router_Access_Data_Entered"); }
        }

        internal static string Router_Access_Data_Not
        {
            get { return Get("Router_Access_Data_Not"); }
        }

        internal static string Router_InternetProtocolAdress_Local
        {
            get { return Get("Router_InternetProtocolAdress_Local"); }
        }

        internal static string Router_InternetProtocolAdress_WAN
        {
            get { return Get("Router_InternetProtocolAdress_WAN"); }
        }

        internal static string Router_InternetProtocolAdress_WAN_Empfangslimit
        {
            get { return Get("Router_InternetProtocolAdress_WAN_Empfangslimit"); }
        }

        internal static string Router_Speed_Text2_Firmware
        {
            get { return Get("Router_Speed_Text2_Firmware"); }
        }

        internal static string Router_Speed_Text2_Speedport
        {
            get { return Get("Router_Speed_Text2_Speedport"); }
        }

        internal static string Settings_DC_LViewPfeile_Offline
        {
            get { return Get("Settings_DC_LViewPfeile_Offline"); }
        }

        internal static string Speedport_Firmware_notUpToDate
        {
            get { return Get("Speedport_Firmware_notUpToDate"); }
        }

        internal static string Speedport_Password_Detail_Text2
        {
            get { return Get("Speedport_Password_Detail_Text2"); }
        }

        internal static string Speedport_Restart_Text2
        {
            get { return Get("Speedport_Restart_Text2"); }
        }

        internal static string Unknown
        {
            get { return Get("Unknown"); }
        }

        internal static string Wlan_Description_Download
        {
            get { return Get("Wlan_Description_Download"); }
        }

        internal static string _Unknown
        {
            get { return Get("_Unknown"); }
        }
    }
}
