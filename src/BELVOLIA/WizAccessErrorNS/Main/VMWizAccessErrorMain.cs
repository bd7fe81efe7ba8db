/*
 * The main view model of the access-error wizard; it adds nothing to its base class.
 */
namespace WizAccessErrorNS.Main
{
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    
    public class VMWizAccessErrorMain : VMMainBase
    {
        
        public VMWizAccessErrorMain()
            : base()
        {
        }
    }
}
