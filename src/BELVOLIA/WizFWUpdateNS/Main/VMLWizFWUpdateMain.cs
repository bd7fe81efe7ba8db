/*
 * Sets up and runs the firmware-update wizard's main view-model logic. Init wires a top navigation
 * manager, a bottom navigation manager and a page manager to this object and the shared factory,
 * then registers and creates them in that order. After that, bottom-bar button commands and the
 * top back command are passed to the page manager as next, cancel, apply, finish or back requests.
 * The help command shows localized overlay help.
 */
using System;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using WizFWUpdateNS.Shared.View.Helper;
using WizFWUpdateNS.Shared.MView;
using Fendavel.MSystemHlp;
using System.Windows;

using WizFWUpdateNS.Shared;

using Fendavel.MInfraIS2.Info;

using System.IO;
using System.Windows.Controls;
using WizFWUpdateNS.Shared.Model;

namespace WizFWUpdateNS.Main
{
    class VMLWizFWUpdateMain : VMLMainBase
    {
        #region PageManager
        private VMLPageManagWizFWUpdate _vmlPageManag;
        private VMLNavigBottomManagWizFWUpdate _vmlNavigbottomManag;
        private VMLNavigTopManagWizFWUpdate _vmlNavigTopManag;        
        #endregion

    #region CMD

    public VMLWizFWUpdateMain()
    {
    }
    #region Page
    /// <summary>
    /// Only a target of NavTopBack is acted on. The source ID and killstack are ignored, and any
    /// other target does nothing.
    /// </summary>
    public override void SelectPageCMD(Nullable<Int32> sourceID, Nullable<Int32> targetID, Nullable<bool> killstack)
    {
      if (targetID.HasValue)
      {
        if (targetID == (Int32)PageIDWizFWUpdate.NavTopBack)
        {
          _vmlPageManag.ImformCmdReqBack();
        }
      }
    }

    
    /// <summary>
    /// Does nothing until Init has created the page manager. Each recognised button maps to exactly
    /// one page-manager request, and a null or unmatched ID is ignored.
    /// </summary>
    public override void WizBtnCMD(Nullable<NavigBottomBtnID> btnID)
    {
      if (_vmlPageManag == null)
      {
        return;
      }

      if (btnID.HasValue)
      {
        if (btnID == NavigBottomBtnID.NavNext)
        {
          _vmlPageManag.ImformCmdReqNext();
          return;
        }
        if (btnID == NavigBottomBtnID.NavAbort)
        {
          _vmlPageManag.ImformCmdReqCancel();
          return;
        }
        if (btnID == NavigBottomBtnID.NavCommit)
        {
          _vmlPageManag.ImformCmdReqApplyOK();
          return;
        }
        if (btnID == NavigBottomBtnID.NavFinish)
        {
          _vmlPageManag.ImformCmdReqFinish();
        }
      }
    }
    #endregion


    #region Help
    public override void OverlayHelpCMD(VMOverlayHelpCMDParameter cmdPara)
    {
      // Help is shown only when the WPF application object implements ITAHMAppModelMain; otherwise
      // the base handler is skipped as well.
      ITAHMAppModelMain appModelMain = System.Windows.Application.Current as ITAHMAppModelMain;
      if (appModelMain == null)
      {
        return;
      }
      HelperOverlayHelp help = new HelperOverlayHelp(this, appModelMain);
      help.ShowLocalizedOverlayHelp<PageIDWizFWUpdate>(cmdPara, WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager);

      base.OverlayHelpCMD(cmdPara);
    }


    #endregion
    #endregion

    #region Functions
    /// <summary>
    /// Returns false without creating any manager if base initialisation fails.
    /// </summary>
    public override bool Init()
    {
        bool ret = false;
        
        ret = base.Init();
				if (ret == false)
				{
					return ret;
				}

        //Navigation
        _vmlNavigbottomManag = new VMLNavigBottomManagWizFWUpdate();
        _vmlNavigTopManag = new VMLNavigTopManagWizFWUpdate();

        //Pages
        _vmlPageManag = new VMLPageManagWizFWUpdate();     

        // Every manager gets a back-reference to this object and the shared factory before it is
        // registered and created.
        _vmlNavigbottomManag.SetVMLMainBase(this);
        _vmlNavigTopManag.SetVMLMainBase(this);
        _vmlPageManag.SetVMLMainBase(this);

        _vmlNavigTopManag.SetVMFactory(_ivmFactory);
        _vmlNavigbottomManag.SetVMFactory(_ivmFactory);

        _vmlPageManag.SetVMFactory(_ivmFactory);

        this.AddPageManager(_vmlNavigTopManag);
        this.AddPageManager(_vmlNavigbottomManag);

        this.AddPageManager(_vmlPageManag);

        // Managers are created in the order they were registered: top navigation, bottom
        // navigation, then pages. The first false result is returned and the managers after it are
        // not created.
        ret = _vmlNavigTopManag.Create();
        if (ret == false)
        {
            return ret;
        }

        ret = _vmlNavigbottomManag.Create();
        if (ret == false)
        {
          return ret;
        }

        ret = _vmlPageManag.Create();
        return ret;
    }
    #endregion
  }
}
