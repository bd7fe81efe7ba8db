/*
 * Drives the hint page that the router configuration wizard shows before it applies WLAN changes,
 * filling the page's view model from the wizard state and the live router status. OnInitPage
 * captures the application's info service. Each OnSetActive uses that service to look up the
 * router chosen earlier by serial number. If that router is known but no longer detected, the page
 * shows a connection-lost warning and removes every navigation button. Otherwise the header, hint
 * texts, images and visibilities follow the configuration mode (Edit or SwitchOFF), and for
 * SwitchOFF also whether the network interface is WLAN-based TR64. Every other lifecycle hook only
 * forwards to its base-class PageCalled counterpart.
 */
using System;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SystemNetwork;
using MCommon;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared.MView;
using System.Linq;
using System.Windows;
using Visibility = System.Windows.Visibility;

namespace WizConnectionNS.Pages.PageCnfRouterHint
{
	public class VMLPageCnfRouterHint : VMLPageBaseEx<VMPageCnfRouterHint, WizConnectionParameter>
	{
        /// <summary>
        /// Router found by serial number in the last OnSetActive. The SwitchOFF branch reads its
        /// SSID from here.
        /// </summary>
        CMIOB_TR64Router _router;
        /// <summary>
        /// Stays null when the running application does not implement ITAHMAppModelMain.
        /// OnSetActive then skips the router lookup altogether.
        /// </summary>
        MInfraISClientInfoMain _misMain = null;

		public override void OnInitPage() 
		{
            // The `as` cast gives null instead of throwing when the application is of another
            // type.
            ITAHMAppModelMain appModel = Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                _misMain = appModel.GetMInfraISClientInfoMain();
            }

			base.OnInitPage();
			PageCalledOnInitPage(this);
		}

		public override bool OnSetActive() 
        {
            // Gets a value only when the router is found and detected. In SwitchOFF mode a null
            // value leaves the header and hint texts as they were set before.
            NetwInterfaceTypeValues? netwInterfaceType = null;
            if (_misMain != null)
            {
                // The serial-number key comes from the WLAN page's data in the shared wizard
                // parameter.
                _router = _misMain.GetTR64Router4SerialNumber(param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key);
                if (_router != null)
                {
                    // A known but undetected router takes the early exit below, so the
                    // mode-specific texts are never set.
                    if (_router.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                    {
                        netwInterfaceType = _misMain.GetNetwInterfaceType4TR64Router(_router);
                    }
                    else
                    {
                        vm.VisibilityWLANDataImpExp.Value = Visibility.Hidden;
                        vm.HeaderTxtMVT.Value = vm._ResultHeaderChange;
                        vm.HintMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb);
                        vm.HintMessage1TextMvT.Value = "Der gewählte Router ist nicht mehr erreichbar!";
                        vm.VisibilityHintMessage2.Value = Visibility.Visible;
                        vm.HintMessage2TextMvT.Value = String.Concat("Die Verbindung zum Router ist unterbrochen. Die Übertragung kann nicht fortgesetzt werden.\n\n", "Bitte stellen Sie die Verbindung zum gewählten Router erneut her und beginnen Sie die Konfiguration erneut.");
                        // With no wizard buttons and a hidden commit button, the user cannot
                        // continue from this state.
                        _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
                        _PM.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter(null, Visibility.Hidden, false, false, false));
                        return PageCalledOnSetActive(this);
                    }
                }
            }
            
