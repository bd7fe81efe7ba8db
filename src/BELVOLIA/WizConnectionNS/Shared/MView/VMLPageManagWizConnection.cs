/*
 * Drives a connection wizard: it decides which page view-models exist for the start mode stored in
 * the shared parameter object, and how the user moves from one page to the next. Create runs
 * first. It calls the base setup, registers each page under a PageIDWizConnection ID with this
 * manager as its _PM, and activates the entry page for that start mode. After that, a Next request
 * from a page reaches PageCalledOnNext, which asks GetNextPage for the target. GetNextPage reads
 * the choices stored in param, fills param's sub-objects for the target page, and looks the target
 * up by ID. Some branches open a browser or set param.Result and close the wizard instead of
 * moving on. Back navigation, the back-stack display, the bottom buttons and closing are passed on
 * to the main view-model in _vmlMainBase.
 */
using System.Collections;
using System.Collections.Generic;
using ObmeRia.MView.BaseClasses;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WLAN;
using WizConnectionNS.Shared.View.Helper;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using WizConnectionNS.Shared.MView;
using WizConnectionNS.Pages;
using WizConnectionNS.Pages.PageWelcome;
using WizConnectionNS.Pages.PageINetAvailability;
using WizConnectionNS.Pages.PageConnNew;
using WizConnectionNS.Pages.PageWLANHSList;
using WizConnectionNS.Pages.PageCnfWLANProfileHS;
using WizConnectionNS.Pages.PageCnfWLANProfileManual;
using WizConnectionNS.Pages.PageCheckWLANConnection;
using WizConnectionNS.Pages.PageCnfDialUp;
using WizConnectionNS.Pages.PageCnfDSL;
using WizConnectionNS.Pages.PageCnfEMail;
using WizConnectionNS.Pages.PageCnfRouterMode;
using WizConnectionNS.Pages.PageCnfRouterWLAN;
using WizConnectionNS.Pages.PageCnfRouterWLANSwitch;
using WizConnectionNS.Pages.PageCnfRouterPwd;
using WizConnectionNS.Pages.PageCnfRouterHint;
using WizConnectionNS.Pages.PageCnfRouterResult;
using ObmeRia.MView;
using WizConnectionNS.Pages.PageWelcome2;
using WizConnectionNS.Pages.PageCnfRouterWLAN2;
using WizConnectionNS.Pages.PageCnfRouterAAKBrowser;
using WizConnectionNS.Pages.PageCnfWLANWPS;
using WizConnectionNS.Pages.PageCnfWLANWPSResult;
using WizConnectionNS.Pages.PageCnfSELROLIAServicesOverview;
using WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin;
using WizConnectionNS.Pages.PageCnfSELROLIAServiceMedienCenterLogin;
using static MCommon.Helper.WlanHelper;
using WizConnectionNS.Pages.PageCnfTalvoZoHS;
using WizConnectionNS.Pages.PageCnfBandbreitenAnalyseLogin;
using WizConnectionNS.Pages.PageCnfWLANChannel;

namespace WizConnectionNS.Shared.MView
{
    /// <summary>
    /// Supplies the wizard-specific parts that the base page manager leaves open: the page set for
    /// each start mode, the routing between pages, and the forwarding of view requests to the main
    /// view-model.
    /// </summary>
    internal class VMLPageManagWizConnection : ObmeRia.MView.BaseClasses.VMLPageManagBase
    {
        /// <summary>
        /// Fetched from the factory on every access and cast with "as", so it is null when the
        /// factory's parameter is not a WizConnectionParameter. Create and GetNextPage dereference
        /// it without a check. GetNextPage both reads the page choices from it and writes prefill
        /// data into it.
        /// </summary>
        public WizConnectionParameter param
        {
            get { return _ivmFactory.GetParameter() as WizConnectionParameter; }
        }

        public VMLPageManagWizConnection() : base()
        {
        }

