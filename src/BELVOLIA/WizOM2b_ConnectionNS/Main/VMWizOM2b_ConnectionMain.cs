/*
 * The wizard's main view model; it adds nothing to VMMainBase and is linked to the view, the logic
 * layer and the factory by the WizOM2b_Connection constructor.
 */
#region using
using System.Windows;
using System.Windows.Threading;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View;
using System.Windows.Controls;
#endregion

namespace WizOM2b_ConnectionNS.Main
{
    public class VMWizOM2b_ConnectionMain : VMMainBase
    {
        public VMWizOM2b_ConnectionMain()
            : base()
        {
        }
    } // class VMWizOM2b_ConnectionMain
} // namespace WizOM2b_ConnectionNS
