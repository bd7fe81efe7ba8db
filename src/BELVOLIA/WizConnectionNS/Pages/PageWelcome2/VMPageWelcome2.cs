/*
 * Empty view-model class paired with VMLPageWelcome2; all of its behavior comes from VMPageBaseEx.
 */
using ObmeRia.MView.BaseClasses;

using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageWelcome2
{
    public class VMPageWelcome2 : VMPageBaseEx<VMLPageWelcome2, WizConnectionParameter>
    {
    }
}
