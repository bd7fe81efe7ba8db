using System;
using System.IO;
using System.Threading;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;

namespace MCommon.Dialer {
/// <summary>
/// The dialer that Connecting hands out, one per engine type: it creates the dial engine of its type,
/// passes the calls on to it and turns the engine's events into the IDialerCallback calls of the
/// current caller. Title and value pairs of the dial go into the dial protocol file of the parameters.
/// </summary>
public class Dialer : IDialer, IEngineCallback {

  public Dialer(DialerEngineType type) {
    _type = type;
    _id = Interlocked.Increment(ref _count).ToString();
  }

  public DialerEngineType Type { get { return _type; } }

  /// <summary>
  /// The engine of this dialer's type, created on first use; null for a type that has no engine.
  /// </summary>
  private IDialerEngine Engine {
    get {
      lock (_lock) {
        if (_engine == null) {
          switch (_type) {
            case DialerEngineType.WLanHS: _engine = new WLanDialEngine(this, _id); break;
            case DialerEngineType.TalvoZoHS: _engine = new TalvoZoHSDialEngine(this, _id); break;
            case DialerEngineType.Mbn: _engine = new MbnDialEngine(this, _id); break;
            case DialerEngineType.Ras: _engine = new RasDialEngine(this, _id); break;
          }
        }
        return _engine;
      }
    }
  }

  /// <summary>
  /// What a call returns when this dialer's type has no engine: a finished result with a parameter error.
  /// </summary>
  private DialResult NoEngine() {
    var res = new DialResult(_type);
    res.HasDialError = true;
    res.IsDialFinished = true;
    res.DialError = DialError.IFT_E_PARAMERROR;
    res.error = SystemErrorCodes.ERROR_NOT_SUPPORTED;
    return res;
  }

  public DialResult Start() {
    var engine = Engine;
    return engine == null ? NoEngine() : engine.Start();
  }

  public DialResult Stop() {
    var engine = Engine;
    return engine == null ? NoEngine() : engine.Stop();
  }

  public DialResult PreCheckDialParam(DialParameter param, IntPtr Owner) {
    _param = param;
    var engine = Engine;
    return engine == null ? NoEngine() : Stamp(engine.PreCheckDialParam(param, Owner));
  }

  public DialResult Dial(DialParameter param, IDialerCallback callback) {
    _param = param;
    _callback = callback;
    _lastDialCOMError = DialError.undef_IFT;
    var engine = Engine;
    if (engine == null) {
      return NoEngine();
    }
    CreateProtocolElement("Dial", _type.ToString() + " " + (param == null ? string.Empty : param.ProfileName));
    return Stamp(engine.Dial(param));
  }

  public DialResult Break() {
    var engine = Engine;
    return engine == null ? NoEngine() : engine.Break();
  }

  public DialResult Hangup() {
    var engine = Engine;
    return engine == null ? NoEngine() : engine.Hangup();
  }

  public DialResult Hangup(bool withSignal) {
    var engine = Engine;
    return engine == null ? NoEngine() : engine.Hangup(withSignal);
  }

  public DialResult Hangup(DialParameter param, IDialerCallback callback) {
    _param = param;
    _callback = callback;
    var engine = Engine;
    if (engine == null) {
      return NoEngine();
    }
    CreateProtocolElement("Hangup", _type.ToString() + " " + (param == null ? string.Empty : param.ProfileName));
    return engine.Hangup(param);
  }

  /// <summary>
  /// Ties a result to the request that made it.
  /// </summary>
  private DialResult Stamp(DialResult res) {
    if (res != null && _param != null) {
      res.DialRequestReferer = (int)_param.DialRequestReferer;
      res._usedParam = _param;
    }
    return res;
  }

  public bool VerboseDialError(DialError DialError, DialParameter param, DialResult dialres, out string TextDesc, out string TextHint, out Int64 RxxNumber) {
    ErrorType eErrType;
    ErrorActionFlags eErrActionBitFlags;
    return VerboseDialErrorEx(DialError, param, dialres, out TextDesc, out TextHint, out RxxNumber, out eErrType, out eErrActionBitFlags);
  }

