using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// A top navigation page that shows the back stack as breadcrumbs.
    /// </summary>
    public interface IVMLNavigTop
    {
        bool SetStack(VPageBackStackInfoStack pageBackStack, VMLPageBase actPage);
        void SetBackButtonEnable(bool enable);
    }
}
