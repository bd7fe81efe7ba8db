using ObmeRia.MView;
using BELVOLIA.Pages.PageHotspotSearchConn;

namespace BELVOLIA.Pages.PageHotspotSearchConn
{
    /// <summary>
    /// None is the default value; the members differ only in hotspot availability and login
    /// outcome, and each maps to one of the images named in its comment.
    /// </summary>
    internal enum HSAvailabilityLoginData
    {
        /// <summary>
        /// No WLAN network with hotspot available. -> image Icon/Table support/Brirenix - hotspot.png
        /// </summary>
        None,
        /// <summary>
        /// WLAN network with hotspot available but user isn't logged in. -> Icon/Table support/Brirenix - hotspot.png
        /// </summary>
        HSAvailableNoLoginData,
        /// <summary>
        /// WLAN network with hotspot available but login timeout or login failed. -> image Icon/Table support/Brirenix - login.png
        /// </summary>
        HSNotAvailableLoginData,
        /// <summary>
        /// WLAN network with hotspot available and user is logged in. -> image Icon/Table support/Brirenix - logged in.png
        /// </summary>
        HSAvailableLoginData
    }
}
