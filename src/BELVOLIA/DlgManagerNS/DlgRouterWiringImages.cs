/*
 * Shows wiring images for one WiringImage value as a child window of a gray-background host,
 * reachable only through IWndGrayBackgroundChild. GetInstance only stores the image. The parameter
 * and DlgManager are created when the host calls ShowDialog(owner), so the private Init and
 * ShowDialog run only inside that call. The window's close state is turned into a nullable bool
 * for the host.
 */
using ObmeRia.View.Controls;
using System.Windows;
using System.Windows.Controls;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;

namespace DlgManagerNS
{
    public class DlgRouterWiringImages : DlgStarterBase, IWndGrayBackgroundChild
    {
        private DlgRouterWiringImagesParameter _parameter;
        private WiringImage _wiringImage;
        
        static public IWndGrayBackgroundChild GetInstance(WiringImage wiringImage)
        {
            return new DlgRouterWiringImages(wiringImage);
        }

        private DlgRouterWiringImages(WiringImage wiringImage)
        {
            _wiringImage = wiringImage;
        }

        private bool Init()
        {
            return _dlgManager.Init();
        }

        private DlgRouterWiringImagesResult ShowDialog(WindowStartupLocation startupLocation)
        {
            _dlgManager.ShowDialog(startupLocation);
            return _parameter.dlgCnfRtrWlanResult; 
        }

        #region IWndGrayBackgroundChild Members
        
        bool? IWndGrayBackgroundChild.ShowDialog(Window owner)
        {
            _parameter = new DlgRouterWiringImagesParameter();
            _parameter.WiringImage = _wiringImage;
            // The DlgManager is built here because the owner is known only at this point, and each
            // call creates a fresh parameter and manager.
            _dlgManager = new DlgManager(owner, _parameter);
            if (Init()) ShowDialog(WindowStartupLocation.CenterScreen);
            Cleanup();
            // Maps the close state after Cleanup: xFinishedOk gives true, xBackState gives false,
            // and any other state gives null. The ResultContainer is read even when Init failed
            // and no dialog was shown.
            if (_dlgManager.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.xFinishedOk) return true;
            if (_dlgManager.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.xBackState) return false;
            return null;
        }
        #endregion
    }

    public class DlgRouterWiringImagesParameter : DlgManagerParameter
    {
        public DlgRouterWiringImagesResult dlgCnfRtrWlanResult { get; set; }
        public WiringImage WiringImage { get; set; }

        public DlgRouterWiringImagesParameter()
        {
            _startMode = DlgManagerStartMode.DlgRouterWiringImages;
            _windowTitle = "Verkabelungsanleitung";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            dlgCnfRtrWlanResult = DlgRouterWiringImagesResult.None;
            WiringImage = WiringImage.None;
            SizeToContent = SizeToContent.Manual;
            Width = 900;
            Height = 525;
        }
    }
}
