/*
 * Holds one string, NewVoIPUsernamePwdHash, stored and returned as given with no hashing or
 * checking done here; Dispose releases nothing.
 */
#pragma warning disable 169
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
  public sealed class GetVoIPUsernamePwdHashResponse : IDisposable
  {
    private string usernamePwdHash;

    

    public GetVoIPUsernamePwdHashResponse() : base()
    {
      
    }


    /// <summary>
    /// Category groups this property under X_VoIP in a property grid; the getter returns null until
    /// a value is set.
    /// </summary>
    [Category("X_VoIP"), DefaultValue("")]
    public string NewVoIPUsernamePwdHash
    {
      get
      {
        return this.usernamePwdHash;
      }
      set
      {
        this.usernamePwdHash = value;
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
