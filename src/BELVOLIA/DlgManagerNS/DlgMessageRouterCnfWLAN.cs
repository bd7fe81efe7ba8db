/*
 * Shows a message-box style dialog through the shared DlgManager and returns the button the dialog
 * reports as a MessageBoxResult. The dialog is given a title, message text, button set and icon,
 * and optionally a WLAN profile. The static Show fills the parameter through SetErrorMessage
 * before Init, then shows the dialog only if Init succeeds, and runs Cleanup in both cases.
 * ProfileToWrite is only carried on the parameter here; its use lies with the dialog that reads
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Fendavel.MSystemHlp;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;
using Fendavel.MSystemHlp.WLAN;

namespace DlgManagerNS
{
    public class DlgMessageRouterCnfWLAN : DlgStarterBase
    {
        private DlgMessageRouterCnfWLANParameter _parameter;

        public DlgMessageRouterCnfWLAN(Window owner)
        {
            _parameter = new DlgMessageRouterCnfWLANParameter();
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        protected MessageBoxResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            // None unless the dialog set MsgBoxResult while it was open.
            return _parameter.MsgBoxResult;
        }

        /// <summary>
        /// This overload sets only the text and the title; button, image and profile keep whatever
        /// values the parameter already holds.
        /// </summary>
        public void SetErrorMessage(string title, string message)
        {
            _parameter.ErrorMessage = message;
            _parameter._windowTitle = title;
        }

        public void SetErrorMessage(string title, string message, MessageBoxButton msgBoxButton, MessageBoxImage msgBoxImage, WlanObleNorProfile profileToWrite = null)
        {
            SetErrorMessage(title, message);
            _parameter.MsgBoxButton = msgBoxButton;
            _parameter.MsgBoxImage = msgBoxImage;
            // Passing no profile stores null, which replaces any profile set by an earlier call.
            _parameter.ProfileToWrite = profileToWrite;
        }

        static public MessageBoxResult Show(Window owner, string title, string message, MessageBoxButton msgBoxButton, MessageBoxImage msgBoxImage, WlanObleNorProfile profileToWrite = null)
        {
            MessageBoxResult result = MessageBoxResult.None;
            DlgMessageRouterCnfWLAN dlg = new DlgMessageRouterCnfWLAN(owner);
            dlg.SetErrorMessage(title, message, msgBoxButton, msgBoxImage, profileToWrite);
            // When Init fails the result stays None, the same value a dialog gives if it closes
            // without setting a result.
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }

    }

    public class DlgMessageRouterCnfWLANParameter : DlgManagerParameter
    {
        public string ErrorMessage { get; set; }
        public MessageBoxButton MsgBoxButton { get; set; }
        public MessageBoxImage MsgBoxImage { get; set; }
        public MessageBoxResult MsgBoxResult { get; set; }
        public WlanObleNorProfile ProfileToWrite { get; set; }

        public DlgMessageRouterCnfWLANParameter()
        {
            _startMode = DlgManagerStartMode.DlgMessageRouterCnfWLAN;
            _windowTitle = "Online Manager";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            MsgBoxResult = MessageBoxResult.None;
            ProfileToWrite = null;
            SizeToContent = SizeToContent.Height;
            Width = 400;
            MinHeight = 150;
        }
    }
}
