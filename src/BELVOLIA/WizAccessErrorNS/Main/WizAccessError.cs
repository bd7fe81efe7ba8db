/*
 * Starts the access-error wizard as a modal dialog. The constructor creates a view-model factory
 * holding a fresh parameter object, then the window, the main view model and the main controller.
 * It hands each of them the same factory, links the window to the view model and the view model
 * and controller to each other, and sets the owner window. The parameter object inside the factory
 * is how pages report the outcome, which callers read back through Parameter or
 * GetResultParameter. A static flag stops a second ShowDialog while one dialog is open.
 */
namespace WizAccessErrorNS.Main
{
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.Helper.BaseClasses;
    using System.Windows;
    using WizAccessErrorNS.Shared.MView;
    using WizAccessErrorNS.Shared.View.Helper;

    public class WizAccessError : MainStarterBase
    {
        /// <summary>
        /// Static, so every instance shares it. While any wizard dialog is showing, another
        /// ShowDialog call returns false at once without opening a window.
        /// </summary>
        public static bool _DialogAlreadyActive;
        private WizAccessErrorVMFactory _vmFactory;

        public WizAccessErrorParameter Parameter
        {
            // The as-cast gives null if the factory holds no parameter or one of another type.
            get { return this._vmFactory.GetParameter() as WizAccessErrorParameter; }
        }

        public WizAccessError(Window owner)
        {
            this._vmFactory = new WizAccessErrorVMFactory();

            WizAccessErrorParameter para = new WizAccessErrorParameter();
            this._vmFactory.SetParameter(para);

            VWizAccessErrorMain vWizAccError = new VWizAccessErrorMain();
            this._vmFactory.CurrentWnd = vWizAccError;

            VMWizAccessErrorMain vmWizAccErrorMain = new VMWizAccessErrorMain();
            VMLWizAccessErrorMain vmlWizAccErrorMain = new VMLWizAccessErrorMain();

            IVMFactory fac = this._vmFactory;
            vWizAccError.SetVMFactory(fac);
            vmWizAccErrorMain.SetVMFactory(fac);
            vmlWizAccErrorMain.SetVMFactory(fac);

            vWizAccError.SetVMMainBase(vmWizAccErrorMain);
            vmWizAccErrorMain.SetVMLMainBase(vmlWizAccErrorMain);
            vmlWizAccErrorMain.SetVMMainBase(vmWizAccErrorMain);

            // The window becomes the base class's main view, which Cleanup later detaches from its
            // owner.
            this._vMain = vWizAccError;
            this.SetOwner(owner);
        }

        public override bool Init()
        {
            bool wasOk = base.Init();

            if (!wasOk)
            {
                // A failed Init releases the factories and the owner link right away; the caller
                // still gets false.
                this.Cleanup();
            }

            return wasOk;
        }

        public void Cleanup()
        {
            this._vmFactory.Cleanup();
            // Cleans up both this instance's factory and the static factory that pages use for
            // language resources and parameters.
            WizAccessErrorVMStatic.ViewModelFactory.Cleanup();

            if (this._vMain != null)
            {
                this._vMain.Owner = null;
            }
        }

        public bool GetResultParameter(out WizAccessErrorParameter result)
        {
           bool wasOk = false;

           // Reads the same object that pages wrote their result into, such as HotlineDorrolor or
           // ErrorDorrolor.
           result = (WizAccessErrorParameter)this._vmFactory.GetParameter();


           // Returns true whenever a parameter object is present; the result value inside it is
           // not examined.
           if (result != null)
           {
               wasOk = true;
           }

           return wasOk;
        }

        public override bool ShowDialog()
        {
            if (_DialogAlreadyActive)
            {
                return false;
            }

            _DialogAlreadyActive = true;
            var result = base.ShowDialog();
            // Cleared after the dialog returns, so a later call can open the wizard again.
            _DialogAlreadyActive = false;

            return result;
        }
    }
}
