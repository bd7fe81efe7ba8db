/*
 * Runs the page shown after a repeater firmware flash fails. On each activation it hides the
 * wizard buttons and turns the FlashResultCode stored in the shared wizard parameter into a
 * matched error and solution text in the view model. A missing code, UnknownError and any unlisted
 * code get the generic message. Several codes share one text, and NoError leaves the current texts
 * untouched. The other lifecycle overrides only forward to their PageCalledOn* hooks.
 */
using System.Windows;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using ObmeRia.MView.BaseClasses;
using WizFWUpdateNS.Shared.MView;

namespace WizFWUpdateNS.PageRepeaterUpdateError
{
    public class VMLPageRepeaterUpdateError : VMLPageBaseEx<VMPageRepeaterUpdateError, WizFWUpdateParameter>
    {


        public override void OnInitPage()
        {
            base.OnInitPage();
            this.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Unlike the success page, no finish bottom button is configured here; only the wizard
            // buttons are hidden.
            this._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            // Re-run on every activation, so returning to this page after another failed attempt
            // shows the latest code's text.
            this.SetErrorMessage(this.param.FlashResultCode);
            return this.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            this.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return this.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            this.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            this.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return this.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return this.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            this.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return this.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            this.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return this.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return this.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return this.PageCalledOnFinish(this);
        }

        /// <summary>
        /// Picks texts with a switch over the code. For example, BootModeDetected falls through to
        /// the same "repeater no longer found" pair as RepeaterNotFound.
        /// </summary>
        private void SetErrorMessage(FlashResultCodes? errorCode)
        {
            // A null code means no result was recorded, which is treated like an unknown error.
            if (!errorCode.HasValue)
            {
                SetGenericErrorMessage();
                return;
            }
            switch (errorCode.Value)
            {
                case FlashResultCodes.UnknownError:
                    SetGenericErrorMessage();
                    break;
                // These three codes all mean the device could not be reached, so they share one
                // text asking the user to check power and network.
                case FlashResultCodes.RepeaterNotFound:
                case FlashResultCodes.BootModeDetected:
                case FlashResultCodes.UploadStationNotInitialized:
                    vm.SetErrorMessageAndSolution("Der Speedport W100 Repeater wurde nicht mehr gefunden.", "Stellen Sie sicher, dass der Repeater mit dem Strom und dem Netzwerk verbunden ist.");
                    break;
                case FlashResultCodes.SocketException:
                    vm.SetErrorMessageAndSolution("Die Datenübertragung zum Speedport W100 Repeater ist gestört.", "Stellen Sie sicher, dass der Repeater mit dem Strom und dem Netzwerk verbunden ist.");
                    break;
                // Both codes mean the firmware was not installed; the advice is to retry and,
                // failing that, restart the repeater.
                case FlashResultCodes.UploadStationCouldntStartFlashProcess:
                case FlashResultCodes.FM_CHECKSUM_ERROR:
                    vm.SetErrorMessageAndSolution("Die Firmwareversion wurde auf dem Speedport W100 Repeater nicht eingespielt.", "Versuchen Sie es noch einmal, sollte es nicht funkionieren, starten Sie den Speedport W100 Repeater neu und versuchen Sie es erneut.");
                    break;
                case FlashResultCodes.UploadStationAnotherUploadInReg:
                    vm.SetErrorMessageAndSolution("Der Speedport W100 Repeater wird gerade von einem anderen Computer aktualisiert.", "Warten Sie bis dieser Updatevorgang abgeschlossen wurde.");
                    break;
                // A different repeater answered in place of the selected one. The user is told to
                // leave only one repeater connected.
                case FlashResultCodes.DeviceNotFound:
                    vm.SetErrorMessageAndSolution("Der ausgewaehlte Speedport W100 Repeater wurde nicht mehr gefunden.\nEin anderer Repeater meldet sich, bitte führen Sie ein Update nur mit einem aktiven Repeater aus.", "Stellen Sie sicher, dass nur ein Repeater mit dem Strom und dem Netzwerk verbunden ist.");
                    break;
                // The device did not come back after flashing, so the new firmware could not be
                // verified.
                case FlashResultCodes.PCouldntSwitchInOperational:
                    vm.SetErrorMessageAndSolution("Die Verbindung zum Speedport W100 Repeater wurde nicht wiederhergestellt,\ndaher konnte eine Prüfung der neuen Firmware  nicht durchgeführt werden.", "Stellen Sie die Verbindung vom Repeater zum Netzwerk wieder her, stellen Sie dazu sicher, dass die Statusanzeige des Repeaters wieder grün leuchtet. Wird der Speedport wieder erkannt, kann die Firmware ermittelt werden und in der Netzwerkübersicht wieder angezeigt werden.");
                    break;
                // Nothing is assigned here, so the fields keep their earlier values, which are the
                // constructor's "ERROR"/"SOLUTION" placeholders if nothing was set before.
                case FlashResultCodes.NoError:
                    break;
                // Any code not listed above falls back to the generic message.
                default:
                    SetGenericErrorMessage();
                    break;

            }
        }

        /// <summary>
        /// Writes both fields directly, with the same effect as calling SetErrorMessageAndSolution.
        /// </summary>
        private void SetGenericErrorMessage()
        {
            vm.FWFlashError.Value = "Es ist ein Fehler aufgetreten.";
            vm.FWFlashSolution.Value = "Beenden und Starten Sie Windows erneut und versuchen Sie es noch einmal. Überprüfen Sie auch, ob ein Update für den Online Manager vorliegt und installieren Sie es gegebenenfalls.";
        }
    }
}
