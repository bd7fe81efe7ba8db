/*
 * Builds and wires a connection wizard window. The WizConnection constructor creates a factory
 * holding a start parameter, then a window, a view model and a logic object; each receives the
 * same factory, and they are linked to one another. Init runs the base startup and calls Cleanup
 * if that fails. The logic object's own Init creates the top navigation, bottom navigation and
 * page managers in that order. Its command methods forward page and button requests to the page
 * manager.
 */
using System.Windows;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper.BaseClasses;

using MCommon;

using Microsoft.Win32;

using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Main
{
    public class WizConnection :MainStarterBase
    {



        /// <summary>
        /// Created in the constructor and never replaced, so Parameter and Cleanup depend on it
        /// being set.
        /// </summary>
        private WizConnectionVMFactory _vmFactory = null;


        public WizConnectionParameter Parameter
        {

            get
            {

                // Returns the parameter the constructor stored; the as cast yields null if the
                // factory holds a parameter of another type.
                return _vmFactory.GetParameter() as WizConnectionParameter;
            }
        }


        public WizConnection(Window owner, WizConnectionStartMode startMode)
        {


            _vmFactory = new WizConnectionVMFactory();

            WizConnectionParameter para = new WizConnectionParameter();

            // Both the start mode and the result mode begin as the requested start mode.
            para._startMode = startMode;
            para._resultMode = startMode;

            // The parameter is stored on the factory before any view or view model is given that
            // factory.
            _vmFactory.SetParameter(para);




            VWizConnectionMain wndWizConnection = new VWizConnectionMain();
            _vmFactory.CurrentWnd = wndWizConnection;

            VMWizConnectionMain vmWizConnection = new VMWizConnectionMain();
            VMLWizConnectionMain vmlWizConnection = new VMLWizConnectionMain();

            IVMFactory ivmFactory = _vmFactory;

            // Only Welcome_InitalConfig changes the window, giving it a taskbar entry and a title;
            // every other mode keeps the window's own defaults.
            switch (startMode)
            {
                case WizConnectionStartMode.Welcome_InitalConfig:
                    {
                        wndWizConnection.ShowInTaskbar = true;
                        wndWizConnection.Title = "Online Manager";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }


            // All three objects get the same factory instance, passed as IVMFactory.
            wndWizConnection.SetVMFactory(ivmFactory);
            vmWizConnection.SetVMFactory(ivmFactory);
            vmlWizConnection.SetVMFactory(ivmFactory);

            // The window points to the view model, while the view model and the logic object point
            // to each other.
            wndWizConnection.SetVMMainBase(vmWizConnection);

            vmWizConnection.SetVMLMainBase(vmlWizConnection);
            vmlWizConnection.SetVMMainBase(vmWizConnection);


            // _vMain is set here, and Cleanup later detaches it from its owner.
            _vMain = wndWizConnection;
            SetOwner(owner);
        }


        /// <summary>
        /// If base startup fails, Cleanup runs before false is returned; on success nothing is
        /// released here.
        /// </summary>
        public override bool Init()
        {

            bool bResult = base.Init();

            if (!bResult)
            {
                Cleanup();
            }
            return bResult;
        }


        /// <summary>
        /// Releases the instance factory, then the ViewModelFactory reached through the
        /// WizConnectionVMStatic type rather than this instance, then clears the window's owner.
        /// </summary>
        public void Cleanup()
        {

            _vmFactory.Cleanup();

            WizConnectionVMStatic.ViewModelFactory.Cleanup();

            
            if (_vMain != null)
            {
                _vMain.Owner = null;
            }

        }


    }

    /// <summary>
    /// Logic object that turns wizard commands into calls on its page manager.
    /// </summary>
    class VMLWizConnectionMain :VMLMainBase
    {


        /// <summary>
        /// Stays null until Init creates it, and SelectPageCMD and WizBtnCMD dereference it, so
        /// they must run only after a successful Init.
        /// </summary>
        private VMLPageManagWizConnection _vmlPageManag = null;

        private VMLNavigBottomManagWizConnection _vmlNavigbottomManag = null;

        private VMLNavigTopManagWizConnection _vmlNavigTopManag = null;

        public VMLWizConnectionMain()
        {

        }


        /// <summary>
        /// A null target does nothing. NavTopBack (-5) sends a back request instead of a page
        /// switch. Any other target becomes a SetActivePage call: the second argument is the
        /// negation of killstack and the third is killstack, with null treated as false, so null or
        /// false gives (true, false) and true gives (false, true).
        /// </summary>
        public override void SelectPageCMD(int? sourceID, int? targetID, bool? killstack)
        {

            if (targetID != null)
            {

                if (targetID == (int)Shared.View.Helper.PageIDWizConnection.NavTopBack)
                {


                    _vmlPageManag.ImformCmdReqBack();
                    return;

                }
                _vmlPageManag.SetActivePage((int)targetID, ((killstack == null) ? true : !(bool)killstack), ((killstack == null) ? false : (bool)killstack));

            }
        }


        /// <summary>
        /// Next, Abort, Commit and Finish each map to one request on the page manager; a null ID or
        /// any other button does nothing.
        /// </summary>
        public override void WizBtnCMD(ObmeRia.View.Helper.NavigBottomBtnID? btnID)
        {

            if (btnID != null)
            {
                if (btnID == ObmeRia.View.Helper.NavigBottomBtnID.NavNext)
                {
                    _vmlPageManag.ImformCmdReqNext();
                    return;
                }

                if (btnID == ObmeRia.View.Helper.NavigBottomBtnID.NavAbort)
                {
                    _vmlPageManag.ImformCmdReqCancel();
                    return;
                }


                if (btnID == ObmeRia.View.Helper.NavigBottomBtnID.NavCommit)
                {
                    _vmlPageManag.ImformCmdReqApplyOK();
                    return;
                }

                if (btnID == ObmeRia.View.Helper.NavigBottomBtnID.NavFinish)
                {
                    _vmlPageManag.ImformCmdReqFinish();
                    return;
                }
            }
        }


        /// <summary>
        /// If Application.Current does not implement ITAHMAppModelMain, it returns without showing
        /// help and without calling the base method. Otherwise it shows help keyed by
        /// PageIDWizConnection, using the static factory's language resources, and then calls the
        /// base method.
        /// </summary>
        public override void OverlayHelpCMD(ObmeRia.View.Helper.VMOverlayHelpCMDParameter cmdPara)
        {

            ObmeRia.Model.ITAHMAppModelMain model = Application.Current as ObmeRia.Model.ITAHMAppModelMain;

            if (model == null)
            {
                return;
            }

            ObmeRia.MView.Helper.HelperOverlayHelp helper = new ObmeRia.MView.Helper.HelperOverlayHelp(this, model);
            helper.ShowLocalizedOverlayHelp <Shared.View.Helper.PageIDWizConnection>(cmdPara, WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager);

            base.OverlayHelpCMD(cmdPara);


        }


        /// <summary>
        /// All three managers are linked to this object and the factory and registered before any
        /// is created. Create then runs top, bottom and page in order, and the first false return
        /// ends Init, leaving the later managers uncreated.
        /// </summary>
        public override bool Init()
        {
            bool bResult = false;

            bResult = base.Init();

            if (bResult == false)
            {
                return bResult;

            }

            _vmlNavigbottomManag = new VMLNavigBottomManagWizConnection();
            _vmlNavigTopManag = new VMLNavigTopManagWizConnection();
            _vmlPageManag = new VMLPageManagWizConnection();

            _vmlNavigbottomManag.SetVMLMainBase(this);
            _vmlNavigTopManag.SetVMLMainBase(this);
            _vmlPageManag.SetVMLMainBase(this);


            _vmlNavigTopManag.SetVMFactory(_ivmFactory);
            _vmlNavigbottomManag.SetVMFactory(_ivmFactory);
            _vmlPageManag.SetVMFactory(_ivmFactory);

            AddPageManager(_vmlNavigTopManag);
            AddPageManager(_vmlNavigbottomManag);
            AddPageManager(_vmlPageManag);



            bResult = _vmlNavigTopManag.Create();


            if (bResult == false)
            {
                return bResult;

            }


            bResult = _vmlNavigbottomManag.Create();

            if (bResult == false)
            {
                return bResult;

            }

            bResult = _vmlPageManag.Create();



            return bResult;
        }


    }

    /// <summary>
    /// Adds nothing to VMMainBase; it is the view model that the window and the logic object are
    /// linked to.
    /// </summary>
    public class VMWizConnectionMain :VMMainBase
    {

        public VMWizConnectionMain()
        {

        }
    }

}
