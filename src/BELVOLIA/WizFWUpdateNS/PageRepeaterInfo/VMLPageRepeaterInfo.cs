/*
 * Runs the wizard page that updates the firmware of one repeater per press of Next. Next takes a
 * device from the shared parameter and runs the whole update on a background worker inside a
 * progress dialog. It then opens a success, download-error or update-error page. The worker goes
 * through three phases in order: a serial-number check, a firmware download that is skipped when
 * an earlier one succeeded, and the flash. Before each phase it writes to _updateProcessResult, so
 * an early return leaves the failed phase behind. The GetHumanReadable overloads turn the firmware
 * handler's progress callbacks into status text, and VMPageRepeaterInfo holds the page's bindable
 * values.
 */
using DlgMisc;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using WizFWUpdateNS.Shared.Model;
using WizFWUpdateNS.Shared.MView;
using WizFWUpdateNS.Shared.View.Helper;
using Visibility = System.Windows.Visibility;

namespace WizFWUpdateNS.PageRepeaterInfo
{
    /// <summary>
    /// Most wizard hooks hand off to the page manager's PageCalled method of the same name. OnNext
    /// is the exception: it runs the update itself.
    /// </summary>
    public class VMLPageRepeaterInfo : VMLPageBaseEx<VMPageRepeaterInfo, WizFWUpdateParameter>
    {
        #region locals

        /// <summary>
        /// Phase reached by the last worker run. The worker thread writes it, and process_OnNext
        /// reads it after RunWorkerThread returns.
        /// </summary>
        UpdateProcesResult _updateProcessResult;
        /// <summary>
        /// Result of the last firmware download, kept on this page instance across presses of Next.
        /// Once it is SuccessOnline, later devices reuse that download instead of fetching again. A
        /// failed result stays here and makes the next run download again.
        /// </summary>
        IDownloadResult _fwDownloadResult;

        #endregion locals

        #region function of page

        #region PageCalledButtons

        public override void OnInitPage()
        {
            base.OnInitPage();

            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Only Next is offered while this page is active. The bottom bar's Next button is
            // relabelled to start the installation and made visible.
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            _PM.OnRealizeBottomButton(NavigBottomBtnID.NavNext, new NavigBottomParameter("Installation starten", Visibility.Visible, true, true, false));

            // The option to delete downloaded firmware on cleanup is hidden each time this page
            // becomes active.
            vm.EnableFWDeleteOnCleanupVisibility.Value = Visibility.Collapsed;            

            return PageCalledOnSetActive(this);
        }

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
            // Next does not just move on: it runs the full update, and its return value comes from
            // the page switch chosen by the outcome.
            return process_OnNext();
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }



