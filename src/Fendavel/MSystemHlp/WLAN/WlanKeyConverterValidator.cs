using System;
using System.Globalization;
using System.Text;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Checks WLAN keys and converts WEP keys between their ASCII and hex forms.
    /// WEP: 5 or 13 ASCII characters (64/128 bit), or 10 or 26 hex digits.
    /// WPA/WPA2 PSK: a pass phrase of 8 to 63 printable ASCII characters, or a raw key of 64 hex digits.
    /// </summary>
    public static class WlanKeyConverterValidator
    {
        public static WPAWPA2KeyValidationState IsWpaOrWpa2Key(string key)
        {
            key = key ?? string.Empty;
            if (key.Length < 8)
            {
                return WPAWPA2KeyValidationState.E_WPA_PSK_TooShort;
            }
            if (key.Length > 64)
            {
                return WPAWPA2KeyValidationState.E_WPA_PSK_TooLong;
            }
            if (key.Length == 64)
            {
                return IsHex(key) ? WPAWPA2KeyValidationState.E_WPA_PSK_HexOK : WPAWPA2KeyValidationState.LongKeyDoesNotContainsOnlyHexDigits;
            }
            return IsPrintableAscii(key) ? WPAWPA2KeyValidationState.E_WPA_PSK_AsciiOK : WPAWPA2KeyValidationState.E_WPA_PSK_AsciiNonStandardChars;
        }

        public static bool IsWepKey(string key)
        {
            return IsWepKeyAscii(key) || IsWepKeyHex(key);
        }

        public static bool IsWepKey128Bit(string key)
        {
            return key != null && ((key.Length == 13 && IsPrintableAscii(key)) || (key.Length == 26 && IsHex(key)));
        }

        public static bool IsWepKeyAscii(string key)
        {
            return key != null && (key.Length == 5 || key.Length == 13) && IsPrintableAscii(key);
        }

        private static bool IsWepKeyHex(string key)
        {
            return key != null && (key.Length == 10 || key.Length == 26) && IsHex(key);
        }

        /// <summary>
        /// Each character becomes two upper-case hex digits ("abc" gives "616263").
        /// </summary>
        public static string AsciiToHex(string ascii)
        {
            if (ascii == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(ascii.Length * 2);
            foreach (char c in ascii)
            {
                sb.Append((c & 0xFF).ToString("X2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Two hex digits give one character; a string of odd length or with other characters gives
        /// an empty string.
        /// </summary>
        public static string HexToAscii(string hex)
        {
            if (hex == null)
            {
                return null;
            }
            if (hex.Length % 2 != 0 || !IsHex(hex))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(hex.Length / 2);
            for (int i = 0; i < hex.Length; i += 2)
            {
                sb.Append((char)int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        private static bool IsHex(string s)
        {
            foreach (char c in s)
            {
                if (!Uri.IsHexDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsPrintableAscii(string s)
        {
            foreach (char c in s)
            {
                if (c < 0x20 || c > 0x7E)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
