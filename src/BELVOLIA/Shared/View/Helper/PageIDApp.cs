namespace BELVOLIA.Shared.View.Helper
{
    /// <summary>
    /// Identifiers of the pages, cards and navigation elements of the application
    /// </summary>
    public enum PageIDApp
    {
        /// <summary>
        /// Navigation links use negative values, counting down from NavTopLink1 at -1 to NavTopBack
        /// at -5, and nothing is 0, the default value.
        /// </summary>
        NavTopBack = -5,
        NavTopLink4 = -4,
        NavTopLink3 = -3,
        NavTopLink2 = -2,
        NavTopLink1 = -1,
        nothing = 0,
        NavigLeft = 3,
        NavigTop = 4,
        WindowMain = 50,
        PageCnfWLANProfileManual = 51,
        /// <summary>
        /// The explicit numbers are spread over separate ranges: 200 and up for dialogs, pages and
        /// cards, and single digits and 50 for navigation and windows.
        /// </summary>
        DlgCommit = 200,
        PageOM2b_main = 202,
        Card_Network_Speedport = 203,
        Card_Network_Devices = 204,
        Card_Network_Speed_Pwd = 205,
        Card_Network_Notification = 206,
        Card_Network_WLAN_AP = 207,
        Card_Network_Speedport_Offline = 208,
        Card_Network_Speedport_Offline_Help = 209,
        Card_MeinSpeedport_Manual = 210,
        Card_Apollo = 211,
        Card_Settings_Hotspot = 212,
        Card_Settings_General = 213,
        Card_HotSpot_Details = 214,
        Card_HotSpot_Services = 215,
        Card_MeinSpeedport_WLAN = 216,
        Card_MeinSpeedport_Devices = 217,
        Card_Mobile_Services = 218,
        /// <summary>
        /// The numbers jump from 218 to 233 here, so new members need a number checked against
        /// every value already used.
        /// </summary>
        PageOM2b_nospeedport = 233,
        PageOM2b_online_nospeedport = 234,
        PageOM2b_meinSpeedport = 235,
        PageOM2b_Settings = 236,
        PageOM2b_Loading = 237,
        PageOM2b_feedback = 238,
        Card_Network_Overview = 239,
        PageOM2b_NetworkOverview = 240,
        PageOM2b_Security = 241,
        /// <summary>
        /// The settings page's third selection (VMLPageOM2b_Settings); no card is registered under it.
        /// </summary>
        Card_Settings_Messages = 242
    }
}
