/*
 * Carries the password dialog's inputs (title, header, router, option, wrong user name) to the
 * dialog, and its outputs (result, user name, password, save flag) back to DlgPassword.
 */
using System.Windows;
using ObmeRia.MView;
using DlgManagerNS.Shared.View.Helper;
using DlgManagerNS.Shared.MView;

namespace DlgManagerNS
{
    public class DlgPasswordParameter : DlgManagerParameter
    {
        public DlgPasswordResult Result { get; set; }
        public string Header { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
        public string current_wrong_Username { get; set; }
        public VMDRouter Router { get; set; }
        public DlgManagerNS.DlgPassword.DlgPassword_Option dlgOption { get; set; }

        public bool _saveinConfigIfsuccess;

        public DlgPasswordParameter()
            : base()
        {
            // Fixes the start mode to the password dialog and sets a manual 500 by 470 size with
            // the button bar hidden.
            _startMode = DlgManagerStartMode.DlgPassword;

            _windowTitle = "Online Manager";
            SizeToContent = System.Windows.SizeToContent.Manual;
            Width = 500;
            Height = 470;

            _buttonBarVisibility = System.Windows.Visibility.Hidden;
        }
    }
}
