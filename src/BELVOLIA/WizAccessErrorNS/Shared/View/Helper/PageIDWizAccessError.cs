/*
 * Page IDs. Their numbers are the keys pages are registered under, and int lookups cast them back;
 * other numbers map to no view-model.
 */
using ObmeRia.MView;
using System.Resources;

namespace WizAccessErrorNS.Shared.View.Helper
{   
    #region Enums
    public enum PageIDWizAccessError
    {
        nothing = -1,
        undefinded = 0,
        PageFault = 6,
        PageHotlineCall = 7,
        PageResult = 8,
        PageSolution = 9,
        NavigBottom = 999 // Firma, HotLine, FAQ
    };
    #endregion Enums
}
