/*
 * Opens the hotspot dialog through the shared DlgManager and returns the result the dialog stores
 * on its parameter. The parameter instance given to the DlgManager at construction is the same
 * object SetInformation later changes, so a custom title and header reach the dialog when set
 * before it opens. The static Show never calls SetInformation, so it uses the default title and
 * leaves the header null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Fendavel.MSystemHlp;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;
using ObmeRia.MView;

//Bearbeiten/Anlegen eines Hotspots
namespace DlgManagerNS
{
    public class DlgHotSpotSettings : DlgStarterBase
    {
        private DlgHotSpotSettingsParameter _parameter;


        public DlgHotSpotSettings(Window owner)
        {
            _parameter = new DlgHotSpotSettingsParameter();
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        protected DlgHotSpotSettingsResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            return _parameter.Result;
        }

        public static DlgHotSpotSettingsResult Show(Window owner)
        {
            // Stays None when Init fails and no dialog is shown.
            DlgHotSpotSettingsResult result = DlgHotSpotSettingsResult.None;
            var dlg = new DlgHotSpotSettings(owner);
            if (dlg.Init()) result = dlg.ShowDialog();
            dlg.Cleanup();
            return result;
        }

        public void SetInformation(string title, string header)
        {
            _parameter._windowTitle = title;
            _parameter.Header = header;
        }


    }

    public class DlgHotSpotSettingsParameter : DlgManagerParameter
    {
        public DlgHotSpotSettingsResult Result { get; set; }
        public string Header { get; set; }
        public string Password { get; set; }

        public DlgHotSpotSettingsParameter()
        {
            _startMode = DlgManagerStartMode.DlgHotSpotSettings;
            _windowTitle = "Online Manager";
            // Height follows the content from a minimum of 150 while the width stays fixed at 570.
            SizeToContent = SizeToContent.Height;
            Width = 570;
            MinHeight = 150;
        }
    }
}
