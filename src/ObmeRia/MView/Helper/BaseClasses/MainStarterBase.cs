using System.Windows;
using ObmeRia.MView.Helper;
using ObmeRia.View.BaseClasses;

namespace ObmeRia.MView.Helper.BaseClasses
{
    /// <summary>
    /// Base of the starters of the main window, the dialogs and the wizards: the derived class
    /// makes the window (_vMain) and links it with its view models; Init lets the window show its
    /// first page, and Show/ShowDialog display it.
    /// </summary>
    public class MainStarterBase
    {
        protected VMainBase _vMain;

        /// <summary>How the window was closed; null when there is no window.</summary>
        public WizResultContainer ResultContainer
        {
            get { return _vMain != null ? _vMain.ResultContainer : null; }
        }

        public bool IsVisible()
        {
            return _vMain != null && _vMain.IsVisible;
        }

        /// <summary>
        /// Makes owner the owner of the window when owner is shown; true when it was set.
        /// </summary>
        protected bool SetOwner(Window owner)
        {
            return HelperWindow.SetWndOwnerSafe(_vMain, owner);
        }

        public virtual bool Init()
        {
            return _vMain != null && _vMain.Init();
        }

        /// <summary>
        /// Shows the window modally and returns when it is closed; false when there is no window.
        /// </summary>
        public virtual bool ShowDialog()
        {
            if (_vMain == null)
                return false;
            _vMain.ShowDialog();
            return true;
        }

        public virtual bool ShowDialog(WindowStartupLocation windowStartupLocation)
        {
            if (_vMain == null)
                return false;
            _vMain.WindowStartupLocation = windowStartupLocation;
            _vMain.ShowDialog();
            return true;
        }

        /// <summary>
        /// Shows the window modally at that place and size.
        /// </summary>
        public virtual bool ShowDialog(double top, double left, double width, double height)
        {
            if (_vMain == null)
                return false;
            _vMain.WindowStartupLocation = WindowStartupLocation.Manual;
            _vMain.Top = top;
            _vMain.Left = left;
            _vMain.Width = width;
            _vMain.Height = height;
            _vMain.ShowDialog();
            return true;
        }

        /// <summary>
        /// Shows the window without waiting; top and left count only with Manual.
        /// </summary>
        public virtual bool Show(WindowStartupLocation startuplocation, double top, double left)
        {
            if (_vMain == null)
                return false;
            _vMain.WindowStartupLocation = startuplocation;
            if (startuplocation == WindowStartupLocation.Manual)
            {
                _vMain.Top = top;
                _vMain.Left = left;
            }
            _vMain.Show();
            return true;
        }

        /// <summary>
        /// Hides the window; false when there is none or it was not visible.
        /// </summary>
        public virtual bool Hide()
        {
            if (_vMain == null || !_vMain.IsVisible)
                return false;
            _vMain.Hide();
            return true;
        }
    }
}
