/*
 * Holds the fixed set of error descriptions used by the hotspot card's username and password
 * fields, each built once when the class is first used. C# runs static initialisers in the order
 * they are written, so _pageID and _NoError exist before the entries that use them. Each error
 * entry pairs a name key with three settings: a message looked up for this page through
 * GetRDEntry, the error image, and the flag set to true. The hotspot view model starts its
 * UserNameError and PwdError values from _NoError and swaps in these shared instances.
 */
using ObmeRia.View.Helper;
using static BELVOLIA.Shared.MView.TAHMVMStatic;

namespace BELVOLIA.OM2bPages.Card_Settings_Hotspot
{
    /// <summary>
    /// Shared error descriptions for the username and password fields; each non-empty entry starts
    /// from the no-error state and overrides the same three settings.
    /// </summary>
    public class CnfHotSpotPwdDialogueNotifications
    {
        /// <summary>
        /// Page id passed to the language resource manager when looking up the message texts.
        /// </summary>
        static int? _pageID = (int)BELVOLIA.Shared.View.Helper.PageIDApp.Card_Settings_Hotspot;
        /// <summary>
        /// Base state: no parent, empty name, empty text and image, and the flag off; every other
        /// entry passes this as its parent.
        /// </summary>
        public static NewErrorDescription _NoError = new NewErrorDescription(
                                        null
                                        , ""
                                        , new ErrorSetting(A.R.B(74659), null)
                                        , new ErrorSetting(A.R.B(74684), null)
                                        , new ErrorSetting(A.R.B(74721), false)
                                        );

        /// <summary>
        /// The username-too-short and password-too-short entries use the same message key, so both
        /// show the same text.
        /// </summary>
        public static NewErrorDescription _WrongUsernameToShort = new NewErrorDescription(
                                        _NoError
                                        , A.R.B(74738)
                                        , new ErrorSetting(A.R.B(74659), GetRDEntry(A.R.B(91926)))
                                        , new ErrorSetting(A.R.B(74684), ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Error))
                                        , new ErrorSetting(A.R.B(74721), true)
                                        );

        /// <summary>
        /// This is a separate object from the username-too-short entry, although it is built from
        /// identical arguments, including the same name key, image and flag.
        /// </summary>
        public static NewErrorDescription _WrongPasswordToShort = new NewErrorDescription(
                                        _NoError
                                        , A.R.B(74738)
                                        , new ErrorSetting(A.R.B(74659), GetRDEntry(A.R.B(91926)))
                                        , new ErrorSetting(A.R.B(74684), ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Error))
                                        , new ErrorSetting(A.R.B(74721), true)
                                        );

        /// <summary>
        /// The invalid-character username error differs from the too-short entries only in its
        /// message key. The parent, name key, image and flag are unchanged.
        /// </summary>
        public static NewErrorDescription _WrongUserNameCharacter = new NewErrorDescription(
                                        _NoError
                                        , A.R.B(74738)
                                        , new ErrorSetting(A.R.B(74659), GetRDEntry(A.R.B(91969)))
                                        , new ErrorSetting(A.R.B(74684), ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Error))
                                        , new ErrorSetting(A.R.B(74721), true)
                                        );

        /// <summary>
        /// The first of two "contains at" username errors. Each has its own message key, so the two
        /// username kinds can show different texts for the same rule.
        /// </summary>
        public static NewErrorDescription _WrongMobileUserNameContainsAt = new NewErrorDescription(
                                        _NoError
                                        , A.R.B(74738)
                                        , new ErrorSetting(A.R.B(74659), GetRDEntry(A.R.B(92014)))
                                        , new ErrorSetting(A.R.B(74684), ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Error))
                                        , new ErrorSetting(A.R.B(74721), true)
                                        );

        /// <summary>
        /// The second "contains at" username error. Only the message key differs from the entry
        /// above.
        /// </summary>
        public static NewErrorDescription _WrongOblenorUserNameContainsAt = new NewErrorDescription(
                                        _NoError
                                        , A.R.B(74738)
                                        , new ErrorSetting(A.R.B(74659), GetRDEntry(A.R.B(92073)))
                                        , new ErrorSetting(A.R.B(74684), ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Error))
                                        , new ErrorSetting(A.R.B(74721), true)
                                        );

        /// <summary>
        /// The character error for the "Pass" username kind. It follows the same pattern as the
        /// other entries and changes only the message key.
        /// </summary>
        public static NewErrorDescription _WrongPassUserNameCharacter = new NewErrorDescription(
                                        _NoError
                                        , A.R.B(74738)
                                        , new ErrorSetting(A.R.B(74659), GetRDEntry(A.R.B(92134)))
                                        , new ErrorSetting(A.R.B(74684), ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Error))
                                        , new ErrorSetting(A.R.B(74721), true)
                                        );

        /// <summary>
        /// The format error for the "Pass" username kind. Like every error entry here, it sets the
        /// image and turns the flag on.
        /// </summary>
        public static NewErrorDescription _WrongPassUserNameFormatError = new NewErrorDescription(
                                        _NoError
                                        , A.R.B(74738)
                                        , new ErrorSetting(A.R.B(74659), GetRDEntry(A.R.B(92181)))
                                        , new ErrorSetting(A.R.B(74684), ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.Image_OM2B_Error))
                                        , new ErrorSetting(A.R.B(74721), true)
                                        );

        /// <summary>
        /// Messages resolve once, when the static fields initialise, so a later language change
        /// does not update them.
        /// </summary>
        private static object GetRDEntry(string key)
        {
            // The nullable page id and the key go straight to the language resource manager, and
            // the object it returns becomes the value of the text setting. This call runs during
            // static initialisation, so the resource manager must be ready before the class is
            // first touched. Any exception thrown here reaches callers wrapped in a
            // TypeInitializationException.
            return ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
        }
    }
}
