using System;
using System.Windows;

using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.NavigTop
{
    /// <summary>
    /// Top navigation page of the main window (registered by VMLNavigTopManagApp under NavigTop):
    /// a back entry and the title of the active page; Back is enabled only when the back stack has entries.
    /// </summary>
    internal class VMLNavigTop : VMLPageBase, IVMLNavigTop
    {
        public VMNavigTop vm { get { return GetVM<VMNavigTop>(); } }

        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            if (vm == null)
                return false;

            vm.ParameterBack.Value = new NavBreadCrumbParameterObj()
            {
                CMDParameter = new VMLPageMngCMDParameter()
                {
                    KillStack = false,
                    SourcePage = (int)PageIDApp.NavigTop,
                    TargetPage = (int)PageIDApp.NavTopLink1,
                },
                IsEnabled = true,
            };
            vm.Parameter2.Value = new NavBreadCrumbParameterObj() { IsEnabled = false, VisibilityProp = Visibility.Collapsed };
            vm.Parameter3.Value = new NavBreadCrumbParameterObj() { IsEnabled = false, VisibilityProp = Visibility.Collapsed };
            vm.Parameter4.Value = new NavBreadCrumbParameterObj() { IsEnabled = false, VisibilityProp = Visibility.Collapsed };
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

        public void SetBackButtonEnable(bool enable)
        {
            if (vm != null)
                vm.BackButtonIsEnabled.Value = enable;
        }

        public bool SetStack(VPageBackStackInfoStack pageBackStack, VMLPageBase actPage)
        {
            if (pageBackStack == null)
                return false;
            if (actPage != null && vm != null)
                vm.Parameter1.Value = new NavBreadCrumbParameterObj() { PageName = actPage.PageStackTitle, IsEnabled = false, VisibilityProp = Visibility.Visible };
            SetBackButtonEnable(pageBackStack.Count() > 0);
            return true;
        }
    }
}
