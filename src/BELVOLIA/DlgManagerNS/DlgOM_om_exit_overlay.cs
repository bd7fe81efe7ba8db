/*
 * Shows an overlay dialog sized from its owner through the shared DlgManager and returns the
 * dialog's choice. The choice is read from the public _resultDiscarding field of the parameter
 * after ShowDialog returns. Both the parameter and Show start from Canceled rather than None, so
 * any path on which the dialog writes no choice reads as Canceled.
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
    public class DlgOM_om_exit_overlay : DlgStarterBase
    {
        private DlgOM_om_exit_overlayParameter _parameter;

        public DlgOM_om_exit_overlay(Window owner)
        {
            _parameter = new DlgOM_om_exit_overlayParameter(owner);
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        public DlgOM_om_exit_overlayResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            return _parameter._resultDiscarding;
        }

        static public DlgOM_om_exit_overlayResult Show(Window owner)
        {
            // Overwritten by ShowDialog below; it stays Canceled when Init fails and no dialog is
            // shown.
            DlgOM_om_exit_overlayResult result = DlgOM_om_exit_overlayResult.Canceled;
            DlgOM_om_exit_overlay dlg = new DlgOM_om_exit_overlay(owner);
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }
    }

    public class DlgOM_om_exit_overlayParameter : DlgManagerParameter
    {
        public DlgOM_om_exit_overlayResult _resultDiscarding;

        public DlgOM_om_exit_overlayParameter(Window owner)
        {
            _startMode = DlgManagerStartMode.DlgOM_om_exit_overlay;
            // Canceled is what ShowDialog returns if the dialog closes without writing a choice.
            _resultDiscarding = DlgOM_om_exit_overlayResult.Canceled;
            _windowTitle = "Online Manager";
            _buttonBarVisibility = System.Windows.Visibility.Visible;

            SizeToContent = SizeToContent.Height;
            // The width matches the owner's and the height starts at the owner's height and grows
            // with the content; an owner that is not yet laid out gives 0 for both.
            Width = owner.ActualWidth;
            MinHeight = owner.ActualHeight;
        }
    }
}
