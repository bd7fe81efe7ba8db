/*
 * Starts the firmware-update wizard as a dialog. The constructor builds the factory with a fresh
 * parameter set, the window, the main view-model and the logic object. It gives each of them the
 * factory, links them together and sets the owner window. Init cleans up if base initialisation
 * fails, ShowDialog refuses to open a second wizard while one is showing, and result parameters
 * are read back from the factory afterwards.
 */
using System;
using System.Windows;
using ObmeRia.MView.Helper.BaseClasses;
using ObmeRia.MView;
using WizFWUpdateNS.Shared.MView;
using Fendavel.MSystemHlp;

namespace WizFWUpdateNS.Main
{
    public class WizFWUpdate : MainStarterBase
    {
        /// <summary>
        /// Flag is used to avoid multiple send Messagebox or Dialogs (Multi Threading issue)
        /// </summary>
        public static bool _DialogAlreadyActive = false;

        WizFWUpdateVMFactory _vmFactory;
        public WizFWUpdateNS.Shared.MView.WizFWUpdateParameter Parameter
        {
            get
            {
                // Returns null if the factory's parameter object is not a WizFWUpdateParameter.
                return _vmFactory.GetParameter() as WizFWUpdateParameter;
            }
        }

        public WizFWUpdate(Window owner)
		  {
			  _vmFactory = new WizFWUpdateVMFactory();

            WizFWUpdateParameter para = new WizFWUpdateParameter();
            _vmFactory.SetParameter(para);

			  VWizFWUpdateMain viewWindow = new VWizFWUpdateMain();
			  _vmFactory.CurrentWnd = viewWindow;

			  VMWizFWUpdateMain vmMain = new VMWizFWUpdateMain();
			  VMLWizFWUpdateMain vml = new VMLWizFWUpdateMain();

			  var ivmFac = _vmFactory as IVMFactory;
			  viewWindow.SetVMFactory(ivmFac);
			  vmMain.SetVMFactory(ivmFac);
			  vml.SetVMFactory(ivmFac);

			  viewWindow.SetVMMainBase(vmMain);
			  vmMain.SetVMLMainBase(vml);
			  vml.SetVMMainBase(vmMain);

			  _vMain = viewWindow;
			  this.SetOwner(owner);
		  }

        public override bool Init()
		  {
          bool ret = base.Init();
          if (!ret)
          {
              this.Cleanup();
          }
			 return ret;
        }

        public void Cleanup()
        {
            this._vmFactory.Cleanup();
            WizFWUpdateVMStatic.ViewModelFactory.Cleanup();
            // Both factories are cleaned in every case, but Owner is cleared only when a window
            // was set.
            if (_vMain != null)
            {
                ((Window)_vMain).Owner = null;
            }
        }

        /// <summary>
        /// Parameter set as a result could be different to the initial set.
        /// </summary>
        public bool GetResultParameter(out WizFWUpdateParameter result)
        {
            Boolean functionReturnValue = false;
            // The cast throws if the factory holds a different parameter type, and a null
            // parameter makes the method return false.
            result = (WizFWUpdateParameter)_vmFactory.GetParameter();
            if (result != null)
            {
                functionReturnValue = true;
            }
            return functionReturnValue;
        }

        public override Boolean ShowDialog()
        {
            // The flag is static, so it blocks a second dialog from any instance; in that case the
            // call returns false without showing anything.
            if (_DialogAlreadyActive)
            {
                //We are sorry, dialog is already active
                return false;
            }
            _DialogAlreadyActive = true;
            Boolean retValue = base.ShowDialog();
            //set back to default
            _DialogAlreadyActive = false;
            return retValue;
        }
    }
}