        /// <summary>
        /// Each GetHumanReadable overload maps one progress-stage enum to German status text for
        /// the progress dialog. Any value without its own case falls back to a generic please-wait
        /// text.
        /// </summary>
        private string GetHumanReadable(PreFlashProgress preFlashProgress)
        {
            switch (preFlashProgress)
            {
                case PreFlashProgress.TransferStart:
                    return "Vorbereitung der Übertragung. Bitte warten...";

                case PreFlashProgress.TransferFinish:
                    return "Vorbereitung der Übertragung beendet.";

                default:
                    return "Bitte warten...";
            }
        }
        private string GetHumanReadable(FlashProgress flashProgress)
        {
            switch (flashProgress)
            {
                case FlashProgress.FlashStart:
                    return "Aktualisierung aktiviert. Bitte warten...";

                case FlashProgress.ResetStart:
                    return "Vorbereitung des Adapters. Bitte warten...";

                case FlashProgress.FileHandling:
                    return "Aufbereitung der Dateien. Bitte warten...";

                case FlashProgress.FlashingStart:
                    return "Aktualisierung gestartet. Bitte warten...";

                case FlashProgress.Flashing:
                    return "Aktualisierung läuft. Bitte warten...";

                case FlashProgress.FlashReady:
                    return "Aktualisierung an das Gerät übertragen. Bitte warten...";

                case FlashProgress.FlashFinished:
                    return "Aktualisierung beendet.";

                default:
                    return "Bitte warten...";
            }
        }
        private string GetHumanReadable(PostFlashProgress postFlashProgress)
        {
            switch (postFlashProgress)
            {
                case PostFlashProgress.PostFlashStart:
                    return "Aktualisierung Nachbereitung. Bitte warten...";

                case PostFlashProgress.WaitTillDeviceVerifiedCorrectFirmware:
                    return "Die Aktualisierung wird durchgeführt. Bitte warten...";

                case PostFlashProgress.WaitTillDeviceVisible:
                    return "Das Gerät wird gesucht. Bitte warten...";

                case PostFlashProgress.WaitTillWlanIsWorking:
                    return "Warte auf Wiederherstellung der WLAN-Verbindung...";

                case PostFlashProgress.PostFlashFinished:
                    return "Aktualisierung beendet.";

                default:
                    return "Bitte warten...";
            }
        }
        private string GetHumanReadable(PreDownloadProgress preDownloadProgress)
        {
            switch (preDownloadProgress)
            {
                case PreDownloadProgress.PreDownloadStart:
                    return "Downloadprozess aktiviert. Bitte warten...";

                case PreDownloadProgress.PreDownloadFinish:
                    return "Download vorbereitet.";

                case PreDownloadProgress.DeleteOldFiles:
                    return "Löschen alter Dateien. Bitte warten...";

                default:
                    return "Bitte warten...";
            }
        }
        private string GetHumanReadable(DownloadProgress downloadProgress)
        {
            switch (downloadProgress)
            {
                case DownloadProgress.DownloadStart:
                    return "Download gestartet. Bitte warten...";

                case DownloadProgress.DownloadFinish:
                    return "Download beenden.";

                default:
                    return "Bitte warten...";
            }
        }
        private string GetHumanReadable(PostDownloadProgress postDownloadProgress)
        {
            switch (postDownloadProgress)
            {
                case PostDownloadProgress.PostDownloadStart:
                    return "Download Nachbearbeitung gestartet. Bitte warten...";

                case PostDownloadProgress.PostDownloadFinish:
                    return "Download Nachbearbeitung beenden.";

                case PostDownloadProgress.UnpackingStart:
                    return "Entpacken gestartet. Bitte warten...";

                case PostDownloadProgress.UnpackingFinish:
                    return "Entpacken beendet.";

                default:
                    return "Bitte warten...";
            }
        }

        #endregion

        #region process