        /// <summary>
        /// Returns false without adding any page if the base setup fails. Otherwise exactly one
        /// branch runs for param._startMode: it registers that flow's pages, enables only the Next
        /// button and returns the result of activating the entry page. For example, CnfWlanWPS
        /// registers the WPS page and the WPS result page, and GetNextPage maps PageCnfWLANWPS to
        /// PageCnfWLANWPSResult, so that two-step flow is fully covered by the pages added here.
        /// </summary>
        public override bool Create()
        {
            bool back = false;

            back = base.Create();
            // The page registration below relies on the base setup having succeeded, so a failed
            // base Create stops here and returns its false.
            if (back == false) { return back; }

            // Pages
            if (param._startMode == WizConnectionStartMode.CnfWlanProfHS)
            {
                Pages.PageCnfWLANProfileHS.VMLPageCnfWLANProfileHS pageCnfWLANProfileHS = new Pages.PageCnfWLANProfileHS.VMLPageCnfWLANProfileHS();
                // Each page created in Create gets this manager as _PM before AddPage registers it
                // under its ID. Every branch follows the same three steps: create the page, set
                // _PM, call AddPage.
                pageCnfWLANProfileHS._PM = this;
                AddPage(pageCnfWLANProfileHS, (int)PageIDWizConnection.PageCnfWLANProfileHS);

                Pages.PageCnfWLANWPS.VMLPageCnfWLANWPS pwps = new Pages.PageCnfWLANWPS.VMLPageCnfWLANWPS();
                pwps._PM = this;
                AddPage(pwps, (int)PageIDWizConnection.PageCnfWLANWPS);

                Pages.PageCnfWLANWPSResult.VMLPageCnfWLANWPSResult pwr = new Pages.PageCnfWLANWPSResult.VMLPageCnfWLANWPSResult();
                pwr._PM = this;
                AddPage(pwr, (int)PageIDWizConnection.PageCnfWLANWPSResult);

                // Every start mode begins with only the Next button enabled.
                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                // The branches that serve a single start mode pass true as the second argument.
                // The welcome and new-connection starts at the end of Create pass false.
                back = SetActivePage((int)PageIDWizConnection.PageCnfWLANProfileHS, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfWlanProfManual)
            {
                // Manual WLAN profile start: a single page, which is also the entry page.
                Pages.PageCnfWLANProfileManual.VMLPageCnfWLANProfileManual pageCnfWLANProfileManual = new Pages.PageCnfWLANProfileManual.VMLPageCnfWLANProfileManual();
                pageCnfWLANProfileManual._PM = this;
                AddPage(pageCnfWLANProfileManual, (int)PageIDWizConnection.PageCnfWLANProfileManual);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfWLANProfileManual, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfTMobHS)
            {
                // Registers the TalvoZoHS hotspot page under PageCnfTalvoZoHS for the CnfTMobHS
                // start mode.
                Pages.PageCnfTalvoZoHS.VMLPageCnfTalvoZoHS pageCnfGalraTiaHS = new Pages.PageCnfTalvoZoHS.VMLPageCnfTalvoZoHS();
                pageCnfGalraTiaHS._PM = this;
                AddPage(pageCnfGalraTiaHS, (int)PageIDWizConnection.PageCnfTalvoZoHS);
                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfTalvoZoHS, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfDSL)
            {
                // DSL start: a single page.
                Pages.PageCnfDSL.VMLPageCnfDSL pageCnfDSL = new Pages.PageCnfDSL.VMLPageCnfDSL();
                pageCnfDSL._PM = this;
                AddPage(pageCnfDSL, (int)PageIDWizConnection.PageCnfDSL);
                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfDSL, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfDialUp)
            {
                // Dial-up start: a single page.
                Pages.PageCnfDialUp.VMLPageCnfDialUp pageCnfDialUp = new Pages.PageCnfDialUp.VMLPageCnfDialUp();
                pageCnfDialUp._PM = this;
                AddPage(pageCnfDialUp, (int)PageIDWizConnection.PageCnfDialUp);
                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfDialUp, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfEMail)
            {
                // E-mail start: a single page.
                Pages.PageCnfEMail.VMLPageCnfEMail pageCnfEMail = new Pages.PageCnfEMail.VMLPageCnfEMail();
                pageCnfEMail._PM = this;
                AddPage(pageCnfEMail, (int)PageIDWizConnection.PageCnfEMail);
                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfEMail, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfRouterWLAN)
            {
                // Router WLAN start registers five pages and opens on the password page.
                // GetNextPage then maps password to WLAN switch (unless the config mode is
                // SwitchOFF, which closes the wizard), WLAN2 to hint, and hint to result.
                Pages.PageCnfRouterPwd.VMLPageCnfRouterPwd pageCnfRouterPwd = new Pages.PageCnfRouterPwd.VMLPageCnfRouterPwd();
                pageCnfRouterPwd._PM = this;
                AddPage(pageCnfRouterPwd, (int)PageIDWizConnection.PageIDCnfRouterPwd);

                Pages.PageCnfRouterWLANSwitch.VMLPageCnfRouterWLANSwitch pageCnfRouterWlanSwitch = new Pages.PageCnfRouterWLANSwitch.VMLPageCnfRouterWLANSwitch();
                pageCnfRouterWlanSwitch._PM = this;
                AddPage(pageCnfRouterWlanSwitch, (int)PageIDWizConnection.PageIDCnfRouterWLANSwitch);

                // The variable is named pageCnfRouterWLAN, but it holds the WLAN2 page and is
                // registered under PageCnfRouterWLAN2. This start mode does not register the plain
                // PageCnfRouterWLAN page.
                Pages.PageCnfRouterWLAN2.VMLPageCnfRouterWLAN2 pageCnfRouterWLAN = new Pages.PageCnfRouterWLAN2.VMLPageCnfRouterWLAN2();
                pageCnfRouterWLAN._PM = this;
                AddPage(pageCnfRouterWLAN, (int)PageIDWizConnection.PageCnfRouterWLAN2);

                Pages.PageCnfRouterHint.VMLPageCnfRouterHint pageCnfRouterHint = new Pages.PageCnfRouterHint.VMLPageCnfRouterHint();
                pageCnfRouterHint._PM = this;
                AddPage(pageCnfRouterHint, (int)PageIDWizConnection.PageIDCnfRouterHint);

                Pages.PageCnfRouterResult.VMLPageCnfRouterResult pageCnfRouterResult = new Pages.PageCnfRouterResult.VMLPageCnfRouterResult();
                pageCnfRouterResult._PM = this;
                AddPage(pageCnfRouterResult, (int)PageIDWizConnection.PageIDCnfRouterResult);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageIDCnfRouterPwd, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfSELROLIAServices)
            {
                // Services start: the overview plus both login pages. GetNextPage sends the
                // overview to a login page based on pageSELROLIAServicesCMDType. It sends a login
                // page back to the overview when its entry point is ServicesOverviewDialogue.
                Pages.PageCnfSELROLIAServicesOverview.VMLPageCnfSELROLIAServicesOverview pageCnfSELROLIAServicesOverview = new Pages.PageCnfSELROLIAServicesOverview.VMLPageCnfSELROLIAServicesOverview();
                pageCnfSELROLIAServicesOverview._PM = this;
                AddPage(pageCnfSELROLIAServicesOverview, (int)PageIDWizConnection.PageCnfSELROLIAServicesOverview);

                Pages.PageCnfSELROLIAServiceMedienCenterLogin.VMLPageCnfSELROLIAServiceMedienCenterLogin pageCnfSELROLIAMedienCenterLogin = new Pages.PageCnfSELROLIAServiceMedienCenterLogin.VMLPageCnfSELROLIAServiceMedienCenterLogin();
                pageCnfSELROLIAMedienCenterLogin._PM = this;
                AddPage(pageCnfSELROLIAMedienCenterLogin, (int)PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin);

                Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMLPageCnfSELROLIAServiceMeineDiensteLogin pageCnfSELROLIAMeineDiensteLogin = new Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMLPageCnfSELROLIAServiceMeineDiensteLogin();
                pageCnfSELROLIAMeineDiensteLogin._PM = this;
                AddPage(pageCnfSELROLIAMeineDiensteLogin, (int)PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfSELROLIAServicesOverview, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfSELROLIAServicesMedienCenter)
            {
                // Media-centre login started directly: only this page is registered, so
                // GetNextPage's return to the overview has no registered overview page in this
                // mode.
                Pages.PageCnfSELROLIAServiceMedienCenterLogin.VMLPageCnfSELROLIAServiceMedienCenterLogin pageCnfSELROLIAMedienCenterLogin = new Pages.PageCnfSELROLIAServiceMedienCenterLogin.VMLPageCnfSELROLIAServiceMedienCenterLogin();
                pageCnfSELROLIAMedienCenterLogin._PM = this;
                AddPage(pageCnfSELROLIAMedienCenterLogin, (int)PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfSELROLIAServicesMeineDienste)
            {
                // The same single-page setup for the other login page.
                Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMLPageCnfSELROLIAServiceMeineDiensteLogin pageCnfSELROLIAMeineDiensteLogin = new Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMLPageCnfSELROLIAServiceMeineDiensteLogin();
                pageCnfSELROLIAMeineDiensteLogin._PM = this;
                AddPage(pageCnfSELROLIAMeineDiensteLogin, (int)PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfBandbreitenAnalyse)
            {
                // Bandwidth-analysis login start: a single page.
                Pages.PageCnfBandbreitenAnalyseLogin.VMLPageCnfBandbreitenAnalyseLogin pageCnfBandbreitenAnalyseLogin = new Pages.PageCnfBandbreitenAnalyseLogin.VMLPageCnfBandbreitenAnalyseLogin();
                pageCnfBandbreitenAnalyseLogin._PM = this;
                AddPage(pageCnfBandbreitenAnalyseLogin, (int)PageIDWizConnection.PageCnfBandbreitenAnalyseLogin);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfBandbreitenAnalyseLogin, true);

            }
            else if (param._startMode == WizConnectionStartMode.CnfWlanHSList)
            {
                // Hotspot-list start: the list page plus the hotspot profile, manual profile and
                // TalvoZoHS pages. GetNextPage routes the list to these pages through its manual,
                // hidden-network, hotspot and normal branches.
                Pages.PageWLANHSList.VMLPageWLANHSList pageWLANHSList = new Pages.PageWLANHSList.VMLPageWLANHSList();
                pageWLANHSList._PM = this;
                AddPage(pageWLANHSList, (int)PageIDWizConnection.PageWLANHSList);

                Pages.PageCnfWLANProfileHS.VMLPageCnfWLANProfileHS pageCnfWLANProfileHS = new Pages.PageCnfWLANProfileHS.VMLPageCnfWLANProfileHS();
                pageCnfWLANProfileHS._PM = this;
                AddPage(pageCnfWLANProfileHS, (int)PageIDWizConnection.PageCnfWLANProfileHS);

                Pages.PageCnfWLANProfileManual.VMLPageCnfWLANProfileManual page = new Pages.PageCnfWLANProfileManual.VMLPageCnfWLANProfileManual();
                page._PM = this;
                AddPage(page, (int)PageIDWizConnection.PageCnfWLANProfileManual);

                Pages.PageCnfTalvoZoHS.VMLPageCnfTalvoZoHS pageCnfTalvoZoHS = new Pages.PageCnfTalvoZoHS.VMLPageCnfTalvoZoHS();
                pageCnfTalvoZoHS._PM = this;
                AddPage(pageCnfTalvoZoHS, (int)PageIDWizConnection.PageCnfTalvoZoHS);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageWLANHSList, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfWlanWPS)
            {
                // WPS start: the WPS page and its result page.
                Pages.PageCnfWLANWPS.VMLPageCnfWLANWPS page = new Pages.PageCnfWLANWPS.VMLPageCnfWLANWPS();
                page._PM = this;
                AddPage(page, (int)PageIDWizConnection.PageCnfWLANWPS);

                Pages.PageCnfWLANWPSResult.VMLPageCnfWLANWPSResult pageResult = new Pages.PageCnfWLANWPSResult.VMLPageCnfWLANWPSResult();
                pageResult._PM = this;
                AddPage(pageResult, (int)PageIDWizConnection.PageCnfWLANWPSResult);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfWLANWPS, true);
            }
            else if (param._startMode == WizConnectionStartMode.CnfWlanChannel)
            {
                // Channel start: the channel page and the router password page. GetNextPage maps
                // PageCnfWLANChannel to PageIDCnfRouterPwd.
                Pages.PageCnfWLANChannel.VMLPageCnfWLANChannel page = new Pages.PageCnfWLANChannel.VMLPageCnfWLANChannel();
                page._PM = this;
                AddPage(page, (int)PageIDWizConnection.PageCnfWLANChannel);

                Pages.PageCnfRouterPwd.VMLPageCnfRouterPwd pageCnfRouterPwd = new Pages.PageCnfRouterPwd.VMLPageCnfRouterPwd();
                pageCnfRouterPwd._PM = this;
                AddPage(pageCnfRouterPwd, (int)PageIDWizConnection.PageIDCnfRouterPwd);

                SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                back = SetActivePage((int)PageIDWizConnection.PageCnfWLANChannel, true);
            } 
            else
            {
                // The two welcome-flow pages are added only for the initial-configuration start.
                // GetNextPage's Welcome2 and INetAvailability cases can only occur in that mode.
                if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                {
                    Pages.PageWelcome2.VMLPageWelcome2 pageWelcome2 = new Pages.PageWelcome2.VMLPageWelcome2();
                    pageWelcome2._PM = this;
                    AddPage(pageWelcome2, (int)PageIDWizConnection.PageWelcome2);

                    Pages.PageINetAvailability.VMLPageINetAvailability pageINetAvailability = new Pages.PageINetAvailability.VMLPageINetAvailability();
                    pageINetAvailability._PM = this;
                    AddPage(pageINetAvailability, (int)PageIDWizConnection.PageINetAvailability);
                }

                // All pages from here on are registered for every start mode that reaches this
                // branch.
                Pages.PageConnNew.VMLPageConnNew pageConnNew = new Pages.PageConnNew.VMLPageConnNew();
                pageConnNew._PM = this;
                AddPage(pageConnNew, (int)PageIDWizConnection.PageConnNew);

                Pages.PageConnNewManual.VMLPageConnNewManual pageConnNewManual = new Pages.PageConnNewManual.VMLPageConnNewManual();
                pageConnNewManual._PM = this;
                AddPage(pageConnNewManual, (int)PageIDWizConnection.PageConnNewManual);

                Pages.PageWLANHSList.VMLPageWLANHSList pageWLANHSList = new Pages.PageWLANHSList.VMLPageWLANHSList();
                pageWLANHSList._PM = this;
                AddPage(pageWLANHSList, (int)PageIDWizConnection.PageWLANHSList);

                Pages.PageCnfWLANProfileHS.VMLPageCnfWLANProfileHS pageCnfWLANProfileHS = new Pages.PageCnfWLANProfileHS.VMLPageCnfWLANProfileHS();
                pageCnfWLANProfileHS._PM = this;
                AddPage(pageCnfWLANProfileHS, (int)PageIDWizConnection.PageCnfWLANProfileHS);

                Pages.PageCnfWLANProfileManual.VMLPageCnfWLANProfileManual pageCnfWLANProfileManual = new Pages.PageCnfWLANProfileManual.VMLPageCnfWLANProfileManual();
                pageCnfWLANProfileManual._PM = this;
                AddPage(pageCnfWLANProfileManual, (int)PageIDWizConnection.PageCnfWLANProfileManual);

                Pages.PageCheckWLANConnection.VMLPageCheckWLANConnection pageCheckWLANConnection = new Pages.PageCheckWLANConnection.VMLPageCheckWLANConnection();
                pageCheckWLANConnection._PM = this;
                AddPage(pageCheckWLANConnection, (int)PageIDWizConnection.PageCheckWLANConnection);

                Pages.PageCnfTalvoZoHS.VMLPageCnfTalvoZoHS pageCnfTalvoZoHS = new Pages.PageCnfTalvoZoHS.VMLPageCnfTalvoZoHS();
                pageCnfTalvoZoHS._PM = this;
                AddPage(pageCnfTalvoZoHS, (int)PageIDWizConnection.PageCnfTalvoZoHS);

                Pages.PageCnfDialUp.VMLPageCnfDialUp pageCnfDialUp = new Pages.PageCnfDialUp.VMLPageCnfDialUp();
                pageCnfDialUp._PM = this;
                AddPage(pageCnfDialUp, (int)PageIDWizConnection.PageCnfDialUp);

                Pages.PageCnfDSL.VMLPageCnfDSL pageCnfDsl = new Pages.PageCnfDSL.VMLPageCnfDSL();
                pageCnfDsl._PM = this;
                AddPage(pageCnfDsl, (int)PageIDWizConnection.PageCnfDSL);

                Pages.PageCnfRouterMode.VMLPageCnfRouterMode pageCnfRouterMode = new Pages.PageCnfRouterMode.VMLPageCnfRouterMode();
                pageCnfRouterMode._PM = this;
                AddPage(pageCnfRouterMode, (int)PageIDWizConnection.PageCnfRouterMode);

                Pages.PageCnfRouterWLAN.VMLPageCnfRouterWLAN pageCnfRouterWlan = new Pages.PageCnfRouterWLAN.VMLPageCnfRouterWLAN();
                pageCnfRouterWlan._PM = this;
                AddPage(pageCnfRouterWlan, (int)PageIDWizConnection.PageCnfRouterWLAN);

                Pages.PageCnfRouterWLAN2.VMLPageCnfRouterWLAN2 pageCnfRouterWlan2 = new Pages.PageCnfRouterWLAN2.VMLPageCnfRouterWLAN2();
                pageCnfRouterWlan2._PM = this;
                AddPage(pageCnfRouterWlan2, (int)PageIDWizConnection.PageCnfRouterWLAN2);

                Pages.PageCnfRouterAAKBrowser.VMLPageCnfRouterAAKBrowser pageCnfRouterAAKBrowser = new Pages.PageCnfRouterAAKBrowser.VMLPageCnfRouterAAKBrowser();
                pageCnfRouterAAKBrowser._PM = this;
                AddPage(pageCnfRouterAAKBrowser, (int)PageIDWizConnection.PageCnfRouterAAKBrowser);

                Pages.PageCnfEMail.VMLPageCnfEMail pageCnfEMail = new Pages.PageCnfEMail.VMLPageCnfEMail();
                pageCnfEMail._PM = this;
                AddPage(pageCnfEMail, (int)PageIDWizConnection.PageCnfEMail);

                Pages.PageCnfRouterWLANSwitch.VMLPageCnfRouterWLANSwitch pageCnfRouterWlanSwitch = new Pages.PageCnfRouterWLANSwitch.VMLPageCnfRouterWLANSwitch();
                pageCnfRouterWlanSwitch._PM = this;
                AddPage(pageCnfRouterWlanSwitch, (int)PageIDWizConnection.PageIDCnfRouterWLANSwitch);

                Pages.PageCnfRouterPwd.VMLPageCnfRouterPwd pageCnfRouterPwd = new Pages.PageCnfRouterPwd.VMLPageCnfRouterPwd();
                pageCnfRouterPwd._PM = this;
                AddPage(pageCnfRouterPwd, (int)PageIDWizConnection.PageIDCnfRouterPwd); 

                Pages.PageCnfRouterHint.VMLPageCnfRouterHint pageCnfRouterHint = new Pages.PageCnfRouterHint.VMLPageCnfRouterHint();
                pageCnfRouterHint._PM = this;
                AddPage(pageCnfRouterHint, (int)PageIDWizConnection.PageIDCnfRouterHint);

                Pages.PageCnfRouterResult.VMLPageCnfRouterResult pageCnfRouterResult = new Pages.PageCnfRouterResult.VMLPageCnfRouterResult();
                pageCnfRouterResult._PM = this;
                AddPage(pageCnfRouterResult, (int)PageIDWizConnection.PageIDCnfRouterResult);

                Pages.PageCnfWLANWPS.VMLPageCnfWLANWPS pageCnfWLANWPS = new Pages.PageCnfWLANWPS.VMLPageCnfWLANWPS();
                pageCnfWLANWPS._PM = this;
                AddPage(pageCnfWLANWPS, (int)PageIDWizConnection.PageCnfWLANWPS);

                Pages.PageCnfWLANWPSResult.VMLPageCnfWLANWPSResult pageresultWLANWPS = new Pages.PageCnfWLANWPSResult.VMLPageCnfWLANWPSResult();
                pageresultWLANWPS._PM = this;
                AddPage(pageresultWLANWPS, (int)PageIDWizConnection.PageCnfWLANWPSResult);

                // Initial configuration opens on PageWelcome2. Any other start mode reaching this
                // branch opens on PageConnNew.
                if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                {
                    SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                    back = SetActivePage((int)PageIDWizConnection.PageWelcome2, false);
                }
                else
                {
                    SetWizardButtons(PageManagWizButtonsFlags.wbuttNext);
                    back = SetActivePage((int)PageIDWizConnection.PageConnNew, false);
                }
            }

            return back;
        }

        /// <summary>
        /// Works out the next page from the current page's ID and the choices stored in param. Null
        /// actPage yields PageWelcome2. For any other page, the enum switch sets nextID and may
        /// have side effects: prefilling param's sub-objects for the target page, launching a
        /// browser, showing an error box, or closing the wizard. IDs without a case, and branches
        /// that close the wizard, leave nextID at nothing. The result always comes from GetPageObj
        /// for the computed ID, even after CloseWizWithCleanup has run.
        /// </summary>
        internal VMLPageBase GetNextPage(VMLPageBase actPage)
        {
            PageIDWizConnection thisID = PageIDWizConnection.nothing;
            // Starts at nothing, so any path that assigns nothing else looks up the nothing ID at
            // the end.
            PageIDWizConnection nextID = PageIDWizConnection.nothing;

            if (actPage == null)
            {
                // PageWelcome2 is registered only in the Welcome_InitalConfig start mode.
                nextID = PageIDWizConnection.PageWelcome2;
            }
            else
            {
                // The page's int ID is cast back to the enum it was registered under in Create.
                thisID = (PageIDWizConnection)actPage.ID;

                switch (thisID)
                {
                    // The frame and navigation IDs are not wizard steps, so they keep nextID at
                    // nothing.
                    case PageIDWizConnection.nothing:
                        break;

                    case PageIDWizConnection.NavigTop:
                        break;

                    case PageIDWizConnection.NavigBottom:
                        break;

                    case PageIDWizConnection.WinMain:
                        break;

                    case PageIDWizConnection.PageCnfSELROLIAServicesOverview:
                        // Only the two login commands lead anywhere. Any other command type leaves
                        // nextID at nothing.
                        switch (this.param.pageSELROLIAServicesCMDType)
                        {
                            case PageSELROLIAServicesCMDType.NewMediencenterLogin:
                                nextID = PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin;
                                break;
                            case PageSELROLIAServicesCMDType.NewMeineDiensteLogin:
                                nextID = PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin;
                                break;
                            default:
                                break;
                        }
                        break;

                    case PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin:
                        // The login page goes back to the overview only when it was entered from
                        // the overview dialogue. Nonspecified, Nowhere and any other entry point
                        // leave nextID at nothing.
                        switch (this.param.VMDPageCnfSELROLIAServicesLogin.EntryPoint)
                        {
                            case VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.Nonspecified:
                                break;
                            case VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.Nowhere:
                                break;
                            case VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.ServicesOverviewDialogue:
                                nextID = PageIDWizConnection.PageCnfSELROLIAServicesOverview;
                                break;
                            default:
                                break;
                        }
                        break;

                    case PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin:
                        switch (this.param.VMDPageCnfSELROLIAServicesLogin.EntryPoint)
                        {
                            case VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.Nonspecified:
                                break;
                            case VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.Nowhere:
                                break;
                            case VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.ServicesOverviewDialogue:
                                nextID = PageIDWizConnection.PageCnfSELROLIAServicesOverview;
                                break;
                            default:
                                break;
                        }
                        break;

                    case PageIDWizConnection.PageWelcome:
                        // This decision depends on a flag set elsewhere on param. The page shown
                        // next is either the internet-available page or the new-connection choice.
                        if (this.param.pageWelcomeINetAvailable == true)
                        {
                            nextID = PageIDWizConnection.PageINetAvailable;
                        }
                        else
                        {
                            nextID = PageIDWizConnection.PageConnNew;
                        }
                        break;

                    case PageIDWizConnection.PageINetAvailable:
                        // An undefined command explicitly yields nothing. A new connection goes to
                        // the manual choice page, and a new e-mail address goes to the e-mail
                        // page.
                        switch (this.param.pageConnectedCMDType)
                        {
                            case PageINetAvailableCMDType.undefined:
                                nextID = PageIDWizConnection.nothing;
                                break;

                            case PageINetAvailableCMDType.NewConn:
                                nextID = PageIDWizConnection.PageConnNewManual;
                                break;

                            case PageINetAvailableCMDType.NewEMailAddr:
                                nextID = PageIDWizConnection.PageCnfEMail;
                                break;

                            default:
                                break;
                        }
                        break;

                    case PageIDWizConnection.PageWelcome2:
                        // If a router in AAK mode is available, the internet-availability check is
                        // skipped and the flow goes straight to the new-connection choice.
                        if (this.param.pageWelcomeRouterInAAKModeAvailable == true)
                        {
                            nextID = PageIDWizConnection.PageConnNew;
                        }
                        else
                        {
                            nextID = PageIDWizConnection.PageINetAvailability;
                        }
                        break;

                    case PageIDWizConnection.PageINetAvailability:

                        // Leaving the availability page re-shows the bottom Abort button by
                        // sending AbortButtonText and its parameters through OnRealizeBottomButton
                        // to the main view-model. Only after that does the flow move on to
                        // PageConnNew.
                        OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter(AbortButtonText, System.Windows.Visibility.Visible, true, false, true));
                        nextID = PageIDWizConnection.PageConnNew;
                        break;

                    case PageIDWizConnection.PageConnNew:
                        // The command type is read once from param and then switched on. Values
                        // with no case fall to the default and give nothing.
                        PageConnNewCMDType pageConnNewCMDType = param.pageConnNewCMDType;
                        switch (pageConnNewCMDType)
                        {
                            case PageConnNewCMDType.undefined:
                                nextID = PageIDWizConnection.nothing;
                                break;

                            case PageConnNewCMDType.AskConnNewManual:
                                nextID = PageIDWizConnection.PageConnNewManual;
                                break;

                            case PageConnNewCMDType.WLAN:
                                nextID = PageIDWizConnection.PageWLANHSList;
                                break;

                            // CreateNewProfile is set before PrepPageCnfTalvoZoHS, which does not
                            // touch it. The hotspot page therefore always starts with a new, empty
                            // open profile on this path.
                            case PageConnNewCMDType.TalvoZoHS:
                                this.param.VMDPageCnfTalvoZoHS.CreateNewProfile = true;
                                // PrepPageCnfTalvoZoHS ignores its argument and always returns
                                // PageCnfTalvoZoHS, so passing nextID here only gets a value back.
                                nextID = PrepPageCnfTalvoZoHS(nextID);
                                break;

                            case PageConnNewCMDType.ISDNModem:
                                nextID = PageIDWizConnection.PageCnfDialUp;
                                break;

                            case PageConnNewCMDType.LANDSL:
                                nextID = PageIDWizConnection.PageCnfDSL;
                                break;

                            case PageConnNewCMDType.Router:
                                // Starts empty so that the browser is launched only when a TR-64
                                // router supplied an address.
                                string routerhtmlpage = string.Empty;

                                if (param.Tr64RouterFound != null)
                                {
                                    param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = param.Tr64RouterFound.Serialnumber;
                                    routerhtmlpage = string.Format("http://{0}", param.Tr64RouterFound.LocalIPAddr);
                                }
                                else
                                {
                                    param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = string.Empty;
                                }

                                if (string.IsNullOrEmpty(routerhtmlpage) == false)
                                {
                                    // Launches the program named "IExplore.exe" with the URL as
                                    // its command-line argument.
                                    System.Diagnostics.Process.Start("IExplore.exe", routerhtmlpage);
                                }

                                // The wizard closes as Done whether or not a browser was started.
                                // nextID stays nothing.
                                CloseWizWithCleanup(WizCloseState.Done);
                                break;

                            case PageConnNewCMDType.AAKReadyRouter:
                                // Result is set before the close, so the StartAAK outcome is
                                // already in param when the close is handled.
                                param.Result = WizConnectionResult.StartAAK;
                                CloseWizWithCleanup(WizCloseState.Done);
                                break;

                            case PageConnNewCMDType.UnknownDefaultGW:
                                // The URL is built from pageConnNewUnknownDefaultGW exactly as
                                // stored and opened unconditionally, then the wizard closes.
                                string routerhtmlpageUnknown = string.Format("http://{0}", param.pageConnNewUnknownDefaultGW);
                                System.Diagnostics.Process.Start("IExplore.exe", routerhtmlpageUnknown);

                                CloseWizWithCleanup(WizCloseState.Done);
                                break;

                            case PageConnNewCMDType.WWLANWithWPS:
                                // Exactly one WPS-capable device skips the list: its device
                                // parameter is handed to the WPS page. Any other count, zero
                                // included, shows the hotspot list so the user can pick.
                                if (param.pageConnNewWLANWPSCount == 1) // 1. Wir wollen mit WPS arbeiten, ist gewünscht.
                                {
                                    param.VMDPageCnfWLANWPS.DeviceParameter = param.pageConnNewWLANWPSDeviceParameter;
                                    nextID = PageIDWizConnection.PageCnfWLANWPS;
                                }
                                else // 2. Wir möchten die Drahtlospunkte anzeigen, um zu entscheiden, ob WPS statts finden soll
                                {
                                    nextID = PageIDWizConnection.PageWLANHSList;
                                }
                                break;
                            default:
                                nextID = PageIDWizConnection.nothing;
                                break;
                        }
                        break;

                    case PageIDWizConnection.PageConnNewManual:
                        {
                            // Mirrors the PageConnNew routing for the manual choice page, with DSL
                            // split into a PPPoE page and a router-browser variant.
                            PageConnNewManualCMDType pageConnNewManualCMDType = param.pageConnNewManualCMDType;
                            switch (pageConnNewManualCMDType)
                            {
                                case PageConnNewManualCMDType.undefined:
                                    nextID = PageIDWizConnection.nothing;
                                    break;

                                case PageConnNewManualCMDType.WLAN:
                                    nextID = PageIDWizConnection.PageWLANHSList;
                                    break;


                                case PageConnNewManualCMDType.TalvoZoHS:
                                    // Unlike the TalvoZoHS case of PageConnNew, this path touches
                                    // neither CreateNewProfile nor PrepPageCnfTalvoZoHS. The
                                    // hotspot page therefore sees whatever values param already
                                    // holds.
                                    nextID = PageIDWizConnection.PageCnfTalvoZoHS;
                                    break;

                                case PageConnNewManualCMDType.ISDNModem:
                                    nextID = PageIDWizConnection.PageCnfDialUp;
                                    break;

                                case PageConnNewManualCMDType.LANDSLPPPoE:
                                    nextID = PageIDWizConnection.PageCnfDSL;
                                    break;

                                case PageConnNewManualCMDType.LANDSLRouter:
                                    string routerhtmlpage = string.Empty;

                                    // The same TR-64 handling as the Router case of PageConnNew,
                                    // but without a TR-64 router it falls back to the unknown
                                    // default gateway. If both are missing, no browser starts and
                                    // the wizard still closes as Done.
                                    if (param.Tr64RouterFound != null)
                                    {
                                        param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = param.Tr64RouterFound.Serialnumber;
                                        routerhtmlpage = string.Format("http://{0}", param.Tr64RouterFound.LocalIPAddr);
                                    }
                                    else
                                    {
                                        param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = string.Empty;

                                        if (string.IsNullOrEmpty(param.pageConnNewUnknownDefaultGW) == false)
                                        {
                                            routerhtmlpage = string.Format("http://{0}", param.pageConnNewUnknownDefaultGW);
                                        }
                                    }

                                    if (string.IsNullOrEmpty(routerhtmlpage) == false)
                                    {
                                        System.Diagnostics.Process.Start("IExplore.exe", routerhtmlpage);
                                    }

                                    CloseWizWithCleanup(WizCloseState.Done);
                                    break;

                                default:
                                    nextID = PageIDWizConnection.nothing;
                                    break;
                            }

                            break;
                        }

                    case PageIDWizConnection.PageWLANHSList:
                        // The branches are checked in order: an explicit manual-entry request
                        // first, then a hidden network, then a hotspot entry, and finally an
                        // ordinary visible network.
                        if (this.param.pageWLANHSListConnWLANManual == true)
                        {
                            // A router profile imported from XML prefills the manual page with
                            // SSID, hidden flag and key. Without an import, the manual page is
                            // reset to blank values.
                            if (this.param.ImportedWlanRouterXMLProfile != null)
                            {
                                this.param.VMDPageCnfWLANProfileManual.GotXMLImportWLanData = true;
                                this.param.VMDPageCnfWLANProfileManual.Ssid.Value = this.param.ImportedWlanRouterXMLProfile.SSID;
                                this.param.VMDPageCnfWLANProfileManual.NonBroadcast.Value = this.param.ImportedWlanRouterXMLProfile.SSIDHide;
                                this.param.VMDPageCnfWLANProfileManual.DeviceGuidString = string.Empty;
                                // The key is cleared first, so encryption types that fall to the
                                // default case (Open) end up with an empty key.
                                this.param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = string.Empty;
                                // Each encryption maps to a flat encryption type plus the key
                                // field that matches it. For example, WPA2PSK sets WPA2_PSK and
                                // takes Wpa2PskKeyMaterial.
                                switch (this.param.ImportedWlanRouterXMLProfile.Encryption)
                                {
                                    case WLanObleNorEncryption.WEP:
                                        this.param.VMDPageCnfWLANProfileManual.EncType = WLanBssidFlatEncType.WEP;
                                        this.param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = this.param.ImportedWlanRouterXMLProfile.ActiveWepKeyAscii;
                                        break;

                                    case WLanObleNorEncryption.WPA2PSK:
                                        this.param.VMDPageCnfWLANProfileManual.EncType = WLanBssidFlatEncType.WPA2_PSK;
                                        this.param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = this.param.ImportedWlanRouterXMLProfile.Wpa2PskKeyMaterial;
                                        break;

                                    case WLanObleNorEncryption.WPAPSK:
                                        this.param.VMDPageCnfWLANProfileManual.EncType = WLanBssidFlatEncType.WPA_PSK;
                                        this.param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = this.param.ImportedWlanRouterXMLProfile.WpaPskKeyMaterial;
                                        break;

                                    // Mixed WPA/WPA2 is entered as WPAPSK, with the key from the
                                    // mixed-mode field, as the router WLAN pages read it.
                                    case WLanObleNorEncryption.WPAPSK_WPA2PSK:
                                        this.param.VMDPageCnfWLANProfileManual.EncType = WLanBssidFlatEncType.WPA_PSK;
                                        this.param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = this.param.ImportedWlanRouterXMLProfile.WpaMixPskKeyMaterial;
                                        break;

                                    default:
                                        this.param.VMDPageCnfWLANProfileManual.EncType = WLanBssidFlatEncType.Open;
                                        break;
                                }
                                // Nulling the import after copying it means the next manual entry
                                // starts blank unless a new import is stored in param first. This
                                // branch leaves ProfileName as it was, while the no-import branch
                                // clears it.
                                this.param.VMDPageCnfWLANProfileManual.CreateNewProfile = true;
                                this.param.ImportedWlanRouterXMLProfile = null;
                            }
                            else
                            {
                                // Blank defaults for a hand-typed network: empty SSID and profile
                                // name, Open encryption, a new profile, and NonBroadcast set to
                                // true.
                                this.param.VMDPageCnfWLANProfileManual.Ssid.Value = string.Empty;
                                this.param.VMDPageCnfWLANProfileManual.ProfileName.Value = string.Empty;
                                this.param.VMDPageCnfWLANProfileManual.NonBroadcast.Value = true;
                                this.param.VMDPageCnfWLANProfileManual.DeviceGuidString = string.Empty;
                                this.param.VMDPageCnfWLANProfileManual.EncType = WLanBssidFlatEncType.Open;
                                this.param.VMDPageCnfWLANProfileManual.CreateNewProfile = true;
                                this.param.VMDPageCnfWLANProfileManual.GotXMLImportWLanData = false;
                                this.param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = string.Empty;

                            }

                            nextID = PageIDWizConnection.PageCnfWLANProfileManual;
                        }
                        else if (this.param.VMDPageWLANHSList.NonBroadcast == true)  // unsichtbares WLAN ?
                        {
                            // For a hidden network, the SSID stays empty for the user to type,
                            // while the adapter GUID and encryption come from the selected list
                            // entry. Only this path sets NonBroadcastVisibility to Collapsed.
                            this.param.VMDPageCnfWLANProfileManual.Ssid.Value = string.Empty;
                            this.param.VMDPageCnfWLANProfileManual.ProfileName.Value = string.Empty;
                            this.param.VMDPageCnfWLANProfileManual.NonBroadcast.Value = true;
                            this.param.VMDPageCnfWLANProfileManual.DeviceGuidString = this.param.VMDPageWLANHSList.DeviceGuidString;
                            this.param.VMDPageCnfWLANProfileManual.EncType = this.param.VMDPageWLANHSList.EncType;
                            this.param.VMDPageCnfWLANProfileManual.CreateNewProfile = true;
                            this.param.VMDPageCnfWLANProfileManual.GotXMLImportWLanData = false;
                            this.param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = string.Empty;
                            this.param.VMDPageCnfWLANProfileManual.NonBroadcastVisibility.Value = System.Windows.Visibility.Collapsed;

                            if (this.param.VMDPageWLANHSList.UseWPS) // 1. Wir wollen mit WPS arbeiten, ist gewünscht.
                            {
                                // The manual page has already been prefilled above even when WPS
                                // is chosen, so those values remain in param if the user later
                                // reaches the manual page.
                                param.VMDPageCnfWLANWPS.DeviceParameter = param.VMDPageWLANHSList.WPSDeviceParam;
                                nextID = PageIDWizConnection.PageCnfWLANWPS;
                            }
                            else
                            {
                                nextID = PageIDWizConnection.PageCnfWLANProfileManual;
                            }
                        }
                        else if (param.VMDPageWLANHSList.IsHotSpot)
                        {
                            // This call has to come before the copies below. PrepPageCnfTalvoZoHS
                            // clears Ssid, DeviceGuidString and EncType, so calling it afterwards
                            // would wipe the values taken from the selected list entry.
                            nextID = PrepPageCnfTalvoZoHS(nextID);
                            // The copies from the list entry overwrite the values that
                            // PrepPageCnfTalvoZoHS just reset.
                            param.VMDPageCnfTalvoZoHS.Ssid.Value = param.VMDPageWLANHSList.Ssid;
                            param.VMDPageCnfTalvoZoHS.ProfileName.Value = param.VMDPageWLANHSList.ProfileName;
                            param.VMDPageCnfTalvoZoHS.DeviceGuidString = param.VMDPageWLANHSList.DeviceGuidString;
                            param.VMDPageCnfTalvoZoHS.EncType = param.VMDPageWLANHSList.EncType;
                            // A new profile is created only when none exists yet for the selected
                            // network. An existing profile is reused.
                            param.VMDPageCnfTalvoZoHS.CreateNewProfile = !param.VMDPageWLANHSList.ProfileExists;
                            param.VMDPageCnfTalvoZoHS.HotspotAuth = param.VMDPageWLANHSList.HotspotAuth;
                        }
                        else
                        {
                            // Ordinary visible network: the hotspot profile page is prefilled from
                            // the list entry the same way as the hotspot branch. Then WPS or the
                            // profile page follows.
                            param.VMDPageCnfWLANProfileHS.Ssid.Value = param.VMDPageWLANHSList.Ssid;
                            param.VMDPageCnfWLANProfileHS.ProfileName.Value = param.VMDPageWLANHSList.ProfileName;
                            param.VMDPageCnfWLANProfileHS.DeviceGuidString = param.VMDPageWLANHSList.DeviceGuidString;
                            param.VMDPageCnfWLANProfileHS.EncType = param.VMDPageWLANHSList.EncType;
                            param.VMDPageCnfWLANProfileHS.CreateNewProfile = !param.VMDPageWLANHSList.ProfileExists;
                            if (param.VMDPageWLANHSList.UseWPS) // 1. Wir wollen mit WPS arbeiten, ist gewünscht.
                            {
                                param.VMDPageCnfWLANWPS.DeviceParameter = param.VMDPageWLANHSList.WPSDeviceParam;
                                nextID = PageIDWizConnection.PageCnfWLANWPS;
                            }
                            else
                            {
                                nextID = PageIDWizConnection.PageCnfWLANProfileHS;
                            }
                        }
                        break;

                    case PageIDWizConnection.PageCnfWLANProfileHS:
                        // Copies the adapter description, profile name and adapter GUID into the
                        // connection-check fields of param. WLanDevSel.Value must be set at this
                        // point, or these reads fail.
                        param.pageCheckWLANConnectionSelectedWLANDevInterfaceDescription = param.VMDPageCnfWLANProfileHS.WLanDevSel.Value.InterfaceDescription.Value;
                        param.pageCheckWLANConnectionProfilename = param.VMDPageCnfWLANProfileHS.ProfileName.Value;
                        param.pageCheckWLANConnectionSelectedWLANDevInterfaceGuid = param.VMDPageCnfWLANProfileHS.WLanDevSel.Value.InterfaceGuid.Value;
                        // In initial configuration the wizard closes with DialWLANCheckAAK as its
                        // result. In every other mode, nextID stays nothing.
                        if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                        {
                            param.Result = WizConnectionResult.DialWLANCheckAAK;
                            CloseWizWithCleanup(WizCloseState.Done);
                        }
                        else
                        {
                            nextID = PageIDWizConnection.nothing;
                        }
                        break;

                    case PageIDWizConnection.PageCnfWLANProfileManual:
                        // The same hand-over to the connection-check fields as for the hotspot
                        // profile page, but read from the manual profile page.
                        param.pageCheckWLANConnectionSelectedWLANDevInterfaceDescription = param.VMDPageCnfWLANProfileManual.WLanDevSel.Value.InterfaceDescription.Value;
                        param.pageCheckWLANConnectionProfilename = param.VMDPageCnfWLANProfileManual.ProfileName.Value;
                        param.pageCheckWLANConnectionSelectedWLANDevInterfaceGuid = param.VMDPageCnfWLANProfileManual.WLanDevSel.Value.InterfaceGuid.Value;

                        if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                        {
                            param.Result = WizConnectionResult.DialWLANCheckAAK;
                            CloseWizWithCleanup(WizCloseState.Done);
                        }
                        else
                        {
                            nextID = PageIDWizConnection.nothing;
                        }
                        break;

                    case PageIDWizConnection.PageCheckWLANConnection:
                        // When a router is found, its serial number (or an empty key if no TR-64
                        // router is known) is stored before going to the router mode page.
                        // Otherwise the lookup returns the check page itself, so Next shows it
                        // again.
                        if (this.param.pageCheckWLANConnectionRouterFound == true)
                        {
                            if (param.Tr64RouterFound != null)
                            {
                                param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = param.Tr64RouterFound.Serialnumber;
                            }
                            else
                            {
                                param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = string.Empty;
                            }
                            nextID = PageIDWizConnection.PageCnfRouterMode;
                        }
                        else
                        {
                            nextID = PageIDWizConnection.PageCheckWLANConnection;
                        }
                        break;

                    case PageIDWizConnection.PageCnfRouterMode:
                        // The router mode page needs a TR-64 router. Without one, an error box is
                        // shown over the page's owner and the wizard closes. The break leaves the
                        // case before the command type is read.
                        if (this.param.Tr64RouterFound == null)
                        {
                            string pmsg = string.Format("Es ist ein Fehler in der internen Verarbeitung aufgetreten. Es wurde kein Router erkannt.");
                            DlgManagerNS.MessageBox.Show(actPage.SafeOwner(), "Verbindungsassistent", pmsg, MessageBoxButton.OK, MessageBoxImage.Error);
                            CloseWizWithCleanup(WizCloseState.Done);
                            break;
                        }

                        PageCnfRouterModeCMDType pageCnfRouterModeCMDType = this.param.pageCnfRouterModeCMDType;
                        switch (pageCnfRouterModeCMDType)
                        {
                            case PageCnfRouterModeCMDType.ManualBrowser:
                                // The manual browser choice opens the router's local address and
                                // closes the wizard. nextID stays nothing.
                                string routerhtmlpage = string.Format("http://{0}", this.param.Tr64RouterFound.LocalIPAddr);
                                System.Diagnostics.Process.Start("IExplore.exe", routerhtmlpage);
                                CloseWizWithCleanup(WizCloseState.Done);
                                break;

                            case PageCnfRouterModeCMDType.TR64RouterWLAN:
                                // The serial number is refreshed from the detected router before
                                // the WLAN page, whatever the connection-check step stored.
                                param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = param.Tr64RouterFound.Serialnumber;
                                nextID = PageIDWizConnection.PageCnfRouterWLAN;
                                break;

                            default:
                                // Any other command closes the wizard without moving on.
                                CloseWizWithCleanup(WizCloseState.Done);
                                break;
                        }
                        break;

                    case PageIDWizConnection.PageIDCnfRouterPwd:

                        // With the config mode at SwitchOFF, the wizard closes right after the
                        // password page. Any other mode continues to the WLAN switch page.
                        if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.SwitchOFF)
                        {
                            CloseWizWithCleanup(WizCloseState.Done);
                        }
                        else
                        {
                            nextID = PageIDWizConnection.PageIDCnfRouterWLANSwitch;
                        }
                        break;

                    case PageIDWizConnection.PageIDCnfRouterHint:
                        // The hint page always leads to the result page, and both router WLAN
                        // pages lead to the hint page.
                        nextID = PageIDWizConnection.PageIDCnfRouterResult;
                        break;

                    case PageIDWizConnection.PageCnfRouterWLAN:
                        nextID = PageIDWizConnection.PageIDCnfRouterHint;
                        break;

                    case PageIDWizConnection.PageCnfRouterWLAN2:
                        nextID = PageIDWizConnection.PageIDCnfRouterHint;

                        break;

                    case PageIDWizConnection.PageCnfWLANWPS:
                        // WPS always goes on to its result page, and the channel page always goes
                        // on to the router password page.
                        nextID = PageIDWizConnection.PageCnfWLANWPSResult;
                        break;

                    case PageIDWizConnection.PageCnfWLANChannel:
                        nextID = PageIDWizConnection.PageIDCnfRouterPwd;
                        break;
                }
            }

            // The lookup is by the integer value of nextID. It also runs on paths that have
            // already called CloseWizWithCleanup, in which case nextID is still nothing.
            return GetPageObj((int)nextID);
        }
        /// <summary>
        /// Resets the hotspot page's SSID to null (not empty), clears the adapter GUID, sets Open
        /// encryption and returns PageCnfTalvoZoHS, whatever ID was passed in. ProfileName,
        /// CreateNewProfile and HotspotAuth are left unchanged, so callers set those themselves
        /// where needed.
        /// </summary>
        PageIDWizConnection PrepPageCnfTalvoZoHS(PageIDWizConnection nextPageID)
        {
            param.VMDPageCnfTalvoZoHS.Ssid.Value = null;
            param.VMDPageCnfTalvoZoHS.DeviceGuidString = string.Empty;
            param.VMDPageCnfTalvoZoHS.EncType = WLanBssidFlatEncType.Open;
            nextPageID = PageIDWizConnection.PageCnfTalvoZoHS;
            return nextPageID;
        }

