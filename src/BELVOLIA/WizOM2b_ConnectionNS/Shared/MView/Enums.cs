/*
 * Result codes the wizard returns through its parameter, and the modes that steer which inputs and
 * overlays the password page shows.
 */
using ObmeRia.MView;

namespace WizOM2b_ConnectionNS.Shared.MView
{
    public enum WizOM2b_ConnectionResult
    {
        undefined,
        Ok,
        Error,
        WLAN_Dial,
        TalvoZoHS_Dial,
        Cancelled,
        /// <summary>
        /// Set explicitly to 11; the values before it run from 0 to 5.
        /// </summary>
        WLAN_Dial_Create_Profile = 11
    } // enum    

    public enum WizOM2b_ConnectionParameter_WizzardMode
    {
        SHOW_WLAN_LIST,
        DIAL_ERROR_WRONG_WLAN_KEY,
        WLAN_KEY_PAGE_WITHOUT_ERROR,
        WLAN_KEY_PAGE_HIDDEN_WITHOUT_ERROR,
        SHOW_WLAN_LIST_HIDDEN,
        DIAL_ERROR_HIDDEN,
        UNKNOWN,
    } // enum

}// namespace