  /// <summary>
  /// For a dial error: its number (the DialError value), the engine's own account of the last error as
  /// description, the engine result as hint, and what kind of error it is with the actions that can
  /// mend it. Returns false, with empty texts and number 0, when there is no error.
  /// </summary>
  public bool VerboseDialErrorEx(DialError DialError, DialParameter param, DialResult dialres,
                                 out string TextDesc, out string TextHint, out Int64 RxxNumber,
                                 out ErrorType eErrType, out ErrorActionFlags eErrActionBitFlags) {
    TextDesc = string.Empty;
    TextHint = string.Empty;
    RxxNumber = 0;
    eErrType = ErrorType.NONE;
    eErrActionBitFlags = ErrorActionFlags.NONE;
    if (DialError == DialError.undef_IFT || DialError == DialError.S_OK) {
      return false;
    }
    RxxNumber = (Int64)DialError;
    var engine = _engine;
    if (engine != null) {
      try {
        System.Net.WebExceptionStatus status;
        string buffer;
        engine.GetLastErrorExtInfo(out status, out buffer);
        TextDesc = buffer ?? string.Empty;
      } catch (Exception e) {
        // an engine that was stopped has no API handle left to ask
        OutputHelper.WriteLine("Dialer " + _id + ": no error text: " + e.Message);
      }
    }
    if (dialres != null) {
      TextHint = dialres.ToString();
    }
    switch (DialError) {
      case DialError.IFT_E_DIAL_MSDUNUSERBREAK:
      case DialError.IFT_E_DIAL_WLANUSERBREAK:
      case DialError.IFT_E_DIAL_BREAKREQUEST:
        break;
      case DialError.IFT_E_DIAL_MSDUNAUTHFAILS:
      case DialError.IFT_E_DIAL_MSDUNACCTERROR:
      case DialError.IFT_E_DIAL_MSDUNLOGON_ERROR:
      case DialError.IFT_E_DIAL_WLANAUTHFAILS:
      case DialError.IFT_E_DIAL_WPAX_AUTHTIMEOUT:
      case DialError.IFT_E_DIAL_LOGINDATAMISSING:
      case DialError.IFT_E_DIAL_TALVOZO_WRONGCREDENTIALS:
      case DialError.IFT_E_DIAL_TALVOZO_ACCESSNOTGRANTED:
      case DialError.IFT_E_DIAL_TALVOZO_NOMOREACCOUNT:
      case DialError.IFT_E_DIAL_FON_LOGINFAILED_900_NOT_AUTHORIZED:
      case DialError.IFT_E_DIAL_FON_LOGINFAILED_901_NOT_ENOUGH_CREDIT:
      case DialError.IFT_E_DIAL_FON_LOGINFAILED_902_USER_NOT_FOUND:
      case DialError.IFT_E_DIAL_FON_LOGINFAILED_903_USER_IN_THE_BLACKLIST:
      case DialError.IFT_E_DIAL_FON_LOGINFAILED_904_NO_SUCH_USER:
        eErrType = ErrorType.ACCESSDATA;
        eErrActionBitFlags = ErrorActionFlags.CONFIG | ErrorActionFlags.RETRY;
        break;
      case DialError.IFT_E_DIAL_WLAN_PROFILEERROR:
      case DialError.IFT_E_DIAL_WPAX_INCOMPATIBLE_SETTINGS:
      case DialError.IFT_E_DIAL_WLANPROFILENOTFOUND:
        eErrType = ErrorType.CONFIG;
        eErrActionBitFlags = ErrorActionFlags.WLANCONFIG;
        break;
      case DialError.IFT_E_DIAL_MSDUNCONFFILEINVALID:
      case DialError.IFT_E_DIAL_MSDUNCONFIGINVAL:
      case DialError.IFT_E_DIAL_MSDUNPBKERROR:
      case DialError.IFT_E_DIAL_MSDUNPBKINCONSIST:
      case DialError.IFT_E_DIAL_MSDUNNWCONFWRONG:
      case DialError.IFT_E_DIAL_MSDUNTCPCONFERROR:
      case DialError.IFT_E_PARAMERROR:
        eErrType = ErrorType.CONFIG;
        eErrActionBitFlags = ErrorActionFlags.CONFIG;
        break;
      case DialError.IFT_E_DIAL_MSDUNTCPINSTALL:
      case DialError.IFT_E_DIAL_MSDUNHWERROR:
      case DialError.IFT_E_DIAL_MSDUNHWCONFINCONSIST:
      case DialError.IFT_E_DIAL_MSDUNDEVICEERROR:
        eErrType = ErrorType.INSTALL;
        eErrActionBitFlags = ErrorActionFlags.ErrorWIzzard;
        break;
      case DialError.IFT_E_DIAL_PARSING:
      case DialError.IFT_E_DIAL_NAVIGATE_NOTOK:
      case DialError.IFT_E_DIAL_EXPECTEDREDIRECTIONMISSES:
      case DialError.IFT_E_DIAL_PROVSESSHANDLERIDNOTSUPP:
      case DialError.IFT_E_DIAL_WLANPROVIDERNAVIGATE:
        eErrActionBitFlags = ErrorActionFlags.RETRY | ErrorActionFlags.WISPrManual;
        break;
      default:
        eErrActionBitFlags = ErrorActionFlags.RETRY | ErrorActionFlags.ErrorWIzzard;
        break;
    }
    return true;
  }