        /// <summary>
        /// Picks the next device, runs the update in the progress dialog's worker and turns the
        /// phase left in _updateProcessResult into the next page. param.WizFWUpdateResult is set on
        /// every path.
        /// </summary>
        private bool process_OnNext()
        {
            // The chosen device is stored in param, so the serial check and the flash below read
            // it from there.
            param.CurrentUpdatingDevice = param.Device2UpdateSelector.GetNextDevice2Update();
            // No device is left to update: an error is recorded and Next is refused without
            // starting a worker.
            if (param.CurrentUpdatingDevice == null)
            {
                param.WizFWUpdateResult = WizFWUpdateResult.Error;
                return false;
            }

            // Progress dialog owned by the wizard window, with cancelling turned off.
            var vm = new DlgTProgress();
            vm.SetWndOwnerSafe(_PM.wndOwnable);
            vm.DialogText = "Aktualisierung des Speedport W100 Repeater";
            vm.CancelAllowed = false;
            var PSettings = new DlgProgressSettings();
            // The worker writes _updateProcessResult, and the switch below expects it to be final
            // by the time RunWorkerThread returns.
            vm.RunWorkerThread(PSettings, new DoWorkEventHandler(DlgProgressWorkerThreadUpdateFw));

            // Example: a failed serial check leaves PrepareError and shows the same update-error
            // page as a failed flash, while a failed download shows the separate download-error
            // page. Only success passes false, true to SetActivePage; every error page passes
            // true, false.
            switch (_updateProcessResult)
            {
                case UpdateProcesResult.PrepareError:
                    param.WizFWUpdateResult = WizFWUpdateResult.Error;                    
                    return _PM.SetActivePage((int)PageIDWizFWUpdate.PageRepeaterUpdateError, true, false);

                case UpdateProcesResult.DownloadError:
                    param.WizFWUpdateResult = WizFWUpdateResult.Error;
                    return _PM.SetActivePage((int)PageIDWizFWUpdate.PageRepeaterDownloadError, true, false);

                case UpdateProcesResult.UpdateError:
                    param.WizFWUpdateResult = WizFWUpdateResult.Error;
                    return _PM.SetActivePage((int)PageIDWizFWUpdate.PageRepeaterUpdateError, true, false);

                case UpdateProcesResult.Success:
                    param.WizFWUpdateResult = WizFWUpdateResult.Ok;
                    return _PM.SetActivePage((int)PageIDWizFWUpdate.PageRepeaterSuccess, false, true);
                    
                default:
                    // Any other value counts as an error and refuses Next.
                    param.WizFWUpdateResult = WizFWUpdateResult.Error;
                    return false;
            }            
        }

        /// <summary>
        /// Runs on the worker thread. Every status report passes int.MinValue as the percentage and
        /// carries only the text as user state.
        /// </summary>
        private void DlgProgressWorkerThreadUpdateFw(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            var Settings1 = (DlgProgressSettings)e.Argument;

            // Covers the cancellation check and the serial check that follow.
            _updateProcessResult = UpdateProcesResult.PrepareError;

            worker.ReportProgress(int.MinValue, "Beginne Aktualisierung...");

            //Damit man bei einem Debug den Thread abfangen kann!
            var model = (Application.Current as ITAHMAppModelMain).GetModelMain();

            // A pending cancel ends the run with the phase set just before it, here PrepareError.
            if (worker.CancellationPending == true)
            {
                return;
            }

            if (false == PreCheckFindRepeater(param.CurrentUpdatingDevice, worker))
            {
                return;
            }                        

            _updateProcessResult = UpdateProcesResult.DownloadError;
            // The download is skipped when an earlier run on this page already produced
            // SuccessOnline. For example, a second repeater updated from the same page goes
            // straight to flashing.
            if (_fwDownloadResult == null || _fwDownloadResult.ResultCode != DownloadResultCode.SuccessOnline)
            {
                worker.ReportProgress(int.MinValue, "Firmware wird heruntergeladen...");
                var downloadErrorInformation = WorkerThread_DownloadFirmware(worker);
                // Non-null error information means the download failed. It is stored in param, and
                // the run ends as DownloadError.
                if (downloadErrorInformation != null)
                {
                    param.FWDownloadErrorInformation = downloadErrorInformation;
                    return;
                }
            }            

            _updateProcessResult = UpdateProcesResult.UpdateError;
            // A cancel here leaves UpdateError, because the field has already moved on to the
            // flash phase.
            if (worker.CancellationPending == true)
            {
                return;
            }
            worker.ReportProgress(int.MinValue, "Firmware wird installiert...\nTrennen Sie weder die Stromverbindung des Speedport W100 Repeaters, noch die Verbindung zu diesem PC.");
            if(false == WorkerThread_FlashRepeater(worker))
            {
                return;
            }

            // Reached only when the serial check, the download and the flash all succeeded.
            _updateProcessResult = UpdateProcesResult.Success;
        }

