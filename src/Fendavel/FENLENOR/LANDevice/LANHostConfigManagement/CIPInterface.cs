/*
 * Holds the settings of one IP interface: an enable flag and three strings for address, subnet
 * mask and addressing type. The strings are stored exactly as given, so no address or mask format
 * is checked and no mask is matched against the address. The enable flag starts false, and both
 * Dispose methods release nothing.
 */
#pragma warning disable 1591

namespace FENLENOR.LANDevice.LANHostConfigManagement
{
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;

  public sealed class CIPInterface : IDisposable
  {
    private bool enable;

    private string ipAddress;

    private string subnetMask;

    /// <summary>
    /// Free text; no set of allowed addressing types is enforced here.
    /// </summary>
    private string ipAddressingType;
    
    public CIPInterface() : base()
    {

    }

    [DefaultValue(""), Category("NewIPInterface")]
    public bool NewEnable
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.enable;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        this.enable = value;
      }
    }

    [DefaultValue(""), Category("NewIPInterface")]
    public string NewIPAddress
    {
      get
      {
        return this.ipAddress;
      }
      set
      {
        this.ipAddress = value;
      }
    }

    [DefaultValue(""), Category("NewIPInterface")]
    public string NewSubnetMask
    {
      get
      {
        return this.subnetMask;
      }
      set
      {
        this.subnetMask = value;
      }
    }

    [DefaultValue(""), Category("NewIPInterface")]
    public string NewIPAddressingType
    {
      get
      {
        return this.ipAddressingType;
      }
      set
      {
        this.ipAddressingType = value;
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
