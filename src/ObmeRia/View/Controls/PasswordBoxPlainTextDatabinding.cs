/*
 * Holds three observable values behind a password box bound as plain text: the password string,
 * which starts as null, a tri-state flag for whether a password exists, which starts unset, and a
 * flag for whether an existing password was changed.
 */
using ObmeRia.MView.DatabindingHelper;

namespace ObmeRia.View.Controls
{
    public class PasswordBoxPlainTextDatabinding
    {
        public MViewType<string> Passwd { get; set; }
        public MViewType<bool?> PasswordExists { get; set; }
        public MViewType<bool> ExistingPasswdWasChanged { get; set; }

        public PasswordBoxPlainTextDatabinding()
        {
            Passwd = new MViewType<string>(null);
            PasswordExists = new MViewType<bool?>(default(bool?));
            ExistingPasswdWasChanged = new MViewType<bool>(false);
        }

        public void ResetPasswordExists(bool targetValue)
        {
            // Clearing to null first means the next assignment always changes the value from null
            // to targetValue, even when the value already equalled targetValue.
            PasswordExists.Value = default(bool?);
            PasswordExists.Value = targetValue;
        }
    }
}
