/*
 * Describes a WLAN adapter for data binding, with each field held in an MViewType wrapper.
 * Ordering and equality go by the interface GUID, and the description serves as the display text.
 */
namespace ObmeRia.MView
  {
  using ObmeRia.MView.DatabindingHelper;
  using System;

  public class VMDWlanInterface : IComparable<VMDWlanInterface>, IEquatable<VMDWlanInterface>
    {
    public MViewType<Guid> InterfaceGuid { get; set; }
    public MViewType<string> InterfaceDescription { get; set; }
    public MViewType<VMWlanInterfaceState> WLanIfaceState { get; set; }

    /// <summary>
    /// Gives each wrapper a default (empty GUID, empty description, NotReady), so a new instance
    /// has no null wrapper when the Value reads below run.
    /// </summary>
    public VMDWlanInterface()
      {
      this.InterfaceGuid = new MViewType<Guid>( Guid.Empty );
      this.InterfaceDescription = new MViewType<string>( string.Empty );
      this.WLanIfaceState = new MViewType<VMWlanInterfaceState>( VMWlanInterfaceState.NotReady );
      }

    public override string ToString()
      {
      // Shows the description text, which must be non-null when this is called.
      return this.InterfaceDescription.Value.ToString();
      }


    #region IComparable<VMDWlanInterface> Members
    /// <summary>
    /// Sorts by GUID value; a null other returns -1, placing it after this instance.
    /// </summary>
    int IComparable<VMDWlanInterface>.CompareTo( VMDWlanInterface other )
      {
      if ( other == null )
        {
        return -1;
        }

      return this.InterfaceGuid.Value.CompareTo( other.InterfaceGuid.Value );
      }

    #endregion

    #region IEquatable<VMDWlanInterface> Members

    /// <summary>
    /// Two instances are equal when they hold the same interface GUID, whatever their descriptions
    /// and states.
    /// </summary>
    bool IEquatable<VMDWlanInterface>.Equals( VMDWlanInterface other )
      {
      if ( other == null )
        {
        return false;
        }

      return this.InterfaceGuid.Value.Equals( other.InterfaceGuid.Value );
      }

    #endregion
    }
  }
