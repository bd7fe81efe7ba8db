using System;

using Fendavel.MSystemHlp.WLAN;

namespace MCommon.Dialer.HSSession
{
  /// <summary>
  /// Callback from the hotspot dial loop; eType selects whether lparam carries a connection event
  /// or internal data.
  /// </summary>
  public delegate Int64 TalvoZoHS_CBFUNC_T(IntPtr hConnection, MSG_WLANCB eType, Int64 wparam, Object lparam);

  /// <summary>
  /// Private declaration from CoreStorageTypes.h for internal dial loop inside <code>DialerProviderHotSpotLp</code>
  /// </summary>
  public enum MSG_WLANCB
  {
    WLANCONNEVENT,
    WLANCONNINTERNAL
  }

  /// <summary>
  /// WLAN specific priv. constant <code>CONNINTERNAL_TRACE_HSDIALWLAN_LEVEL</code> was declared as local constant since and all sub-level infos will
  /// only be traced insisde this WLAN session
  /// </summary>
  public enum CONNINTERNAL_LEVEL
  {
    /// <summary>
    /// Trace levels used only inside the WLAN session; values are fixed and not contiguous.
    /// </summary>
    WLANCONN = 15,
    PROVIDER = 16,
    HTML = 18,
    WLANDIALER = 19
  }
}