        /// <summary>
        /// Returns null when the firmware is already downloaded or the download ends with
        /// SuccessOnline. Otherwise it returns an error record that holds either the failing result
        /// code or the caught exception with its category, never both.
        /// </summary>
        private FWDownloadErrorInformation WorkerThread_DownloadFirmware(BackgroundWorker worker)
        {
            FWDownloadErrorInformation downloadErrorInformation = null;
            try
            {
                // Repeats the caller's check, so a call made while a good download is cached does
                // nothing and returns null.
                if (_fwDownloadResult == null || _fwDownloadResult.ResultCode != DownloadResultCode.SuccessOnline)
                { 
                    var downloadConfig = param.FWUpdateManager.GetDefaultDownloadConfigAndCreateDirectories(param.FWUpdateHandler);

                    // The three callbacks forward stage changes as status text. The compiler picks
                    // the GetHumanReadable overload from each callback's parameter type.
                    _fwDownloadResult = param.FWUpdateHandler.DownloadFirmware(downloadConfig, param.FWInformationForSelectedDevice, (p) =>
                    {
                        worker.ReportProgress(int.MinValue, GetHumanReadable(p));
                    }, (p) =>
                    {
                        worker.ReportProgress(int.MinValue, GetHumanReadable(p));
                    }, (p) =>
                    {
                        worker.ReportProgress(int.MinValue, GetHumanReadable(p));
                    });

                    // A failed result stays in _fwDownloadResult, so the next run downloads again.
                    if (_fwDownloadResult.ResultCode != DownloadResultCode.SuccessOnline)
                    {
                        downloadErrorInformation = new FWDownloadErrorInformation(_fwDownloadResult.ResultCode, null, null);
                    }
                }
            }
            catch (PathTooLongException ex)
            {
                // Catch order matters: PathTooLongException and DirectoryNotFoundException derive
                // from IOException, and ArgumentNullException derives from ArgumentException. The
                // compiler rejects a specific handler placed after its base, so these must stay
                // ahead of their base types.
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.PathTooLong, ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.DirectoryNotFound, ex);
            }
            catch (IOException ex)
            {
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.IO, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.UnauthorizedAccess, ex);
            }
            catch (ArgumentNullException ex)
            {
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.ArgumentNull, ex);
            }
            catch (ArgumentException ex)
            {
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.Argument, ex);
            }
            catch (NotSupportedException ex)
            {
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.NotSupported, ex);
            }
            catch (Exception ex)
            {
                // Anything not matched above is recorded as a general exception, so no exception
                // from the download reaches the worker.
                downloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.GenerellException, ex);
            }

            return downloadErrorInformation;
        }

        /// <summary>
        /// Flashes the downloaded firmware to the current device and returns true only for
        /// SuccessOnline. Any exception is caught and yields false, and param.FlashResultCode keeps
        /// whatever value it held before.
        /// </summary>
        private bool WorkerThread_FlashRepeater(BackgroundWorker worker)
        {
            var result = false;

            RepeaterFWUpgradeHandler upgradeHandler = null;
            RepeaterFlashConfig flashConfig = null;
            bool repeaterFWUpgradeHandlerChangedRegistered = false;
            try
            {
                upgradeHandler = new RepeaterFWUpgradeHandler(worker);
                // The flash config receives the upgrade handler's start and finish-check methods
                // plus the device's IP address and serial number, so the firmware handler drives
                // the repeater through this upgrade handler.
                flashConfig = new RepeaterFlashConfig(
                    upgradeHandler.StartRepeaterSpeedportFWUpgrade,
                    param.CurrentUpdatingDevice.IPAddress,
                    param.CurrentUpdatingDevice.HttpInfoSpecial.SerialNumber,
                    upgradeHandler.CheckFinishRepeaterSpeedportFWUpgrade);
                                
                // The handler's change events are forwarded into the flash config's progress
                // methods. The flag records that both subscriptions exist, so the finally block
                // removes them only then.
                upgradeHandler.RepeaterSpeedportFWUpgrade_Changed += flashConfig.FireUpdateProgress;
                upgradeHandler.RepeaterSpeedportFWCheckFinish_Changed += flashConfig.FireCheckFinishProgress;
                repeaterFWUpgradeHandlerChangedRegistered = true;

                // Flashes from _fwDownloadResult. The worker reaches this call only after that
                // download succeeded or was already cached as SuccessOnline.
                var flashResult = param.FWUpdateHandler.FlashFirmware<RepeaterFlashConfig>(flashConfig, _fwDownloadResult,
                    (p) =>
                    {
                        worker.ReportProgress(int.MinValue, GetHumanReadable(p));
                    }, (p) =>
                    {
                        worker.ReportProgress(int.MinValue, GetHumanReadable(p));
                    }, (p) =>
                    {
                        worker.ReportProgress(int.MinValue, GetHumanReadable(p));
                    });

                // The code is stored for every flash that returns, whether it succeeded or not.
                param.FlashResultCode = flashResult.ResultCode;
                if (flashResult.ResultCode != FlashResultCodes.SuccessOnline)
                {
                    return result;
                }
                result = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // The event links are removed whether the flash succeeded, failed or threw.
                if (upgradeHandler != null)
                {
                    if (repeaterFWUpgradeHandlerChangedRegistered == true)
                    {
                        upgradeHandler.RepeaterSpeedportFWCheckFinish_Changed -= flashConfig.FireCheckFinishProgress;                        
                        upgradeHandler.RepeaterSpeedportFWUpgrade_Changed -= flashConfig.FireUpdateProgress;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks that the device at the stored IP address answers with the expected serial number.
        /// Each failure is written to param.FlashResultCode and returns false. Example:
        /// InvalidSerialNumber maps to FlashResultCodes.InvalidSerialNumber, while any result other
        /// than the two named failures and SuccessOnline becomes AdapterNotDetected.
        /// </summary>
        private bool PreCheckFindRepeater(CMIOB_IPMac repeaterDevice, BackgroundWorker worker)
        {
            var sInfo = repeaterDevice.HttpInfoSpecial;

            var helper = new SPW100RepeaterHelper(repeaterDevice.IPAddress);

            var result = helper.RepeaterCheckSerial(worker, sInfo.SerialNumber);
            if (result == RepeaterUpgradeResult.RepeaterNotDetectedBySerial)
            {
                param.FlashResultCode = FlashResultCodes.AdapterNotDetectedBySerial;
                return false;
            }
            else if (result == RepeaterUpgradeResult.InvalidSerialNumber)
            {
                param.FlashResultCode = FlashResultCodes.InvalidSerialNumber;
                return false;
            }
            else if (result != RepeaterUpgradeResult.SuccessOnline)
            {
                param.FlashResultCode = FlashResultCodes.AdapterNotDetected;
                return false;
            }
            return true;

        }

        #endregion

        #endregion functions of VM
    }

    /// <summary>
    /// Bindable state for the page: the MAC address text, and the delete-on-cleanup choice with its
    /// visibility. vml gets the page's VMLPageRepeaterInfo logic object through GetVML.
    /// </summary>
    public class VMPageRepeaterInfo : VMPageBase
    {
        #region functions of this View

        public VMLPageRepeaterInfo vml
        {
            get
            {
                return GetVML<VMLPageRepeaterInfo>();
            }
        }

        public MViewType<string> Repeater2UpdateMacAddress { get; set; }

        public MViewType<bool> EnableFWDeleteOnCleanup { get; set; }
        public MViewType<Visibility> EnableFWDeleteOnCleanupVisibility { get; set; }

        #region Init of page view data

        public VMPageRepeaterInfo()
        {
            // Starts with no MAC address, deletion off and the option hidden.
            Repeater2UpdateMacAddress = new MViewType<string>(null);

            EnableFWDeleteOnCleanup = new MViewType<bool>(false);
            EnableFWDeleteOnCleanupVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            var isDesign = HelperDesignTime.IsInDesignTime;
        }

        #endregion Init of page view data

        #endregion functions of this View
    }
}
