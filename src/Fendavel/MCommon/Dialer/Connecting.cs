/*
 * Provides one shared access point for several dialing engines: RAS, WLAN hotspot, TalvoZo hotspot
 * and MBN. Each engine gets a lazily created Dialer, and the hangup helpers wrap caller
 * identifiers into a DialParameter and pass it to the matching dialer. One lock object guards the
 * dialer fields and the single stored hotspot session, which observers can attach to while it
 * exists.
 */
using System;
using System.Runtime.InteropServices;

namespace MCommon.Dialer {
public static class Connecting {

  /// <summary>
  /// Each dialer is created on first read with its engine type. The setter lets callers swap in
  /// another IDialer, and setting null makes the next read create a fresh Dialer.
  /// </summary>
  public static IDialer RasDialer { get { lock(_modulelock) { if (_rasdialer==null) { _rasdialer=new Dialer(DialerEngineType.Ras); } return _rasdialer; } } set { lock(_modulelock) { _rasdialer=value; } } }
  public static IDialer WLanDialer { get { lock(_modulelock) { if (_wlandialer==null) { _wlandialer=new Dialer(DialerEngineType.WLanHS); } return _wlandialer; } } set { lock(_modulelock) { _wlandialer=value; } } }
  public static IDialer TalvoZoDialer { get { lock(_modulelock) { if (_talvozodialer==null) { _talvozodialer=new Dialer(DialerEngineType.TalvoZoHS); } return _talvozodialer; } } set { lock(_modulelock) { _talvozodialer=value; } } }
  public static IDialer MbnDialer { get { lock(_modulelock) { if (_mbndialer==null) { _mbndialer=new Dialer(DialerEngineType.Mbn); } return _mbndialer; } } set { lock(_modulelock) { _mbndialer=value; } } }

  /// <summary>
  /// Returns the stored hotspot session, or null when none is set.
  /// </summary>
  public static IDialerSession GetTalvoZoDialerSession() {
    lock (_modulelock) {
      if (__TalvoZoHSSession != null) {
        return __TalvoZoHSSession;
      }
    }
    return null;
  }

  /// <summary>
  /// Holds _modulelock across the hangup. The RasDialer getter takes the same lock again, which
  /// works because C# locks are reentrant on the same thread. Each of these helpers passes null as
  /// the second Hangup argument.
  /// </summary>
  public static DialResult RasHangup(string RasEntry, string DialProtocolFileName) {
    lock (_modulelock) {
      var param = new DialParameter();
      param.ProfileName = RasEntry;
      param.DialProtocolFileName = DialProtocolFileName;
      return RasDialer.Hangup(param,null);
    }
  }

  public static DialResult TalvoZoHSHangup(Guid interfaceGuid, string SSIDorProfileName, string DialProtocolFileName) {
    lock (_modulelock) {
      var param = new DialParameter();
      param.ProfileName = SSIDorProfileName;
      param.WLanGuid = interfaceGuid;
      param.DialProtocolFileName = DialProtocolFileName;
      return TalvoZoDialer.Hangup(param,null);
    }
  }

  public static DialResult WLanDialHangup(Guid interfaceGuid, string SSIDorProfileName, string DialProtocolFileName) {
    lock (_modulelock) {
      var param = new DialParameter();
      param.ProfileName = SSIDorProfileName;
      param.WLanGuid = interfaceGuid;
      param.DialProtocolFileName = DialProtocolFileName;
      return WLanDialer.Hangup(param,null);
    }
  }

  public static DialResult MbnHangup(string interfaceID) {
    lock (_modulelock) {
      var param = new DialParameter();
      param.MbnInterfaceID = interfaceID;
      // ProfileName gets fixed text here; the interface ID is the only value the caller supplies.
      param.ProfileName = "we dont use it but we need a profile name";
      return MbnDialer.Hangup(param, null);
    }
  }

  /// <summary>
  /// Returns true only when a session existed and the callback was attached. Otherwise nothing is
  /// attached and false is returned.
  /// </summary>
  public static bool Link2TalvoZoObserver(IDialerSessionCallback callback) {
    var rc=false;
    if (IsTalvoZoHSSessionAlive) { __TalvoZoHSSession.Attach(callback); rc=true; }
    return rc;
    }

  internal static bool IsTalvoZoHSSessionAlive { get { lock(_modulelock) { return __TalvoZoHSSession!=null;} } }

  /// <summary>
  /// Setting null while a session is stored hangs that session up and detaches its observer before
  /// clearing the field. Setting a non-null value replaces the stored session without hanging up
  /// the previous one.
  /// </summary>
  internal static HSSession.IWisprSession TalvoZoHSSession { get { lock(_modulelock) { var x=__TalvoZoHSSession; return __TalvoZoHSSession; } } set { lock(_modulelock) { if (value==null && value!=__TalvoZoHSSession) { __TalvoZoHSSession.Hangup(IntPtr.Zero); __TalvoZoHSSession.Attach(null); } __TalvoZoHSSession=value; } } }

  private static IDialer _rasdialer=null;
  private static IDialer _wlandialer=null;
  private static IDialer _talvozodialer=null;
  private static IDialer _mbndialer=null;
  private static object _modulelock=new Object();
  private static HSSession.IWisprSession __TalvoZoHSSession=null;
  }
}
