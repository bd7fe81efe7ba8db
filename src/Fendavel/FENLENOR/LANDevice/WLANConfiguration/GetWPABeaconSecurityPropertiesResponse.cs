/*
 * Holds two strings, the encryption modes and the authentication mode, each stored and returned as
 * given and null until set; Dispose releases nothing.
 */
#pragma warning disable 169
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace FENLENOR.LANDevice.WLANConfiguration
{
  public sealed class GetWPABeaconSecurityPropertiesResponse : IDisposable
  {
    /// <summary>
    /// Plural in name but a single string: any list of modes arrives as one value, and nothing here
    /// splits it or checks its contents.
    /// </summary>
    private string wpaEncryptionModes;
    private string wpaAuthenticationMode;


    public GetWPABeaconSecurityPropertiesResponse() : base()
    {
      
    }

    [Category("WLANConfiguration"), DefaultValue("")]
    public string NewWPAEncryptionModes
    {
      get
      {
        return this.wpaEncryptionModes;
      }
      set
      {
        this.wpaEncryptionModes = value;
      }
    }

    [Category("WLANConfiguration"), DefaultValue("")]
    public string NewWPAAuthenticationMode
    {
      get
      {
        return this.wpaAuthenticationMode;
      }
      set
      {
        this.wpaAuthenticationMode = value;
      }
    }

    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
