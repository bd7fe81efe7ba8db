/*
 * Asks the user to pick a router wiring option through the shared DlgManager and returns that
 * choice. The caller passes whether the link to the router is WLAN. That flag is written to the
 * parameter in the constructor, before the DlgManager is created, so the dialog can read it from
 * Init onward. The choice is read back from the same parameter after ShowDialog.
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
    public class DlgRouterWiringSelector : DlgStarterBase
    {
        private DlgRouterWiringSelectorParameter _parameter;

        public DlgRouterWiringSelector(Window owner, bool isConnectionToRouterWLAN)
        {
            _parameter = new DlgRouterWiringSelectorParameter();
            _parameter.IsWLANConnectionToRouter = isConnectionToRouterWLAN;
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        /// <summary>
        /// Public, so callers can also run Init, ShowDialog and Cleanup themselves; the static Show
        /// calls this only after Init returned true.
        /// </summary>
        public DlgRouterWiringSelectorResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            return _parameter.Result;
        }

        /// <summary>
        /// Runs create, Init, show, Cleanup in that order; None is returned if Init fails or the
        /// dialog sets no result.
        /// </summary>
        static public DlgRouterWiringSelectorResult Show(Window owner, bool isConnectionToRouterWLAN)
        {
            DlgRouterWiringSelectorResult result = DlgRouterWiringSelectorResult.None;
            DlgRouterWiringSelector dlg = new DlgRouterWiringSelector(owner, isConnectionToRouterWLAN);
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }
    }

    public class DlgRouterWiringSelectorParameter : DlgManagerParameter
    {
        public bool IsWLANConnectionToRouter { get; set; }
        public DlgRouterWiringSelectorResult Result { get; set; }
        
        public DlgRouterWiringSelectorParameter()
        {
            _startMode = DlgManagerStartMode.DlgRouterWiringSelector;
            _windowTitle = "Online Manager";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            Result = DlgRouterWiringSelectorResult.None;
            // Fixed window of 320 by 280 that the content does not resize.
            SizeToContent = SizeToContent.Manual;
            Width = 320;
            Height = 280;
        }
    }
}
