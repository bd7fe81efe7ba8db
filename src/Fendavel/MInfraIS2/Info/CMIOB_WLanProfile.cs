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
  /// Klasse mit Informationen zu einem WLAN Profil eines Rechners.
  /// </summary>
  [Serializable]
  [DataContract]
  public sealed class CMIOB_WLanProfile : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_WLanProfile>
    {
    /// <summary>
    /// Constructor für WLanProfile Informationen mit der Angabe des Namens.
    /// </summary>
    /// <param name="profileName">Name des WLAN Profiles</param>
    /// <param name="deviceID">DeviceID</param>
    public CMIOB_WLanProfile(string profileName, string deviceID)
      {
      // The key is the 32-character lowercase hex MD5 of "<profileName>#<deviceID>". Unlike in
      // CMIOB_WLanBssid, the key and fields are set before Init, which leaves them unchanged.
      DevIDNameMD5Hash_Key = ComputeMD5Hash(profileName, deviceID);
      Name = profileName;
      DeviceID = deviceID;
      Init();
      }

    /// <summary>
    /// Constructor für WLanProfile Informationen ohne Angabe von Werten.
    /// </summary>
    public CMIOB_WLanProfile()
      {
      Init();
      }

    /// <summary>
    /// DevIDNameMD5Hash als Table Key benutzt.
    /// </summary>
    [DataMember(Order = 1)]
    public string DevIDNameMD5Hash_Key
      {
      get;
      set;
      }

    /// <summary>
    /// Name des WLAN Profiles
    /// </summary>
    [DataMember(Order = 2)]
    public string Name
      {
      get;
      set;
      }

    /// <summary>
    /// ID des Rechners, auf dem das WLAN Profil gefunden wurde.
    /// </summary>
    [DataMember(Order = 3)]
    public string DeviceID
      {
      get;
      set;
      }

    /// <summary>
    /// DeviceName (Hostname des Rechnern, auf dem das Netzwerkadapter steht).
    /// </summary>
    [DataMember(Order = 4)]
    public string DeviceName
      {
      get;
      set;
      }

    /// <summary>
    /// GUID der Netzwerkkarte (OS-Level) an welcher das Profile zugewiesen ist.
    /// </summary>
    [DataMember(Order = 5)]
    public Guid DeviceGUID
      {
      get;
      set;
      }

    /// <summary>
    /// SSID 
    /// </summary>
    [DataMember(Order = 6)]
    public String SSID
      {
      get;
      set;
      }

    /// <summary>
    /// Infrastructure = AccessPoint, IBSS or Ad-Hoc
    /// </summary>
    [DataMember(Order = 7)]
    public Dot11BssType ConnectionType
      {
      get;
      set;
      }

    /// <summary>
    /// Auto or Manual
    /// </summary>
    [DataMember(Order = 8)]
    public WLanProfileConnectionMode ConnectionMode
      {
      get;
      set;
      }

    /// <summary>
    /// Open, or SharedKey
    /// </summary>
    [DataMember(Order = 9)]
    public Dot11AuthAlgorithm Authentication
      {
      get;
      set;
      }

    /// <summary>
    /// disabled, WEP, TKIP or AES
    /// </summary>
    [DataMember(Order = 10)]
    public Dot11CipherAlgorithm Encryption
      {
      get;
      set;
      }

    /// <summary>
    /// Art des Keys: Hex or Ascii
    /// </summary>
    [DataMember(Order = 11)]
    public WLanKeyType SharedKeyType
      {
      get;
      set;
      }

    /// <summary>
    /// true, falls der Schlüssel geschützt ist, sonst false.
    /// </summary>
    [DataMember(Order = 12)]
    public bool SharedKeyProtected
      {
      get;
      set;
      }

    /// <summary>
    /// welcher Schlüssel die Verschlüsselung eingestellt hat.
    /// </summary>
    [DataMember(Order = 13)]
    public int KeyIndex
      {
      get;
      set;
      }

    /// <summary>
    /// Profile-Flags
    /// </summary>
    [DataMember(Order = 14)]
    public WlanProfileFlags ProfileFlags
      {
      get;
      set;
      }

    /// <summary>
    /// gibt an, ob ein Profil für alle Anwender oder nur für einen Anwender bereitsteht.
    /// </summary>
    [DataMember(Order = 15)]
    public WlanAccessFlags AccessFlags
      {
      get;
      set;
      }

    /// <summary>
    /// ob das Profil auch nicht sendender APs benutzen darf.
    /// </summary>
    [DataMember(Order = 16)]
    public bool NonBroadcast
      {
      get;
      set;
      }

    /// <summary>
    /// die Position des Profiles in der WLAN Prioritätsliste
    /// </summary>
    [DataMember(Order = 17)]
    public int ProfilePosition
      {
      get;
      set;
      }

    /// <summary>
    /// Empfangsstärke
    /// </summary>
    [DataMember(Order = 18)]
    public int Rssi
      {
      get;
      set;
      }

    /// <summary>
    /// der Verfügbarkeit des Profiles
    /// </summary>
    [DataMember(Order = 19)]
    public bool Availability
      {
      get;
      set;
      }

    /// <summary>
    /// die bevorzugte Verbindungsmethode
    /// </summary>
    [DataMember(Order = 20)]
    public WlanMatchType MatchingBssid
      {
      get;
      set;
      }
    /// <summary>
    /// Gibt an, ob es sich um einen WISPr-fähigen Hotspot handelt.
    /// </summary>
    [DataMember(Order = 21)]
    public bool IsHotspot
      {
      get;
      set;
      }

    /// <summary>
    /// Gibt die Authentifizierungsmethode des Hotspots an
    /// </summary>
    [DataMember(Order = 22)]
    public WlanHotspotAuthentication HotspotAuth
      {
      get;
      set;
      }

    /// <summary>
    /// Ländercode aus dem Hotspot (aus Probe Response ADVERTISEMENT_PROTOCOL)
    /// </summary>
    [DataMember(Order = 23)]
    public string[] HotspotCountryList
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
      ID = Guid.NewGuid();
      Typ = CMIOBObjectType.WLANProfile;
      Description = "WLANProfile";
      Visibility = Visibility.NotInit;
      isSignaled = false;
      }

    /// <summary>
    /// Creates a MD5 Hash des Inputs (profilName#deviceID)
    /// </summary>
    /// <param name="profileName">Name des WLAN Profiles</param>
    /// <param name="deviceID">ID des Rechners, auf dem das WLAN Profil gefundn werden kann.</param>
    /// <returns></returns>
    public static string ComputeMD5Hash(string profileName, string deviceID)
      {
      StringBuilder sb = new StringBuilder();
      // try/finally disposes the hasher in the same way a using block would.
      MD5 md5Hash = MD5.Create();
      try
        {
        // A null profileName or deviceID becomes an empty string in the concatenation, so two null
        // arguments hash the text "#" instead of throwing.
        string input = profileName + "#" + deviceID;
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        // The 16 MD5 bytes are written as two lowercase hex digits each, giving 32 characters.
        for (int i = 0; i < data.Length; i++)
          sb.Append(data[i].ToString("x2"));
        }
      finally
        {
        if (md5Hash != null)
         ((IDisposable)md5Hash).Dispose();
        }
      return (sb.ToString());
      }
    /// <summary>
    /// testet, ob das MD5 Hash für den Namen identisch ist.
    /// </summary>
    /// <param name="profileName">Name des WLAN Profiles</param>
    /// <param name="deviceID">ID des Rechners, auf dem das WLAN Profil gefundn werden kann.</param>
    /// <param name="hash">Hash Key</param>
    /// <returns></returns>
    private static bool VerifyMd5Hash(string profileName, string deviceID, string hash)
      {
      // Hash compute vom Profilnamen
      string resulthash = ComputeMD5Hash(profileName, deviceID);
      // Case is ignored so that keys stored in uppercase hex still verify.
      StringComparer comparer = StringComparer.OrdinalIgnoreCase;
      return (comparer.Compare(resulthash, hash) == 0);
      }

    /// <summary>
    /// Standard ToString Override
    /// </summary>
    /// <returns>kurze Beschreibung des objects.</returns>
    public override string ToString()
      {
      // Null name or device is shown as "???".
      return (Name ?? "???") + ", " + (DeviceID ?? "???") + ";";
      }

    /// <summary>
    /// Gibt eine Ausführliche Beschreibung des Objects im Ergebnis zurück (nur für Anzeigezwecke vorgesehen)
    /// </summary>
    /// <returns>Ausführliche Beschreibung</returns>
    public override string ToExtString()
      {
      return string.Format("Name: {0}, DeviceID {1}, SSID: {2}, Type: {3}, Mode: {4}", Name, DeviceID, SSID, this.ConnectionType.ToString(), this.ConnectionMode.ToString());
      }

    /// <summary>
    /// testet, ob das source und target Object (DevIDMD5Hash_Key) ident sind.
    /// </summary>
    /// <param name="source">Objekt zum vergleichen</param>
    /// <returns>true, falls gleich</returns>
    public bool DBEqual(CMIOB_WLanProfile source)
      {
      // This throws NullReferenceException if this object's key is null, for example after the
      // parameterless constructor.
      return this.DevIDNameMD5Hash_Key.Equals(source.DevIDNameMD5Hash_Key, StringComparison.OrdinalIgnoreCase);
      }

    /// <summary>
    /// Mischt die vorhandenen Informationen mit neu gelesenen
    /// </summary>
    /// <param name="source">CMIOB_WLanProfile Werte</param>
    /// <returns>Merge Info</returns>
    public int Merge(CMIOB_WLanProfile source)
      {
      // The ch calls add their results to mergeInfo through ref. DevIDNameMD5Hash_Key is not
      // merged because it is the identity; Name and DeviceID are merged even though they feed that
      // hash, so the key is not recomputed here.
      int mergeInfo = 0;

      Name = ch(Name, source.Name, ref mergeInfo);
      DeviceID = ch(DeviceID, source.DeviceID, ref mergeInfo);
      DeviceName = ch(DeviceName, source.DeviceName, ref mergeInfo);
      DeviceGUID = ch(DeviceGUID, source.DeviceGUID, ref mergeInfo);
      SSID = ch(SSID, source.SSID, ref mergeInfo);
      ConnectionType = ch(ConnectionType, source.ConnectionType, ref mergeInfo);
      ConnectionMode = ch(ConnectionMode, source.ConnectionMode, ref mergeInfo);
      Authentication = ch(Authentication, source.Authentication, ref mergeInfo);
      Encryption = ch(Encryption, source.Encryption, ref mergeInfo);
      SharedKeyType = ch(SharedKeyType, source.SharedKeyType, ref mergeInfo);
      SharedKeyProtected = ch(SharedKeyProtected, source.SharedKeyProtected, ref mergeInfo);
      KeyIndex = ch(KeyIndex, source.KeyIndex, ref mergeInfo);
      ProfileFlags = ch(ProfileFlags, source.ProfileFlags, ref mergeInfo);
      AccessFlags = ch(AccessFlags, source.AccessFlags, ref mergeInfo);
      NonBroadcast = ch(NonBroadcast, source.NonBroadcast, ref mergeInfo);
      ProfilePosition = ch(ProfilePosition, source.ProfilePosition, ref mergeInfo);
      Rssi = ch(Rssi, source.Rssi, ref mergeInfo);
      Availability = ch(Availability, source.Availability, ref mergeInfo);
      MatchingBssid = ch(MatchingBssid, source.MatchingBssid, ref mergeInfo);
      IsHotspot = ch(IsHotspot, source.IsHotspot, ref mergeInfo);
      HotspotAuth = ch(HotspotAuth, source.HotspotAuth, ref mergeInfo);
      HotspotCountryList = ch(HotspotCountryList, source.HotspotCountryList, ref mergeInfo);

      // The base class merge runs after the profile fields, using the same accumulator.
      Merge(source, ref mergeInfo);
      return mergeInfo;
      }
    /// <summary>
    /// Initialisierung der DB-Werte (CMIOB_WLanProfile)
    /// </summary>
    public override void DBInit()
      {
      base.DBInit();
      // The database record starts with Rssi -120 as a low value that real readings replace.
      Rssi = -120;
      }

    /// <summary>
    /// These methods and their calls are compiled away unless SHOWMERGEREASON is defined.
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
