/*
 * Controller of the hotline page, which shows the error code category, its description, extra
 * router detail and a hotline number. On activation it uses the LAN error data if a LAN problem
 * was flagged, or otherwise the WLAN data if a WLAN problem was flagged. It then fills the view
 * model and sends a "_Hotline" report for the code. It loads the update settings file to choose
 * between two phone numbers and enables only Back with Abort hidden. Cancel, OK and Finish record
 * HotlineDorrolor as the wizard result, and the other callbacks go straight to the base page
 * class.
 */
namespace WizAccessErrorNS.PageHotlineCall
{
    using ObmeRia.Model;
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.Helper;
    using ObmeRia.View.Helper;
    using System.Windows;
    using WizAccessErrorNS.Shared.MView;
    using WizAccessErrorNS.Shared.View.Helper;
    using Fendavel.MSystemHlp.NMUpdate;
    using Fendavel.MSystemHlp.OS;
    using Fendavel.MInfraIS2.Info;

    public class VMLPageHotlineCall : VMLPageBaseEx<VMPageHotlineCall, WizAccessErrorParameter>
    {
        /// <summary>
        /// Taken from the running WPF application in OnInitPage. It is used for the hotline report
        /// and the hybrid-router check.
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
            // LAN is checked before WLAN, so when both flags are set the LAN container is used.
            // The steps below need one of the two flags to be set.
            ErrorCodeDataContainer errorDC = null;

            if (base.GetParam<WizAccessErrorParameter>().Check4LANProblem == true)
            {
                errorDC = base.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN;
            }
            else if (base.GetParam<WizAccessErrorParameter>().Check4WLANProblem == true)
            {
                errorDC = base.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN;
            }

            // The displayed code is the category that the diagnosis logic derives from the code,
            // not the raw enum name.
            base.vm.ErrorCode.Value = base.GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic.GetErrorCodeCategory(errorDC.ErrorCode);
            //Fehlerbeschreibung
            base.vm.ErrorMessage.Value = errorDC.ErrorMessage;

            //Interne Nachricht: 
            if (ErrorCode.L9421 == errorDC.ErrorCode ||
                ErrorCode.L9422 == errorDC.ErrorCode ||
                ErrorCode.L9423 == errorDC.ErrorCode ||
                ErrorCode.H9421 == errorDC.ErrorCode ||
                ErrorCode.H9422 == errorDC.ErrorCode ||
                ErrorCode.H9423 == errorDC.ErrorCode ||
                ErrorCode.W8421 == errorDC.ErrorCode ||
                ErrorCode.W8422 == errorDC.ErrorCode ||
                ErrorCode.W8423 == errorDC.ErrorCode)
            {
                // For this group of codes the detail line shows the router's last authentication
                // error. The three ...20 codes below show its last connection error instead, and
                // any other code leaves AdditionalInformation as it was.
                base.vm.AdditionalInformation.Value = errorDC.RouterLastAuthErrorInfo;
            }
            else if (ErrorCode.L9420 == errorDC.ErrorCode ||
                     ErrorCode.W8420 == errorDC.ErrorCode ||
                     ErrorCode.H9420 == errorDC.ErrorCode)
            {
                //L9420 = Verbindung getrennt(Keepalive)
                base.vm.AdditionalInformation.Value = errorDC.RouterLastConnectionError;
            }

            // Sent on every activation of the page. The query value is the code with "_Hotline"
            // appended, e.g. L9420_Hotline, and is tagged "FA".
            this._lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects("http://redirect.example/fehlerassistent/index.php?var=" +
                                                                                    errorDC.ErrorCode.ToString() + "_Hotline", "FA");
			
			UpdatesIni updateIni = new UpdatesIni(); // use of object UpdatesIni to access the ini file
			SystemErrorCodes sysErrorCodes;
			
			// The number is chosen only when loading returns SUCCESS. Otherwise HotlineNr keeps
			// its previous value, which at first is the one set in the VMPageHotlineCall
			// constructor.
			sysErrorCodes = updateIni.Load(null);

			if (sysErrorCodes == SystemErrorCodes.SUCCESS)
			{

			// The listed L and W codes show Phone1; every other code, including all H codes, shows
			// Phone2.
			if (errorDC.ErrorCode == ErrorCode.L1000 ||
				errorDC.ErrorCode == ErrorCode.L2000 ||
				errorDC.ErrorCode == ErrorCode.L3000 ||
				errorDC.ErrorCode == ErrorCode.L4000A ||
				errorDC.ErrorCode == ErrorCode.L4000B ||
				errorDC.ErrorCode == ErrorCode.L5200 ||
				errorDC.ErrorCode == ErrorCode.L6210 ||
				errorDC.ErrorCode == ErrorCode.L6220 ||
				errorDC.ErrorCode == ErrorCode.W1000 ||
				errorDC.ErrorCode == ErrorCode.W2000 ||
				errorDC.ErrorCode == ErrorCode.W3000 ||
				errorDC.ErrorCode == ErrorCode.W4000 ||
				errorDC.ErrorCode == ErrorCode.W5220A ||
				errorDC.ErrorCode == ErrorCode.W5220B ||
				errorDC.ErrorCode == ErrorCode.W5310 ||
				errorDC.ErrorCode == ErrorCode.W5320A ||
				errorDC.ErrorCode == ErrorCode.W5320B ||
				errorDC.ErrorCode == ErrorCode.W5320C)
			{
				base.vm.HotlineNr.Value = updateIni.Phone1;
			}
			else
			{
				base.vm.HotlineNr.Value = updateIni.Phone2;
			}
			} 

            // As on the fault page, only Back stays enabled and Abort is collapsed and disabled.
            this._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack);

            //Abbrechen-Button ausblenden
            this._PM.OnRealizeBottomButton(NavigBottomBtnID.NavAbort,
                                           new NavigBottomParameter(
                                               null,
                                               System.Windows.Visibility.Collapsed,
                                               false,
                                               false,
                                               false));

            return base.PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Uses the same rules as VMLPageFault.isHybridRouterinBestRoute. It is true only for a
        /// detected, signaled hybrid router whose last-seen adapter is the active default gateway's
        /// adapter.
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
            // Only the adapter from this call is compared; the other out values are discarded.
            misIS.GetActiveDefaultGatewayInfo(out gwip, out gwadapter, out gwconnection, out gwmac, out identicalGWcookie);
            CMIOB_TR64Router hybridrouter = misIS.GetActiveTR64Router4RouterTyp(InfoRouterType.TR64_SP_Hybrid);

            if (hybridrouter != null) //Router found & enabled
            {
                if (hybridrouter._Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected && hybridrouter.isSignaled)//hybridrouter is enabled and signaled
                {

                    // A missing gateway adapter means the hybrid router is not in the best route.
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
            // Cancel, OK and Finish all mark the result as HotlineDorrolor so the caller can tell the
            // wizard ended on the hotline page.
            base.GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.HotlineDorrolor;
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            base.GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.HotlineDorrolor;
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
            base.GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.HotlineDorrolor;
            return base.PageCalledOnFinish(this);
        }
        
    }
}
