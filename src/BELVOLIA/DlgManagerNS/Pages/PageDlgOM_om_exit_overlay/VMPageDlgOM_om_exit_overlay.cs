/*
 * View model of the discard confirmation overlay page. It reaches its logic object and the dialog
 * parameter through lookups done anew on every read, so both reflect whatever is attached at that
 * moment.
 */
namespace DlgManagerNS.Pages.PageDlgOM_om_exit_overlay
{
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.DatabindingHelper;
    using ObmeRia.View.Helper;
    using System.Windows;

    public class VMPageDlgOM_om_exit_overlay : VMPageBase
    {
        public VMLPageDlgOM_om_exit_overlay vml
        {
            get
            {
                return base.GetVML<VMLPageDlgOM_om_exit_overlay>();
            }
        }

        public DlgOM_om_exit_overlayParameter param
        {
            get
            {
                return this.vml.GetParam<DlgOM_om_exit_overlayParameter>();
            }
        }

       

        public VMPageDlgOM_om_exit_overlay()
        {
            bool bInDesignTime = ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime;
        }
    }
}
