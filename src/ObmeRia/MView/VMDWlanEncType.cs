/*
 * Wraps a flat WLAN encryption type so that a list can show it as text through the converter and
 * sort or deduplicate it by the enum's underlying order.
 */
namespace ObmeRia.MView
  {
  using System;
  using ObmeRia.View.ValueConverter;
  using WLanBssidFlatEncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType;

  public class VMDWlanEncType : IComparable<VMDWlanEncType>, IEquatable<VMDWlanEncType>
    {
    public WLanBssidFlatEncType EncType { get; set; }

    public override string ToString()
      {
      return ConverterWLanBssidEncType2Text.ConvertEncType2Text( this.EncType );
      }

    #region IComparable<VMDWlanEncType> Members

    /// <summary>
    /// Orders by underlying enum value; a null other returns -1, placing it after this instance.
    /// </summary>
    int IComparable<VMDWlanEncType>.CompareTo( VMDWlanEncType other )
      {
      if ( other == null )
        {
        return -1;
        }

      if ( this.EncType == other.EncType )
        {
        return 0;
        }

      if ( this.EncType > other.EncType )
        {
        return 1;
        }

      return -1;
      }

    #endregion

    #region IEquatable<VMDWlanEncType> Members

    /// <summary>
    /// Two wrappers are equal when they hold the same encryption type; a null other gives false.
    /// </summary>
    bool IEquatable<VMDWlanEncType>.Equals( VMDWlanEncType other )
      {
      if ( other == null )
        {
        return false;
        }

      if ( this.EncType == other.EncType)
        {
        return true;
        }

      return false;
      }

    #endregion
    }
  }