			 // Also reached when the service or the router is missing; netwInterfaceType is then
			 // null.
			 if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.Edit) 
			{
				// Edit mode shows the WLAN data import/export area and a second hint about
				// reconfiguring other devices.
				vm.VisibilityWLANDataImpExp.Value = Visibility.Visible;
				vm.HeaderTxtMVT.Value = vm._ResultHeaderChange;
                vm.HintMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.ArrowSymbol_32x32_Exchange);
                vm.HintMessage1TextMvT.Value = String.Concat("Die neuen Einstellungen werden nun im Speedport gespeichert", " und auf diesem Computer übernommen. Während des Vorganges wird es zu einem Verbindungsabbruch kommen,", " die Verbindung wird danach automatisch wieder hergestellt.");
                vm.HintMessage2ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_hellblau);
                vm.HintMessage2TextMvT.Value = String.Concat("Achtung: Alle Geräte, die dieses Funknetzwerk (WLAN) ebenfalls benutzen, müssen nach der Änderung neu konfiguriert werden.\n\n", "Der Online Manager bietet Ihnen hierbei am Ende dieses Assistenten weitere Unterstützung an.");
                vm.VisibilityHintMessage2.Value = Visibility.Visible;
			} 
			else if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.SwitchOFF) 
			{
                vm.VisibilityWLANDataImpExp.Value = Visibility.Hidden;
                // Without a known interface type, SwitchOFF changes nothing but hiding the
                // import/export area.
                if (netwInterfaceType.HasValue && netwInterfaceType.HasValue)
                {
                    // netwInterfaceType only gets a value in the detected-router branch, so
                    // _router is non-null here. On a WLAN-based link this computer loses its own
                    // connection, so the text points to the router button or a cable. The other
                    // text also offers re-enabling through this wizard.
                    if (netwInterfaceType.Value == NetwInterfaceTypeValues.WLANBasedTR64)
                    {
                        vm.HeaderTxtMVT.Value = vm._ResultHeaderOFF;
                        vm.HintMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_hellblau);
                        vm.HintMessage1TextMvT.Value = String.Concat("Wenn Sie das Funknetzwerk (WLAN) \"", _router.StatusExtData.WLANSSID, "\" abschalten, wird dieses Gerät sowie alle weiteren Geräte, die mit diesem Netzerk verbunden sind, von diesem getrennt!\n\n", "Sie können das Funknetzerk (WLAN) danach wieder per Knopfdruck am Speedport aktivieren.\n\n", "Alternativ können Sie sich per Kabel mit dem Speedport verbinden, um online zugehen.");
                        vm.HintMessage2ImageMvT.Value = null;
                        vm.VisibilityHintMessage2.Value = Visibility.Hidden;
                    }
                    else
                    {
                        vm.HeaderTxtMVT.Value = vm._ResultHeaderOFF;
                        vm.HintMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_hellblau);
                        vm.HintMessage1TextMvT.Value = String.Concat("Wenn Sie das Funknetzwerk (WLAN) \"", _router.StatusExtData.WLANSSID, "\" abschalten, wird dieses Gerät und alle weiteren Geräte, die mit diesem Netzerk verbunden sind, von diesem getrennt!\n\n", "Sie können das Funknetzerk (WLAN) danach wieder per Knopfdruck am Speedport oder über", " diesen Assistenten aktivieren.");
                        vm.HintMessage2ImageMvT.Value = null;
                        vm.VisibilityHintMessage2.Value = Visibility.Hidden;
                    }
                }
			} 
			else 
			{
			}
			// Every path that gets here ends with no wizard buttons, but unlike the disconnected
			// case the commit button is left as it is.
			_PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            return PageCalledOnSetActive(this);
		}

		/// <summary>
		/// This and all the hooks below do no work of their own and only forward to the base
		/// notifications.
		/// </summary>
		public override void OnShowPage() 
		{
			PageCalledOnShowPage(this);
		}

		public override bool OnKillActive() 
		{
			return PageCalledOnKillActive(this);
		}

		public override void OnHidePage() 
		{
			PageCalledOnHidePage(this);
		}

		public override void OnCleanupPage() 
		{
			PageCalledOnCleanupPage(this);
		}

		public override bool OnQueryIsModified() 
		{
			return PageCalledOnQueryIsModified(this);
		}

		public override bool OnQueryCancel() 
		{
			return PageCalledOnQueryCancel(this);
		}

		public override void OnCancel() 
		{
			PageCalledOnCancel(this);
		}

		public override bool OnApply() 
		{
			return PageCalledOnApply(this);
		}

		public override void OnOK() 
		{
			PageCalledOnOK(this);
		}

		public override bool OnNext() 
		{
			return PageCalledOnNext(this);
		}

		public override bool OnBack() 
		{
			return PageCalledOnBack(this);
		}

		public override bool OnFinish() 
		{
			return PageCalledOnFinish(this);
		}
	}
}
