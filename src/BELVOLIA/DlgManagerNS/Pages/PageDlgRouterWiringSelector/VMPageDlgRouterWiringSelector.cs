/*
 * View model for the router-wiring selector page, exposing three command targets, one per wiring
 * variant (IP, universal, standard), for the view to bind to. Each handler picks the WLAN or the
 * wired image of its variant from the dialog parameter's IsWLANConnectionToRouter. It passes that
 * image to the page logic's ShowWiringImages, which shows the images and ends the dialog.
 */
using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using ObmeRia.View;

using DlgMisc;
using ObmeRia.View.Controls;

namespace DlgManagerNS.Pages.PageDlgRouterWiringSelector
{
    public class VMPageDlgRouterWiringSelector : VMPageBase
    {
        // -----------------

        public VMLPageDlgRouterWiringSelector vml
        {
            get
            {
                return this.GetVML<VMLPageDlgRouterWiringSelector>();
            }
        }

        // -----------------

        public DlgRouterWiringSelectorParameter param
        {
            get
            {
                // Reads the dialog parameter through the page logic object rather than holding its
                // own reference.
                return vml.GetParam<DlgRouterWiringSelectorParameter>();
            }
        }

        // -----------------

        public CustomCommandTarget CCTWiringIP { get; set; }
        public CustomCommandTarget CCTWiringUniversal { get; set; }
        public CustomCommandTarget CCTWiringStandard { get; set; }

        // -----------------

        public VMPageDlgRouterWiringSelector()
        {
            // Each target's Executed event is wired to its handler here, so the commands work as
            // soon as the view model exists.
            this.CCTWiringIP = new CustomCommandTarget();
            this.CCTWiringIP.Executed += new CustomMenuItemEventHandler(CCTWiringIP_Executed);

            this.CCTWiringUniversal = new CustomCommandTarget();
            this.CCTWiringUniversal.Executed += new CustomMenuItemEventHandler(CCTWiringUniversal_Executed);

            this.CCTWiringStandard = new CustomCommandTarget();
            this.CCTWiringStandard.Executed += new CustomMenuItemEventHandler(CCTWiringStandard_Executed);

            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime == true)
            {

            }
        }

        private void CCTWiringIP_Executed(object sender, object parameter)
        {
            // Any value other than true for IsWLANConnectionToRouter selects the wired image; the
            // same rule holds in the other two handlers.
            if (param.IsWLANConnectionToRouter == true)
            {
                this.vml.ShowWiringImages(WiringImage.IPWLAN);
            }
            else
            {
                this.vml.ShowWiringImages(WiringImage.IP);
            }
        }

        private void CCTWiringStandard_Executed(object sender, object parameter)
        {
            if (param.IsWLANConnectionToRouter == true)
            {
                this.vml.ShowWiringImages(WiringImage.StandardWLAN);
            }
            else
            {
                this.vml.ShowWiringImages(WiringImage.Standard);
            }
        }

        private void CCTWiringUniversal_Executed(object sender, object parameter)
        {
            if (param.IsWLANConnectionToRouter == true)
            {
                this.vml.ShowWiringImages(WiringImage.UniversalWLAN);
            }
            else
            {
                this.vml.ShowWiringImages(WiringImage.Universal);
            }
        }
    }
}
