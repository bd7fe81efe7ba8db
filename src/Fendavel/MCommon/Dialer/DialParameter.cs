using System;
using System.Xml;
using Fendavel.MSystemHlp.WLAN;
using Common;
using Fendavel.MSystemHlp.Mbn;

namespace MCommon.Dialer
{
	/// <summary>
	/// Einfache Datenstruktur für alle Daten, die das Dial-engine braucht
	/// </summary>
	public class DialParameter
	{
		/// <summary>
		/// Name des Telephonie-Eintrags oder Mbn-Profils dem Interface zuweisen
		/// </summary>
		public string ProfileName
		{
			// Required by the Mbn precheck; a null or empty name fails it with a parameter error.
			get; set;
		}
		/// <summary>
		/// ID der MBN-Schnittstelle
		/// </summary>
		public string MbnInterfaceID
		{
			// Needed by the Mbn engine for every call; a null or empty ID fails both the precheck
			// and Dial with a parameter error.
			get; set;
		}
		/// <summary>
		/// Bereitschaftszustand des MBN-Modems
		/// </summary>
		public MbnReadyState MbnReadyState
		{
			// Not read by MbnDialEngine, which asks the modem for the current state itself.
			get; set;
		}

		/// <summary>
		/// UUID der WLAN-Schnittstelle
		/// </summary>
		public Guid? WLanGuid
		{
			get; set;
		}
		public string DeviceName
		{
			get; set;
		}
		/// <summary>
		/// Unsigned, while DialResult keeps the same key as int.
		/// </summary>
		public uint DialRequestReferer
		{
			get; set;
		}
		public string EMailUser
		{
			get; set;
		}
		public string EMailKennwort
		{
			get; set;
		}
		public bool VPNClientafterDial
		{
			get; set;
		}
		public WlanHotspotAuthentication HotspotAuth
		{
			get; set;
		}
		/// <summary>
		/// Protokolldatei für WISPr-Nachweise
		/// </summary>
		public string DialProtocolFileName
		{
			get; set;
		}
		/// <summary>
		/// Rohdaten der Einwahlprofils
		/// </summary>
		public System.Xml.XmlDocument Document
		{
			// May be null; nothing here fills it.
			get; set;
		}
		/// <summary>
		/// Hotspot gefunden im Verzeichnis
		/// </summary>
		public HotSpotType HotSpotTyp
		{
			get; set;
		}
		/// <summary>
		/// gehört zum HotSpot DNS-Eintrag
		/// </summary>
		public string DNSHostReference
		{
			get; set;
		}
		/// <summary>
		/// Hotspot gefunden im Verzeichnis
		/// </summary>
		public string HotSpotName
		{
			get; set;
		}
		/// <summary>
		/// HostSpot gefunden im Verzeichnis
		/// </summary>
		public string HotSpotSSID
		{
			get; set;
		}
		/// <summary>
		///  HotSpot gefunden im Verzeichnis
		/// </summary>
		public bool IsBrirenix_FON_Hotspot
		{
			get; set;
		}
	}
}
