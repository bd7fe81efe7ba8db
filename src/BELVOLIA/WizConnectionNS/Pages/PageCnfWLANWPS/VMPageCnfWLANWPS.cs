/*
 * Holds the bindable state and the fixed notification texts for the WPS setup page. The
 * constructor creates the observable values and hooks Error, so each change decides again whether
 * the button hint is shown. The hint stays visible only while Error holds the NoError entry; any
 * error or cleanup entry collapses it. A routed command, bound through BindingCMDActivateWPS,
 * passes button presses on to the page logic. The nested class builds each notification once from
 * language resources looked up under this page's ID, and each one takes the shared empty Nothing
 * entry as its parent.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared.MView;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfWLANWPS
{
    public class VMPageCnfWLANWPS : VMPageBaseEx<VMLPageCnfWLANWPS, WizConnectionParameter>
    {
        #region Deklare variables

        #region MView related
        /// <summary>
        /// Current notification on the page; the handler attached in the constructor reacts to its
        /// PropertyChanged and adjusts the hint.
        /// </summary>
        public MViewType<NewErrorDescription> Error { get; set; }
        public MViewType<string> TitleWSSID { get; set; }
        public MViewType<Visibility> WPSButtonVisibility { get; set; }
        public MViewType<Visibility> WPSButtonHintVisibility { get; set; }

        #endregion

        #endregion

        #region ErrorChangedAdaptUI
        private void ErrorChangedAdaptUI(object sender, PropertyChangedEventArgs e)
        {
            // The hint depends only on whether Error equals the NoError entry. For example,
            // setting Error_TimeOut collapses it, and setting NoError again restores it.
            // CleanupNotification is not NoError either, so it also hides the hint.
            if (Error.Value == WPSDialogueNotifications.NoError)
                WPSButtonHintVisibility.Value = Visibility.Visible;
            else
                WPSButtonHintVisibility.Value = Visibility.Collapsed;
        }
        #endregion

        #region Command: Activate WPS
        /// <summary>
        /// Static, so views can refer to a single command instance; this view model is given as the
        /// owner type.
        /// </summary>
        public static readonly RoutedCommand CMDActivateWPS = new RoutedCommand("CMDActivateWPS", typeof(VMPageCnfWLANWPS));
        public CommandBinding BindingCMDActivateWPS { get; set; }

        /// <summary>
        /// Passes the press straight to the page logic; sender and event arguments are not used.
        /// </summary>
        public void HandleExecuteActivateWPS(object sender, ExecutedRoutedEventArgs e)
        {
            vml.ActivateByUIButton();
        }
        #endregion

        public VMPageCnfWLANWPS()
        {
            // Error starts at NoError before the handler is attached, so no change event fires
            // here. WPSButtonHintVisibility is then set to Visible explicitly to match that
            // starting state.
            Error = new MViewType<NewErrorDescription>(WPSDialogueNotifications.NoError);
            Error.PropertyChanged += ErrorChangedAdaptUI;
            // The resource entry comes back as object and is cast to string, so a non-string entry
            // would throw here.
            TitleWSSID = new MViewType<string>((string)WPSDialogueNotifications.GetRDEntry("TitleWSSID"));
            WPSButtonVisibility = new MViewType<Visibility>(Visibility.Visible);
            WPSButtonHintVisibility = new MViewType<Visibility>(Visibility.Visible);
            // Only an Executed handler is supplied; no CanExecute handler is given.
            BindingCMDActivateWPS = new CommandBinding(CMDActivateWPS, HandleExecuteActivateWPS);
        }

        public class WPSDialogueNotifications
        {
            /// <summary>
            /// Static initializers run in textual order, so this ID must be set before the
            /// notification fields below call GetRDEntry. It holds the page enum value cast to int.
            /// </summary>
            private static int? _pageID = (int)PageIDWizConnection.PageCnfWLANWPS;

            /// <summary>
            /// Looks the key up in the shared language resource manager under this page's ID. The
            /// keys used below match the field names.
            /// </summary>
            public static object GetRDEntry(string key)
            {
                return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
            }

            #region possible messages

            #region nothing to show

            /// <summary>
            /// Declared before every other entry because they all pass it as their parent, and a
            /// field declared later would still be null at that point. Both settings are null, so
            /// this entry shows neither text nor image.
            /// </summary>
            public static NewErrorDescription
                Nothing = new NewErrorDescription(null, "",
                        new ErrorSetting("notification", null),
                        new ErrorSetting("notification_image", null)
                        );
            #endregion
            #region Message from App 
            #region not an error message
            /// <summary>
            /// Shows the resource text without an image. The hint logic compares Error against this
            /// instance.
            /// </summary>
            public static NewErrorDescription
                NoError = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification", GetRDEntry("NoError")),
                        new ErrorSetting("notification_image", null)
                      );
            #endregion
            #region error messages
            /// <summary>
            /// Each error entry pairs the error image with its own resource text, looked up under a
            /// key equal to the field name.
            /// </summary>
            public static NewErrorDescription
                Error_ConfigFail = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_ConfigFail"))
                      );

            public static NewErrorDescription
                ErrorUndef = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("ErrorUndef"))
                      );

            public static NewErrorDescription
                Error_NotSupported = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_NotSupported"))
                      );
            
            public static NewErrorDescription
                Error_WPSAPNotDiscovered = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_WPSAPNotDiscovered"))
                      );
            public static NewErrorDescription
                Error_DeviceNotDiscovered = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_DeviceNotDiscovered"))
                      );
            public static NewErrorDescription
                Error_DeviceRemoved = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_DeviceRemoved"))
                      );
            public static NewErrorDescription
                Error_WlanApi = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_WlanApi"))
                      );
            
            public static NewErrorDescription
                Error_TimeOut = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_TimeOut"))
                      );
            public static NewErrorDescription
                Error_PushButtonNotPressed = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_PushButtonNotPressed"))
                      );
            public static NewErrorDescription
                Error_ProfileErrors = new NewErrorDescription(Nothing, "",
                        new ErrorSetting("notification_image", ImagesEnum.ErrorNotification),
                        new ErrorSetting("notification", GetRDEntry("Error_ProfileErrors"))
                      );
            #endregion

            #endregion

            #region Notifications related to WPS Button pressing

            /// <summary>
            /// Sets only the notification text to null and leaves the image setting out entirely.
            /// </summary>
            public static NewErrorDescription
                CleanupNotification = new NewErrorDescription(
                        Nothing, "",
                        new ErrorSetting("notification", null)
                      );
            #endregion

            #endregion
        }
    }
}
