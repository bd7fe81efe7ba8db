using System.Linq;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;
using ObmeRia.View.Controls;

namespace ObmeRia
{
    /// <summary>
    /// Dial-up (ISDN/modem) and DSL (PPPoE) entries of the RAS phone book with their access data.
    /// Access data come in two styles: the provider's style, a user name built from the line ID
    /// (Anschlusskennung, 12 digits), the access number (Zugangsnummer, 1-12 digits) and the
    /// co-user number (Mitbenutzernummer, 1-4 digits) as "line#access#couser@oblenor.de" with a
    /// personal password (Kennwort); or any other user name with its password.
    /// </summary>
    public static class DialerHelper
    {
        public enum BuildRasCredReturn
        {
            ok,
            anschlusskFalsch,
            zugangsnummerFalsch,
            mitbenutzernummerFalsch,
            usernameMissing,
            passwordMissing
        }

        private const string ProviderDomain = "@oblenor.de";
        private const int LineIdLength = 12;
        private const int AccessNumberMaxLength = 12;
        private const int CoUserMaxLength = 4;

        /// <summary>
        /// Writes a DSL entry with its access data. Unless overrideExisting, an existing entry of
        /// that name is left alone and ERROR_ALREADY_EXISTS is returned.
        /// </summary>
        public static RasError GenerateDslEntry(string phonebook, string entryName, RasEntry entry, bool overrideExisting, RasCredentials credentials)
        {
            entry.dwType = RasEntryTypes.RASET_Broadband;
            return GenerateEntry(phonebook, entryName, entry, overrideExisting, credentials);
        }

        /// <summary>
        /// Writes an ISDN or modem entry with its access data, as GenerateDslEntry.
        /// </summary>
        public static RasError GenerateIsdnOrModemEntry(string phonebook, string entryName, RasEntry entry, bool overrideExisting, RasCredentials credentials)
        {
            entry.dwType = RasEntryTypes.RASET_Phone;
            return GenerateEntry(phonebook, entryName, entry, overrideExisting, credentials);
        }

        private static RasError GenerateEntry(string phonebook, string entryName, RasEntry entry, bool overrideExisting, RasCredentials credentials)
        {
            if (!overrideExisting)
            {
                RasEntry existing = new RasEntry();
                string[] devices = null;
                if (RasHelper.RasGetEntryProperties(phonebook, entryName, ref existing, ref devices) == RasError.ERROR_SUCCESS)
                    return (RasError)(uint)Win32ErrorCode.ERROR_ALREADY_EXISTS;
            }
            RasError error = RasHelper.RasSetEntryProperties(phonebook, entryName, entry);
            if (error != RasError.ERROR_SUCCESS || credentials == null)
                return error;
            // without a new password the stored one stays: only the user name is written then
            if (credentials.szPassword == null)
            {
                RasCredentials stored = new RasCredentials();
                if (RasHelper.RasGetCredentials(phonebook, entryName, ref stored) == RasError.ERROR_SUCCESS)
                    credentials = new RasCredentials { szUserName = credentials.szUserName, szPassword = stored.szPassword };
            }
            return RasHelper.RasSetCredentials(phonebook, entryName, credentials, false);
        }

        /// <summary>
        /// Reads a DSL entry and its access data; ERROR_DEVICE_DOES_NOT_EXIST when the entry does
        /// not use a PPPoE device.
        /// </summary>
        public static RasError GetDslRasEntryData(string phonebook, string entryName, ref RasEntry entry, ref RasCredentials credentials)
        {
            return GetEntryData(phonebook, entryName, true, ref entry, ref credentials);
        }

        /// <summary>
        /// Reads an ISDN or modem entry and its access data; ERROR_DEVICE_DOES_NOT_EXIST when the
        /// entry uses a PPPoE device.
        /// </summary>
        public static RasError GetIsdnOrModemRasEntryData(string phonebook, string entryName, ref RasEntry entry, ref RasCredentials credentials)
        {
            return GetEntryData(phonebook, entryName, false, ref entry, ref credentials);
        }

        private static RasError GetEntryData(string phonebook, string entryName, bool dsl, ref RasEntry entry, ref RasCredentials credentials)
        {
            RasEntry read = new RasEntry();
            string[] devices = null;
            RasError error = RasHelper.RasGetEntryProperties(phonebook, entryName, ref read, ref devices);
            if (error != RasError.ERROR_SUCCESS)
                return error;
            if (RasHelper.RasIsPppoeType(read.szDeviceType) != dsl)
                return RasError.ERROR_DEVICE_DOES_NOT_EXIST;
            RasCredentials creds = new RasCredentials();
            error = RasHelper.RasGetCredentials(phonebook, entryName, ref creds);
            if (error != RasError.ERROR_SUCCESS)
                return error;
            entry = read;
            credentials = creds;
            return RasError.ERROR_SUCCESS;
        }

