using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Diagnostics;

using System.Runtime.Serialization;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.WLAN;

namespace Fendavel.MInfraIS2.Info
  {
  /// <summary>
  /// Klasse mit Informationen über eine WLAN Verbindung
  /// </summary>
  [Serializable]
  [DataContract]
  public sealed class CMIOB_WLanBssid : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_WLanBssid>
    {
    /// <summary>
    /// Constructor für WLanBssid Informationen ohne Angabe von Werten.
    /// </summary>
    public CMIOB_WLanBssid()
      {
      Init();
      }

    /// <summary>
    /// Constructor für WLanBssid Informationen mit der Angabe der MAC Adresse.
    /// </summary>
    /// <param name="Bssid">Bssid</param>
    /// <param name="deviceID">DeviceID</param>
    public CMIOB_WLanBssid(MACAddress Bssid, string deviceID)
      {
      Init();
      // The key is a 32-character lowercase hex MD5 of "<Bssid>#<deviceID>", so the same access
      // point seen from two machines gives two separate rows. It is set only here; the
      // parameterless constructor leaves it null.
      DevIDBssidMD5Hash_Key = ComputeMD5Hash(Bssid, deviceID);
      // Bssid is assigned after the key is computed, so changing Bssid or DeviceID later does not
      // update DevIDBssidMD5Hash_Key.
      this.Bssid = Bssid;
      DeviceID = deviceID;
      }

    /// <summary>
    /// DevIDBssidMD5Hash als Table Key benutzt.
    /// </summary>
    [DataMember(Order = 1)]
    public string DevIDBssidMD5Hash_Key
      {
      get;
      set;
      }

    /// <summary>
    /// BSSID
    /// </summary>
    [DataMember(Order = 2)]
    public MACAddress Bssid
      {
      get;
      set;
      }

    /// <summary>
    /// SSID
    /// </summary>
    [DataMember(Order = 3)]
    public String Ssid
      {
      get;
      set;
      }

    /// <summary>
    /// ID des Rechners, auf dem der Wert gefunden wurde.
    /// </summary>
    [DataMember(Order = 4)]
    public string DeviceID
      {
      get;
      set;
      }

    /// <summary>
    /// Name des Rechners auf dem der Wert gefunden wurde.
    /// </summary>
    [DataMember(Order = 5)]
    public string DeviceName
      {
      get;
      set;
      }

    /// <summary>
    /// true, wenn die SSID der AP nicht zum Verbinden verwendbar ist, false wenn die SSID besteht.
    /// </summary>
    [DataMember(Order = 6)]
    public bool SsidUnknown
      {
      get;
      set;
      }

    /// <summary>
    /// Schnitstellen Guid, wenn die Hardware das zur Verfügung stellt.
    /// </summary>
    [DataMember(Order = 7)]
    public Guid AdapterGuid
      {
      get;
      set;
      }

    /// <summary>
    /// Empfangsstärke für diesen AP.
    /// </summary>
    [DataMember(Order = 8)]
    public int Rssi
      {
      get;
      set;
      }

    /// <summary>
    /// die WiFi Verschlüsselung, die für den AP empfohlen wird.
    /// </summary>
    [DataMember(Order = 9)]
    public WL802Dot11EcryptType EncryptType
      {
      get;
      set;
      }

    /// <summary>
    /// die unterstützten Raten des APs.
    /// </summary>
    [DataMember(Order = 10)]
    public InfoWlanSupportedRate[] SupportedRates
      {
      get;
      set;
      }

    /// <summary>
    /// true, wenn der AP Verschlüsselung benötigt, sonst false.
    /// </summary>
    [DataMember(Order = 11)]
    public bool Privacy
      {
      get;
      set;
      }

    /// <summary>
    /// der BSS-Typ des APs.
    /// </summary>
    [DataMember(Order = 12)]
    public Dot11BssType InfrastructureMode
      {
      get;
      set;
      }

    /// <summary>
    /// Der Name des Profils, das zur Anmeldung verwendet wurde.
    /// Leer bei unverschlüsseltem WLAN.
    /// </summary>
    [DataMember(Order = 13)]
    public string ProfileName
      {
      get;
      set;
      }

    /// <summary>
    /// die bevorzugte Verbindungsmethode
    /// </summary>
    [DataMember(Order = 14)]
    public WlanMatchType MatchingProfile
      {
      get;
      set;
      }

    /// <summary>
    /// Gibt an, ob es sich um einen WISPr-fähigen Hotspot handelt.
    /// </summary>
    [DataMember(Order = 15)]
    public bool IsHotspot
      {
      get;
      set;
      }

    /// <summary>
    /// Gibt die Authentifizierungsmethode des Hotspots an
    /// </summary>
    [DataMember(Order = 16)]
    public WlanHotspotAuthentication HotspotAuth
      {
      get;
      set;
      }

    /// <summary>
    /// Ländercode aus dem Hotspot (aus Probe Response ADVERTISEMENT_PROTOCOL)
    /// </summary>
    [DataMember(Order = 17)]
    public string[] HotspotCountryList
      {
      get;
      set;
      }

    /// <summary>
    /// Gibt an, ob Wi-Fi Protected Setup für den Zugangspunkt verfügbar ist.
    /// </summary>
    [DataMember(Order = 18)]
    public bool IsWPSAvailable
      {
      get;
      set;
      }

    /// <summary>
    /// Gibt an, welche WPS-Konfiguration vom Zugangspunkt unterstützt wird.
    /// </summary>
    [DataMember(Order = 19)]
    public WLWpsConfigMethods WpsConfigMethods
      {
      get;
      set;
      }

    /// <summary>
    /// Liste der verfügbaren WLAN Channel zu diesem AP
    /// </summary>
    [DataMember(Order = 20)]
    public int[] ChannelList
      {
      get;
      set;
      }

    /// <summary>
    /// Initialisiert die Konstruktoren und 
    /// setzt Werte, die von allen Konstruktoren benötigt werden.
    /// </summary>
    private void Init()
      {
      // Every instance, including one created by deserialization through the parameterless
      // constructor path, gets a fresh random ID. Identity for storage rests on the hash key, not
      // on ID.
      ID = Guid.NewGuid();
      Typ = CMIOBObjectType.WlanBssid;
      Description = "WlanBssid";
      Visibility = Visibility.NotInit;
      // A new object starts unsignaled with visibility NotInit until the base class logic changes
      // it.
      isSignaled = false;
      }

    /// <summary>
    /// Creates a hex string for a given MD5 hash of a BSSID
    /// </summary>
    /// <param name="Bssid">BSSID from WLAN AP</param>
    /// <param name="deviceID">machine name</param>
    /// <returns>hex string</returns>
    public static string ComputeMD5Hash(MACAddress Bssid, string deviceID)
      {
      StringBuilder sb = new StringBuilder();
      using (MD5 md5Hash = MD5.Create())
        {
        // The "#" separator keeps the parts apart in the hashed text. Bssid must not be null,
        // since ToString is called on it directly.
        string input = Bssid.ToString() + "#" + deviceID;
        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        // Each byte becomes two lowercase hex digits. MD5 yields 16 bytes, so the result is always
        // 32 characters long, e.g. a first byte of 0x0A gives "0a".
        for (int i = 0; i < data.Length; i++)
          sb.Append(data[i].ToString("x2"));
        }
      return sb.ToString();
      }

    /// <summary>
    /// Vergleicht ein BSSID mit einem dazugehörigem Hash-Wert
    /// </summary>
    /// <param name="bssid">BSSID zu vergleichen</param>
    /// <param name="deviceID">deviceID zum BSSID</param>
    /// <param name="hash">hash zum BSSID</param>
    /// <returns>true wenn gleich, ansonsten false</returns>
    private static bool VerifyMd5Hash(MACAddress bssid, string deviceID, string hash)
      {
      // Hash compute vom BSSID
      string resulthash = ComputeMD5Hash(bssid, deviceID);
      // The comparison ignores case, so an uppercase hex key stored elsewhere still matches the
      // lowercase output of ComputeMD5Hash.
      StringComparer comparer = StringComparer.OrdinalIgnoreCase;
      return (comparer.Compare(resulthash, hash) == 0);
      }

    /// <summary>
    /// Standard ToString Override.
    /// </summary>
    /// <returns>kurze Beschreibung des objects.</returns>
    public override string ToString()
      {
      string ret;
      // When the SSID cannot be used, the text shows "Length = 0" in place of the SSID. A null
      // DeviceID is shown as "*".
      if (SsidUnknown)
        ret = Bssid.ToString() + ", Length = 0" + ", " + (DeviceID ?? "*") + "/" + this._Visibility;
      else
        ret = Bssid.ToString() + ", " + (Ssid ?? "*") + ";" + ", " + (DeviceID ?? "*") + "/" + this._Visibility;
      return ret;
      }

    /// <summary>
    /// Gibt eine Ausführliche Beschreibung des Objects im Ergebnis zurück (nur für Anzeigezwecke vorgesehen)
    /// </summary>
    /// <returns>Ausführliche Beschreibung</returns>
    public override string ToExtString()
      {
      return string.Format("Bssid: {0}, Ssid: {1}, DeviceID {2}, ProfilName: {3}", Bssid, Ssid, DeviceID, ProfileName);
      }

    /// <summary>
    /// testet, ob das source und target Object (DevIDMD5Hash_Key) ident sind.
    /// </summary>
    /// <param name="source">Object zum vergeleichen</param>
    /// <returns>true / false</returns>
    public bool DBEqual(CMIOB_WLanBssid source)
      {
      // This throws if either key is null, as on an object built with the parameterless
      // constructor and never given a key.
      return this.DevIDBssidMD5Hash_Key.Equals(source.DevIDBssidMD5Hash_Key, StringComparison.OrdinalIgnoreCase);
      }

    /// <summary>
    /// Mischt die vorhandenen Informationen mit neu gelesenen
    /// </summary>
    /// <param name="source">CMIOB_WLanBssid Werte</param>
    /// <returns>Merge Info</returns>
    public int Merge(CMIOB_WLanBssid source)
      {
      // Each ch call receives mergeInfo by ref, so the returned value accumulates information over
      // all fields. Bssid and the key are left out because they define identity.
      int mergeInfo = 0;

      Ssid = ch(Ssid, source.Ssid, ref mergeInfo);
      DeviceID = ch(DeviceID, source.DeviceID, ref mergeInfo);
      DeviceName = ch(DeviceName, source.DeviceName, ref mergeInfo);
      SsidUnknown = ch(SsidUnknown, source.SsidUnknown, ref mergeInfo);
      AdapterGuid = ch(AdapterGuid, source.AdapterGuid, ref mergeInfo);
      Rssi = ch(Rssi, source.Rssi, ref mergeInfo);
      EncryptType = ch(EncryptType, source.EncryptType, ref mergeInfo);
      SupportedRates = ch(SupportedRates, source.SupportedRates, ref mergeInfo);
      Privacy = ch(Privacy, source.Privacy, ref mergeInfo);
      InfrastructureMode = ch(InfrastructureMode, source.InfrastructureMode, ref mergeInfo);
      ProfileName = ch(ProfileName, source.ProfileName, ref mergeInfo);
      MatchingProfile = ch(MatchingProfile, source.MatchingProfile, ref mergeInfo);
      IsHotspot = ch(IsHotspot, source.IsHotspot, ref mergeInfo);
      HotspotAuth = ch(HotspotAuth, source.HotspotAuth, ref mergeInfo);
      HotspotCountryList = ch(HotspotCountryList, source.HotspotCountryList, ref mergeInfo);
      IsWPSAvailable = ch(IsWPSAvailable, source.IsWPSAvailable, ref mergeInfo);
      WpsConfigMethods = ch(WpsConfigMethods, source.WpsConfigMethods, ref mergeInfo);
      ChannelList = ch(ChannelList, source.ChannelList, ref mergeInfo);

      // The base merge runs last, on the same accumulator, after all WLAN-specific fields have
      // been taken over.
      Merge(source, ref mergeInfo);
      return mergeInfo;
      }
    /// <summary>
    /// Initialisierung der DB-Werte (CMIOB_WLanBssid)
    /// </summary>
    public override void DBInit()
      {
      base.DBInit();
      // An Rssi of -120 is the starting value for database records, below typical received signal
      // levels, so a real measurement replaces it on merge.
      Rssi = -120;
      }

    /// <summary>
    /// Because of Conditional, calls to these methods are removed at compile time unless
    /// SHOWMERGEREASON is defined.
    /// </summary>
    [Conditional("SHOWMERGEREASON")]
    private void CH()
      {
      }
    [Conditional("SHOWMERGEREASON")]
    private void CH(int val, string compare)
      {
      }
    [Conditional("SHOWMERGEREASON")]
    private void CHENDL()
      {
      }
    }
  }
