using System;
using Fendavel.MSystemHlp.WLAN;
using System.Threading;
using System.Net;

namespace MCommon.Dialer.HSSession
{
  public interface IWisprSession : IDialerSession
  {
    /// <summary>
    /// Called by session core and are the sync version of passive parts of  Session
    /// </summary>
    /// <returns>WLANERRES</returns>
    WLANERRES Connect(IntPtr hConnection, TalvoZoHS_CBFUNC_T lpCbFunc, ManualResetEvent hUserBreakEvent, String strAPSsid, String psecstrWebUser, String psecstrWebPassword, WlanHotspotAuthentication HotspotAuth);

    WLANERRES Hangup(IntPtr hConnection);

    WLANERRES BreakRequest();

    /// <summary>
    /// Returns the last error with its web exception status and text.
    /// </summary>
    Int64 GetLastErrorExtInfo(out WebExceptionStatus plExtrror, out String pszBuffer);
  }
}
