/*
 * Sends three calls on one device service through the inherited httpsoapproxy, using the control
 * URL and service type the constructor stores. Each method builds a names collection from a.c.bd
 * keys and a values collection whose entries pair with the names by position. Every method returns
 * a result rather than throwing: any exception becomes ACTIONRESULT_CLIENTEXCEPTION with
 * ex.ToString() as its fault text. GetInfo's keys at positions 0–1 are the ones SetNTPServers
 * sends, and those at 3–7 are the ones SetLocalTimeZone sends.
 */
#pragma warning disable 1591
#pragma warning disable 169

namespace FENLENOR.InternetGatewayDevice.Time
{

  using System;
  using System.Collections.Specialized;
  using System.Runtime.ExceptionServices;
  using System.Runtime.InteropServices;

  public sealed class CTime : CDeviceService
  {
    public CTime(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
    {
      // flag becomes true only after both inherited fields are set, so the finally block disposes
      // the base object only if the body fails partway.
      bool flag = false;
      try
      {
        this.pstrServiceType = pstrServiceType;
        this.pstrControlURL = pstrControlURL;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          base.Dispose(true);
        }
      }
    }

    public CTOTR64ActionResult GetInfo([In, Out] ref GetInfoResponse pGetInfoResponse)
    {
      StringCollection stringCollection;
      StringCollection stringCollection2;
      CTOTR64ActionResult cTOTR64ActionResult = null;
      try
      {
        // Reply values are read back by these same positions 0 to 7, so reordering the names
        // without the reads below mismatches every field.
        stringCollection = new StringCollection();
        stringCollection.Insert(0, a.c.bd(3011));
        stringCollection.Insert(1, a.c.bd(3038));
        stringCollection.Insert(2, a.c.bd(3065));
        stringCollection.Insert(3, a.c.bd(3104));
        stringCollection.Insert(4, a.c.bd(3137));
        stringCollection.Insert(5, a.c.bd(3178));
        stringCollection.Insert(6, a.c.bd(3223));
        stringCollection.Insert(7, a.c.bd(3270));
        stringCollection2 = new StringCollection();
        // Here the first two collections are empty and the names go third, with stringCollection2
        // read afterwards; the setters fill the first two and leave the last two empty.
        cTOTR64ActionResult = base.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, a.c.bd(2452), new StringCollection(), new StringCollection(), stringCollection, stringCollection2);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == cTOTR64ActionResult.eResult)
        {
          // Only an OK result replaces the caller's object. It is assigned before its fields are
          // filled, so if an entry read throws, for example because the reply has fewer than eight
          // entries, the caller keeps a partly filled object along with the exception result.
          pGetInfoResponse = new GetInfoResponse();
          pGetInfoResponse.NewNTPServer1 = stringCollection2[0];
          pGetInfoResponse.NewNTPServer2 = stringCollection2[1];
          pGetInfoResponse.NewCurrentLocalTime = stringCollection2[2];
          pGetInfoResponse.NewLocalTimeZone = stringCollection2[3];
          pGetInfoResponse.NewLocalTimeZoneName = stringCollection2[4];
          // Any entry other than the exact a.c.bd(2952) string, letter case included, counts as
          // true; a null entry throws and ends in the catch.
          pGetInfoResponse.NewDaylightSavingsUsed = !stringCollection2[5].Equals(a.c.bd(2952));
          pGetInfoResponse.NewDaylightSavingsStart = stringCollection2[6];
          pGetInfoResponse.NewDaylightSavingsEnd = stringCollection2[7];
        }
      }
      catch (Exception ex)
      {
        cTOTR64ActionResult = new CTOTR64ActionResult();
        cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
        cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
      }
      return cTOTR64ActionResult;
    }

    public CTOTR64ActionResult SetNTPServers([In] string strNewNTPServer1, [In] string strNewNTPServer2)
    {
      CTOTR64ActionResult cTOTR64ActionResult = null;
      try
      {
        StringCollection stringCollection2;
        StringCollection stringCollection = new StringCollection();
        stringCollection.Insert(0, a.c.bd(3011));
        stringCollection.Insert(1, a.c.bd(3038));
        stringCollection2 = new StringCollection();
        // Values pair with the two names above by position; null arguments are inserted as they
        // are.
        stringCollection2.Insert(0, strNewNTPServer1);
        stringCollection2.Insert(1, strNewNTPServer2);
        cTOTR64ActionResult = base.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, a.c.bd(3313), stringCollection, stringCollection2, new StringCollection(), new StringCollection());
      }
      catch (Exception ex)
      {
        cTOTR64ActionResult = new CTOTR64ActionResult();
        cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
        cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
      }
      return cTOTR64ActionResult;
    }

    public CTOTR64ActionResult SetLocalTimeZone([In] CLocalTimeZone cTimeZone)
    {
      StringCollection stringCollection;
      StringCollection stringCollection2;
      CTOTR64ActionResult cTOTR64ActionResult = null;
      try
      {
        stringCollection = new StringCollection();
        stringCollection.Insert(0, a.c.bd(3104));
        stringCollection.Insert(1, a.c.bd(3137));
        stringCollection.Insert(2, a.c.bd(3178));
        stringCollection.Insert(3, a.c.bd(3223));
        stringCollection.Insert(4, a.c.bd(3270));
        stringCollection2 = new StringCollection();
        // A null cTimeZone throws here and comes back as a client-exception result.
        stringCollection2.Insert(0, cTimeZone.NewLocalTimeZone);
        stringCollection2.Insert(1, cTimeZone.NewLocalTimeZoneName);
        // True sends a.c.bd(959) and false sends a.c.bd(2952), the same string GetInfo reads as
        // false.
        if (1 == (cTimeZone.NewDaylightSavingsUsed ? 1 : 0))
        {
          stringCollection2.Insert(2, a.c.bd(959));
        }
        else
        {
          stringCollection2.Insert(2, a.c.bd(2952));
        }
        stringCollection2.Insert(3, cTimeZone.NewDaylightSavingsStart);
        stringCollection2.Insert(4, cTimeZone.NewDaylightSavingsEnd);
        cTOTR64ActionResult = base.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, a.c.bd(3340), stringCollection, stringCollection2, new StringCollection(), new StringCollection());
      }
      catch (Exception ex)
      {
        cTOTR64ActionResult = new CTOTR64ActionResult();
        cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
        cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
      }
      return cTOTR64ActionResult;
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Both branches pass the same flag to base.Dispose; CTime holds nothing of its own to
      // release.
      if (!disposing)
      {
        base.Dispose(false);
      }
      else
      {
        try
        {
        }
        finally
        {
          base.Dispose(true);
        }
      }
    }
  }
}
