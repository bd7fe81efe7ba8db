using System.Windows;
using System.Windows.Interop;

namespace ObmeRia.Model
{
    /// <summary>
    /// Window handling of the main program that pages and dialogs call: switching between the
    /// main view and the compact view, switching pages, and the targets asked before the program
    /// closes.
    /// </summary>
    public interface IAppXWindowHandling
    {
        bool RegisterQueryCancelTarget(ObmeRia.MView.BaseClasses.VMLPageBase winBase);
        bool UnregisterQueryCancelTarget(ObmeRia.MView.BaseClasses.VMLPageBase winBase);
        NMRcPageChangeErrorCode TryToSwitchToPage(int pageid);
        bool TryToSwitchToMainView(bool showErrorMessageAsBalloon);
        bool TryToSwitchToKompaktansicht(bool showErrorMessageAsBalloon);
        Window GetCurrentActiveMainWindow();
        bool HasCurrentWndOwnedWindows();
        void OM2OpenHomePage();
        void MiniNMCloseClicked();
    }

    /// <summary>
    /// Lets a window choose its own startup position when another window owns it.
    /// </summary>
    public interface IWindowOwnableWithStartupLocation
    {
        WindowStartupLocation GetStartupLocation();
    }

    /// <summary>
    /// Used to pick which main window to switch to after a wizard, and None asks for no switch.
    /// </summary>
    public enum MainWindowType
    {
        None = 0,
        NM = 1,
        MiniNM = 2,
    }
}
