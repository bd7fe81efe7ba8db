/*
 * Maps each help topic name to a fixed uint number, for views, pages, dialogs and wizard steps
 * plus two FAQ entries. Every member has an explicit value, so the number, not the declaration
 * order, identifies a topic, and the list is not sorted by value.
 */
using System.Windows;

namespace ObmeRia.View.Helper
{
	/// <summary>
	/// Backed by uint, so no value is negative; no member has 0, so default(HelpTopic) matches no
	/// name, and 24 is the only number from 1 to 89 without a member.
	/// </summary>
	public enum HelpTopic : uint
	{
		/// <summary>
		/// Declaration order is unrelated to value: this first member is 58 and the next is 20; a
		/// new member needs an unused number, because C# accepts duplicate values and would make
		/// two names equal.
		/// </summary>
		NWM_ViewPageConnCnfNetw_Welches_Netzwerk_soll = 58,
		NWM_ViewDlgEditNetworkDevice = 20,
		NWM_ViewDlgHotSpotSettings = 13,
		WizConn_DlgMessageRouterCnfWLAN = 21,
		NWM_ViewPageSharesNetwork_Was_sind_Freigaben = 40,
		NWM_VPageDlgDialConnection = 30,
		NWM_ViewDlg_ConDetail_LAN = 14,
		NWM_ViewPageCnfConnDialUp_Wo_finde_ich_Other = 5,
		NWM_ViewPageCnfConnDialUp_Wo_finde_ich_T = 6,
		NWM_ViewPageCnfConnHomeWLAN_Wo_finde_ich = 62,
		NWM_ViewPageCnfConnPPPoE_Wo_finde_ich_Other = 7,
		NWM_ViewPageCnfConnPPPoE_Wo_finde_ich_T = 8,
		NWM_ViewPageConnCnfNetw = 10,
		NWM_ViewPageConnCnfNetw_Warum_wird_mein = 9,
		NWM_ViewPageConnOverview = 4,
		NWM_ViewPageConnTest = 27,
		NWM_ViewPageConnTest_DSL_Verkabelung = 12,
		NWM_ViewPageConnTest_LED_Anzeigen = 47,
		NWM_ViewPageDlgSolveWlanProblems = 18,
		NWM_ViewPageFAQ = 28,
		NWM_ViewPageHotspotCnf = 22,
		NWM_ViewPageHotspotCnf_Was_bedeutet_das_Keine_Trennung = 48,
		NWM_ViewPageHotspotCnf_Was_bedeutet_das_Oeffentl_Priv = 49,
		NWM_ViewPageHotspotCnfAccData = 23,
		NWM_ViewPageHotspotCnfAccData_Wo_finde_ich = 50,
		NWM_ViewPageHotspotSearchConn_Woran_kann_das_liegen = 56,
		NWM_ViewPageInetLinks = 29,
		NWM_ViewPageNetworkOverview = 3,
		NWM_ViewPageNetworkOverview_Warum_wird_mein = 51,
		NWM_ViewPageNWMHelp = 2,
		NWM_ViewPageNWMSetup = 1,
		NWM_ViewPageRouterCnfOverview = 19,
		NWM_ViewPageSecure = 25,
		NWM_ViewPageSharesNetwork = 17,
		NWM_ViewPageSharesNetwork_Warum_wird_die_Freigabe = 52,
		NWM_ViewPageSharesNetwork_Was_bedeutet = 53,
		NWM_ViewPageSystemDiag = 26,
		NWM_ViewWizDevAddPageIPAddr_Wo_finde_ich_IP = 54,
		NWM_ViewWizShareOwnDevice = 16,
		NWM_ViewWizShareOwnDevice_Warum_wird_mein_Geraet = 55,
		NWM_ViewWizShareOwnFileFolder = 15,
		WizConn_PageDlgPassword = 64,
		/// <summary>
		/// WizConn_PageINetAvailable (71), WizConn_VPageINetAvailable (87) and
		/// WizConn_PageINetAvailability (77) differ only slightly in name but are three separate
		/// numbers.
		/// </summary>
		WizConn_PageINetAvailable = 71,
		WizConn_VPage99 = 46,
		WizConn_VPageCheckWLANConnection = 43,
		WizConn_VPageCnfDialUp = 45,
		WizConn_VPageCnfDSL = 44,
		WizConn_VPageCnfEmail = 33,
		WizConn_VPageCnfRouterAAKBrowser = 37,
		WizConn_VPageCnfRouterMode = 36,
		WizConn_VPageCnfRouterWLAN = 63,
		WizConn_VPageCnfTalvoZoHS = 38,
		WizConn_VPageCnfWLANProfileHS = 41,
		WizConn_VPageCnfWLANProfileHS_Was_bedeutet_das_Oeffentl_Priv = 61,
		WizConn_VPageCnfWLANProfileHS_Wo_finde_ich = 57,
		WizConn_VPageCnfWLANProfileManual = 42,
		WizConn_VPageConnEmail = 32,
		WizConn_VPageConnNew = 34,
		WizConn_VPageConnNewAdapter = 39,
		WizConn_VPageConnNewManual = 35,
		WizConn_VPageWelcome = 31,
		WizConn_VPageWLANHSList = 11,
		WizConn_VPageWLANHSList_Das_gesuchte_WLAN = 59,
		WizConn_VPageWLANHSList_Was_bedeutet = 60,

		WizConn_VPageCnfRouterWLANSwitch = 67,
		WizConn_VPageCnfRouterPwd = 68, // schritt 1
		WizConn_VPageCnfRouterResult= 69, // schritt 2

		NWM_ViewPageCnfRouterResult_Wie_geht_das_Export_Import = 70,

		WizConn_VPageCnfRouterHint = 72,
		WizConn_VPageCnfRouterWLAN2 = 73,

		WizConn_VPageCnfSELROLIAServicesOverview = 74,
		WizConn_VPageCnfSELROLIAServiceMediencenterLogin = 75,
		WizConn_VPageCnfSELROLIAServiceMeineDiensteLogin = 76,

		NWM_ViewPageNWMSetup_Dienste = 65,
		NWM_ViewPageNWMSetup_Verbindungsaufbau = 66,

		WizConn_PageINetAvailability = 77,

		NWM_ViewWizFWUpdatePageHomePlugInfo_Was_bedeutet_FW = 78,

		WizConn_VPageCnfWLANWPS = 79,
		WizConn_VPageCnfWLANWPS_WPS_andere_Hersteller = 80,
		WizConn_VpageCnfWLANWPSResult = 81,

		NWM_ViewPageBandwidthTest = 82,
		NWM_ViewPageHelpErrorDiag = 83,
		NWM_ViewPageStatusCheck = 84,

		WizConn_VPageCnfBandbreitenAnalyseLogin=85,

		WizConn_VPageCnfWLANChannel = 86,
		WizConn_VPageINetAvailable = 87,

		NWM_VPageDlgConnectionStatistics = 88,
		NWM_ViewPageOM2b_main = 89,

        /// <summary>
        /// The FAQ entries sit far above the page range at 1004 and 1007, listed in reverse order;
        /// casting a uint such as 1005 to HelpTopic succeeds without matching any name.
        /// </summary>
        FAQ_Fachglossar = 1007,
        FAQ_Inetanschluss_Geraetekonfig = 1004,
    }
}
