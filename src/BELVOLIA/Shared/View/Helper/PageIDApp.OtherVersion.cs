using ObmeRia;

namespace BELVOLIA.Shared.View.Helper
{
    /// <summary>
    /// known pageIDs.
    /// all software variants must have there own values!!!!
    /// </summary>
    public enum PageIDApp
    {
        /// <summary>
        /// background page
        /// </summary>
        PageFrame = PageID.PageLanguageDefined + 1,
        /// <summary>
        /// background page
        /// </summary>
        PageFrame_Logo,

        /// <summary>
        /// warn about no internet for g690 router
        /// ##cardname noInternet
        /// </summary>
        PageOM2b_nospeedport,

        /// <summary>
        /// online page for old routers
        /// ##cardname MeinSpeedport
        /// </summary>
        PageOM2b_online_nospeedport,

        /// <summary>
        /// online
        /// ##cardname MeinSpeedport
        /// </summary>
        PageOM2b_online_speedport,

        /// <summary>
        /// restart/new router
        /// ##cardname MeinSpeedport
        /// </summary>
        PageOM2b_meinSpeedport,

        /// <summary>
        /// ##cardname Overview
        /// </summary>
        PageOM2b_main,

        /// <summary>
        /// Values follow on from PageFrame, so inserting or reordering a member shifts every later
        /// ID and any stored or cached page key.
        /// </summary>
        PageOM2b_Settings,
        /// <summary>
        ///  ##cardname Loading
        /// </summary>
        PageOM2b_Loading,

        /// <summary>
        /// ##cardname Feedback
        /// </summary>
        PageOM2b_feedback,
      /// <summary>
        /// ##cardname NetworkOverview
        /// </summary>
        PageOM2b_NetworkOverview,

        /// <summary>
       ///  ##cardname Security
        /// </summary>
        PageOM2b_Security,
      
        /// <summary>
        /// ##cardname InfoCard
        /// </summary>
        PageOM2b_InfoCard,

        /// <summary>
        /// ##cardname ErrorCard
        /// </summary>
        PageOM2b_ErrorCard,

        /// <summary>
        /// Refactoring ##cardname Sicherheit //Main card contains Security card
        /// </summary>
        PageOM2b_Card_Security,

        /// <summary>
        /// ##cardname Internetanbindung
        /// </summary>
        PageOM2b_Card_Internet,
        /// <summary>
        /// ##cardname Aktivitäten
        /// </summary>
        PageOM2b_Card_Activity,
        /// <summary>
        /// ##cardname Geräte
        /// </summary>
        PageOM2b_Card_Devices,
        /// <summary>
        /// ##cardname Hotspot
        /// </summary>
        PageOM2b_Card_Wifi,
        /// <summary>
        /// ##cardname WlanName
        /// </summary>
        PageOM2b_Card_Wifi_WlanName,
        /// <summary>
        /// ##cardname Passwort
        /// </summary>
        PageOM2b_Card_Wifi_Password,
        /// <summary>
        /// ##cardname WlanSwitchOff
        /// </summary>
        PageOM2b_Card_Wifi_Switch,
        /// <summary>
        /// ##cardname Wlan
        /// </summary>
        PageOM2b_Card_Mobile,
    }
}