        /// <summary>
        /// Resolves the ID to its page object first. If no page object comes back, it returns null
        /// without running any routing. Otherwise it delegates to the page-based overload, with all
        /// its side effects.
        /// </summary>
        internal VMLPageBase GetNextPage(PageIDWizConnection actPageID)
        {
            VMLPageBase actPage = null;
            VMLPageBase nextPage = null;

            actPage = GetPageObj((int)actPageID);

            if (actPage != null)
            {
                nextPage = GetNextPage(actPage);
            }
            return nextPage;
        }

        /// <summary>
        /// Rückmeldung der Page an den Manager, dass die Seite direkte Navigation ausgelöst hat.
        /// Dabei schaltet der Manager zur PageID, die die Seite in "actPage" mitliefert direkt um.
        /// </summary>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            // Direct navigation takes the same route as Next: the target is whatever GetNextPage
            // computes for actPage, including its side effects.
            return PageCalledOnNext(actPage);
        }

        #region Page Call Back´s

        /// <summary>
        /// Returns false, and leaves the current page active, when there is no current page or
        /// GetNextPage yields no page. Otherwise it activates the next page with the base class's
        /// default stack handling and returns true.
        /// </summary>
        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null) { return false; }

            VMLPageBase nextPage = GetNextPage(actPage);
            if (nextPage == null) { return false; }

            this.SetActivePage(nextPage);

            return true;
        }

        /// <summary>
        /// The same as the overload above, but the caller decides whether the current page goes
        /// onto the back stack and whether the stack is cleared first.
        /// </summary>
        public override bool PageCalledOnNext(VMLPageBase actPage, bool addPrevPage2Stack, bool clearPageStack)
        {
            if (actPage == null) { return false; }

            VMLPageBase nextPage = GetNextPage(actPage);
            if (nextPage == null) { return false; }

            this.SetActivePage(nextPage, addPrevPage2Stack, clearPageStack);

            return true;
        }

        public override bool PageCalledOnBack(VMLPageBase page)
        {
            if (page == null) { return false; }

            // Back navigation does not use GetNextPage. It restores the most recent page from the
            // back stack, and with an empty stack nothing changes.
            if (IsPageBackStackEmpty() == false)
            {
                this.SetActivePageFromBackStack();
                return false;
            }
            return false;
        }

        /// <summary>
        /// Finishing is accepted for any non-null page, with no check of its content.
        /// </summary>
        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            if (page == null) { return false; }
            return true;
        }

        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

        /// <summary>
        /// Activation is never refused here, whichever page asks.
        /// </summary>
        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnShowPage(VMLPageBase page)
        {
        }

        /// <summary>
        /// Leaving a page is never refused here either.
        /// </summary>
        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnHidePage(VMLPageBase page)
        {
        }

        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {
        }

        /// <summary>
        /// Reports the page's own IsModified flag, and false when there is no page.
        /// </summary>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            if (page == null) { return false; }
            return page.IsModified;
        }

        /// <summary>
        /// Cancel is always allowed, without asking about unsaved changes.
        /// </summary>
        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnCancel(VMLPageBase page)
        {
        }

        /// <summary>
        /// Apply is accepted for every page without further work.
        /// </summary>
        public override bool PageCalledOnApply(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnOK(VMLPageBase page)
        {
        }

        #endregion

        #region Realize Helper für Views Helper

        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        /// <summary>
        /// Builds the display stack for the main view-model. Each back-stack page contributes its
        /// ID and stack title, in the order System.Collections.Stack enumerates them, which is from
        /// the most recently pushed to the oldest. Returns whatever the main view-model's
        /// OnSetStack reports.
        /// </summary>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            int? pageID = null;
            VPageBackStackInfoStack stack = new VPageBackStackInfoStack();

            foreach (VMLPageBase backpage in pageBackStack)
            {
                stack.Push(backpage.ID, backpage.PageStackTitle);
            }

            if (actPage != null)
            {
                pageID = actPage.ID;
                // A current page without a stack title gets one from the resource entry
                // "StackTitle" for its ID. The title is stored on the page, so later calls reuse
                // it instead of looking it up again.
                if (string.IsNullOrEmpty(actPage.PageStackTitle))
                {
                    actPage.PageStackTitle = this.GetResourceString(pageID, "StackTitle");
                }
            }

            bool r = _vmlMainBase.OnSetStack(stack, actPage);
            if (actPage != null)
            {
                // The back button is changed only when the page sets its nullable flag. With null,
                // the button keeps its current state.
                if (actPage.PageTopNavigBackButtonEnabled != null)
                {
                    _vmlMainBase.OnSetBackButtonEnable((bool)actPage.PageTopNavigBackButtonEnabled);
                }
            }

            return r;
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            // Closing is forwarded to the main view-model with the given close state.
            _vmlMainBase.OnRealizeClose(closedState);
        }

        /// <param name="id">ID unterer Navigationsbutton</param>
        /// <param name="bpara">Parameter des unteren Navigationsbutton</param>
        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            // Forwards the button ID and its parameters to the main view-model and returns its
            // answer. GetNextPage uses this to re-show the Abort button.
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

        #endregion

        public override string GetResourceString(int? pageid, string key)
        {
            // Looks up the entry by page ID and key in the language resource manager. Because of
            // the "as" cast, a missing or non-string entry yields null, which the back-stack code
            // then stores as the page's stack title.
            return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key) as string;
        }

    }
}
