/*
 * Opens the create-share dialog and hands back the CreateOwnShareResult that the dialog stores on
 * its parameter. The constructor pairs a new parameter (start mode, title, visible button bar,
 * fixed size) with a DlgManager for the owner. After the manager's ShowDialog returns, Result is
 * read back from that same parameter object. ShowDialog is protected, so code outside the class
 * hierarchy goes through the static Show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Fendavel.MSystemHlp;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;
using ObmeRia.MView;

namespace DlgManagerNS
{
    /// <summary>
    /// Create-share dialog: create, Init, show, Cleanup, and return the result written by the
    /// dialog.
    /// </summary>
    public class DlgCreateOwnShare : DlgStarterBase
    {
        /// <summary>
        /// ShowDialog must read Result from the same instance that the manager receives on the next
        /// lines.
        /// </summary>
        private DlgCreateOwnShareParameter _parameter;

        public DlgCreateOwnShare(Window owner)
        {
            _parameter = new DlgCreateOwnShareParameter();
            // _dlgManager is the inherited field that Init and ShowDialog act on.
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        protected CreateOwnShareResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            // Until the dialog writes Result, it holds the None default set in the parameter
            // constructor.
            return _parameter.Result;
        }

        static public CreateOwnShareResult Show(Window owner)
        {
            CreateOwnShareResult result = CreateOwnShareResult.None;
            DlgCreateOwnShare dlg = new DlgCreateOwnShare(owner);
            // None is returned if Init fails or the dialog sets no result.
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }
    }

    public class DlgCreateOwnShareParameter : DlgManagerParameter
    {
        public CreateOwnShareResult Result { get; set; }
        
        public DlgCreateOwnShareParameter()
        {
            _startMode = DlgManagerStartMode.DlgCreateOwnShare;
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            _windowTitle = "Online Manager";
            Result = CreateOwnShareResult.None;
            // Fixed 500 by 500 window.
            SizeToContent = SizeToContent.Manual;
            Width = 500;
            Height = 500;
        }
    }
}
