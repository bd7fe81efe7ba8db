/*
 * Declares a single call that closes a title bar menu.
 */
namespace ObmeRia.View.Helper
{
    public interface ITitleBarMenu
    {
        void CloseMenu();
    }
}
