/*
 * Holds the notification states that the router password dialogue applies: a neutral state and a
 * wrong-password state. Each state is a NewErrorDescription carrying a code and three named
 * settings: the warning text, the warning icon, and whether the message is listed in the dock. The
 * wrong-password text is looked up through the page's language resources when the class is first
 * used.
 */
using ObmeRia.View.Helper;

using BELVOLIA.Shared.MView;






namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    public class CnfRouterPwdDialogueNotifications
    {
        /// <summary>
        /// Static initializers run in textual order, so this page ID must stay above
        /// _WrongPassword, whose initializer reads it through GetRDEntry.
        /// </summary>
        private static int? _pageID = (int)BELVOLIA.Shared.View.Helper.PageIDApp.Card_Network_Speed_Pwd;

        #region NoError
        /// <summary>
        /// Clears all three settings (no text, no icon, not listed in the dock) and has an empty
        /// code. It is declared before _WrongPassword, which takes it as its first argument and
        /// would otherwise receive null.
        /// </summary>
        public static NewErrorDescription _NoError = new NewErrorDescription(
                                                                null,
                                                                "",
                                                                new ErrorSetting("IXAMLItemIs2kText",
                                                                null),
                                                                new ErrorSetting("IWarningboxMenuIcon",
                                                                null),
                                                                new ErrorSetting("IWarningboxMenuItemDockIsUsed",
                                                                false)
                                                                );
        #endregion


        public static NewErrorDescription _WrongPassword = new NewErrorDescription(
                                                                 _NoError,
                                                                "1015",
                                                                new ErrorSetting("IXAMLItemIs2kText",
                                                                    GetRDEntry("LM_ENUM_WARNING_LOGIN_FAILED")),                                         // Fehlermedlung
                                                                new ErrorSetting("IWarningboxMenuIcon",
                                                                    ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.LM_ENUM_IMG_WARNING_ICON_16PIX)), // Warnmeldung-Icon
                                                                new ErrorSetting("IWarningboxMenuItemDockIsUsed",
                                                                    true) // Warnmeldung wird in der Dock-Nachricht aufgeführt
                                                                );




        #region Locale-Ressource-Handler

        /// <summary>
        /// Resolves a resource key for this page's ID; the result is an object and is handed to
        /// ErrorSetting unchanged.
        /// </summary>
        private static object GetRDEntry(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
        }
        #endregion

    }

}
