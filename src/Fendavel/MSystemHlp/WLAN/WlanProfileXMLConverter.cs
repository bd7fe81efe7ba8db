using System;
using System.Xml;
using System.Xml.Linq;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Converts between WLanProfile and the WLANProfile XML that wlanapi reads and writes
    /// (namespace http://www.microsoft.com/networking/WLAN/profile/v1).
    /// </summary>
    public static class WlanProfileXMLConverter
    {
        private static readonly XNamespace Ns = "http://www.microsoft.com/networking/WLAN/profile/v1";

        /// <summary>
        /// Fills a new profile from the XML; false (and the profile unchanged) when the XML is no
        /// WLANProfile or has no name or SSID.
        /// </summary>
        public static bool XMLToProfile(string xml, ref WLanProfile profile)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return false;
            }
            XElement root;
            try
            {
                root = XDocument.Parse(xml).Root;
            }
            catch (XmlException)
            {
                return false;
            }
            if (root == null || root.Name.LocalName != "WLANProfile")
            {
                return false;
            }
            XNamespace ns = root.Name.Namespace;
            XElement ssidConfig = root.Element(ns + "SSIDConfig");
            XElement ssid = ssidConfig?.Element(ns + "SSID");
            string name = (string)root.Element(ns + "name");
            string ssidName = (string)ssid?.Element(ns + "name");
            if (ssidName == null && ssid?.Element(ns + "hex") != null)
            {
                ssidName = WlanKeyConverterValidator.HexToAscii((string)ssid.Element(ns + "hex"));
            }
            if (name == null || ssidName == null)
            {
                return false;
            }

            WLanProfile p = new WLanProfile();
            p.Name = name;
            p.SSID = ssidName;
            p.NonBroadcast = IsTrue((string)ssidConfig.Element(ns + "nonBroadcast") ?? (string)root.Element(ns + "nonBroadcast"));
            p.ConnectionType = "IBSS".Equals((string)root.Element(ns + "connectionType"), StringComparison.OrdinalIgnoreCase) ? Dot11BssType.Independent : Dot11BssType.Infrastructure;
            p.ConnectionMode = "auto".Equals((string)root.Element(ns + "connectionMode"), StringComparison.OrdinalIgnoreCase) ? WLanProfileConnectionMode.Auto : WLanProfileConnectionMode.Manual;

            XElement security = root.Element(ns + "MSM")?.Element(ns + "security");
            XElement authEncryption = security?.Element(ns + "authEncryption");
            p.Authentication = ParseAuthentication((string)authEncryption?.Element(ns + "authentication"));
            p.Encryption = ParseEncryption((string)authEncryption?.Element(ns + "encryption"));
            XElement sharedKey = security?.Element(ns + "sharedKey");
            if (sharedKey != null)
            {
                p.SharedKeyProtected = IsTrue((string)sharedKey.Element(ns + "protected"));
                p.KeyMaterial = (string)sharedKey.Element(ns + "keyMaterial");
            }
            int keyIndex;
            if (int.TryParse((string)security?.Element(ns + "keyIndex"), out keyIndex))
            {
                p.KeyIndex = keyIndex;
            }
            profile = p;
            return true;
        }

        /// <summary>
        /// The WLANProfile XML of the profile, as WlanSetProfile takes it. A profile with encryption
        /// gets a shared key: a WEP key or a 64 digit hex key as networkKey, else a passPhrase.
        /// </summary>
        public static string ProfileToXML(WLanProfile profile)
        {
            XElement security = new XElement(Ns + "security",
                new XElement(Ns + "authEncryption",
                    new XElement(Ns + "authentication", AuthenticationName(profile.Authentication, profile.Encryption)),
                    new XElement(Ns + "encryption", EncryptionName(profile.Encryption)),
                    new XElement(Ns + "useOneX", "false")));
            if (profile.Encryption != Dot11CipherAlgorithm.None)
            {
                string key = profile.KeyMaterial ?? string.Empty;
                bool networkKey = IsWep(profile.Encryption) || (key.Length == 64 && WlanKeyConverterValidator.IsWpaOrWpa2Key(key) == WPAWPA2KeyValidationState.E_WPA_PSK_HexOK);
                security.Add(new XElement(Ns + "sharedKey",
                    new XElement(Ns + "keyType", networkKey ? "networkKey" : "passPhrase"),
                    new XElement(Ns + "protected", profile.SharedKeyProtected ? "true" : "false"),
                    new XElement(Ns + "keyMaterial", key)));
                if (IsWep(profile.Encryption))
                {
                    security.Add(new XElement(Ns + "keyIndex", profile.KeyIndex));
                }
            }

            XElement root = new XElement(Ns + "WLANProfile",
                new XElement(Ns + "name", profile.Name ?? profile.SSID),
                new XElement(Ns + "SSIDConfig",
                    new XElement(Ns + "SSID",
                        new XElement(Ns + "hex", WlanKeyConverterValidator.AsciiToHex(profile.SSID ?? string.Empty)),
                        new XElement(Ns + "name", profile.SSID ?? string.Empty)),
                    new XElement(Ns + "nonBroadcast", profile.NonBroadcast ? "true" : "false")),
                new XElement(Ns + "connectionType", profile.ConnectionType == Dot11BssType.Independent ? "IBSS" : "ESS"),
                new XElement(Ns + "connectionMode", profile.ConnectionMode == WLanProfileConnectionMode.Manual ? "manual" : "auto"),
                new XElement(Ns + "MSM", security));
            return new XDeclaration("1.0", null, null) + Environment.NewLine + root.ToString();
        }

        private static bool IsWep(Dot11CipherAlgorithm encryption)
        {
            return encryption == Dot11CipherAlgorithm.WEP || encryption == Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP40 || encryption == Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP104;
        }

        private static bool IsTrue(string value)
        {
            return "true".Equals(value, StringComparison.OrdinalIgnoreCase) || "1" == value;
        }

        private static string AuthenticationName(Dot11AuthAlgorithm authentication, Dot11CipherAlgorithm encryption)
        {
            switch (authentication)
            {
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_80211_SHARED_KEY: return "shared";
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_WPA: return "WPA";
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_WPA_PSK: return "WPAPSK";
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA: return "WPA2";
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA_PSK: return "WPA2PSK";
                default: return "open";
            }
        }

        private static Dot11AuthAlgorithm ParseAuthentication(string name)
        {
            switch ((name ?? string.Empty).ToUpperInvariant())
            {
                case "OPEN": return Dot11AuthAlgorithm.DOT11_AUTH_ALGO_80211_OPEN;
                case "SHARED": return Dot11AuthAlgorithm.DOT11_AUTH_ALGO_80211_SHARED_KEY;
                case "WPA": return Dot11AuthAlgorithm.DOT11_AUTH_ALGO_WPA;
                case "WPAPSK": return Dot11AuthAlgorithm.DOT11_AUTH_ALGO_WPA_PSK;
                case "WPA2": return Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA;
                case "WPA2PSK": return Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA_PSK;
                default: return Dot11AuthAlgorithm.DOT11_AUTH_ALGO_NONE;
            }
        }

        private static string EncryptionName(Dot11CipherAlgorithm encryption)
        {
            if (IsWep(encryption))
            {
                return "WEP";
            }
            switch (encryption)
            {
                case Dot11CipherAlgorithm.TKIP: return "TKIP";
                case Dot11CipherAlgorithm.CCMP: return "AES";
                default: return "none";
            }
        }

        private static Dot11CipherAlgorithm ParseEncryption(string name)
        {
            switch ((name ?? string.Empty).ToUpperInvariant())
            {
                case "WEP": return Dot11CipherAlgorithm.WEP;
                case "TKIP": return Dot11CipherAlgorithm.TKIP;
                case "AES": return Dot11CipherAlgorithm.CCMP;
                default: return Dot11CipherAlgorithm.None;
            }
        }
    }
}
