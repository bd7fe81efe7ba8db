/*
 * Every overridden life-cycle callback of the exit-overlay page is handed to the matching
 * PageCalled method with the page itself as argument. Callbacks that return bool return that
 * method's answer unchanged. Only OnInitPage and OnApply do extra work first: the base
 * initialisation and ApplyChanges.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

namespace DlgManagerNS.Pages.PageDlgOM_om_exit_overlay
{
    /// <summary>
    /// Page logic for the exit overlay; each life-cycle call is passed to the page manager.
    /// </summary>
    public class VMLPageDlgOM_om_exit_overlay : VMLPageBase
    {
        #region internal Helper
        /// <summary>
        /// Read through GetParam on each access rather than stored, so nothing here caches the
        /// parameter.
        /// </summary>
        public DlgOM_om_exit_overlayParameter param { get { return GetParam<DlgOM_om_exit_overlayParameter>(); } }
        /// <summary>
        /// Like param, the view model is fetched from the base class on every read.
        /// </summary>
        public VMPageDlgOM_om_exit_overlay vm { get { return GetVM<VMPageDlgOM_om_exit_overlay>(); } }
        #endregion

        #region alle Events, Life cycle events in correct order
        public override void OnInitPage()
        {
            // Runs before the forward, so base initialisation is complete when
            // PageCalledOnInitPage receives the page.
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // No local check is added; whether the page may become active depends solely on the
            // returned value.
            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            // Leaving the page is likewise decided only by the forwarded result.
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
            // The result of ApplyChanges is ignored; the manager's answer alone decides the Apply
            // result.
            ApplyChanges();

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

        #endregion

        #region internals
        
        /// <summary>
        /// Within this class only OnApply calls it, and OnApply does not use its return value.
        /// </summary>
        internal bool ApplyChanges()
        {


            // Always reports no change.
            return false;
        }
#endregion
    }
}
