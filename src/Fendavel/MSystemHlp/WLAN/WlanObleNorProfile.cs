using System;
using System.Xml.Linq;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// The WLAN settings of a router as exported to and imported from a profile file: SSID, hidden SSID,
    /// encryption and the key of each encryption (four WEP key slots, KeyIndex marks the active one).
    /// The file is plain XML (WlanApiHelper.WlanGetObleNorProfile/WlanSetObleNorProfile).
    /// </summary>
    public class WlanObleNorProfile
    {
        private const string RootName = "RouterWlanProfile";

        public string SSID { get; set; }
        public bool SSIDHide { get; set; }
        public WLanObleNorEncryption Encryption { get; set; }
        public int KeyIndex { get; set; }
        public WlanObleNorWepKeyMode WepKeyMode { get; set; }
        public string[] WepKeyMaterial { get; private set; } = new string[4];
        public string WpaPskKeyMaterial { get; set; }
        public string Wpa2PskKeyMaterial { get; set; }
        public string WpaMixPskKeyMaterial { get; set; }

        /// <summary>
        /// The active WEP key as text: a key stored in hex is converted back.
        /// </summary>
        public string ActiveWepKeyAscii
        {
            get
            {
                if (KeyIndex < 0 || KeyIndex >= WepKeyMaterial.Length || WepKeyMaterial[KeyIndex] == null)
                {
                    return string.Empty;
                }
                string key = WepKeyMaterial[KeyIndex];
                return WepKeyMode == WlanObleNorWepKeyMode.Hexadecimal ? WlanKeyConverterValidator.HexToAscii(key) : key;
            }
        }

        internal XDocument Save()
        {
            XElement wep = new XElement("WepKeys", new XAttribute("Index", KeyIndex), new XAttribute("Mode", WepKeyMode));
            foreach (string key in WepKeyMaterial)
            {
                wep.Add(new XElement("Key", key ?? string.Empty));
            }
            return new XDocument(new XElement(RootName,
                new XElement("SSID", SSID ?? string.Empty),
                new XElement("SSIDHide", SSIDHide),
                new XElement("Encryption", Encryption),
                wep,
                new XElement("WpaPsk", WpaPskKeyMaterial ?? string.Empty),
                new XElement("Wpa2Psk", Wpa2PskKeyMaterial ?? string.Empty),
                new XElement("WpaMixPsk", WpaMixPskKeyMaterial ?? string.Empty)));
        }

        /// <summary>
        /// The profile of the document, or null when it is none or names no SSID or an unknown encryption.
        /// </summary>
        internal static WlanObleNorProfile Load(XDocument doc)
        {
            XElement root = doc.Root;
            WLanObleNorEncryption encryption;
            if (root == null || root.Name != RootName || root.Element("SSID") == null ||
                !Enum.TryParse((string)root.Element("Encryption"), out encryption))
            {
                return null;
            }
            WlanObleNorProfile p = new WlanObleNorProfile();
            p.SSID = (string)root.Element("SSID");
            p.SSIDHide = (bool?)root.Element("SSIDHide") ?? false;
            p.Encryption = encryption;
            XElement wep = root.Element("WepKeys");
            if (wep != null)
            {
                WlanObleNorWepKeyMode mode;
                p.KeyIndex = (int?)wep.Attribute("Index") ?? 0;
                p.WepKeyMode = Enum.TryParse((string)wep.Attribute("Mode"), out mode) ? mode : WlanObleNorWepKeyMode.Ascii;
                int i = 0;
                foreach (XElement key in wep.Elements("Key"))
                {
                    if (i < p.WepKeyMaterial.Length)
                    {
                        p.WepKeyMaterial[i++] = (string)key;
                    }
                }
            }
            p.WpaPskKeyMaterial = (string)root.Element("WpaPsk");
            p.Wpa2PskKeyMaterial = (string)root.Element("Wpa2Psk");
            p.WpaMixPskKeyMaterial = (string)root.Element("WpaMixPsk");
            return p;
        }
    }
}
