using System;
using ObmeRia.MView;

namespace ObmeRia.View.Interfaces
{
    /// <summary>
    /// Creates pages by numeric id, together with the view model the page is given.
    /// </summary>
    public interface IPageFactory
    {
        /// <summary>
        /// The id selects the page type and vm is the view model handed to the new page.
        /// </summary>
        System.Windows.Controls.Page GetPageInstance(
            Int32 id,
            ObmeRia.MView.BaseClasses.VMPageBase vm);

        /// <summary>
        /// return true if the page is alredy visiable
        /// </summary>
        /// <returns></returns>
        Boolean SetFocus();
    }
}
