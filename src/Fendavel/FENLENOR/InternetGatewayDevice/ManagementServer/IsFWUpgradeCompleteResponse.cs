/*
 * Carries one public string field, NewFWUpgradeCompleteState, with no property wrapper, so callers
 * read and write it directly; both Dispose methods release nothing.
 */
#pragma warning disable 1591

namespace FENLENOR.InternetGatewayDevice.ManagementServer
{

  using System.ComponentModel;
  using System;
  using System.Runtime.InteropServices;

  public sealed class IsFWUpgradeCompleteResponse : IDisposable
  {
    [Category("NewInfo"), DefaultValue("")]
    public string NewFWUpgradeCompleteState;
    
    public IsFWUpgradeCompleteResponse() : base()
    {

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
