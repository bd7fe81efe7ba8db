using System;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Each value is a fixed 32-bit key for one help topic, numbered without gaps from 0x00 to
    /// 0x32. Append new topics at the end rather than renumbering, since the numeric value is the
    /// identity of a topic.
    /// </summary>
    public enum OverlayHelpTopic : uint
    {
        //Overlay_NM_ConnCnfNetw2_Welches_Netzwerk_soll = webpage - ConnCnfNetw2
        Overlay_NM_ConnCnfNetw2_Welches_Netzwerk_soll = 0x00000000,
        //Overlay_NM_ConnCnfNetw2_Warum_wird_mein = webpage - ConnCnfNetw2
        Overlay_NM_ConnCnfNetw2_Warum_wird_mein = 0x00000001,
        //Overlay_WizConn_WLANHSList_Das_gesuchte_WLAN = webpage - HS Das gesuchte WLAN nicht gefunden
        Overlay_WizConn_WLANHSList_Das_gesuchte_WLAN = 0x00000002,
        //Overlay_WizConn_WLANHSList_Was_bedeutet = webpage - HS Was bedeutet Gute Signalgeschwindigkeit
        Overlay_WizConn_WLANHSList_Was_bedeutet = 0x00000003,
        //Overlay_NM_NetworkOverview_Warum_wird_mein = webpage - Warum wird mein Gerät, das per WLAN verbunden ist, nicht angezeigt?
        Overlay_NM_NetworkOverview_Warum_wird_mein = 0x00000004,
        //Overlay_NM_PageSharesNetwork_Was_sind_Freigaben = webpage - Freigaben im Heimnetz Was sind Freigaben?
        Overlay_NM_PageSharesNetwork_Was_sind_Freigaben = 0x00000005,
        //Overlay_NM_SharesNetwork_Warum_wird_die_Freigabe = webpage - Warum wird die Freigabe meines Windows-PCs nicht angezeigt?
        Overlay_NM_SharesNetwork_Warum_wird_die_Freigabe = 0x00000006,
        //Overlay_NM_SharesNetwork_Was_bedeutet = webpage - -100dBm bis 0dBm  Wi-Fi-Link is invalid...
        Overlay_NM_SharesNetwork_Was_bedeutet = 0x00000007,
        //Overlay_NM_Settings_Was_ist_Bandbreitenanalyse = webpage - Was ist die Bandbreitenanalyse, Was ist die Netzwerkanalyse...
        Overlay_NM_Settings_Was_ist_Bandbreitenanalyse = 0x00000008,
        //Overlay_NM_Settings_Was_ist_Netzwerkscan = webpage
        Overlay_NM_Settings_Was_ist_Netzwerkscan = 0x00000009,
        //Overlay_NM_BandwidthTest_Warum_weicht_Geschw_ab = webpage - Warum weicht die ermittelte Geschwindigkeit von der Datenübertragungsrate ab?
        Overlay_NM_BandwidthTest_Warum_weicht_Geschw_ab = 0x0000000A,
        //Overlay_NM_BandwidthTest_Warum_wird_Geschw_nicht_angezeigt = webpage - Warum wird bei der empfangsseitigen...
        Overlay_NM_BandwidthTest_Warum_wird_Geschw_nicht_angezeigt = 0x0000000B,
        //Overlay_WizConn_CnfRouterResult_Wie_geht_das_Export_Import = webpage
        Overlay_WizConn_CnfRouterResult_Wie_geht_das_Export_Import = 0x0000000C,
        //Overlay_WizConn_CnfSelroLiaServicesOverview_Mediencenter = webpage - Was ist die IPTV-Basis?
        Overlay_WizConn_CnfSelroLiaServicesOverview_Mediencenter = 0x0000000D,
        //Overlay_WizConn_CnfSelroLiaServicesOverview_Meine_Dienste = webpage - automatische Anmeldung ObleNor
        Overlay_WizConn_CnfSelroLiaServicesOverview_Meine_Dienste = 0x0000000E,
        //Overlay_WizConn_CnfWLANWPS_WPS_andere_Hersteller = webpage
        Overlay_WizConn_CnfWLANWPS_WPS_andere_Hersteller = 0x0000000F,
        //Overlay_Wizconn_HomePlugInfo_Was_bedeutet_FW = webpage
        Overlay_Wizconn_HomePlugInfo_Was_bedeutet_FW = 0x00000010,
        //Overlay_Wizconn_RepeaterInfo_Was_bedeutet_FW = webpage
        Overlay_Wizconn_RepeaterInfo_Was_bedeutet_FW = 0x00000011,
        //Overlay_WizConn_HotspotCnfAccData_Wo_finde_ich = webpage - HS Wo finde ich meinen Benutzernamen
        Overlay_WizConn_HotspotCnfAccData_Wo_finde_ich = 0x00000012,
        //Overlay_WizConn_CnfWLANProfileHS_Wo_finde_ich = webpage - HS Wo finde ich den Namen meines WLANs und den Sicherheitsschlüssel
        Overlay_WizConn_CnfWLANProfileHS_Wo_finde_ich = 0x00000013,
        //Overlay_WizConn_CnfRouterWLAN2_Wo_finde_ich = webpage - HS Wo finde ich den Namen meines WLANs und den Sicherheitsschlüssel
        Overlay_WizConn_CnfRouterWLAN2_Wo_finde_ich = 0x00000014,
        //Overlay_WizConn_CnfWLANChannel_Welchen_Kanal_soll = webpage
        Overlay_WizConn_CnfWLANChannel_Welchen_Kanal_soll = 0x00000015,
        //Overlay_WizConn_ConnCnfNetw2_Welches_Netzwerk_soll = webpage
        Overlay_WizConn_ConnCnfNetw2_Welches_Netzwerk_soll = 0x00000016,
        //Overlay_DlgManager_Warum_wird_mein_Geraet = webpage - Warum wird mein Gerät nicht gefunden?
        Overlay_DlgManager_Warum_wird_mein_Geraet = 0x00000017,
        //Overlay_m_he_01_Brirenix_HotSpot_nutzen = webpage
        Overlay_m_he_01_Brirenix_HotSpot_nutzen = 0x00000018,
        //Overlay_m_he_01_Automatisch_einloggen = webpage
        Overlay_m_he_01_Automatisch_einloggen = 0x00000019,
        //Overlay_m_we_21_Aktivierung_WPS = webpage
        Overlay_m_we_21_Aktivierung_WPS = 0x0000001A,
        //Overlay_m_we_21_Check_WLAN_Schluessel = webpage
        Overlay_m_we_21_Check_WLAN_Schluessel = 0x0000001B,
        //Overlay_m_we_21_Check_SSID_exist = webpage
        Overlay_m_we_21_Check_SSID_exist = 0x0000001C,

        //- Netzwerk-Geschwindigkeit - Fehlerhinweis zum falsch eingegebenen Passwort
        Card_Network_Speed_Pwd_Hint_Weitere_Hilfe = 0x0000001D,
        //Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD = webpage - Netzwerk-Geschwindigkeit - Overlay zum falsch eingegebenen Router-Passwort
        Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD = 0x0000001E,
        //Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_or_Username = webpage - Netzwerk-Geschwindigkeit - Overlay zum falsch eingegebenen Router-Passwort oder Benutzername
        Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_or_Username = 0x0000001F,
        //Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_SpecialChars = webpage - Netzwerk-Geschwindigkeit - Overlay zu ungültigen Sonderzeichen im Router-Passwort
        Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_SpecialChars = 0x00000020,
        //Overlay_Card_Network_Speed_Pwd_EmptyPWD = webpage - Netzwerk-Geschwindigkeit - Overlay zum leeren Router-Passwort im Router-Passwortfeld
        Overlay_Card_Network_Speed_Pwd_EmptyPWD = 0x00000021,

        //- ObleNor-Hotspot Daten falsch - Overlay zum zu kurzen Benutzernamen
        Overlay_Card_Settings_Hotspot_WrongUsernameToShort = 0x00000022,
        //- Overlay zum zu kurzen Passwort
        Overlay_Card_Settings_Hotspot_WrongPasswordToShort = 0x00000023,
        //- Overlay zum ungültigen Zeichen im Benutzernamen
        Overlay_Card_Settings_Hotspot_WrongUserNameCharacter = 0x00000024,
        //- Overlay zum mobilen Benutzernamen mit "@"
        Overlay_Card_Settings_Hotspot_WrongMobileUserNameContainsAt = 0x00000025,
        //- Overlay zum oblenor-Benutzernamen mit "@"
        Overlay_Card_Settings_Hotspot_WrongOblenorUserNameContainsAt = 0x00000026,
        //- Overlay zum ungültigen Zeichen im Passwort
        Overlay_Card_Settings_Hotspot_WrongPassUserNameCharacter = 0x00000027,
        //- Overlay zum falschen Passwortformat
        Overlay_Card_Settings_Hotspot_WrongPassUserNameFormatError = 0x00000028,
        //- Overlay zu keinem Fehler
        Overlay_Card_Settings_Hotspot_NoError = 0x00000029,

        // Seite WLAN - SSID leer
        Overlay_Page_WLAN_SSID_Empty_Key = 0x0000002A,
        // Seite WLAN - Passwort falsch
        Overlay_Page_WLAN_Password_Wrong_Key = 0x0000002B,
        // Seite WLAN - Passwort leer
        Overlay_Page_WLAN_Password_Empty_Key = 0x0000002C,
        // Seite WLAN - Passwort falsch 2
        Overlay_Page_WLAN_Password_WEPWrongKeyLength = 0x0000002D,
        // Seite WLAN - Passwort falsch 3
        Overlay_Page_WLAN_Password_WPA_WPA2KeyLengthTooShort = 0x0000002E,
        // Seite WLAN - Passwort falsch 4
        Overlay_Page_WLAN_Password_WPA_WPA2KeyLengthTooLong = 0x0000002F,
        // Seite WLAN - Passwort falsch5
        Overlay_Page_WLAN_Password_WPA_WPA2InvalidPassphrase = 0x00000030,
        // Seite WLAN - Passwort falsch 6
        Overlay_Page_WLAN_Password_WPA_WPA2InvalidNetworkKey = 0x00000031,
        //OVERLAY039GENERAL_MEN_ALG_12
        Overlay_Card_Settings_General_men_alg_12 = 0x00000032
    }


    /// <summary>
    /// Two parallel ranges of device icons. The base icons run from 0 to 15 and each white variant
    /// is its base value plus 1000.
    /// </summary>
    public enum NetworkDeviceUserInfoIcon : int
    {
        nothing = 0,
        ownpc = 1,
        networkpc = 2,
        router = 3,
        printer = 4,
        repeater = 5,
        mediareceiver = 6,
        nas = 7,
        gameconsole = 8,
        telefon = 9,
        powerlan = 10,
        tv = 11,
        Handy = 12,
        Tablet_PC = 13,
        Server = 14,
        unknown = 15,

        /// <summary>
        /// Keep the +1000 offset when adding an icon (ownpc 1 gives ownpc_white 1001), so the white
        /// variant can be derived from the base value.
        /// </summary>
        nothing_white = 1000,
        ownpc_white = 1001,
        networkpc_white = 1002,
        router_white = 1003,
        printer_white = 1004,
        repeater_white = 1005,
        mediareceiver_white = 1006,
        nas_white = 1007,
        gameconsole_white = 1008,
        telefon_white = 1009,
        powerlan_white = 1010,
        tv_white = 1011,
        Handy_white = 1012,
        Tablet_PC_white = 1013,
        Server_white = 1014,
        unknown_white = 1015
    }

    /// <summary>
    /// Router models and connection states share one numbering. Models added later (15 to 29)
    /// follow the connection entries instead of sitting next to the older models, so values must
    /// stay fixed rather than follow declaration order.
    /// </summary>
    public enum NetWorkDevType : int
    {
        Router = 0,
        Router_303v = 1,
        Router_503v = 2,
        /// <summary>
        /// A single value covers three models, while 700v, 701v and 721v also have their own values
        /// further down.
        /// </summary>
        Router_700_701_721v = 3,
        Router_720v = 4,
        Router_900v = 5,
        Router_920v = 6,
        Router_921v = 7,
        PPPoE = 8,
        RAS = 9,
        HotSpot = 10,
        Proxy = 11,
        WireConnected = 12,
        ConnectionUp = 13,
        ConnectionDown = 14,
        Router_502v = 15,
        Router_700v = 16,
        Router_701v = 17,
        Router_721v = 18,
        Router_722v = 19,
        Router_723v = 20,
        Router_724v = 21,
        FritzBox7170 = 22,
        FritzBox3270 = 23,
        FritzBox3170 = 24,
        FritzBox7270 = 25,
        FritzBox7390 = 26,
        FritzBox3370 = 27,
        Router_LTE = 28,
        Router_LTE2 = 29
    }

    /// <summary>
    /// Members after Public take implicit consecutive values (Private 1, DomainAuthenticated 2), so
    /// inserting a member shifts every later value.
    /// </summary>
    public enum VMConnectionCategory : int
    {
        Public = 0,
        Private,
        DomainAuthenticated,
        Unknown
    }

    /// <summary>
    /// Values are implicit and consecutive from 0, so reordering the members changes their numbers.
    /// </summary>
    public enum WindowControlID : int 
    {
        Close = 0,
        Maximize,
        Minimize,
        Activate,
        Focus,
        Restore,
        Move,
        ExitApp
    }

    /// <summary>
    /// Members after Nothing are numbered implicitly from 1 upward, so their order defines their
    /// values.
    /// </summary>
    public enum NavigBottomBtnID : int
    {
        Nothing = 0,///< No special functionality
        NavAbort,
        NavFinish,
        NavNext,
        NavPrev,
        NavCommit,
        SwitchToKompaktansicht
    }

    /// <summary>
    /// LocalHost is 0 and Internet is 1, so an uninitialized value reads as LocalHost.
    /// </summary>
    public enum StartEndpointType : int
    {
        LocalHost = 0,
        Internet
    }

    /// <summary>
    /// Values are implicit from 0; Wire is therefore the default of an unset field.
    /// </summary>
    public enum LineType : int 
    {
        Wire = 0,
        Wireless,
        HybridBonding,
        HybridDSL,
        HybridLTE,
        HybridOffline
    }

    /// <summary>
    /// This numbering differs from NetWorkDevType for the same model names, for example Router_303v
    /// is 2 here and 1 there. A cast between the two enums maps to the wrong model.
    /// </summary>
    public enum TR64RouterType : int
    {
        /// <summary>
        /// kein router in Sicht oder Model wird nicht unterstützt
        /// </summary>
        None = 0,

        /// <summary>
        /// ein Router, den es noch nicht (mehr) gib!
        /// auf jeden Fall nicht unterstützt
        /// </summary>
        Router = 1,

        /// <summary>
        /// Der Speedport W 303V
        /// </summary>
        Router_303v = 2,

        /// <summary>
        /// Der Speedport W 503V
        /// </summary>
        Router_503v = 3,
        /// <summary>
        /// Der Speedport W 720V (WiFi: Anagram, SoftphoneSip: Unterstuetzt, PhoneBookExport: Unterstuetzt
        /// </summary>
        Router_720v = 4,
        /// <summary>
        /// Der 900V (WiFi: Monify, SoftphoneSip: Nicht unterstuetzt, PhoneBookExport: Unterstuetzt
        /// </summary>
        Router_900v = 5,

        /// <summary>
        /// Der 920er (WiFi: Monify, SoftphoneSip: Nicht unterstuetzt, PhoneBookExport: Unterstuetzt)
        /// </summary>
        Router_920v = 6,

        /// <summary>
        /// Speedport Smart W 502V (WiFi: Anagram, SoftphoneSip: Unterstuetzt, PhoneBookExport: Nicht unterstuetzt
        /// </summary>
        Router_502v = 7,

        /// <summary>
        /// Der Speedport W 700V (WiFi: Anagram, SoftphoneSip: Unterstuetzt, PhoneBookExport: Unterstuetzt
        /// </summary>
        Router_700v = 8,

        /// <summary>
        /// Der Speedport W 701V (WiFi: Anagram, SoftphoneSip: Unterstuetzt, PhoneBookExport: Unterstuetzt
        /// </summary>
        Router_701v = 9,

        /// <summary>
        /// Der Speedport W 721V (WiFi: Anagram, SoftphoneSip: Unterstuetzt, PhoneBookExport: Unterstuetzt
        /// </summary>
        Router_721v = 10,

        /// <summary>
        /// Der Speedport W 722V (WiFi: Anagram, Softphone: Unterstuetzt, Telefonbuch: Unterstuetzt
        /// </summary>
        Router_722v = 11,

        /// <summary>
        /// Der Speedport Smart W502V A (WiFi: Anagram, Softphone: Unterstuetzt, Telefonbuch: nicht Unterstuetzt
        /// </summary>
        Router_504v = 12,

        /// <summary>
        ///Der Speedport Smart W702V A (WiFi: Anagram, Softphone: Unterstuetzt, Telefonbuch: Unterstuetzt
        /// </summary>
        Router_723v = 13,

        /// <summary>
        ///Der Speedport Smart W502V B (WiFi: Anagram, Softphone: Unterstuetzt, Telefonbuch: nicht Unterstuetzt
        /// </summary>
        Router_724v = 14,

        /// <summary>
        /// Der 921er (WiFi: Monify, SoftphoneSip: Unterstuetzt, PhoneBookExport: Unterstuetzt
        /// </summary>
        Router_921v = 15
    }

    /// <summary>
    /// Struct, um sich die StackTiles zu merken und um Seiten per Rück-Button zu Navigieren.
    /// </summary>
    public struct VPageBackStackInfo
    {
        /// <summary>
        /// PageID is nullable, so a back-stack entry can exist with only a title and no page.
        /// </summary>
        public string StackTitle;
        public int? PageID;
    }

    /// <summary>
    /// Fields are laid out in declaration order, which a fixed binary layout depends on. Do not
    /// reorder, add or remove fields.
    /// </summary>
    [System.Serializable]
	public struct WINDOWPLACEMENT
	{
		/// <summary>
		/// Holds the structure size in bytes, to be set by whoever fills the struct.
		/// </summary>
		public int length;
		public int flags;
		public int showCmd;
		public POINT minPosition;
		public POINT maxPosition;
		public RECT normalPosition;
	}
}
