/*
 * Holds three password rules as plain properties: a maximum and a minimum character count, and a
 * string of allowed characters. The setters store values without checks, so a minimum above the
 * maximum, or a null character string, is kept as given. Dispose calls the empty Cleanup only when
 * disposing is true.
 */
#pragma warning disable 1591

namespace FENLENOR.InternetGatewayDevice.LanConfigSecurity
{
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;

  public sealed class CInfo : IDisposable
  {

    /// <summary>
    /// Unsigned, so a count can't go below zero; it reads 0 until set.
    /// </summary>
    private uint maxCharsPassword;

    private uint minCharsPassword;

    private string allowedCharsPassword;

    
    public CInfo() : base()
    {

    }

    [Category("NewDeviceInfo"), DefaultValue("")]
    public uint NewMaxCharsPassword
    {
      get
      {
        return this.maxCharsPassword;
      }
      set
      {
        this.maxCharsPassword = value;
      }
    }

    [Category("NewInfo"), DefaultValue("")]
    public uint NewMinCharsPassword
    {
      get
      {
        return this.minCharsPassword;
      }
      set
      {
        this.minCharsPassword = value;
      }
    }

    [DefaultValue(""), Category("NewDeviceInfo")]
    public string NewAllowedCharsPassword
    {
      get
      {
        return this.allowedCharsPassword;
      }
      set
      {
        this.allowedCharsPassword = value;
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
