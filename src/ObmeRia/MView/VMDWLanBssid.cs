/*
 * Represents one scanned WLAN access point or hotspot for display. FillFromCMIOB_WLanBssid copies
 * a scan record and derives the shown SSID, type, encryption and profile state.
 * InitializeAsHotSpotFake builds a placeholder hotspot entry without a scan record. Sorting and
 * IEquatable use DevIDBssidMD5Hash_Key, while VMDEquals compares the private base-object ID, so
 * two instances can match under one rule and differ under the other.
 */
namespace ObmeRia.MView
  {
  using System;
  using Fendavel.MInfraIS2;
  using Fendavel.MInfraIS2.Info;
  using Fendavel.MSystemHlp.Container;
  using Fendavel.MSystemHlp.OS;
  using Fendavel.MSystemHlp.WLAN;
  using ObmeRia.View.Interfaces;
  using MCommon.Helper;
  using WLanBssidFlatEncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType;
  using ObmeRia.View.ValueConverter;

  public class VMDWLanBssid : IComparable<VMDWLanBssid>, IEquatable<VMDWLanBssid>, IVMDEquals
    {
    private Guid        _baseObID;
    private bool        _IsWPSAvailable;

    public string DevIDBssidMD5Hash_Key { get; set; }
    public string ProfileName { get; set; }
    public string Ssid { get; set; }
    public bool SsidUnknown { get; set; }
    public MACAddress Bssid { get; set; }
    public string DeviceID { get; set; }
    public string DeviceName { get; set; }
    public Guid AdapterGuid { get; set; }
    public VMWLanBssidType Type { get; set; }
    public WLanBssidFlatEncType EncType { get; set; }

    /// <summary>
    /// RSSI-Wert in dBm.
    /// </summary>
    public int Rssi
    {
      get { return _rssi; }
      set { _rssi = value; }
    }
    /// <summary>
    /// Starts at -120 dBm, so an entry never given a signal value, such as a fake hotspot, reads as
    /// the weakest signal.
    /// </summary>
    private int _rssi = -120;
    public uint RssiPercent
      {
      get
      {
        return Fendavel.MSystemHlp.WLAN.WlanApiHelper.RssiDbmToRssiPerc( Rssi );
      }
      }
      
    /// <summary>
    /// reversed value of RssiPerc for correct sorting in grid
    /// </summary>
    public int RssiPercentSortReversed
      {
      get
        {
        // Negating the percentage lets an ascending sort put the strongest signal first: 80
        // percent becomes -80 and sorts before 30 percent at -30.
        return -1 * (int)RssiPercent;
        }
      }
    public bool ProfileExists { get; set; }
    public bool IsHotSpotFake { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this instance is WPS available.
    /// </summary>
    /// <value>
    /// true if this instance is WPS available; otherwise, false.
    /// </value>
    /// <remarks>
    /// They are available:
    /// * network is open (not encrypted)
    /// * network is WPS-enabled (broadcast beacon contains WPS information) on configured profiles only
    /// * No WinXP, WinVista => Service nicht verfuegbar
    /// * no SSID unknown => Versorgeranbieterinfo erst nach Connect des Adapters zu sehen
    /// </remarks>
    public bool IsWPSAvailable
      {
      // The stored flag is reported only outside Windows XP and Vista and only when the SSID is
      // known. The setter stores the raw flag, so reading back after setting true can still give
      // false.
      get { return !OSInfo.IsOSWinXP() && !OSInfo.IsOSWinVista() && !SsidUnknown && _IsWPSAvailable; }
      set { _IsWPSAvailable = value; }
      }

    
    public void FillFromCMIOB_WLanBssid( CMIOB_WLanBssid wlanbssid )
      {
      if (null == wlanbssid)
        {
        return;
        }

      _baseObID                     = wlanbssid.ID;
      DevIDBssidMD5Hash_Key         = wlanbssid.DevIDBssidMD5Hash_Key;
      SsidUnknown                   = wlanbssid.SsidUnknown;
      // ProfileName takes the raw SSID when no profile exists, before the hidden-SSID substitution
      // below, so a hidden network without a profile gets an empty ProfileName.
      ProfileName                   = ( string.IsNullOrEmpty(wlanbssid.ProfileName) ? wlanbssid.Ssid : wlanbssid.ProfileName );

      Ssid                          = wlanbssid.Ssid;
      Bssid                         = wlanbssid.Bssid;
      DeviceID                      = wlanbssid.DeviceID;
      DeviceName                    = wlanbssid.DeviceName;
      AdapterGuid                   = wlanbssid.AdapterGuid;

      // specify name for hidden ssid
      if ( this.Ssid.Length == 0 )
        {
        // The scan record's SSID must not be null, because its length is read; an empty SSID is
        // replaced by the display substitute.
        this.Ssid = WlanHelper.HiddenSsidSubst;
        }

      this.Type = ( wlanbssid.IsHotspot ? VMWLanBssidType.TMobHS : VMWLanBssidType.WLanAP );
      this.EncType = ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType( wlanbssid.EncryptType );
      this.Rssi = wlanbssid.Rssi;
      // ProfileExists follows the record's own profile name, not the fallback ProfileName set
      // above.
      this.ProfileExists = !string.IsNullOrEmpty( wlanbssid.ProfileName );

      this.IsWPSAvailable           = wlanbssid.IsWPSAvailable;
      }

    public void InitializeAsHotSpotFake( string name)
      {
      this.EncType = WLanBssidFlatEncType.Open;
      this.Ssid = name;
      this.Type = VMWLanBssidType.TMobHS;
      this.IsHotSpotFake = true;
      // A fresh ID makes the placeholder unequal under VMDEquals to every other entry.
      this._baseObID = Guid.NewGuid();
      }
    #region IComparable<VMDWLanBssid> Members

    /// <summary>
    /// Orders by key with string.CompareTo, and a null other returns -1, placing it after this
    /// instance. This instance's key must be non-null.
    /// </summary>
    int IComparable<VMDWLanBssid>.CompareTo( VMDWLanBssid other )
      {
      if ( other == null )
        {
        return -1;
        }

      return this.DevIDBssidMD5Hash_Key.CompareTo( other.DevIDBssidMD5Hash_Key );
      }

    #endregion

    #region IEquatable<VMDWLanBssid> Members

    /// <summary>
    /// Equality by key, reachable only through the interface (for example by the default comparer
    /// of generic collections), because object.Equals is not overridden here.
    /// </summary>
    bool IEquatable<VMDWLanBssid>.Equals( VMDWLanBssid other )
      {
      if ( other == null )
        {
        return false;
        }

      return this.DevIDBssidMD5Hash_Key.Equals( other.DevIDBssidMD5Hash_Key );
      }

    #endregion

    #region IVMDEquals Members

    /// <summary>
    /// Compares the private base-object IDs, so two entries filled from the same scan record match
    /// even if their other fields differ; a null argument or another type gives false.
    /// </summary>
    public bool VMDEquals( IVMDEquals obj )
      {
      if ( null == obj )
        {
        return false;
        }

      VMDWLanBssid otherWlanRef = obj as VMDWLanBssid;
      if ( null == otherWlanRef )
        {
        return false;
        }

      Guid otherBaseObID = otherWlanRef._baseObID;
      return otherBaseObID.Equals( this._baseObID );
      }

    /// <summary>
    /// This type offers only identity comparison; calling this throws NotSupportedException.
    /// </summary>
    public bool VMDViewRelevantEquals( IVMDEquals obj )
      {
      throw new NotSupportedException();
      }
    #endregion
    }
  }
