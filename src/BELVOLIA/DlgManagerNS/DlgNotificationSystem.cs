/*
 * Drives a notification popup: it builds a VDlgNotificationSystem view bound to a tray icon and
 * gives it with the parameter to DlgManager. It then shows and hides the view, with or without
 * animation. The notification manager is held by the starter and by the parameter, and is passed
 * to the view's hide calls. Mouse enter and leave on the view are forwarded to it as
 * MouseOver(true) and MouseOver(false). Show applies the parameter's size to the window before the
 * animated show.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;
using ObmeRia.Model;
using ObmeRia.View.BaseClasses;
using MWindowsFormsHlp.Systray;

namespace DlgManagerNS
{
    public class DlgNotificationSystem : DlgStarterBase
    {
        private DlgNotificationSystemParameter _parameter;
        private DlgManagerNS.MainNotificationSystem.VDlgNotificationSystem _vMain;
        private INSManager4View _notificationManager;

        public DlgNotificationSystem(INSManager4View notificationManager, INotifyIcon notifyIcon)
        {
            _notificationManager = notificationManager;
            _parameter = new DlgNotificationSystemParameter(notificationManager);
            _vMain = new DlgManagerNS.MainNotificationSystem.VDlgNotificationSystem(notifyIcon);
            _vMain.MouseLeave += new MouseEventHandler(_vMain_MouseLeave);
            _vMain.MouseEnter += new MouseEventHandler(_vMain_MouseEnter);
             _dlgManager = new DlgManager(_parameter, _vMain);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        public void Show()
        {
            _dlgManager.SetWndHeightWidthFromparameter();
            // Null-conditional, although _vMain is assigned only in the constructor and is never
            // cleared in this class.
            _vMain?.ShowAnimated();
        }

        public void CloseAndCleanUp()
        {
            _dlgManager.CloseAndCleanUp();
        }

        public bool IsVisible()
        {
            return _dlgManager.IsVisible();
        }

        public bool Hide(bool bHideWithFadeout)
        {
            // Returns false without doing anything when there is no view; otherwise it hides the
            // view, with a fadeout if asked, and returns true.
            if (_vMain == null) return false;
            if (bHideWithFadeout) _vMain.HideAnimated(_notificationManager);
            else _vMain.Hide(_notificationManager);
            return true;
        }

        private void _vMain_MouseLeave(object sender, MouseEventArgs e)
        {
            _notificationManager.MouseOver(false);
        }

        private void _vMain_MouseEnter(object sender, MouseEventArgs e)
        {
            _notificationManager.MouseOver(true);
        }
    }

    public class DlgNotificationSystemParameter : DlgManagerParameter
    {
        public INSManager4View NotificationSystemManager { get; private set; }

        public DlgNotificationSystemParameter(INSManager4View notificationManager)
        {
            NotificationSystemManager = notificationManager;
            _startMode = DlgManagerStartMode.DlgNotificationSystem;
            // The window size follows the content in both width and height.
            SizeToContent = SizeToContent.WidthAndHeight;
            var width1 = Width;
        }
    }

    public class LoadAssemblyDummy
    {
        static object _dummyObject;
        /// <summary>
        /// Stores the object in a static field, which keeps it reachable while the application
        /// runs; each call replaces the previously stored object.
        /// </summary>
        public static void Dummy(ref object o)
        {
            _dummyObject = o;
        }
    }
}