  /// <summary>
  /// Appends "time title: value" as one line to the dial protocol file of the current parameters;
  /// false when no file is named or it cannot be written.
  /// </summary>
  public bool CreateProtocolElement(String Titel, String Value) {
    var param = _param;
    if (param == null || string.IsNullOrEmpty(param.DialProtocolFileName)) {
      return false;
    }
    try {
      lock (_lock) {
        File.AppendAllText(param.DialProtocolFileName,
          string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, Titel, Value, Environment.NewLine));
      }
      return true;
    } catch (Exception e) {
      OutputHelper.WriteLine("Dialer " + _id + ": protocol not written: " + e.Message);
      return false;
    }
  }

  #region IEngineCallback

  void IEngineCallback.AppendProtokoll(DialerEngineType Type, String Titel, String Value) {
    CreateProtocolElement(Titel, Value);
  }

  void IEngineCallback.SetError(DialerEngineType Type, SystemErrorCodes error) {
    CreateProtocolElement("Error", error.ToString());
  }

  void IEngineCallback.SendProgressMsg(DialerEngineType Type, DialState eState) {
    var cb = _callback;
    if (cb != null) { cb.OnProgressMsg(Type.ToString(), eState.ToString()); }
  }

  void IEngineCallback.SendProgressText(DialerEngineType Type, String pszProgressMsg) {
    var cb = _callback;
    if (cb != null) { cb.OnProgressMsg(Type.ToString(), pszProgressMsg); }
  }

  void IEngineCallback.SignalProgressDialNumbernName(DialerEngineType Type, String pcConnectionNumber, String psRASDeviceName) {
    CreateProtocolElement("Connection", pcConnectionNumber + " : " + psRASDeviceName);
    var cb = _callback;
    if (cb != null) { cb.OnMessage(pcConnectionNumber + " : " + psRASDeviceName); }
  }

  /// <summary>
  /// ONLINE and OFFLINE end a dial or hang-up: the engine's result goes to OnDialResult first (with the
  /// last dial error the engine set if the result holds none), so that the caller's OnOnlineStateChanged,
  /// which follows for every state, marks that result and not one it replaces afterwards.
  /// </summary>
  void IEngineCallback.SignalOnlineStateChanged(DialerEngineType Type, OnlineState eOnlineState, DialError lDialError, DialResult lDialResult) {
    var cb = _callback;
    if (cb == null) {
      return;
    }
    if (lDialResult != null && (eOnlineState == OnlineState.ONLINE || eOnlineState == OnlineState.OFFLINE)) {
      if (lDialResult.HasDialError && lDialResult.DialError == DialError.undef_IFT && _lastDialCOMError != DialError.undef_IFT) {
        lDialResult.DialError = _lastDialCOMError;
      }
      cb.OnDialResult(Stamp(lDialResult));
    }
    cb.OnOnlineStateChanged(eOnlineState, lDialError, lDialResult);
  }

  void IEngineCallback.SignalDialStateChanged(DialerEngineType Type, DialState eDialState) {
    var cb = _callback;
    if (cb != null) { cb.OnDialStateChanged(eDialState); }
  }

  void IEngineCallback.SignalSubentryStateChanged(DialerEngineType Type, SubEntryState eSubentryState) {
    var cb = _callback;
    if (cb != null) { cb.OnSubentryStateChanged(eSubentryState); }
  }

  void IEngineCallback.ResetDialCOMError(DialerEngineType Type) {
    _lastDialCOMError = DialError.undef_IFT;
  }

  void IEngineCallback.SetDialCOMError(DialerEngineType Type, DialError lDialerError) {
    _lastDialCOMError = lDialerError;
    CreateProtocolElement("DialError", lDialerError.ToString());
  }

  void IEngineCallback.SignalProgressText(DialerEngineType Type, String IDS_Progress_Token, String str1, String str2, String str3) {
    var cb = _callback;
    if (cb != null) { cb.OnProgressMsg(IDS_Progress_Token, string.Join(" ", new[] { str1, str2, str3 }).Trim()); }
  }

  #endregion

  private static int _count = 0;
  private readonly DialerEngineType _type;
  private readonly string _id;
  private readonly object _lock = new object();
  private IDialerEngine _engine = null;
  private IDialerCallback _callback = null;
  private DialParameter _param = null;
  private DialError _lastDialCOMError = DialError.undef_IFT;
  }
}
