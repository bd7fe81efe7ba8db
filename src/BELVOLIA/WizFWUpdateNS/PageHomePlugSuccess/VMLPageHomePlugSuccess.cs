/*
 * Final page of a successful update. On activation it removes the updated device from the
 * selector, clears the current device and shows the command for updating other adapters only while
 * the selector still returns a device. When the user tries to close the wizard and devices remain,
 * a Yes/No prompt can send the wizard back to the info page instead. The view model's command
 * makes the same jump. All device state is shared through the wizard parameter object.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using System.Windows;
using WizFWUpdateNS.Shared.MView;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.PageHomePlugSuccess
{
    public class VMLPageHomePlugSuccess : VMLPageBaseEx<VMPageHomePlugSuccess, WizFWUpdateParameter>
    {
        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            _PM.OnRealizeBottomButton(NavigBottomBtnID.NavNext /* Shows CANCEL or FINISH */, new NavigBottomParameter("Beenden", System.Windows.Visibility.Visible, true, false, true));

            // Remove updated homeplug from selector and remove reference to updated homeplug
            param.Device2UpdateSelector.RemoveUpdatedDevice(param.CurrentUpdatingDevice.MacAddress);
            // CurrentUpdatingDevice must be set on entry, as the info page does before it routes
            // here. Clearing it afterwards lets the info page's next OnNext pick a fresh device.
            param.CurrentUpdatingDevice = null;

            // Show/Hide other adapter found info
            if (IsUpdateableHomeplugAvailable() == true)
                vm.CCTUpdateOtherHomeplugs.Visibility.Value = System.Windows.Visibility.Visible;
            else
                vm.CCTUpdateOtherHomeplugs.Visibility.Value = System.Windows.Visibility.Collapsed;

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
            // The question is asked only while another device can be updated. On Yes the wizard
            // returns to the info page and false blocks the close; on No, or with no device left,
            // the default handler decides.
            if (IsUpdateableHomeplugAvailable() == true 
                && (Application.Current as ITAHMAppModelMain).MessageBox(SafeOwner(), "Online Manager", "Es sind noch weitere Speedport Powerline Adapter vorhanden. Möchten Sie diese jetzt aktualisieren?",
                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                _PM.SetActivePage((int)PageIDWizFWUpdate.PageHomePlugInfo, false, true);
                return false;
            }
            else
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

        /// <summary>
        /// Uses the same selector call as the info page's OnNext, so true means that page would
        /// find a device to update.
        /// </summary>
        internal bool IsUpdateableHomeplugAvailable()
        {
            if (param.Device2UpdateSelector.GetNextDevice2Update() != null)
                return true;

            return false;
        }
    }

    /// <summary>
    /// View model of the success page; its command's visibility is set by the logic page on every
    /// activation.
    /// </summary>
    public class VMPageHomePlugSuccess : VMPageBase
    {
        public VMLPageHomePlugSuccess vml { get { return GetVML<VMLPageHomePlugSuccess>(); } }
        public CustomCommandTarget CCTUpdateOtherHomeplugs { get; private set; }

        public VMPageHomePlugSuccess()
        {
            CCTUpdateOtherHomeplugs = new CustomCommandTarget("Weiteren Speedport Powerline Adapter updaten", null, null);
            CCTUpdateOtherHomeplugs.Executed += CCTUpdateOtherHomeplugs_Executed;

            bool isInDesignTime = HelperDesignTime.IsInDesignTime;
        }

        private void CCTUpdateOtherHomeplugs_Executed(object sender, object parameter)
        {
            // Opens the info page with the same flags as the Yes path of OnQueryCancel, and that
            // page's Next then chooses the next device.
            vml._PM.SetActivePage((int)PageIDWizFWUpdate.PageHomePlugInfo, false, true);
        }
    }
}
