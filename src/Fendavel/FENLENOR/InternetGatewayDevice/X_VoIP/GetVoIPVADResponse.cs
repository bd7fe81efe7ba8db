/*
 * Holds one bool, NewVoIPVAD, which starts false; both Dispose methods release nothing.
 */
#pragma warning disable 169
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
  public sealed class GetVoIPVADResponse : IDisposable
  {
    private bool vad = false;

    public GetVoIPVADResponse() : base()
    {
    
    }

    [Category("X_VoIP"), DefaultValue("")]
    public bool NewVoIPVAD
    {
      // The MarshalAs attributes make the accessors pass the bool as a single byte when called
      // through unmanaged interop, not as a four-byte value.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.vad;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        this.vad = value;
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
