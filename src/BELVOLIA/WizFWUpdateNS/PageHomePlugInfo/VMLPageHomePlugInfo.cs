/*
 * Start page of the firmware update wizard. On Next it takes the next device from the selector and
 * runs a two-stage worker inside a modal progress dialog. The first stage downloads the firmware,
 * and a successful earlier download is reused. The second stage flashes the device through a
 * LeaFlashConfig while a progress callback is registered on the model. The worker writes its
 * outcome to _updateProcessResult and its error details to the shared wizard parameter. OnNext
 * then switches to the download-error, update-error or success page. The GetHumanReadable
 * overloads turn each progress stage value into German status text for the dialog.
 */
using DlgMisc;
using MCommon;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using WizFWUpdateNS.Shared.MView;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.PageHomePlugInfo
{
    public class VMLPageHomePlugInfo : VMLPageBaseEx<VMPageHomePlugInfo, WizFWUpdateParameter>
    {
        /// <summary>
        /// Written by the worker and read by OnNext right after RunWorkerThread returns; it holds
        /// the outcome of the most recent run only.
        /// </summary>
        UpdateProcesResult _updateProcessResult;
        /// <summary>
        /// Kept across Next presses on the same page instance. A successful result skips stage 1 on
        /// later runs, for example when a second device is updated, and a failed one is retried.
        /// </summary>
        IDownloadResult _fwDownloadResult;

        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Only the Next wizard button is offered, and the commit bottom button is labelled as
            // the start of the installation.
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            _PM.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("Installation starten", System.Windows.Visibility.Visible, true, true, false));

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
            // A null device means the selector has nothing left to update; Next then fails and the
            // page stays, without opening the dialog.
            param.CurrentUpdatingDevice = param.Device2UpdateSelector.GetNextDevice2Update();
            if (param.CurrentUpdatingDevice == null)
                return false;

            DlgTProgress dlgProgress = new DlgTProgress();
            // Gives the progress dialog the wizard window as its owner.
            HelperWindow.SetWndOwnerSafe(dlgProgress, _PM.wndOwnable);

            dlgProgress.DialogText = "Aktualisierung des Speedport Powerline Adapters";
            dlgProgress.CancelAllowed = false;
            DlgProgressSettings settings = new DlgProgressSettings();

            dlgProgress.RunWorkerThread(settings, DlgProgressWorkerThreadUpdateFw);

            // Maps the worker outcome to the next page. The two error pages are opened with the
            // flags true,false and the success page with false,true; any other value leaves the
            // page unchanged.
            switch(_updateProcessResult)
            {
                case UpdateProcesResult.DownloadError:
                    return _PM.SetActivePage((int)PageIDWizFWUpdate.PageHomePlugDownloadError, true, false);
                case UpdateProcesResult.UpdateError:
                    return _PM.SetActivePage((int)PageIDWizFWUpdate.PageHomePlugUpdateError, true, false);
                case UpdateProcesResult.Success:
                    return _PM.SetActivePage((int)PageIDWizFWUpdate.PageHomePlugSuccess, false, true);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs on the worker thread. It sends every status text through ReportProgress with
        /// int.MinValue and the text as the user state, and it leaves the wizard page decision to
        /// OnNext.
        /// </summary>
        private void DlgProgressWorkerThreadUpdateFw(object sender, DoWorkEventArgs e)
        {
			// exit early if you can, check for cancellation requests
            BackgroundWorker worker = (BackgroundWorker)sender;
            DlgProgressSettings settings = (DlgProgressSettings)e.Argument;
            // The result starts pessimistic: a return anywhere in stage 1 leaves DownloadError,
            // and a return in stage 2 leaves UpdateError, because Success is set only as the last
            // step. For example, a cancellation before the download ends as DownloadError.
            _updateProcessResult = UpdateProcesResult.DownloadError;
            worker.ReportProgress(int.MinValue, "Beginne Aktualisierung...");

            // The running application must implement ITAHMAppModelMain; stage 2 needs this model
            // for the flash start call and for the progress callback.
            MCommon.ModelMain modelMain = (Application.Current as ITAHMAppModelMain).GetModelMain();

            if (worker.CancellationPending)
                return;

            bool fwLEAProgressRegistered = false;
            LeaFlashConfig leafc = null;
            try // Stage 1 Download
            {
                // Don't try to download the fw file again if it was downloaded before
                if (_fwDownloadResult == null || _fwDownloadResult.ResultCode != DownloadResultCode.SUCCESS)
                { 
					// Download Firmware
					worker.ReportProgress(int.MinValue, "Firmware wird heruntergeladen...");
                    // Creates the download directories as well, which is one source of the path,
                    // directory and IO exceptions handled below.
                    DownloadConfig defaultDownloadConfig = param.FWUpdateManager.GetDefaultDownloadConfigAndCreateDirectories(param.FWUpdateHandler);

					// All three delegates do the same job: they turn the stage value into text
					// through the matching GetHumanReadable overload and report it to the dialog.
					_fwDownloadResult = param.FWUpdateHandler.DownloadFirmware(defaultDownloadConfig, param.FWInformationForSelectedDevice,
						// pre download delegate
						p => { worker.ReportProgress(int.MinValue, GetHumanReadable(p)); },
						// download delegate
						p => { worker.ReportProgress(int.MinValue, GetHumanReadable(p)); },
						// post download delegate
						p => { worker.ReportProgress(int.MinValue, GetHumanReadable(p)); });

					// A failing result code is stored without an exception so the download-error
					// page can show the code; the cached failed result forces a new download next
					// time.
					if (_fwDownloadResult.ResultCode != DownloadResultCode.SUCCESS)
                    {
                        param.FWDownloadErrorInformation = new FWDownloadErrorInformation(_fwDownloadResult.ResultCode, null, null);
                        return;     // End of Stage 1
                    }
                }
            }
            // Make sure that all catch blocks are put after the more specific ones.
            catch(PathTooLongException pte)
            {
                // Each exception becomes a DownloadExceptions value with a null result code.
                // PathTooLongException and DirectoryNotFoundException derive from IOException, and
                // ArgumentNullException derives from ArgumentException, which is why they sit
                // before those handlers.
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.PathTooLong, pte);
                return;
            }
            catch(DirectoryNotFoundException dnfe)
            {
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.DirectoryNotFound, dnfe);
                return;
            }
            catch (IOException ie)
            {
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.IO, ie);
                return;
            }
            catch(UnauthorizedAccessException uae)
            {
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.UnauthorizedAccess, uae);
                return;
            }
            catch(ArgumentNullException ane)
            {
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.ArgumentNull, ane);
                return;
            }
            catch(ArgumentException ae)
            {
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.Argument, ae);
                return;
            }
            catch(NotSupportedException nse)
            {
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.NotSupported, nse);
                return;
            }
            catch(Exception exc)
            {
                // Any exception type not listed above is recorded as GenerellException.
                param.FWDownloadErrorInformation = new FWDownloadErrorInformation(null, DownloadExceptions.GenerellException, exc);
                return;
            }
            // Stage 2 Update
            _updateProcessResult = UpdateProcesResult.UpdateError;

            // Reached only when a successful download result is available, either fresh or cached.
            try
            {
                if (worker.CancellationPending)
                    return;

                // Get MAC address of the adapter - it may have changed between device detection and device 
				// update, an may be different from the MAC the adapter update is called on.
                MACAddress deviceMac = null;
                // Returns null when no adapter entry is detected, processed and parseable; the run
                // then ends with UpdateError and nothing is flashed.
                deviceMac = GetMACOfDetectedAdapter(param.CurrentUpdatingDevice);
                if (deviceMac == null)
                    return;
                    
                if (worker.CancellationPending)
                    return;

                worker.ReportProgress(int.MinValue, "Firmware wird installiert...\nTrennen Sie weder die Stromverbindung des Speedport Powerline Adapters, noch die Verbindung zu diesem PC.");

                // Combines the model's start call with two addresses: the MAC the device was
                // selected with and the MAC just read from the detected adapter.
                leafc = new LeaFlashConfig(
                        modelMain.MISClientMain.StartLEASpeedportFWUpgrade,     // will be called in FlashFirmware<LeaFlashConfig>
                        param.CurrentUpdatingDevice.MacAddress,
                        deviceMac);

                // Start callback for LEA adapter
                modelMain.MISClientCBImpl.LEASpeedportFWUpgrade_Changed += leafc.FireUpdateProgress;
                // The flag is set only after the subscription succeeds, so the finally block
                // unsubscribes only when there is something to remove and leafc is set.
                fwLEAProgressRegistered = true;

                // Activate update
                IFlashResult result = param.FWUpdateHandler.FlashFirmware(leafc, _fwDownloadResult, 
                    // pre flash delegate
                    p => { worker.ReportProgress(int.MinValue, GetHumanReadable(p)); },
                    // flash delegate
                    p => { worker.ReportProgress(int.MinValue, GetHumanReadable(p)); },
                    // post flash delegate
                    p => { worker.ReportProgress(int.MinValue, GetHumanReadable(p)); });

                // Stored even when it is not SUCCESS, so the update-error page can read the flash
                // code.
                param.FlashResultCode = result.ResultCode;

                if(result.ResultCode != FlashResultCodes.SUCCESS)
                    return;         // Stage 2 failed End
                
                _updateProcessResult = UpdateProcesResult.Success;
            }
            catch (Exception exc)
            {
                // Any exception in stage 2 leaves UpdateError, and the finally block still removes
                // the progress handler.
                return;
            }
            finally
            {
                // Finally unregister fw progress handler
                if(fwLEAProgressRegistered == true)
                    modelMain.MISClientCBImpl.LEASpeedportFWUpgrade_Changed -= leafc.FireUpdateProgress;
            }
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
        /// Posts the switch to the update-error page to the GUI dispatcher asynchronously, so it
        /// can be requested from another thread; it does nothing when no dispatcher is set.
        /// </summary>
        void DispatchPageChangeToUpdateError()
        {
            if (_guiDispatcher != null)
            {
                _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate { _PM.SetActivePage((int)PageIDWizFWUpdate.PageHomePlugUpdateError, true, false); return null; }), null);
            }
        }

        /// <summary>
        /// Returns the last-seen MAC of the first adapter entry that is both Detected and already
        /// through its initial detection and that parses with ':' separators. Entries that fail to
        /// parse are skipped. For entries [detected but unprocessed, processed but unparseable,
        /// processed and valid], the third one is chosen. The result is null for a null device or
        /// when no entry qualifies.
        /// </summary>
        private MACAddress GetMACOfDetectedAdapter(CMIOB_IPMac homeplug)
        {
            if (homeplug == null)
                return null;

            MACAddress mac = null;

            // Expects Adapter_RefList on the device to be non-null.
            foreach (Adapter_Ref info in homeplug.Adapter_RefList.adapters)
            {
                if(info.IPMacVisibilityOnAdapter == Fendavel.MInfraIS2.Info.Visibility.Detected && info.WasInitialDetectProcessed == true)
                {
                    try
                    {
                        mac = MACAddress.Parse(info.MacAddressAdapterLastSeen_Ref, ':');
                    }
                    catch(ArgumentException ae)
                    {
                        continue;
                    }
                    // Stops at the first address that parses, so later matching entries are never
                    // considered.
                    break;
                }
            }
            return mac;
        }

        #region GetHumanReadable
        /// <summary>
        /// Each overload maps one progress enum to status text. A value with no case fails a
        /// Debug.Assert in debug builds and otherwise falls back to a generic wait message.
        /// </summary>
        private string GetHumanReadable(PreFlashProgress preFlashProgress)
        {
            switch (preFlashProgress)
            {
                case PreFlashProgress.STARTED: return "Vorbereitung der Übertragung. Bitte warten...";
                case PreFlashProgress.END: return "Vorbereitung der Übertragung beendet.";
                default: System.Diagnostics.Debug.Assert(false); return "Bitte warten...";
            }
        }

        private string GetHumanReadable(FlashProgress flashProgress)
        {
            switch (flashProgress)
            {
                case FlashProgress.ACTIVATION_SUCCESSFUL: return "Aktualisierung aktiviert. Bitte warten...";
                case FlashProgress.ACTIVATION_IN_PROGRESS: return "Vorbereitung der Aktualisierung. Bitte warten...";
                case FlashProgress.FLASH_IN_PROGRESS: return "Vorbereitung des Adapters. Bitte warten...";
                case FlashProgress.CONFIG_CREATION: return "Aufbereitung der Dateien. Bitte warten...";
                case FlashProgress.FLASH_SUCCESSFUL: return "Aktualisierung gestartet. Bitte warten...";
                case FlashProgress.IP_FLASH_PROGRESSING: return "Aktualisierung läuft. Bitte warten...";
                case FlashProgress.POST_FLASH: return "Aktualisierung finalisieren. Bitte warten...";
                case FlashProgress.END: return "Aktualisierung beendet.";
                default: System.Diagnostics.Debug.Assert(false); return "Bitte warten...";
            }
        }

        private string GetHumanReadable(PostFlashProgress postFlashProgress)
        {
            switch (postFlashProgress)
            {
                case PostFlashProgress.STARTED: return "Aktualisierung Nachbereitung. Bitte warten...";
                case PostFlashProgress.END: return "Aktualisierung beendet.";
                default: System.Diagnostics.Debug.Assert(false); return "Bitte warten...";
            }
        }

        private string GetHumanReadable(PreDownloadProgress preDownloadProgress)
        {
            switch (preDownloadProgress)
            {
                case PreDownloadProgress.STARTED: return "Downloadprozess aktiviert. Bitte warten...";
                case PreDownloadProgress.END: return "Download vorbereitet.";
                case PreDownloadProgress.OLD_DATA_DELETION: return "Löschen alter Dateien. Bitte warten...";
                default: System.Diagnostics.Debug.Assert(false); return "Bitte warten...";
            }
        }

        private string GetHumanReadable(DownloadProgress downloadProgress)
        {
            switch (downloadProgress)
            {
                case DownloadProgress.STARTED : return "Download gestartet. Bitte warten...";
                case DownloadProgress.END: return "Download beenden.";
                default: System.Diagnostics.Debug.Assert(false); return "Bitte warten...";
            }
        }

        private string GetHumanReadable(PostDownloadProgress postDownloadProgress)
        {
            switch (postDownloadProgress)
            {
                case PostDownloadProgress.STARTED: return "Download Nachbearbeitung gestartet. Bitte warten...";
                case PostDownloadProgress.END: return "Download Nachbearbeitung beenden.";
                case PostDownloadProgress.UNZIP_STARTED: return "Entpacken gestartet. Bitte warten...";
                case PostDownloadProgress.UNZIP_END: return "Entpacken beendet.";
                default: System.Diagnostics.Debug.Assert(false); return "Bitte warten...";
            }
        }
        #endregion
    }

    /// <summary>
    /// Bindable view model for the info page. The MAC string starts as null, and vml resolves the
    /// paired page logic.
    /// </summary>
    public class VMPageHomePlugInfo : VMPageBase
    {
        public VMLPageHomePlugInfo vml { get { return  GetVML<VMLPageHomePlugInfo>(); } }
        public MViewType<string> HomePlug2UpdateMacAddress { get; set; }

        public VMPageHomePlugInfo() : base()
        {
            HomePlug2UpdateMacAddress = new MViewType<string>(null);

            bool isInDesignTime = HelperDesignTime.IsInDesignTime;
        }
    }
}
