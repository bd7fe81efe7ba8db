/*
 * Holds one MViewType wrapper for each value the UsernamePwInput control exposes for binding, all
 * created in the constructor so no wrapper property starts out null.
 */
namespace ObmeRia.View.Controls
{
    using ObmeRia.MView.DatabindingHelper;

    public class UsernamePwInputDatabinding
    {
        public MViewType<string> UserName { get; set; }
        public MViewType<string> Passwd { get; set; }
        public MViewType<string> MelroBexNr { get; set; }
        public MViewType<string> Suffix { get; set; }
        public MViewType<string> Kennwort { get; set; }
        public MViewType<string> Kennung { get; set; }
        public MViewType<bool?> IsBrirenixStyle { get; set; }
        public MViewType<bool?> PasswordExists { get; set; }
        public MViewType<bool> ExistingPasswdWasChanged { get; set; }
        public MViewType<bool> ExistingKennwortWasChanged { get; set; }

        /// <summary>
        /// IsBrirenixStyle is constructed with true and the two change flags with false, which
        /// matches what the control reads before anything is bound; the string values and
        /// PasswordExists are constructed with null.
        /// </summary>
        public UsernamePwInputDatabinding()
        {
            UserName = new MViewType<string>(null);
            Passwd = new MViewType<string>(null);
            MelroBexNr = new MViewType<string>(null);
            Suffix = new MViewType<string>(null);
            Kennwort = new MViewType<string>(null);
            Kennung = new MViewType<string>(null);
            IsBrirenixStyle = new MViewType<bool?>(true);
            PasswordExists = new MViewType<bool?>(null);
            ExistingPasswdWasChanged = new MViewType<bool>(false);
            ExistingKennwortWasChanged = new MViewType<bool>(false);
        }
    }
}
