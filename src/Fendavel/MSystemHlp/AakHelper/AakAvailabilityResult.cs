namespace Fendavel.MSystemHlp.AakHelper
{
    /// <summary>How the access (AAK) configuration page of the line can be reached from this PC.</summary>
    public enum AakAvailabilityResult
    {
        /// <summary>Not reachable.</summary>
        AAK_AVAIL_NONE,
        /// <summary>Not found automatically; the user has to look for it.</summary>
        AAK_AVAIL_MANUAL_SEARCH,
        /// <summary>Over the internet (WAN).</summary>
        AAK_AVAIL_WAN,
        /// <summary>The PC is connected straight to the modem.</summary>
        AAK_AVAIL_LAN_DIRECT,
        /// <summary>Through the router.</summary>
        AAK_AVAIL_LAN_ROUTER,
        /// <summary>Through the router, with the DNS set by hand, online over WLAN.</summary>
        AAK_AVAIL_LAN_ROUTER_DNS_MANUAL_ONL_WLAN,
        /// <summary>As AAK_AVAIL_LAN_ROUTER_DNS_MANUAL_ONL_WLAN, for the Mozilla browser.</summary>
        AAK_AVAIL_LAN_ROUTER_DNS_MANUAL_ONL_WLAN_MOZ,
        /// <summary>Through the DSLAM of the line.</summary>
        AAK_AVAIL_DSLAM,
    }
}
