/*
 * Creates and shows a non-modal compact-mode window through DlgManager, built around a VDlgMiniNM
 * view that the starter makes itself and hands out through GetWindow. Show opens the window at
 * position 0,0 with a manual startup location and does not wait for it to close. Both close
 * methods flag the view before delegating to the matching DlgManager close-and-cleanup call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Fendavel.MSystemHlp;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;
using ObmeRia.View;
using ObmeRia.View.BaseClasses;
using MWindowsFormsHlp.Systray;

namespace DlgManagerNS
{
    public class DlgMiniNM : DlgStarterBase
    {
        private DlgMiniNMParameter _parameter;
        private DlgManagerNS.MainMiniNM.VDlgMiniNM _vMain;

        public DlgMiniNM()
        {
            _parameter = new DlgMiniNMParameter();
            _vMain = new DlgManagerNS.MainMiniNM.VDlgMiniNM();
             // No owner window is passed here; the DlgManager gets the prebuilt view instead.
             _dlgManager = new DlgManager(_parameter, _vMain);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        public void Show()
        {
            _dlgManager.Show(WindowStartupLocation.Manual, 0, 0); 
        }

        public void CloseAndCleanUp()
        {
            //Als dirty markieren, damit nach dem Schließen nicht die Dialogbeenden Message kommt!!
            _vMain.IsBeingClosedFromAppX = true;
            _dlgManager.CloseAndCleanUp();
        }

        public void CloseSyncAndCleanup()
        {
            //Als dirty markieren, damit nach dem Schließen nicht die Dialogbeenden Message kommt!!
            _vMain.IsBeingClosedFromAppX = true;
            _dlgManager.CloseSyncAndCleanup();
        }

        public Window GetWindow()
        {
            // Returns the same view instance the DlgManager displays, not a copy.
            return _vMain;
        }
    }

    public class DlgMiniNMParameter : DlgManagerParameter
    {
        public DlgMiniNMParameter()
        {
            _startMode = DlgManagerStartMode.DlgMiniNM;
            _windowTitle = "Kompaktmodus";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            SizeToContent = SizeToContent.Manual;
        }
    }
}
