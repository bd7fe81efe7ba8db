/*
 * Opens the dialog in the DlgSolveWlanProblems start mode through the shared DlgManager and
 * returns its SolveWlanProblemsResult. ShowDialog is protected, so outside subclasses the static
 * Show is the way to display it. Show creates the starter, runs Init, shows the dialog only on
 * success, reads the result from the parameter and then runs Cleanup.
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
    public class DlgSolveWlanProblems : DlgStarterBase
    {
        private DlgSolveWlanProblemsParameter _parameter;

        public DlgSolveWlanProblems(Window owner)
        {
            _parameter = new DlgSolveWlanProblemsParameter();
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        protected SolveWlanProblemsResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            // Read after the modal call returns; the value stays None unless the dialog set it.
            return _parameter.Result;
        }

        static public SolveWlanProblemsResult Show(Window owner)
        {
            SolveWlanProblemsResult result = SolveWlanProblemsResult.None;
            DlgSolveWlanProblems dlg = new DlgSolveWlanProblems(owner);
            // None is returned if Init fails or the dialog sets no result.
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }
    }

    public class DlgSolveWlanProblemsParameter : DlgManagerParameter
    {
        public SolveWlanProblemsResult Result { get; set; }

        public DlgSolveWlanProblemsParameter()
        {
            _startMode = DlgManagerStartMode.DlgSolveWlanProblems;
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            _windowTitle = "Online Manager";
            Result = SolveWlanProblemsResult.None;
            // Fixed window of 500 by 290 that the content does not resize.
            SizeToContent = SizeToContent.Manual;
            Width = 500;
            Height = 290;
        }
    }
}
