using System;
using System.Net;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;

namespace MCommon.Dialer
{
  /// <summary>
  /// Common state of the dial engines (WLAN, hotspot login, mobile broadband): the engine type, the
  /// host callback, the running result and the addresses of the connection; plus the small helpers
  /// that hand an engine's events on to the host with the engine's type.
  /// </summary>
  internal abstract class BaseDialEngine
  {
    protected readonly DialerEngineType _type;
    protected readonly IEngineCallback _master;
    /// <summary>
    /// Id of the dialer that created the engine, prefixed with the engine's short name; starts each
    /// trace line and is handed to inner engines.
    /// </summary>
    protected readonly string _DialerID;
    protected DialResult _Res;
    protected string _ProfileName;
    protected IPAddress _adapterIPAddress;
    protected IPAddress _serverIPAddress;

    protected BaseDialEngine(DialerEngineType type, IEngineCallback master, string DialerID)
    {
      _type = type;
      _master = master;
      _DialerID = DialerID;
      _Res = new DialResult(type);
    }

    /// <summary>
    /// Hangs up with signals, through the engine's own IDialerEngine.Hangup(bool).
    /// </summary>
    public DialResult Hangup()
    {
      IDialerEngine engine = this as IDialerEngine;
      return (engine != null) ? engine.Hangup(true) : _Res;
    }

    /// <summary>
    /// Returns the error code of the last result that belongs to this engine type, with the result as
    /// text; the network status part is Success, as no web request is made by the engine itself.
    /// </summary>
    public Int64 GetLastErrorExtInfo(out WebExceptionStatus plExtrror, out String pszBuffer)
    {
      plExtrror = WebExceptionStatus.Success;
      pszBuffer = _Res.ToString();
      switch (_type)
      {
        case DialerEngineType.Mbn:
          return (_Res.MbnHResult != HRESULT.S_OK) ? (Int64)_Res.MbnHResult : (Int64)_Res.MbnErrorCode;
        case DialerEngineType.WLanHS:
          return (_Res.WLanResult != SystemErrorCodes.ERROR_SUCCESS) ? (Int64)_Res.WLanResult : (Int64)_Res.error;
        case DialerEngineType.TalvoZoHS:
          return (_Res.TalvoZoHSResult != WLANERRES.NONE) ? (Int64)_Res.TalvoZoHSResult : (Int64)_Res.error;
        case DialerEngineType.Ras:
          return (Int64)_Res.RasResult;
      }
      return (Int64)_Res.error;
    }

    /// <summary>
    /// The local and the remote address of the connection, as the engine found them once it was up;
    /// ERROR_NOT_FOUND while one of them is not known.
    /// </summary>
    public SystemErrorCodes GetIPaddresses(out IPAddress adapter, out IPAddress server)
    {
      adapter = _adapterIPAddress;
      server = _serverIPAddress;
      return ((adapter != null) && (server != null)) ? SystemErrorCodes.ERROR_SUCCESS : SystemErrorCodes.ERROR_NOT_FOUND;
    }

    protected void Debugout(string str)
    {
      OutputHelper.WriteLine(_DialerID + ": " + str);
    }

    protected void SignalAppendProtokoll(string Titel, string Value)
    {
      _master.AppendProtokoll(_type, Titel, Value);
    }

    protected void cdialer_SetDialCOMError(DialError error)
    {
      _master.SetDialCOMError(_type, error);
    }

    protected void cdialer_ResetDialCOMError()
    {
      _master.ResetDialCOMError(_type);
    }

    protected void cdialer_SendProgressMsg(DialState eState)
    {
      _master.SendProgressMsg(_type, eState);
    }

    protected void cdialer_SignalDialStateChanged(DialState eDialState)
    {
      _master.SignalDialStateChanged(_type, eDialState);
    }

    protected void cdialer_SignalProgressDialNumbernName(string ConnectionNumber, string DeviceName)
    {
      _master.SignalProgressDialNumbernName(_type, ConnectionNumber, DeviceName);
    }
  }
}
