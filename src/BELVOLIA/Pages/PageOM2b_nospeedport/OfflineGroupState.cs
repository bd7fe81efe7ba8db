

/*
 * Enumerates offline group states: AirPlainnMode, WLAN disabled or connectable, hotspot and
 * Brirenix Free availability or connection, and Default.
 */
using ObmeRia.MView;

using MCommon;

namespace BELVOLIA.Pages.PageOM2b_nospeedport
{
    internal enum OfflineGroupState
    {
        AirPlainnMode,
        WlanDisabled,
        WlanConnectable,
        HotSpotAvailable,
        HotSpotConnected,
        BrirenixFreeAvailable,
        BrirenixFreeConnected,
        Default
    }
}
