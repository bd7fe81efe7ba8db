/*
 * Runs the page shown after a repeater firmware update succeeds. On activation it removes the
 * just-updated device from the shared selector in the wizard parameter and clears the current
 * device. It then shows the "update another repeater" command only if the selector still yields a
 * device to update. Cancelling asks whether to update the remaining repeaters and, on yes, returns
 * the wizard to the repeater info page. The other lifecycle overrides forward to their matching
 * PageCalledOn* hooks.
 */
using System.Windows;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using WizFWUpdateNS.Shared.MView;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.PageRepeaterSuccess
{
    public class VMLPageRepeaterSuccess : VMLPageBaseEx<VMPageRepeaterSuccess, WizFWUpdateParameter>
    {

        public override void OnInitPage()
        {
            base.OnInitPage();
            this.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // All standard wizard buttons are hidden, so the finish bottom button configured next
            // is the way out of this page.
            this._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            this._PM.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, new NavigBottomParameter("Beenden", Visibility.Visible, true, false, true));

            // This must run before CurrentUpdatingDevice is nulled, because it reads that device's
            // MAC address; a null current device here would throw NullReferenceException. It also
            // runs before the availability check below, which queries the same selector.
            this.param.Device2UpdateSelector.RemoveUpdatedDevice(this.param.CurrentUpdatingDevice.MacAddress);
            this.param.CurrentUpdatingDevice = null;
            // Visible when the selector still returns a device, collapsed otherwise, so the
            // command is never offered with nothing left to update.
            if (IsUpdateableRepeaterAvailable())
            {
                this.vm.CCTUpdateOtherRepeater.Visibility.Value = Visibility.Visible;
            }
            else
            {
                this.vm.CCTUpdateOtherRepeater.Visibility.Value = Visibility.Collapsed;
            }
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
            // The && short-circuits, so the yes/no dialog appears only while another updatable
            // device remains. On Yes the wizard jumps to the repeater info page and this returns
            // false instead of deferring to the cancel hook. On No, or with nothing left, the hook
            // decides.
            if (IsUpdateableRepeaterAvailable() &&
                ((IOM2b_ModelMain)(Application.Current as ITAHMAppModelMain)).MessageBox(
                    this.SafeOwner(),
                    "Online Manager",
                    "Es sind noch weitere Speedport W100 Repeater vorhanden. Möchten Sie diese jetzt aktualisieren?",
                    System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                this._PM.SetActivePage((int)PageIDWizFWUpdate.PageRepeaterInfo, false, true);
                return false;
            }
            else
            {
                return this.PageCalledOnQueryCancel(this);
            }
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
        /// True when the selector's GetNextDevice2Update returns non-null. Both OnSetActive and
        /// OnQueryCancel call it, so it sees the removal done on activation.
        /// </summary>
        internal bool IsUpdateableRepeaterAvailable()
        {
            return (this.param.Device2UpdateSelector.GetNextDevice2Update() != null);
        }
    }
}
