/*
 * Holds a port number and a host string as two independent properties; nothing links or checks
 * them, and both Dispose methods release nothing.
 */
#pragma warning disable 169
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
  public sealed class GetVoIPRegistrarResponse : IDisposable
  {
    /// <summary>
    /// The explicit zero equals the uint default, so an unset port reads as 0, and being unsigned
    /// it can't hold a negative value.
    /// </summary>
    private uint registrarPort = 0;
    private string registrar;


    public GetVoIPRegistrarResponse() : base()
    {

    }


    [Category("X_VoIP"), DefaultValue("")]
    public uint NewVoIPRegistrarPort
    {
      get
      {
        return this.registrarPort;
      }
      set
      {
        this.registrarPort = value;
      }
    }

    [Category("X_VoIP"), DefaultValue("")]
    public string NewVoIPRegistrar
    {
      get
      {
        return this.registrar;
      }
      set
      {
        this.registrar = value;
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
