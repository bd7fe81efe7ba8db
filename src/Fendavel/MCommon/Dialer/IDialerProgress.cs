/*
 * Labels for the stages of a WLAN, RAS or hotspot dial attempt.
 */
namespace MCommon.Dialer
{
  public enum IDialerProgress
  {
    StartDial,
    WLanApiOpen,
    ProfileSet,
    DialBreak,
    WlanConnect,
    WlanNotify,
    TalvoZoStart,
    RasDial,
    TalvoZoHSDial,
    TalvoZoHSDialEvent,
  }
}
