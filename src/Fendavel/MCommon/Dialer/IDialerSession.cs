using System;
using Fendavel.MSystemHlp.OS;

namespace MCommon.Dialer
{
  public interface IDialerSession
  {
    DialerEngineType Type { get; }

    // even synchronously the session can have a second thread.
    // so an interface is needed to bring this thread to au inform
    // main dial ctrl that is seems to be hanged up
    void Attach(IDialerSessionCallback callback);

    // information from MainCtrl to Session that iNet is now maybe available.
    void SignalInetAvailability(Boolean iNetAvail);
  }

  public interface IDialerSessionCallback
  {
    // User, Peer, Log-IT technican only close the connection grafically:
    void OnDialerHangup();

    // Connection is Alive message. heartbeat check if session handshake thread is really productive alive.
    // only X-sec running heartbeat messages will be responsed.
    void OnSessionAliveMessage();
    /// <summary>
    /// Reports a failed heartbeat with its error value.
    /// </summary>
    void OnSessionAliveError(Int32 ErrorVal);
  }

  interface IEngineCallback
  {
    /// <summary>
    /// Appends a title and value pair to the dial protocol of the named engine.
    /// </summary>
    void AppendProtokoll(DialerEngineType Type, String Titel, String Value);

    // error msg
    void SetError(DialerEngineType Type, SystemErrorCodes error);

    // for internal usage between underlying dial-engines and main dial ctrl.
    void SendProgressMsg(DialerEngineType Type, DialState eState);

    void SendProgressText(DialerEngineType Type, String pszProgressMsg);

    // LogIA_GenericInfoMask.Item6;
    void SignalProgressDialNumbernName(DialerEngineType Type, String pcConnectionNumber, String psRASDeviceName);

    // (LogIA_GenericInfoMask.Item7 - LogIA_GenericInfoMask.Item9)
    void SignalOnlineStateChanged(DialerEngineType Type, OnlineState eOnlineState, DialError lDialError, DialResult lDialResult);

    // LogIA_GenericInfoMask.Item10
    void SignalDialStateChanged(DialerEngineType Type, DialState eDialState);

    // LogIA_GenericInfoMask.Item11
    void SignalSubentryStateChanged(DialerEngineType Type, SubEntryState eSubentryState);

    // LogIA_GenericInfoMask.Item17
    void ResetDialCOMError(DialerEngineType Type);

    // LogIA_GenericInfoMask.Item18
    void SetDialCOMError(DialerEngineType Type, DialError lDialerError);

    void SignalProgressText(DialerEngineType Type, String IDS_Progress_Token, String str1, String str2, String str3);

  } // IEngineCallback
}
