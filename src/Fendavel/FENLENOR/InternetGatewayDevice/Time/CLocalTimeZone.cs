/*
 * Holds the five time-zone settings that CTime.SetLocalTimeZone reads and sends, in the order
 * zone, zone name, daylight flag, daylight start, daylight end. Every value is stored as given
 * with no checks, and start and end stay strings in whatever format the caller supplies. Dispose
 * runs the empty Cleanup only when disposing is true.
 */
#pragma warning disable 1591

namespace FENLENOR.InternetGatewayDevice.Time
{

  using System.ComponentModel;
  using System;
  using System.Runtime.InteropServices;

  public sealed class CLocalTimeZone : IDisposable
  {
    private string localTimeZone;

    private string localTimeZoneName;

    /// <summary>
    /// Starts false; SetLocalTimeZone sends a.c.bd(959) for true and a.c.bd(2952) for false rather
    /// than a bool.
    /// </summary>
    private bool daylightSavingsUsed;

    private string daylightSavingsStart;

    private string daylightSavingsEnd;
    
    public CLocalTimeZone() : base()
    {

    }

    [Category("NewLocalTimeZone"), DefaultValue("")]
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

    [DefaultValue(""), Category("NewLocalTimeZone")]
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
      // The accessors pass the bool as a single byte when called through unmanaged interop.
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

    [Category("NewLocalTimeZone"), DefaultValue("")]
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
