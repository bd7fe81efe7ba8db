/*
 * Opens a modal dialog in the connection-statistics start mode of the shared DlgManager and hands
 * back the result the dialog writes into its parameter object. The starter builds the parameter
 * first and gives it with the owner window to a new DlgManager. After ShowDialog returns it reads
 * the result off that same parameter instance, so the parameter is the only channel between caller
 * and dialog.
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
    public class DlgConnectionStatistics : DlgStarterBase
    {
        private DlgConnectionStatisticsParameter _parameter;

        public DlgConnectionStatistics(Window owner)
        {
            _parameter = new DlgConnectionStatisticsParameter();
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        public DlgConnectionStatisticsResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            // The result is read from the shared parameter and stays None unless the dialog set it
            // while it was open.
            return _parameter.dlgCnfRtrWlanResult;
        }

        /// <summary>
        /// The dialog is shown only when Init succeeds; Cleanup always runs.
        /// </summary>
        static public DlgConnectionStatisticsResult Show(Window owner)
        {
            DlgConnectionStatisticsResult result = DlgConnectionStatisticsResult.None;
            DlgConnectionStatistics dlg = new DlgConnectionStatistics(owner);
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }
    }

    public class DlgConnectionStatisticsParameter : DlgManagerParameter
    {
        public DlgConnectionStatisticsResult dlgCnfRtrWlanResult { get; set; }

        public DlgConnectionStatisticsParameter()
        {
            _startMode = DlgManagerStartMode.DlgConnectionStatistics;
            _windowTitle = "Online Manager";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            dlgCnfRtrWlanResult = DlgConnectionStatisticsResult.None;
            // Manual sizing with a fixed 670 by 450 makes the window use these values instead of
            // fitting its content.
            SizeToContent = SizeToContent.Manual;
            Width = 670;
            Height = 450;
        }
    }
}
