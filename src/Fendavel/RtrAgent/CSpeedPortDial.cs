/*
 * Holds the connection state of one router: line rates, firmware, WAN link, status and address.
 * Its two virtual checks return exit code 0 as written. errorHandler turns a caught exception into
 * a numeric exit code chosen by the exception's type, and logs the message through
 * Ouput.WriteLine. Defining TRACE and DEBUG keeps the Debug.Assert calls compiled in.
 */
#define TRACE
#define DEBUG

namespace Fendavel.RtrAgent
{
  using System;
  using System.Diagnostics;
  using System.Net;

  public class CSpeedPortDial
  {
    public int m_lDownstreamBitRate;
    public int m_lUpstreamBitRate;
    public WebUIHost m_WebUIHost;
    public bool m_bIsObleNorProvider;
    public string m_strFirmware;
    public bool m_bIsWANConnected;
    public EINETSTATE m_eInetStatus;
    public string m_strWANIpAddr;
    public bool m_bWanIPDetectable;
    /// <summary>
    /// Starts with no WAN link, status UNKNOWN, zero rates and empty strings, while the WAN address
    /// is assumed detectable.
    /// </summary>
    public CSpeedPortDial(WebUIHost host)
    {
      this.m_WebUIHost = host;
      this.m_bIsObleNorProvider = false;
      this.m_strFirmware = "";
      this.m_bIsWANConnected = false;
      this.m_eInetStatus = EINETSTATE.UNKNOWN;
      this.m_strWANIpAddr = "";
      this.m_bWanIPDetectable = true;
      this.m_lUpstreamBitRate = 0;
      this.m_lDownstreamBitRate = 0;
    }

    /// <returns>System exit code -- success is zero, anything else is failure</returns>
    public virtual int InitialCheck(string strRouterAddr)
    {
      bool condition = true;
      string scMsg = App.Discovery.EmbeddedResources.GetString(134);
      // The assert's condition is true, so it never fires, and the method always returns 0 unless
      // a derived class overrides it.
      Debug.Assert(condition, scMsg);
      return 0;
    }

    /// <returns>System exit code -- success is zero, anything else is failure</returns>
    public virtual int OnlineCheck(string A_0)
    {
      // Works like InitialCheck: the argument is not read and 0 is returned.
      bool condition = true;
      string scMsg = App.Discovery.EmbeddedResources.GetString(134);
      Debug.Assert(condition, scMsg);
      return 0;
    }

    /// <summary>Maps an exception to a system exit code</summary>
    /// <param name="e">A thrown exception.</param>
    /// <returns>A system exit code</returns>
    protected int errorHandler(System.Exception e)
    {

      // Rethrowing e lets the catch clauses pick a handler by its runtime type. The first match
      // wins, so the final Exception clause only sees types not listed before it.
      try
      {
        throw e;
      }
      catch (NullReferenceException)
      {
        object[] args = new object[0];
        string format = e.Message;
        string text = string.Format(format, args);
        Ouput.WriteLine(text);

        Debug.Assert(true);
        return 109;
      }
      catch (WebException)
      {
        object[] args = new object[0];
        string format = e.Message;
        string text = string.Format(format, args);
        Ouput.WriteLine(text);
        // Connect and receive failures give 110, protocol errors give 304 and any other status
        // gives 205. An HTTP 404 reply raises ProtocolError and so yields 304.
        switch (((WebException)e).Status)
        {
          case WebExceptionStatus.ConnectFailure:
          case WebExceptionStatus.ReceiveFailure:
            return 110;
          case WebExceptionStatus.ProtocolError:
          case WebExceptionStatus.ServerProtocolViolation:
            return 304;
          default:
            return 205;
        }
      }
      catch (System.Net.Sockets.SocketException)
      {
        object[] args = new object[0];
        string format = e.Message;
        string text = string.Format(format, args);
        Ouput.WriteLine(text);
        // Socket errors share code 110 with WebException connect and receive failures.
        return 110;
      }
      catch (RouterTR64CapableException)
      {
        object[] args = new object[0];
        string format = e.Message;
        string text = string.Format(format, args);
        Ouput.WriteLine(text);
        return 323;
      }
      catch (System.Exception)
      {
        object[] args = new object[0];
        string format = e.Message;
        string text = string.Format(format, args);
        Ouput.WriteLine(text);

        // Any other exception gets 205, the same code as an unlisted WebException status.
        return 205;
      }
    }
  }
}
