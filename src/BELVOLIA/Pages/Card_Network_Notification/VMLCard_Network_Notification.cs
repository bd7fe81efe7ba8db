/*
 * Drives a notification card on a network page through a small state machine. For a TR64 router
 * that is not flagged IsFritzbox, the card can offer, download and open a router manual, or fall
 * through to an EasySupport card or a WPA2/main-page hand-off. OnSetActive and UpdateState take a
 * cloned router from the main state snapshot and call ShowManualOrFirmwareCard, which picks a
 * CardState. SetCardState records that state and sets the bound vm properties for it. Download
 * callbacks and router refreshes are marshalled onto the GUI dispatcher before they touch the
 * card. Clicking the card can switch EasySupport on in the router, asking for a new router
 * password for as long as authorization fails.
 */
using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using MCommon;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using DlgManagerNS;
using System.Windows.Controls;




namespace BELVOLIA.Pages.Card_Network_Notification
{
    /// <summary>
    /// Page logic bound to VMCard_Network_Notification through the generic page base. Its rendering
    /// methods write vm properties, and the download and refresh paths marshal onto the GUI
    /// dispatcher before they do.
    /// </summary>
    class VMLCard_Network_Notification : VMLOM2PageBase<VMLCard_Network_Notification, VMCard_Network_Notification>
    {
        #region ENUM
     

        /// <summary>
        /// States chosen by ShowManualOrFirmwareCard, FirmwareCardShowen and the download handlers.
        /// SetCardState renders each of them except Unknown. Unknown only records that nothing is
        /// pinned, which lifts the early return that keeps DownloadingManual or DownloadFinished on
        /// screen.
        /// </summary>
        enum CardState
        {
            DownloadingManual,
            DownloadFinished,
            DownloadCancel,
            DownloadError,
            ManualAvailable,
            ShowWPA2Connected_or_Switch2Mainpage,
            EasySupportInActive,
            ShowEasySupportStateActivated,
            Unknown
        }
        #endregion

        /// <summary>
        /// Private clone of the best router from the main state snapshot, or null when none is
        /// known. UpdateState compares against it to skip re-rendering when nothing relevant
        /// changed.
        /// </summary>
        private VMDRouter _router = null;

        /// <summary>
        /// Singleton helper assigned in OnSetActive. It checks, downloads and opens manuals for a
        /// router and reports its hint and firmware status.
        /// </summary>
        private VMLOM2SpeedportHelper _VMLOM2SpeedportHelper = null;

        /// <summary>
        /// Last state passed to SetCardState. ShowManualOrFirmwareCard and CardClicked read it to
        /// decide what happens next.
        /// </summary>
        CardState CurrentCardState = CardState.Unknown;
        /// <summary>
        /// True from the start of DownloadManual until the result handler, a cancel or an error
        /// clears it. DownloadManualOrCancel and OnKillActive use it to choose stopping over
        /// starting.
        /// </summary>
        bool isDownloading = false;
        /// <summary>
        /// Request returned by the helper when a download starts. StopDownload acts only when it is
        /// set.
        /// </summary>
        FileRequest fileReq = null;

        /// <summary>
        /// Raised once the EasySupportInActive card has been rendered, so that a later DISABLED
        /// report from the router shows ShowEasySupportStateActivated instead of the default card.
        /// It is cleared when the router serial number changes.
        /// </summary>
        bool showEasySupportActivated = false;

        OutputHelper.DebugOut debugOut = new OutputHelper.DebugOut(Fendavel.MSystemHlp.OutputHelper.WriteLine);

        public VMLCard_Network_Notification() : base(PageIDApp.Card_Network_Notification)
        {
        }

        /// <summary>
        /// Registers this page as a query-cancel target with the window handling. OnCleanupPage
        /// removes the registration, so the two calls must stay paired.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();
            _appxWindowHandling.RegisterQueryCancelTarget(this);
        }

        public override void OnCleanupPage()
        {
            _appxWindowHandling.UnregisterQueryCancelTarget(this);

            base.OnCleanupPage();
        }

        public void Pageloaded()
        {

        }

