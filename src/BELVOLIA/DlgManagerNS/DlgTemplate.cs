/*
 * Shows a dialog in the DlgTemplate start mode through the shared DlgManager with a title and a
 * message, and returns the DlgTemplateResult the dialog stores on its parameter. The static Show
 * sets the text through SetErrorMessage before Init and shows the dialog only if Init succeeds. It
 * runs Cleanup in both cases and returns None when no dialog ran.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Fendavel.MSystemHlp;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;

namespace DlgManagerNS
{
    public class DlgTemplate : DlgStarterBase
    {
        private DlgTemplateParameter _parameter;

        public DlgTemplate(Window owner)
        {
            _parameter = new DlgTemplateParameter();
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        public DlgTemplateResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            return _parameter.dlgCnfRtrWlanResult;
        }

        public void SetErrorMessage(string title, string message)
        {
            _parameter.ErrorMessage = message;
            // The title is written to the same parameter the DlgManager already holds, replacing
            // the default "Error".
            _parameter._windowTitle = title;
        }

        public void SetErrorMessage(string title, string message, MessageBoxButton msgBoxButton, MessageBoxImage msgBoxImage)
        {
            SetErrorMessage(title, message);
        }

        public static DlgTemplateResult Show(Window owner, string title, string message, MessageBoxButton msgBoxButton, MessageBoxImage msgBoxImage)
        {
            DlgTemplateResult result = DlgTemplateResult.None;
            var dlg = new DlgTemplate(owner);
            dlg.SetErrorMessage(title, message, msgBoxButton, msgBoxImage);
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }

    }

    public class DlgTemplateParameter : DlgManagerParameter
    {
        public string ErrorMessage { get; set; }
        public DlgTemplateResult dlgCnfRtrWlanResult { get; set; }

        public DlgTemplateParameter()
        {
            _startMode = DlgManagerStartMode.DlgTemplate;
            _windowTitle = "Error";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            // Stays None unless the dialog changes it.
            dlgCnfRtrWlanResult = DlgTemplateResult.None;
        }
    }
}
