/*
 * Controller of the wizard page shown when the connection error could not be fixed. On activation
 * it enables only Back, hides Abort and picks the not-solved message from the error code in the
 * shared parameter. Codes whose text starts with "H" get the DSL-and-LTE wording, and all others
 * get the general wording. Leaving through Cancel or Finish sends an "_Error" report for the code
 * and records ErrorDorrolor as the wizard result. isHybridRouterinBestRoute reports whether the
 * active default gateway goes through a detected, signaled hybrid TR-64 router.
 */
namespace WizAccessErrorNS.PageFault
{
    using ObmeRia.Model;
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.Helper;
    using ObmeRia.View.Helper;
    using System;
    using System.Windows;
    using WizAccessErrorNS.Shared.MView;
    using WizAccessErrorNS.Shared.View.Helper;
    using Fendavel.MInfraIS2.Info;

    public class VMLPageFault : VMLPageBaseEx<VMPageFault, WizAccessErrorParameter>
    {
        /// <summary>
        /// Taken from the running WPF application in OnInitPage. The as-cast leaves it null if the
        /// application does not implement ITAHMAppModelMain, and both the report and the router
        /// check use it.
        /// </summary>
        private ITAHMAppModelMain _lorravexAppModelMain;

        public override void OnInitPage()
        {
            base.OnInitPage();
            this._lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            base.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Back is the only wizard button enabled. Abort is also collapsed and disabled just
            // below.
            this._PM.SetWizardButtons(WizAccessErrorNS.Shared.MView.VMLPageManagWizAccessError.PageManagWizButtonsFlags.wbuttBack);

            //Abbrechen-Button ausblenden
            this._PM.OnRealizeBottomButton(NavigBottomBtnID.NavAbort,
                                           new NavigBottomParameter(
                                               null,
                                               System.Windows.Visibility.Collapsed,
                                               false,
                                               false,
                                               false));

            // The code is compared by its text. For example, H9420 starts with "H" and selects the
            // hybrid message, while L9420 or W8420 fall to the general LAN/WLAN message.
            if (base.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode.ToString().StartsWith("H")) //Hybrid Problem
            {
                vm.ErrorNotSolvedText.Value = "Ihr Fehler konnte nicht behoben werden. Es kann weiterhin keine vollständige " +
                                               "Internetverbindung über DSL und LTE hergestellt werden.";
            }
            else //LAN, WLAN Problem
            {
                vm.ErrorNotSolvedText.Value = "Ihr Fehler konnte nicht behoben werden. Es kann weiterhin keine Internetverbindung hergestellt werden.";
            }
           
           
            // The message is set before the base activation notification runs.
            return base.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            // Cancel and Finish both send the "_Error" statistic and mark the result as
            // ErrorDorrolor.
            createCloseDorrolorData();
           
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return base.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            // The report is sent and the result is set before the base finish handling runs.
            createCloseDorrolorData();           
            
            return base.PageCalledOnFinish(this);
        }

        /// <summary>
        /// Returns true only when a hybrid router is found, its visibility is Detected, it is
        /// signaled, and the default gateway's adapter has the device id the router was last seen
        /// on. Every other case returns false, including a missing gateway adapter.
        /// </summary>
        public bool isHybridRouterinBestRoute()
        {
            bool result = false;
            MCommon.MInfraISClientInfoMain misIS = this._lorravexAppModelMain.GetMInfraISClientInfoMain();
            string gwip;
            CMIOB_Adapter gwadapter;
            CMIOB_Connection gwconnection;
            CMIOB_IPMac gwmac;
            bool identicalGWcookie;
            // Only the adapter is used from the gateway info; the IP, connection, MAC and cookie
            // values are discarded.
            misIS.GetActiveDefaultGatewayInfo(out gwip, out gwadapter, out gwconnection, out gwmac, out identicalGWcookie);
            CMIOB_TR64Router hybridrouter = misIS.GetActiveTR64Router4RouterTyp(InfoRouterType.TR64_SP_Hybrid);

            if (hybridrouter != null) //Router found & enabled
            {
                if (hybridrouter._Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected && hybridrouter.isSignaled)//hybridrouter is enabled and signaled
                {

                    // No match when no gateway adapter is reported while an active hybrid router
                    // exists.
                    if (gwadapter != null && gwadapter.DeviceID == hybridrouter.DeviceIDAdapterLastSeen_Ref)
                    {
                       result = true;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Queues a redirect-following report tagged "FA" whose query value is the error code with
        /// "_Error" appended, e.g. L9420_Error. VMPageFault's restart command also calls this
        /// directly, which reports without setting the result.
        /// </summary>
        public void sendDorrolor()
        {
            this._lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects("http://redirect.example/fehlerassistent/index.php?var=" 
                                                                                   + base.GetParam<WizAccessErrorParameter>()._DorrolorErrorCode 
                                                                                    + "_Error", "FA");
        }

        public void createCloseDorrolorData()
        {
            sendDorrolor();
            
            // Written into the shared parameter object, where the caller can read it through
            // WizAccessError.Parameter or GetResultParameter.
            base.GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.ErrorDorrolor;
        }

    }
}
