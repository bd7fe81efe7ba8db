/*
 * Receives the eight values CTime.GetInfo reads from a reply, filled by position: NTP servers 1
 * and 2 from entries 0 and 1, current local time from 2, zone and zone name from 3 and 4, the
 * daylight flag from 5, and daylight start and end from 6 and 7. Every value other than the flag
 * stays a string exactly as the reply gave it. GetInfo creates a new instance on each successful
 * call rather than reusing one. Dispose runs the empty Cleanup only when disposing is true.
 */
#pragma warning disable 1591

namespace FENLENOR.InternetGatewayDevice.Time
{

  using System.ComponentModel;
  using System;
  using System.Runtime.InteropServices;

  public sealed class GetInfoResponse : IDisposable
  {
    private string ntpServer1;

    private string ntpServer2;

    /// <summary>
    /// Kept as the raw reply string; nothing here parses it into a DateTime.
    /// </summary>
    private string currentLocalTime;

    private string localTimeZone;

    private string localTimeZoneName;

    /// <summary>
    /// GetInfo sets this to false only when entry 5 equals the a.c.bd(2952) string exactly; any
    /// other text becomes true.
    /// </summary>
    private bool daylightSavingsUsed;

    private string daylightSavingsStart;

    private string daylightSavingsEnd;
    
    public GetInfoResponse() : base()
    {

    }

    [DefaultValue(""), Category("NewLocalTimeZone")]
    public string NewNTPServer1
    {
      get
      {
        return this.ntpServer1;
      }
      set
      {
        this.ntpServer1 = value;
      }
    }

    [DefaultValue(""), Category("NewLocalTimeZone")]
    public string NewNTPServer2
    {
      get
      {
        return this.ntpServer2;
      }
      set
      {
        this.ntpServer2 = value;
      }
    }

    [Category("NewLocalTimeZone"), DefaultValue("")]
    public string NewCurrentLocalTime
    {
      get
      {
        return this.currentLocalTime;
      }
      set
      {
        this.currentLocalTime = value;
      }
    }

    [DefaultValue(""), Category("NewLocalTimeZone")]
    public string NewLocalTimeZone
    {
      get
      {
        return this.localTimeZone;
      }
      set
      {
        this.localTimeZone = value;
      }
    }

    [Category("NewLocalTimeZone"), DefaultValue("")]
    public string NewLocalTimeZoneName
    {
      get
      {
        return this.localTimeZoneName;
      }
      set
      {
        this.localTimeZoneName = value;
      }
    }

    [Category("NewLocalTimeZone"), DefaultValue("")]
    public bool NewDaylightSavingsUsed
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.daylightSavingsUsed;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        this.daylightSavingsUsed = value;
      }
    }

    [DefaultValue(""), Category("NewLocalTimeZone")]
    public string NewDaylightSavingsStart
    {
      get
      {
        return this.daylightSavingsStart;
      }
      set
      {
        this.daylightSavingsStart = value;
      }
    }

    [Category("NewLocalTimeZone"), DefaultValue("")]
    public string NewDaylightSavingsEnd
    {
      get
      {
        return this.daylightSavingsEnd;
      }
      set
      {
        this.daylightSavingsEnd = value;
      }
    }

    private void Cleanup()
    {
    }

    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        Cleanup();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
