using System.Text.RegularExpressions;

namespace WizConnectionNS.Pages.PageCnfEMail {
    /// <summary>
    /// Checks the e-mail login entered on the e-mail page: one '@' with a name before it and a
    /// domain with at least one dot after it, no blanks.
    /// </summary>
    internal static class HelperValidateEMail {
        private static readonly Regex _address = new Regex(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$", RegexOptions.CultureInvariant);

        internal static bool ValidateEmail(string address) {
            return address != null && _address.IsMatch(address.Trim());
        }
    }
}
