/*
 * Fills the wizard's top navigation bar when the page becomes active. It sets a back crumb that
 * targets NavTopBack, one crumb with the wizard's page name, and three collapsed crumbs, all on
 * the VMNavigTop view model. It also drives the back button from the state of a page back stack.
 * The other lifecycle overrides only forward to the matching PageCalled handlers with this page.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using System;
using System.Windows;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.NavigTop
{
    internal class VMLNavigTop : VMLPageBase, IVMLNavigTop
    {
        /// <summary>
        /// Looked up again through GetVM on every access and may be null, so OnSetActive and
        /// SetStack check it before writing to it.
        /// </summary>
        public VMNavigTop vm { get { return GetVM<VMNavigTop>(); } }

        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // With no bound view model the page refuses activation and PageCalledOnSetActive is
            // not reached.
            if(vm == null)
                return false;

            //Param back
            var paramBack = new NavBreadCrumbParameterObj()
            {
                CMDParameter = new VMLPageMngCMDParameter()
                {
                    KillStack = false,
                    SourcePage = (int)PageIDWizFWUpdate.NavigTop,
                    TargetPage = (int)PageIDWizFWUpdate.NavTopBack,
                },
                IsEnabled = true,
            };

            //Param 1
            vm.ParameterBack.Value = paramBack;
            // The back button is enabled here without condition; a later SetStack call sets it
            // again from the stack contents.
            SetBackButtonEnable(true);

            // Only this first crumb is visible; the three crumbs below are collapsed, so the bar
            // shows the page name as its single entry.
            var param1 = new NavBreadCrumbParameterObj()
            {
                PageName = "Firmware aktualisieren",
                IsEnabled = false,
                VisibilityProp = Visibility.Visible,
            };
            vm.Parameter1.Value = param1;

            //Param 2
            var param2 = new NavBreadCrumbParameterObj()
            {
                IsEnabled = false,
                VisibilityProp = Visibility.Collapsed,
            };
            vm.Parameter2.Value = param2;

            //Param 3
            var param3 = new NavBreadCrumbParameterObj()
            {
                IsEnabled = false,
                VisibilityProp = Visibility.Collapsed,
            };
            vm.Parameter3.Value = param3;

            //Param 4
            var param4 = new NavBreadCrumbParameterObj()
            {
                IsEnabled = false,
                VisibilityProp = Visibility.Collapsed,
            };
            vm.Parameter4.Value = param4;

            // The breadcrumbs are assigned before the handler runs, so the handler sees them
            // already set and its result decides the activation.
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
            // Does its own lookup and null check, so it does nothing when no view model is bound.
            var vmNavigTop = GetVM<VMNavigTop>();
            if (vmNavigTop != null)
                vmNavigTop.BackButtonIsEnabled.Value = enable;
        }

        /// <summary>
        /// Returns true only when both the view model and the stack exist. The back button is
        /// enabled only for a non-empty stack: two entries give true and enabled, an empty stack
        /// gives true and disabled, and a null stack gives false and disabled.
        /// </summary>
        public bool SetStack(VPageBackStackInfoStack _vpgeBSInfoStack, VMLPageBase actPage)
        {
            var reVal = false;
            var showBackIcon = false;
            if (vm != null && _vpgeBSInfoStack != null)
            {
                if (_vpgeBSInfoStack.Count() > 0)
                    showBackIcon = true;
                reVal = true;
            }

            // Runs on every path, including the false one, so a null stack or a missing view model
            // leaves the button switched off.
            this.SetBackButtonEnable(showBackIcon);

            return reVal;
        }
    }
}