        /// <summary>
        /// Takes the best router from the main state snapshot and renders the card. It then asks
        /// the main module, on the GUI dispatcher, to re-acquire that router's EasySupport state.
        /// </summary>
        public override System.Boolean OnSetActive()
        {
            var mainState = _om2bMM.MainState_Snap;
            if (mainState != null)
            {
                if (mainState.bestRtrVMD != null)
                {
                    UpdateState(mainState.bestRtrVMD);
                    // UpdateState may already have stored a clone, and a fresh clone replaces it.
                    // When the snapshot has no router the reference is cleared; with no snapshot
                    // at all the previous router stays.
                    _router = mainState.bestRtrVMD.Clone();
                }
                else
                {
                    _router = null;
                }
            }

            // Fetched before ShowManualOrFirmwareCard, which queries the helper for manual
            // availability.
            _VMLOM2SpeedportHelper = VMLOM2SpeedportHelper.GetInstance();

            ShowManualOrFirmwareCard();

            if (_router != null)
            {
                // The id is copied into a local first, so the dispatched callback uses this
                // router's id even if _router changes before the callback runs.
                var Device_ID = _router.DeviceID;
                _doOnGuiDispatcher.Invoke(() =>
                {
                    _om2bMM.MisMain(mMain => { mMain.ForceRouterAcquireEasySupportState(Device_ID); });
                });
            }
                
            return base.OnSetActive();
        }

        public override void OnShowPage()
        {
            // Re-evaluates the card on every show, because the router or manual availability may
            // have changed since activation.
            ShowManualOrFirmwareCard();
            base.OnShowPage();
        }

        /// <summary>
        /// Set after the user confirms discarding in the exit dialog. From then on blocking is
        /// skipped and PreventKillAction lets the page go.
        /// </summary>
        bool ignore_unsaved_changes = false;

        /// <summary>
        /// Starts blocking the window close, with OnClosingBlocked as the handler, unless the user
        /// has already confirmed discarding.
        /// </summary>
        void wrap_BlockClosing()
        {
            if (ignore_unsaved_changes)
                return;

            killblocking = true;
            BlockClosing(OnClosingBlocked);
        }

        /// <summary>
        /// Releases the close block and clears killblocking, so PreventKillAction stops
        /// intervening.
        /// </summary>
        void wrap_FreeClosing()
        {
            killblocking = false;
            FreeClosing();
        }


        /// <summary>
        /// isshowBlockDlg stops a second exit dialog from opening while one is shown. Both flags
        /// are volatile, so reads see the latest write from any thread.
        /// </summary>
        private volatile bool isshowBlockDlg = false;
        private volatile bool killblocking = false;

