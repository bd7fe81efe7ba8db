/*
 * Asks the user, through the shared DlgManager, which connection to dial for a given connection
 * type, and returns both a result code and the chosen connection. The static Show writes the type
 * onto the parameter before Init, so the dialog sees it when it starts. After the dialog closes,
 * Show reads the chosen connection back from the same parameter.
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
    public class DlgDialConnection : DlgStarterBase
    {
        private DlgDialConnectionParameter _parameter;

        public DlgDialConnection(Window owner)
        {
            _parameter = new DlgDialConnectionParameter();
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        protected DlgDialConnectionResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            return _parameter.dlgDialConnectionResult;
        }

        private void SetConnectionType(DlgDialConnectionType connType)
        {
            _parameter.ConnectionType = connType;
        }

        private VMDConnection GetConnectionToDial()
        {
            return _parameter?.ConnectionToDial;
        }

        static public DlgDialConnectionResult Show(Window owner, DlgDialConnectionType connType, out VMDConnection connectionToDial)
        {
            var dlg = new DlgDialConnection(owner);
            dlg.SetConnectionType(connType);
            // If Init fails no dialog runs and the result is None, but the out value is still read
            // below: it is whatever the parameter holds, which is null unless something set it.
            var result = dlg.Init() ? dlg.ShowDialog() : DlgDialConnectionResult.None;
            connectionToDial = dlg.GetConnectionToDial();
            dlg.Cleanup();
            return result;
        }
    }

    public class DlgDialConnectionParameter : DlgManagerParameter
    {
        public DlgDialConnectionType ConnectionType { get; set; }
        public DlgDialConnectionResult dlgDialConnectionResult { get; set; }
        public VMDConnection ConnectionToDial { get; set; }

        public DlgDialConnectionParameter()
        {
            _startMode = DlgManagerStartMode.DlgDialConnection;
            _windowTitle = "Online Manager";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            dlgDialConnectionResult = DlgDialConnectionResult.None;
            // None here, and replaced by SetConnectionType before Init when the static Show is
            // used.
            ConnectionType = DlgDialConnectionType.None;
            Width = 500;
            Height = 400;
        }
    }
}