        /// <summary>
        /// Fills the input fields from stored access data: the provider's style when the user name
        /// has its form (on a DSL entry it must end with the provider's domain), else user name and
        /// password. A stored password is not shown; PasswordExists tells that there is one.
        /// </summary>
        public static void AnalyzeRasCredentials(bool dsl, RasCredentials credentials, ref UsernamePwInputDatabinding inOut)
        {
            if (inOut == null)
                inOut = new UsernamePwInputDatabinding();
            string user = credentials != null ? credentials.szUserName ?? string.Empty : string.Empty;
            bool passwordExists = credentials != null && !string.IsNullOrEmpty(credentials.szPassword);

            string lineId, accessNumber, coUser;
            if (SplitProviderUserName(user, dsl, out lineId, out accessNumber, out coUser))
            {
                inOut.IsBrirenixStyle.Value = true;
                inOut.Kennung.Value = lineId;
                inOut.MelroBexNr.Value = accessNumber;
                inOut.Suffix.Value = coUser;
                inOut.Kennwort.Value = null;
                inOut.ExistingKennwortWasChanged.Value = false;
            }
            else
            {
                inOut.IsBrirenixStyle.Value = false;
                inOut.UserName.Value = user;
                inOut.Passwd.Value = null;
                inOut.ExistingPasswdWasChanged.Value = false;
            }
            inOut.PasswordExists.Value = passwordExists;
        }

        /// <summary>
        /// Checks the input fields and builds the access data to store. A password that exists
        /// and was not changed is left out (szPassword null), so the stored one stays.
        /// </summary>
        public static BuildRasCredReturn BuildRasCredentials(UsernamePwInputDatabinding input, ref RasCredentials credentials)
        {
            bool passwordExists = input.PasswordExists.Value == true;
            if (input.IsBrirenixStyle.Value != false)
            {
                string lineId = Trim(input.Kennung.Value);
                string accessNumber = Trim(input.MelroBexNr.Value);
                string coUser = Trim(input.Suffix.Value);
                if (lineId.Length != LineIdLength || !IsDigits(lineId))
                    return BuildRasCredReturn.anschlusskFalsch;
                if (accessNumber.Length == 0 || accessNumber.Length > AccessNumberMaxLength || !IsDigits(accessNumber))
                    return BuildRasCredReturn.zugangsnummerFalsch;
                if (coUser.Length == 0 || coUser.Length > CoUserMaxLength || !IsDigits(coUser))
                    return BuildRasCredReturn.mitbenutzernummerFalsch;
                string password = input.Kennwort.Value;
                bool keepPassword = passwordExists && !input.ExistingKennwortWasChanged.Value;
                if (string.IsNullOrEmpty(password) && !keepPassword)
                    return BuildRasCredReturn.passwordMissing;
                credentials = new RasCredentials
                {
                    szUserName = lineId + "#" + accessNumber + "#" + coUser + ProviderDomain,
                    szPassword = keepPassword && string.IsNullOrEmpty(password) ? null : password
                };
            }
            else
            {
                string user = Trim(input.UserName.Value);
                if (user.Length == 0)
                    return BuildRasCredReturn.usernameMissing;
                string password = input.Passwd.Value;
                bool keepPassword = passwordExists && !input.ExistingPasswdWasChanged.Value;
                if (string.IsNullOrEmpty(password) && !keepPassword)
                    return BuildRasCredReturn.passwordMissing;
                credentials = new RasCredentials
                {
                    szUserName = user,
                    szPassword = keepPassword && string.IsNullOrEmpty(password) ? null : password
                };
            }
            return BuildRasCredReturn.ok;
        }

        /// <summary>
        /// Splits "line[#]access#couser[@oblenor.de]" (the domain is required for DSL); false for
        /// any other user name.
        /// </summary>
        private static bool SplitProviderUserName(string user, bool domainRequired, out string lineId, out string accessNumber, out string coUser)
        {
            lineId = accessNumber = coUser = null;
            string name = user;
            if (name.EndsWith(ProviderDomain, System.StringComparison.OrdinalIgnoreCase))
                name = name.Substring(0, name.Length - ProviderDomain.Length);
            else if (domainRequired)
                return false;
            if (name.Length <= LineIdLength || !IsDigits(name.Substring(0, LineIdLength)))
                return false;
            string rest = name.Substring(LineIdLength).TrimStart('#');
            int hash = rest.LastIndexOf('#');
            string access = hash >= 0 ? rest.Substring(0, hash) : (rest.Length > AccessNumberMaxLength ? rest.Substring(0, AccessNumberMaxLength) : null);
            string co = hash >= 0 ? rest.Substring(hash + 1) : (access != null ? rest.Substring(access.Length) : null);
            if (access == null || access.Length == 0 || access.Length > AccessNumberMaxLength || !IsDigits(access)
                || co.Length == 0 || co.Length > CoUserMaxLength || !IsDigits(co))
                return false;
            lineId = name.Substring(0, LineIdLength);
            accessNumber = access;
            coUser = co;
            return true;
        }

        private static string Trim(string value)
        {
            return value == null ? string.Empty : value.Trim();
        }

        private static bool IsDigits(string value)
        {
            return value.Length > 0 && value.All(char.IsDigit);
        }
    }
}
