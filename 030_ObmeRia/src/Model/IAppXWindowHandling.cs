using System.Windows;
using System.Windows.Interop;

namespace ObmeRia.Model
{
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
