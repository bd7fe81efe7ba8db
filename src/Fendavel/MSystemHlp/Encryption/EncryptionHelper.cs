using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Fendavel.MSystemHlp.Encryption
{
    /// <summary>
    /// The encrypted values the update server publishes (updates.ini Data1_107/Data2_107) and the
    /// setup writes (online check address): AES-256-CBC with PKCS7 padding under the product key
    /// (SHA-256 of KeyPhrase); the 16-byte IV comes first. The bytes are written as characters
    /// 0-255, where every character outside printable ASCII (and the backslash) is written as
    /// "\uXXXX", so that the value fits into an ASCII file.
    /// </summary>
    public static class EncryptionHelper
    {
        private const string KeyPhrase = "Fendavel.MSystemHlp.Encryption.ProductKey";

        /// <summary>Turns the "\uXXXX" escapes back into characters, then decrypts. Throws FormatException or CryptographicException for a value that is no such text.</summary>
        public static string UnescapeUnicodeInASCIIAndDecrypt(string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            string raw = UnescapeUnicode(value);
            byte[] data = new byte[raw.Length];
            for (int i = 0; i < raw.Length; i++)
            {
                if (raw[i] > 0xFF)
                    throw new FormatException("Character out of the byte range at " + i);
                data[i] = (byte)raw[i];
            }
            return Decrypt(data);
        }

        internal static string UnescapeUnicode(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 6 <= value.Length && value[i + 1] == 'u')
                {
                    int code;
                    if (int.TryParse(value.Substring(i + 2, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                    {
                        sb.Append((char)code);
                        i += 5;
                        continue;
                    }
                }
                sb.Append(value[i]);
            }
            return sb.ToString();
        }

        private static string Decrypt(byte[] data)
        {
            if (data.Length < 32 || data.Length % 16 != 0)
                throw new CryptographicException("Not an encrypted value");
            using (SHA256 sha = SHA256.Create())
            using (Aes aes = Aes.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(KeyPhrase));
                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
