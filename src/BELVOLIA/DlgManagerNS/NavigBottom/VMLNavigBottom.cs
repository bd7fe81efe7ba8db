/*
 * Drives the bottom navigation bar page of the dialog manager. Its lifecycle overrides pass each
 * event, with this page, to the base class's PageCalled methods. OnInitPage also fetches and keeps
 * the bar's view model, and OnShowPage fills it with localized default labels for the four
 * buttons. Other code changes single buttons through SetButtonNavigation, which relies on that
 * kept view model.
 */
using DlgManagerNS.Shared.MView;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System.Windows;
using System.Windows.Controls;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.NavigBottom
{
    internal class VMLNavigBottom : VMLPageBase, IVMLWizNavigButton
    {
        #region Eigene Member

        /// <summary>
        /// View model fetched once in OnInitPage and null until then. While it is null, the show
        /// defaults and SetButtonNavigation are skipped.
        /// </summary>
        private ObmeRia.MView.Helper.VMNavigBottom vm;

        #endregion Eigene Member

        #region IVMLScreenShotPageInterface

        public override void OnInitPage()
        {
            base.OnInitPage();

            base.PageCalledOnInitPage(this);

            this.vm = this.GetVM<ObmeRia.MView.Helper.VMNavigBottom>();
        }

        public override bool OnSetActive()
        {
            return base.PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Runs on every show, so these defaults replace any button states set earlier through the
        /// same view model. Labels come from the NavigBottom section of the language resources; an
        /// entry that is not a string becomes null.
        /// </summary>
        public override void OnShowPage()
        {
            if (this.vm != null)
            {
                //Resourcen laden
                string strBtnNext = DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)PageIDDlgManager.NavigBottom, "StringBtnNext") as string;
                string strBtnAbort = DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)PageIDDlgManager.NavigBottom, "StringBtnAbort") as string;
                string strBtnCommit = DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)PageIDDlgManager.NavigBottom, "StringBtnCommit") as string;
                string strBtnFinished = DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)PageIDDlgManager.NavigBottom, "StringBtnFinished") as string;

                // die Buttondefaultwerte setzen
                vm.SetBtnAbort(new NavigBottomParameter(strBtnAbort, Visibility.Visible, true, false, false));
                // All four buttons get the same state apart from their text: visible, with the
                // flags true, false, false.
                vm.SetBtnCommit(new NavigBottomParameter(strBtnCommit, Visibility.Visible, true, false, false));
                vm.SetBtnFinished(new NavigBottomParameter(strBtnFinished, Visibility.Visible, true, false, false));
                vm.SetBtnNext(new NavigBottomParameter(strBtnNext, Visibility.Visible, true, false, false));
            }

            // The base step runs even when no view model is available.
            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        #endregion IVMLScreenShotPageInterface

        #region IVMLWizWinBottomInterface

        /// <summary>
        /// setzt den Zustand eines Buttons der unteren Navigationsleiste
        /// implementiert im Interface IVMLWizNavigButton
        /// </summary>
        /// <param name="id">Button um den es geht</param>
        /// <param name="para">NavigBottomParameter Parameterstruktur</param>
        /// <returns>
        /// das Ergebnis des ViewModels, false wenn kein ViewModel vorhanden ist
        /// </returns>
        public bool SetButtonNavigation(NavigBottomBtnID id, NavigBottomParameter para)
        {
            // The view model exists only after OnInitPage has fetched it, so calls made before
            // that return false.
            if (this.vm == null)
            {
                return false;
            }

            return this.vm.SetButtonNavigation(id, para);
        }

        #endregion IVMLWizWinBottomInterface
    }
}
