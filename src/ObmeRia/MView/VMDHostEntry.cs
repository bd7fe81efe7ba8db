/*
 * Wraps one entry of a router's host table as a view item whose properties are read-only from
 * outside, except HostName. The public constructor copies a HostEntry, and Clone copies an
 * existing item through the private constructor. VMDViewRelevantEquals lets the view decide
 * whether a refreshed entry differs in what it shows.
 */
namespace ObmeRia.MView
  {
  using Fendavel.MInfraIS2.Info;
  using ObmeRia.MView;
  using ObmeRia.View.Interfaces;
  public class VMDHostEntry : IVMDEquals
    {
    /// <summary>
    /// Used only by Clone, so its object initializer can set the privately settable properties.
    /// </summary>
    private VMDHostEntry()
      {
      }

    /// <summary>
    /// The enum casts convert by underlying number, so a source value with no matching view member
    /// still passes through as an unnamed number.
    /// </summary>
    public VMDHostEntry( HostEntry data )
      {
      this.Active = data.Active;
      this.AddressSource = (HostsAddressSource)( data.AddressSource );
      this.HostName = data.HostName;
      this.InterfaceType = (HostsInterfaceTyp)data.InterfaceType;
      this.IPAddress = data.IPAddress;
      this.LeaseTimeRemaining = data.LeaseTimeRemaining;
      this.MACAddress = data.MACAddress;
      }

    public bool Active { get; private set; }
    public HostsAddressSource AddressSource { get; private set; }
    public string HostName { get; set; }
    public HostsInterfaceTyp InterfaceType { get; private set; }
    public string IPAddress { get; private set; }

    public int LeaseTimeRemaining { get; private set; }
    public string MACAddress { get; private set; }

    #region IVMDEquals Members

    /// <summary>
    /// Host entries offer only the view-relevant comparison; calling this throws
    /// NotSupportedException.
    /// </summary>
    public bool VMDEquals( IVMDEquals vmd )
      {
      throw new System.NotSupportedException();
      }


    /// <summary>
    /// Compares Active, HostName, IPAddress and MACAddress only, with strings compared by value.
    /// AddressSource, InterfaceType and LeaseTimeRemaining are ignored, so a lease countdown alone
    /// never makes two entries differ. A null argument or one that is not a VMDHostEntry gives
    /// false.
    /// </summary>
    public bool VMDViewRelevantEquals( IVMDEquals obj )
      {
      if ( null == obj )
        {
        return false;
        }

      VMDHostEntry otherEntry = obj as VMDHostEntry;
      if ( null == otherEntry )
        {
        return false;
        }

      if ( this.Active != otherEntry.Active)
        {
        return false;
        }

      if ( this.HostName != otherEntry.HostName )
        {
        return false;
        }

      if ( this.IPAddress != otherEntry.IPAddress )
        {
        return false;
        }

      if ( this.MACAddress != otherEntry.MACAddress )
        {
        return false;
        }

      return true;
      }
    #endregion

    /// <summary>
    /// Copies all seven properties into a new entry; strings are immutable, so sharing them keeps
    /// the copy independent.
    /// </summary>
    public VMDHostEntry Clone()
      {
      return new VMDHostEntry()
        {
        Active = this.Active,
        AddressSource = this.AddressSource,
        HostName = this.HostName,
        InterfaceType = this.InterfaceType,
        IPAddress = this.IPAddress,
        LeaseTimeRemaining = this.LeaseTimeRemaining,
        MACAddress = this.MACAddress,
        };
      }
    }
  }
