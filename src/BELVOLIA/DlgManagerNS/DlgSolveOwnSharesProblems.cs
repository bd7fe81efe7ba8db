/*
 * Opens the share troubleshooting dialog and returns the SolveOwnSharesProblemsResult that the
 * dialog leaves on its parameter. The constructor pairs a new parameter (start mode, Online
 * Manager title, visible button bar, fixed size) with a DlgManager for the owner. The parameter
 * object is the only channel for the result: ShowDialog reads its Result once the manager's
 * ShowDialog returns. Init and ShowDialog are both public, so a caller can run the steps itself
 * instead of using Show, but it then also takes on the Cleanup call that Show makes.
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
    /// <summary>
    /// Share troubleshooting dialog; returns the result the dialog writes into its parameter.
    /// </summary>
    public class DlgSolveOwnSharesProblems : DlgStarterBase
    {
        /// <summary>
        /// ShowDialog reads Result from this field, so it must be the instance given to the
        /// manager.
        /// </summary>
        private DlgSolveOwnSharesProblemsParameter _parameter;

        public DlgSolveOwnSharesProblems(Window owner)
        {
            _parameter = new DlgSolveOwnSharesProblemsParameter();
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        public SolveOwnSharesProblemsResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            // If the dialog wrote nothing, this is the None default from the parameter
            // constructor.
            return _parameter.Result;
        }

        static public SolveOwnSharesProblemsResult Show(Window owner)
        {
            SolveOwnSharesProblemsResult result = SolveOwnSharesProblemsResult.None;
            DlgSolveOwnSharesProblems dlg = new DlgSolveOwnSharesProblems(owner);
            // The dialog is shown only when Init succeeds; Cleanup always follows.
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }
    }

    public class DlgSolveOwnSharesProblemsParameter : DlgManagerParameter
    {
        public SolveOwnSharesProblemsResult Result { get; set; }

        public DlgSolveOwnSharesProblemsParameter()
        {
            _startMode = DlgManagerStartMode.DlgSolveOwnSharesProblems;
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            _windowTitle = "Online Manager";
            // Starting at None lets a close without any outcome map to None.
            Result = SolveOwnSharesProblemsResult.None;
            // Fixed 500 by 290 window, the same size as the WLAN troubleshooting dialog.
            SizeToContent = SizeToContent.Manual;
            Width = 500;
            Height = 290;
        }
    }
}
