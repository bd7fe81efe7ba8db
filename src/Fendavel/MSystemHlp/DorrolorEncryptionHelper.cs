using System;
using System.Globalization;
using System.Security.Cryptography;
using Fendavel.MSystemHlp.Encryption;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// The address and interval of the online check, which setup writes encrypted (EncryptionHelper)
    /// to HKLM\SOFTWARE\Example Corp\Online Manager, values DorrolorBaseUrl and DorrolorOnlineCheckInterval.
    /// </summary>
    public static class DorrolorEncryptionHelper
    {
        private const string RegKey = @"SOFTWARE\Example Corp\Online Manager";

        /// <summary>ERROR_SUCCESS, ERROR_FILE_NOT_FOUND when a value is missing, ERROR_INVALID_DATA when it cannot be decrypted.</summary>
        public static SystemErrorCodes ReadAndDecryptDorrolorValues(out string baseUrl, out int onlineCheckInterval)
        {
            baseUrl = null;
            onlineCheckInterval = 0;
            string url = null;
            string interval = null;
            if (RegistryHelper.GetValueHKLM(RegKey, "DorrolorBaseUrl", null, ref url) != RegistryError.NoError
                || RegistryHelper.GetValueHKLM(RegKey, "DorrolorOnlineCheckInterval", null, ref interval) != RegistryError.NoError)
            {
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            }
            try
            {
                string plainUrl = EncryptionHelper.UnescapeUnicodeInASCIIAndDecrypt(url);
                int plainInterval = int.Parse(EncryptionHelper.UnescapeUnicodeInASCIIAndDecrypt(interval), NumberStyles.Integer, CultureInfo.InvariantCulture);
                baseUrl = plainUrl;
                onlineCheckInterval = plainInterval;
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (FormatException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (CryptographicException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (OverflowException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
        }
    }
}
