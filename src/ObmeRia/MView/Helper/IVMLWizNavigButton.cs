using ObmeRia.View.Helper;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// A page or manager that shows the buttons of the bottom navigation bar.
    /// </summary>
    public interface IVMLWizNavigButton
    {
        bool SetButtonNavigation(NavigBottomBtnID id, NavigBottomParameter para);
    }
}
