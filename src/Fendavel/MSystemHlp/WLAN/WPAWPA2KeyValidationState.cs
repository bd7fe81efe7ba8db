namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Result of WlanKeyConverterValidator.IsWpaOrWpa2Key: a pass phrase has 8 to 63 printable ASCII characters,
    /// a raw key 64 hex digits. Names of the same result share one value.
    /// </summary>
    public enum WPAWPA2KeyValidationState
    {
        E_WPA_PSK_AsciiOK = 0,
        E_WPA_PSK_HexOK = 1,
        E_WPA_PSK_TooShort = 2,
        InvalidPhraseByLengthToShort = E_WPA_PSK_TooShort,
        TooShort = E_WPA_PSK_TooShort,
        ShortLengthKey = E_WPA_PSK_TooShort,
        E_WPA_PSK_TooLong = 3,
        InvalidPhraseByLengthToLong = E_WPA_PSK_TooLong,
        TooLong = E_WPA_PSK_TooLong,
        InvalidLength = E_WPA_PSK_TooLong,
        InvalidKey = E_WPA_PSK_TooLong,
        E_WPA_PSK_AsciiNonStandardChars = 4,
        InvalidPhraseByWrongChars = E_WPA_PSK_AsciiNonStandardChars,
        LongKeyContainsNotSupportedAscii = E_WPA_PSK_AsciiNonStandardChars,
        InvalidContent = E_WPA_PSK_AsciiNonStandardChars,
        LongKeyDoesNotContainsOnlyHexDigits = 5,
        InvalidKeyByWrongChars = LongKeyDoesNotContainsOnlyHexDigits,
        InvalidHexLength = LongKeyDoesNotContainsOnlyHexDigits
    }
}
