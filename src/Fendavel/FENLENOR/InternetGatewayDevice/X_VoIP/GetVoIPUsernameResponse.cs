/*
 * Holds one string, NewVoIPUsername, stored without checks; it reads null until set, and both
 * Dispose methods do no work beyond SuppressFinalize.
 */
#pragma warning disable 169
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
  public sealed class GetVoIPUsernameResponse : IDisposable
  {
    private string username;


    public GetVoIPUsernameResponse() : base()
    {

    }


    /// <summary>
    /// An empty string and null are kept apart; the setter doesn't turn one into the other.
    /// </summary>
    [Category("X_VoIP"), DefaultValue("")]
    public string NewVoIPUsername
    {
      get
      {
        return this.username;
      }
      set
      {
        this.username = value;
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