        /// <summary>
        /// Returns true when leaving the page must be stopped. The exit dialog is shown only while
        /// closing is blocked and discarding hasn't been confirmed. Confirming frees closing and
        /// allows leaving; cancelling or any other result keeps the page. If the dialog is already
        /// open, it returns true without showing another.
        /// </summary>
        private bool PreventKillAction()
        {
            if (ignore_unsaved_changes)
                return false;

            if (!killblocking)
                return false;

            if (!isshowBlockDlg)
            {
                isshowBlockDlg = true;

                try
                {


                    switch (DlgOM_om_exit_overlay.Show(this.SafeOwner()))
                    {
                        case DlgOM_om_exit_overlayResult.DiscardingConfirmed:
                            wrap_FreeClosing();
                            ignore_unsaved_changes = true;
                            return false;

                        case DlgOM_om_exit_overlayResult.Canceled:
                            return true;

                        default:
                            return true;
                    }

                }
                finally
                {
                    // Reset in finally, so an exception from the dialog can't leave the guard set
                    // and suppress every later dialog.
                    isshowBlockDlg = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handler passed to BlockClosing. On a blocking notification it shows the exit dialog
        /// once, and only a confirmed discard frees closing and stops further blocking. Exceptions
        /// are logged and rethrown.
        /// </summary>
        private void OnClosingBlocked(bool isBlock)
        {
            if (!isBlock || isshowBlockDlg)
                return;

            isshowBlockDlg = true;

            try
            {
                if (DlgOM_om_exit_overlay.Show(this.SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                {
                    wrap_FreeClosing();
                    ignore_unsaved_changes = true;
                }
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine(string.Format("OnClosingBlocked: {0}", ex.ToString()));
                throw;
            }
            finally
            {
                isshowBlockDlg = false;
            }
        }

        /// <summary>
        /// Leaving is vetoed when PreventKillAction says so. Otherwise the helper is cleaned up and
        /// any running download is cancelled before the base handles deactivation.
        /// </summary>
        public override System.Boolean OnKillActive()
        {
            if (PreventKillAction())
                return false;

            CleanUp();

            if (isDownloading)
                StopDownload();
            return base.OnKillActive();
        }

        /// <summary>
        /// Delegates to the helper's cleanup. OnKillActive calls it before stopping a running
        /// download.
        /// </summary>
        public void CleanUp()
        {
            _VMLOM2SpeedportHelper.cleanup();
        }

        /// <summary>
        /// Compares the new router with the stored clone by EasySupport state, firmware version and
        /// serial number. Only a difference re-clones it and re-renders the card on the GUI
        /// dispatcher. A different serial number means another router, so the card state and both
        /// EasySupport session flags are reset first. A null router clears a stored one and
        /// re-renders. Exceptions are caught and dropped.
        /// </summary>
        public void UpdateState(VMDRouter router)
        {
            try
            { 
                if (router != null)
                {
                    if (_router != null
                        && _router.eEasySupportState == router.eEasySupportState
                        && _router.FirmwareVersion == router.FirmwareVersion
                        && _router.SerialNumber == router.SerialNumber)
                    {
                        // Wir sind im selben Zustand.
                    }
                    else
                    {
                        if (_router != null)
                        {
                            if (_router.SerialNumber != router.SerialNumber)
                            {
                                CurrentCardState = CardState.Unknown;
                                easySupportActivatedInThisSession = false;
                                showEasySupportActivated = false;
                            }
                        }

                        {
                            _router = router.Clone();
                            _doOnGuiDispatcher.Invoke(() => { ShowManualOrFirmwareCard(); });
                        }
                    }
                }
                else if (_router != null)
                {
                    _router = null;
                    _doOnGuiDispatcher.Invoke(() => { ShowManualOrFirmwareCard(); });
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Chooses the card for the current router. A non-IsFritzbox router already in
        /// DownloadingManual or DownloadFinished keeps its card. A TR64 router whose manual can be
        /// loaded and whose hint hasn't expired gets DownloadFinished if the manual is already
        /// loaded, and otherwise ManualAvailable. Every other TR64 case refreshes the EasySupport
        /// state and takes the firmware path. A null or non-TR64 router changes nothing.
        /// </summary>
        internal void ShowManualOrFirmwareCard()
        {
            if (_router != null &&
                !_router.IsFritzbox)
            {
                if (
                    this.CurrentCardState == CardState.DownloadingManual ||
                    this.CurrentCardState == CardState.DownloadFinished)
                {
                    // Do not change
                    debugOut("Card Stay");
                    return;
                }
            }

            if (_router != null && _router.IsTR64Router)
            {
                if(!_router.IsFritzbox && _VMLOM2SpeedportHelper.isManualAvailable2Load(_router))
                {
                    if(!_VMLOM2SpeedportHelper.isHintExpired(_router))
                    {
                        if(_VMLOM2SpeedportHelper.isManualAlreadyLoaded(_router))
                        {
                            SetCardState(CardState.DownloadFinished);
                        }
                        else
                        {
                            // After a failed download, SetCardState(DownloadError) calls back in
                            // here with CurrentCardState still DownloadError, so the firmware path
                            // is taken instead of offering the download again. After a cancel,
                            // CurrentCardState is DownloadCancel, so the manual offer returns.
                            if (this.CurrentCardState != CardState.DownloadError)
                            {
                                SetCardState(CardState.ManualAvailable);
                            }
                            else
                            {
                                HideManualDownloadHintAndShowFirmware();
                            }
                        }

                        return;
                    }
                }

                // The refresh is dispatched to the GUI dispatcher. The IsFritzbox check and the
                // device id inside the callback read _router as it is when the callback runs.
                _doOnGuiDispatcher.Invoke(() => {
                    if (!_router.IsFritzbox)
                        _om2bMM.MisMain(mMain => { mMain.ForceRouterAcquireEasySupportState(_router.DeviceID); });
                });

                HideManualDownloadHintAndShowFirmware();
            }
        }

        /// <summary>
        /// Shows the manual hint and hides the EasySupport hint.
        /// </summary>
        private void ShownManualDownloadHint()
        {
            vm.ManualDownloadHintVisibility.Value = System.Windows.Visibility.Visible;
            vm.EasySupportHintVisibility.Value = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Hides both hints, then lets FirmwareCardShowen pick the EasySupport or WPA2/main-page
        /// state.
        /// </summary>
        public void HideManualDownloadHintAndShowFirmware()
        {
            
            showFirmwarehint();
            FirmwareCardShowen();
        }

        

        /// <summary>
        /// Both callbacks re-dispatch to the GUI dispatcher because the handlers write vm
        /// properties. The state is set to DownloadingManual and isDownloading is raised before the
        /// helper starts the request, so the progress layout is in place first.
        /// </summary>
        private void DownloadManual()
        {
            FileRequest.DownloadResultEventHandler downloadResultEventHandler = new FileRequest.DownloadResultEventHandler((o, e) =>
            {
                _doOnGuiDispatcher.Invoke(() => { DownloadResultHandler(o, e); });
            });

            FileRequest.WriteSreamToFileEventHandler writeToFileHandler = new FileRequest.WriteSreamToFileEventHandler((o, e) =>
            {
                _doOnGuiDispatcher.Invoke(() => { WriteToFileHandler(o, e); });
            });

            if (_router != null &&
                _router.IsTR64Router)
            {
                SetCardState(CardState.DownloadingManual);
                isDownloading = true;
                fileReq = _VMLOM2SpeedportHelper.DownloadManual(_router, downloadResultEventHandler, writeToFileHandler);
            }
        }

        /// <summary>
        /// ShowProgress and HideProgress swap the card image and the progress bar.
        /// </summary>
        private void ShowProgress()
        {
            vm.ImageVisibility.Value = Visibility.Collapsed;
            vm.ProgressVisibility.Value = Visibility.Visible;
        }

        private void HideProgress()
        {
            vm.ImageVisibility.Value = Visibility.Visible;
            vm.ProgressVisibility.Value = Visibility.Collapsed;
        }

        /// <summary>
        /// Stops the download through the helper, then renders DownloadCancel. That state clears
        /// isDownloading, hides the progress and re-evaluates the card.
        /// </summary>
        private void StopDownload()
        {
            if (fileReq != null)
            {
                _VMLOM2SpeedportHelper.StopDownLoad();
                SetCardState(CardState.DownloadCancel);
            }
        }

        /// <summary>
        /// Updates the size texts and the progress bar only when both byte counts are positive.
        /// procent is percent per MB, so the bar value works out to 100 * processed / expected. For
        /// example, 1 MB of a 4 MB file gives procent 25 and a bar value of 25. Both sizes are
        /// shown in MB rounded to two decimals.
        /// </summary>
        private void WriteToFileHandler(object o, FileRequest.WriteToFileEventArgs e)
        {
            if (e.BytesExpected > 0 && e.BytesProcessed > 0)
            {
                Double convertedExpectedFileSize = e.BytesExpected / 1024d / 1024d;
                Double procent = 100 / convertedExpectedFileSize;
                Double convertedProcessedFileSize = e.BytesProcessed / 1024d / 1024d;

                vm.ProcessedDownloadSize.Value = Math.Round((decimal)convertedProcessedFileSize, 2) + " MB";
                vm.ExpectedDownloadSize.Value = Math.Round((decimal)convertedExpectedFileSize, 2) + " MB";
                vm.DownloadProgressBar.Value = (procent * convertedProcessedFileSize);
            }
        }

        /// <summary>
        /// Runs on the GUI dispatcher when the helper reports a result. Success fills the bar,
        /// records the manual's expiry date for this router and shows DownloadFinished. Failure
        /// shows DownloadError, which leads back through ShowManualOrFirmwareCard to the firmware
        /// path. A failure reported with error None is asserted as inconsistent.
        /// </summary>
        private void DownloadResultHandler(object o, FileRequest.DownloadResultEventArgs e)
        {
            isDownloading = false;
            debugOut("DownloadResultHandler");

            if (e.Success == true)
            {
                debugOut("DownloadResultHandler e.Success == true: " + e.Success);
                vm.DownloadProgressBar.Value = 100;
                _VMLOM2SpeedportHelper.UpdateExpireDate(_router);
                SetCardState(CardState.DownloadFinished);
                OutputHelper.WriteLine("Manual Downloaded to {0}", e.LocalFilename);
            }
            else
            {
                debugOut("DownloadResultHandler e.DownloadError == " + e.DownloadError);
                SetCardState(CardState.DownloadError);

                switch (e.DownloadError)
                {
                    case HttpRequest.DownloadResultError.None:
                        OutputHelper.AssertAndWriteLine("{0} {1}", e.DownloadError, e.Success);
                        break;
                    default:
                        OutputHelper.WriteLine("{0}", e.DownloadError);
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the EasySupport hint from the router's state and picks the next card. state stays
        /// UNKNOWN for a null or IsFritzbox router, so those always end in
        /// ShowWPA2Connected_or_Switch2Mainpage. DISABLED after the EasySupportInActive card was
        /// shown gives ShowEasySupportStateActivated. ENABLED gives EasySupportInActive, and
        /// anything else gives the WPA2/main-page state.
        /// </summary>
        private void FirmwareCardShowen()
        {
            EasySupportStates state = EasySupportStates.UNKNOWN;
            if (_router != null &&
                !_router.IsFritzbox)
            {
                state = _router.eEasySupportState;
                if (_router.eEasySupportState == EasySupportStates.ENABLED)
                {
                    vm.EasySupportHintVisibility.Value = Visibility.Visible;
                }
                else
                {
                    vm.EasySupportHintVisibility.Value = Visibility.Collapsed;
                }
            }

            if (showEasySupportActivated)
            {
                if(state == EasySupportStates.DISABLED && _router != null && !_router.IsFritzbox)
                {
                    SetCardState(CardState.ShowEasySupportStateActivated);
                    return;
                }
            }

            if (
                    _router != null &&
                    !_router.IsFritzbox && 
                    state == EasySupportStates.ENABLED)
            {
                // Cleared here; EasySuppoerInActive sets it again within the same SetCardState
                // call.
                easySupportActivatedInThisSession = false;
                SetCardState(CardState.EasySupportInActive);
            }
            else
            {
                SetCardState(CardState.ShowWPA2Connected_or_Switch2Mainpage);
            }
        }

        /// <summary>
        /// Nothing = Can not Ask
        /// true = Actual
        /// false = Not Accual
        /// </summary>
        /// <returns></returns>
        private bool? CheckFirmwareActuality()
        {
            if (_router != null &&
                _router.IsTR64Router 
                && !_router.IsFritzbox
                )
                return _VMLOM2SpeedportHelper.CheckFirmware(_router);

            return null;
        }

        /// <summary>
        /// Collapses both the EasySupport hint and the manual hint, and sets nothing else.
        /// </summary>
        private void showFirmwarehint()
        {
            vm.EasySupportHintVisibility.Value = Visibility.Collapsed;
            vm.ManualDownloadHintVisibility.Value = Visibility.Collapsed;
        }

        /// <summary>
        /// When the best connection is WPA2-encrypted WLAN, shows the WPA2 message and lets a
        /// thread wait 20 seconds. The thread then marks the WLAN card as shown and asks the main
        /// page to re-explore its cards. Otherwise the main page re-explores its cards at once.
        /// </summary>
        private void ShowWPA2ConnectedorSwitch2Mainpage()
        {
            VMDConnection bestConnVMD = null;
            var mainState = _om2bMM.MainState_Snap;
            if (mainState != null)
                bestConnVMD = mainState.bestConnVMD;

            if (checkIsWPA2(bestConnVMD))
            {
                showFirmwarehint();
                vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icons_down_load_wlan_ruter_88x88_png);
                vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icons_down_load_wlan_ruter_88x88_png);
                vm.cardSubTitel.Value = "WPA2 Verbindung gefunden \r\n Kartenansicht wird deaktiviert";
                SetcardSubText("");

                // IsBackground keeps this delay thread from holding the process open. The sleep
                // runs off the GUI thread, and only the final page calls are invoked on the GUI
                // dispatcher.
                new Thread(new ThreadStart(() =>
                {
                    Thread.Sleep(20000);
                    _doOnGuiDispatcher.Invoke(() =>
                    {
                        ((VML_Network_PageManagApp)_PM)._pVMLMainPage.SetWlanCardIsShown();
                        ((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards();
                    });
                })
                )
                { IsBackground = true }
                .Start();
            }
            else
            {
                _doOnGuiDispatcher.Invoke(() => { ((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards(); });
            }
        }

        /// <summary>
        /// Renders ManualAvailable with the manual hint and the single button labelled to skip. The
        /// subtitle names the router model only for a TR64 router.
        /// </summary>
        private void ManauladownloadAvailable()
        {
            ShownManualDownloadHint();
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icn_card_notification_99);
            vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icn_card_notification_99);
            vm.ManualDownloadDoubleBtnVisibility.Value = Visibility.Collapsed;
            vm.ManualDownloadSingleBtnVisibility.Value = Visibility.Visible;
            if (_router != null && _router.IsTR64Router)
            {
                vm.cardSubTitel.Value = "Für Ihren " + _router.ShortModelName + " ist ein aktuelles Handbuch verfügbar.";
                SetcardSubText(string.Empty);
                vm.CancelOrSkipDownloadText.Value = "Überspringen";
            }
            else
            {
                vm.cardSubTitel.Value = "";
                SetcardSubText(string.Empty);
            }
        }

        /// <summary>
        /// Renders DownloadingManual with the progress bar in place of the image and the single
        /// button relabelled to cancel.
        /// </summary>
        private void ManauladownloadStarted()
        {
            ShownManualDownloadHint();
            ShowProgress();

            vm.ManualDownloadDoubleBtnVisibility.Value = Visibility.Collapsed;
            vm.ManualDownloadSingleBtnVisibility.Value = Visibility.Visible;
            if (_router != null && _router.IsTR64Router)
            {
                vm.cardSubTitel.Value = "Download des Handbuchs für Ihren " + _router.ShortModelName + " läuft.";
                SetcardSubText(string.Empty);
                vm.CancelOrSkipDownloadText.Value = "Download abbrechen";
            }
            else
            {
                vm.cardSubTitel.Value = "";
                SetcardSubText(string.Empty);
            }
        }

        /// <summary>
        /// Renders DownloadFinished with the check image instead of the progress bar and the double
        /// button row instead of the single button. The image and progress visibilities are set
        /// again after HideProgress, with the same values.
        /// </summary>
        private void ManauladownloadEnd()
        {
            ShownManualDownloadHint();
            HideProgress();
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icn_card_check_64_x_64);
            vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icn_card_check_64_x_64);
            vm.ImageVisibility.Value = Visibility.Visible;
            vm.ProgressVisibility.Value = Visibility.Collapsed;
            vm.ManualDownloadDoubleBtnVisibility.Value = Visibility.Visible;
            vm.ManualDownloadSingleBtnVisibility.Value = Visibility.Collapsed;

            if (_router != null && _router.IsTR64Router)
            {
                SetcardSubText(string.Empty);
                vm.cardSubTitel.Value = "Das Handbuch für Ihren " + _router.ShortModelName + " wurde heruntergeladen.\r\nÖffnen Sie das Handbuch, um sich hilfreiche Tipps zum Anschluss Ihres Routers anzeigen zu lassen.";
            }
            else
            {
                SetcardSubText(string.Empty);
                vm.cardSubTitel.Value = "";
            }
        }

        /// <summary>
        /// Layout step shared by both EasySupport cards. It hides the manual hint and sizes the
        /// status image to 72 by 72 when the image exists.
        /// </summary>
        private void ShowEaySupprot()
        {
            vm.ManualDownloadHintVisibility.Value = Visibility.Collapsed;
            if (vm.StatusImage != null)
            {
                vm.StatusImage.Width = 72;
                vm.StatusImage.Height = 72;
            }
        }

        /// <summary>
        /// Set when EasySupportInActive is rendered. Cleared on a router serial number change, and
        /// by FirmwareCardShowen just before it renders that state.
        /// </summary>
        private bool easySupportActivatedInThisSession = false;

        /// <summary>
        /// Renders EasySupportInActive, which is chosen while the router reports ENABLED. It raises
        /// showEasySupportActivated, so a later DISABLED report switches to the activated card. A
        /// click on this card calls ActivateEasySupport.
        /// </summary>
        private void EasySuppoerInActive()
        {
            showEasySupportActivated = true;

            easySupportActivatedInThisSession = true;

            ShowEaySupprot();
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.easy_support_Active);
            vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.easy_support_Active);
            vm.EasySupportHintVisibility.Value = Visibility.Visible;
            vm.easySupportButtonText.Value = "EasySupport-Einstellungen";
            vm.cardSubTitel.Value = "";
            vm.cardSubTextVisibility.Value = System.Windows.Visibility.Visible;
            SetcardSubText("Ihr Internet-Anbieter kann nun Ihren Router per EasySupport von AVM konfigurieren und Probleme beheben.");
        }

        /// <summary>
        /// Renders ShowEasySupportStateActivated with the check image, the EasySupport hint hidden
        /// and the availability subtitle.
        /// </summary>
        private void EasySupportActive()
        {
            ShowEaySupprot();

            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icn_card_check_64_x_64);
            vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.icn_card_check_64_x_64);
            vm.cardSubTextVisibility.Value = System.Windows.Visibility.Visible;
            vm.EasySupportHintVisibility.Value = Visibility.Collapsed;
            vm.cardSubTitel.Value = "EasySupport ist verfügbar";
            SetcardSubText("Ihr Internet-Anbieter kann nun Ihren Router per EasySupport von AVM konfigurieren und Probleme beheben.");
        }


        /// <summary>
        /// Records the state first, so a re-entrant ShowManualOrFirmwareCard call already sees it,
        /// then resets the status image width and renders. Unknown has no case and only records the
        /// state. DownloadCancel and DownloadError clear isDownloading, hide the progress and
        /// re-evaluate the card, which calls back into SetCardState.
        /// </summary>
        private void SetCardState(CardState aCardState)
        {
            debugOut("SetCardState: " + aCardState);
            CurrentCardState = aCardState;
            if (vm.StatusImage != null)
                vm.StatusImage.Width = 72;
            switch (CurrentCardState)
            {
                case CardState.ManualAvailable:
                    ManauladownloadAvailable();
                    break;
                case CardState.DownloadingManual:
                    ManauladownloadStarted();
                    break;
                case CardState.DownloadFinished:
                    ManauladownloadEnd();
                    break;
                case CardState.ShowWPA2Connected_or_Switch2Mainpage:
                    ShowWPA2ConnectedorSwitch2Mainpage();
                    break;
                case CardState.DownloadCancel:
                    isDownloading = false;
                    HideProgress();
                    ShowManualOrFirmwareCard();
                    break;
                case CardState.DownloadError:
                    isDownloading = false;
                    HideProgress();
                    ShowManualOrFirmwareCard();
                    break;
                case CardState.ShowEasySupportStateActivated:
                    EasySupportActive();
                    break;
                case CardState.EasySupportInActive:
                    EasySuppoerInActive();
                    break;

            }
        }

        /// <summary>
        /// Null or empty text collapses the subtext and stores an empty string; any other text is
        /// made visible.
        /// </summary>
        internal void SetcardSubText(string str)
        {
            if(string.IsNullOrEmpty(str) == false)
            {
                vm.cardSubTextVisibility.Value = System.Windows.Visibility.Visible;
                vm.cardSubText.Value = str;
            }
            else
            {
                vm.cardSubTextVisibility.Value = System.Windows.Visibility.Collapsed;
                vm.cardSubText.Value = string.Empty;
            }
        }

        /// <summary>
        /// Toggle for the download button: a running download is stopped; otherwise a download
        /// starts, but only for a TR64 router.
        /// </summary>
        internal void DownloadManualOrCancel()
        {
            if (isDownloading)
            {
                StopDownload();
                return;
            }

            if (_router != null && _router.IsTR64Router)
            {
                DownloadManual();
            }
        }

        /// <summary>
        /// True only for a non-null WLAN connection whose encryption is WPA2. Wired and null
        /// connections give false.
        /// </summary>
        bool checkIsWPA2(VMDConnection bestConnVMD)
        {
            bool retValue = false;
            if (bestConnVMD != null
                && bestConnVMD.IsWlan)
            {
                if (bestConnVMD.Encrypt == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2)
                    retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// Marks the hint as handled for this router and opens the PDF. It then resets to Unknown
        /// before re-evaluating, because ShowManualOrFirmwareCard would otherwise keep
        /// DownloadFinished on screen. Finally the main page re-explores its cards.
        /// </summary>
        internal void ShowDownloadedManual()
        {
            if (_router != null &&
                _router.IsTR64Router)
            {
                _VMLOM2SpeedportHelper.IgnoreHint(_router);
                _VMLOM2SpeedportHelper.OpenPDF(_router, this.SafeOwner(), _om2bMM);

                SetCardState(CardState.Unknown);
                ShowManualOrFirmwareCard();

                ((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards();
            }
        }

        /// <summary>
        /// Same reset as ShowDownloadedManual but without opening the manual. Unlike that method,
        /// it makes no router check before IgnoreHint.
        /// </summary>
        internal void DownloadManualConfirm()
        {
            _VMLOM2SpeedportHelper.IgnoreHint(_router);
            SetCardState(CardState.Unknown);
            ShowManualOrFirmwareCard();
        }

        /// <summary>
        /// Only EasySupportInActive reacts to a click, by activating EasySupport. ManualAvailable
        /// and every other state do nothing here.
        /// </summary>
        internal void CardClicked()
        {
            debugOut("CurrentCardState: " + CurrentCardState);
            switch (CurrentCardState)
            {
                case CardState.ManualAvailable:
                    return;                    
                case CardState.EasySupportInActive:
                    ActivateEasySupport();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Switches EasySupport on for a TR64 router not flagged IsFritzbox, first trying the
        /// stored router password with no user name. If that fails, it keeps asking for credentials
        /// while the router answers Authorization_Error, retrying with each pair entered.
        /// Cancelling the dialog ends the loop. Any final result other than Success shows the
        /// TR-064 error message.
        /// </summary>
        public void ActivateEasySupport()
        {
            if(_router == null || !_router.IsTR64Router)
            {
                return;
            }
            RouterConfigManager aRouterConfigManager = new RouterConfigManager();
            string oldPassword = "";
            string oldUsername = null;

            if (_router.IsFritzbox)
            {
                return;
            }
            else
            {
                oldPassword = AppParam._Speedport_RouterPWD;
                oldUsername = null;
            }  

            if(!aRouterConfigManager.SetEasySupportState(_PM.wndOwnable,_router,true, oldUsername, oldPassword))
            {
                // The condition is checked again after every retry, so the loop ends on success or
                // on any error other than Authorization_Error.
                while (aRouterConfigManager._TR64_ReturnValues == TR64_ReturnValues.Authorization_Error)
                {
                    string newRTRUser = "";
                    string newRTRPwd = "";
                    bool credentialsInPWDSafe = false;

                    DlgPassword.DlgPassword_Option pwdDlgOption = DlgPassword.DlgPassword_Option.WRONG_PWD;
                    // The dialog gets the special-character variant when the stored password
                    // contains such a character.
                    if(aRouterConfigManager.PwdContainsSpecialChar(AppParam._Speedport_RouterPWD))
                    {
                        if (!_router.IsFritzbox)
                        {
                            pwdDlgOption = DlgPassword.DlgPassword_Option.WRONG_PWD_SPECIAL_CHAR;
                        }
                    }

                    if (DlgPassword.Show(_PM.wndOwnable, "",
                        Resource.RouterConfigNoRouterConfigAnswer,
                        pwdDlgOption,
                        _router,
                        oldUsername,
                        out newRTRUser,
                        out newRTRPwd,
                        out credentialsInPWDSafe) != DlgPasswordResult.OK)
                    {
                        break;
                    }

                    //Router credentials were changed in the dialog
                    //Try activate easysupport with newRTRPwd
                    aRouterConfigManager.SetEasySupportState(_PM.wndOwnable, _router,true, newRTRUser, newRTRPwd);
                    if (aRouterConfigManager._TR64_ReturnValues == TR64_ReturnValues.Success)
                    {
                        if(_router.IsFritzbox)
                        {
                            AppParam._Fritzbox_Routerpwd = newRTRPwd;
                            AppParam._Fritzbox_RouterUsername = newRTRUser;
                            if(credentialsInPWDSafe)
                            {
                                ObmeRia.Model.IConfiguration conf = _om2bMM.GetIConfiguration();
                                conf.Fritzbox_Entry_1_Device_MAC = _router.MAC;
                                conf.Fritzbox_Entry_1_Device_PWD = newRTRPwd;
                                conf.Fritzbox_Entry_1_Device_Username = newRTRUser;
                            }
                        }
                        else
                        {
                            // The new password replaces the stored one. If the user chose the
                            // password safe, it is also written to the configuration, with the
                            // router MAC for IsTR064_I2 routers and an empty MAC otherwise.
                            // IsTR064_I2 routers also get the credentials pushed to the main
                            // module.
                            AppParam._Speedport_RouterPWD = newRTRPwd;
                            if (credentialsInPWDSafe)
                            {
                                ObmeRia.Model.IConfiguration conf = _om2bMM.GetIConfiguration();
                                conf.Speedport_Entry_1_Device_PWD = newRTRPwd;
                                if (_router.IsTR064_I2)
                                    conf.Speedport_Entry_1_Device_MAC = _router.MAC;
                                else
                                    conf.Speedport_Entry_1_Device_MAC = "";
                                    
                            }

                            if(_router.IsTR064_I2)
                            {
                                _om2bMM.MisMain(mMain => mMain.SetRouterCredentials(_router.MAC, new Fendavel.MInfraIS2.RouterCredentials
                                {
                                    User = null,
                                    Password = newRTRPwd
                                }));
                            }
                        }
                        // Password was set succesfully
                        var retvalbegin = _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback((a) =>
                        {
                            // Queued with BeginInvoke, so the state refresh runs later on the GUI
                            // dispatcher and reads _router at that time.
                            _om2bMM.MisMain(mMain => { mMain.ForceRouterAcquireEasySupportState(_router.DeviceID); });
                            return null;
                        }), null);
                    }
                }

                if(aRouterConfigManager._TR64_ReturnValues != TR64_ReturnValues.Success)
                {
                    aRouterConfigManager.ShowTR064Errormessage(this.SafeOwner(), "Versuch Easy Support zu setzen", aRouterConfigManager._TR64_ReturnValues);
                }
            }
            else
            {
                if (_router != null)
                {
                    // The first attempt succeeded, so only ask the main module to re-acquire the
                    // router's EasySupport state.
                    _om2bMM.MisMain(mMain => { mMain.ForceRouterAcquireEasySupportState(_router.DeviceID); });
                }
            }
        }



    }
}
