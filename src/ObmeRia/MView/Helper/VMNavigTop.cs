/*
 * Turns a stack of visited pages into four breadcrumb slots and a back-button target for a
 * navigation bar view model. SetStack reads up to four entries from the passed stack and builds
 * fresh breadcrumb objects. Each slot that got a page index is shown, every shown slot except the
 * last is enabled, and the back parameter points at the slot before the last. The results are
 * published through bindable wrapper properties.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using System;
using System.Linq;

namespace ObmeRia.MView.Helper
{
    public class VMNavigTop : VMPageBase
        {

        public DatabindingHelper.MViewType<NavBreadCrumbParameterObj> Parameter1 { get; set; }
        public DatabindingHelper.MViewType<NavBreadCrumbParameterObj> Parameter2 { get; set; }
        public DatabindingHelper.MViewType<NavBreadCrumbParameterObj> Parameter3 { get; set; }
        public DatabindingHelper.MViewType<NavBreadCrumbParameterObj> Parameter4 { get; set; }
        /// <summary>
        /// Holds the command parameter for the back button, which BackButtonIsEnabled makes usable
        /// only when at least two slots received a page.
        /// </summary>
        public DatabindingHelper.MViewType<NavBreadCrumbParameterObj> ParameterBack { get; set; }
        public DatabindingHelper.MViewType<bool> BackButtonIsEnabled { get; set; }
            /// <summary>
            /// Each wrapper starts with an empty breadcrumb, so bindings see a non-null value
            /// before SetStack is first called.
            /// </summary>
            public VMNavigTop()
            {
            BackButtonIsEnabled = new DatabindingHelper.MViewType<bool>(false);
            Parameter1 = new DatabindingHelper.MViewType<NavBreadCrumbParameterObj>(new NavBreadCrumbParameterObj());
            Parameter2 = new DatabindingHelper.MViewType<NavBreadCrumbParameterObj>(new NavBreadCrumbParameterObj());
            Parameter3 = new DatabindingHelper.MViewType<NavBreadCrumbParameterObj>(new NavBreadCrumbParameterObj());
            Parameter4 = new DatabindingHelper.MViewType<NavBreadCrumbParameterObj>(new NavBreadCrumbParameterObj());
            ParameterBack = new DatabindingHelper.MViewType<NavBreadCrumbParameterObj>(new NavBreadCrumbParameterObj());
            }

        public void SetStack(VPageBackStackInfoStack _vpgeBSInfoStack)
        {

            // Reset first, so that a stack with fewer than two pages leaves the back button
            // disabled.
            BackButtonIsEnabled.Value = false;
            var param1 = new NavBreadCrumbParameterObj();
            var param2 = new NavBreadCrumbParameterObj();
            var param3 = new NavBreadCrumbParameterObj();
            var param4 = new NavBreadCrumbParameterObj();
            var paramBack = new NavBreadCrumbParameterObj();

            // All slots start collapsed and disabled, and the blocks below only switch them on.
            param1.VisibilityProp = System.Windows.Visibility.Collapsed;
            param2.VisibilityProp = System.Windows.Visibility.Collapsed;
            param3.VisibilityProp = System.Windows.Visibility.Collapsed;
            param4.VisibilityProp = System.Windows.Visibility.Collapsed;

            param1.IsEnabled = false;
            param2.IsEnabled = false;
            param3.IsEnabled = false;
            param4.IsEnabled = false;

            int inP = 0;
            int?[] pageIndex = new int?[4];
            string[] pageName = new string[4];

            // Fills slots 0 to 3 in the order Pop returns entries. Once Count() is zero, the
            // remaining slots keep a null index and name, which keeps them collapsed below.
            // Example: a two-entry stack fills slots 0 and 1 and leaves slots 2 and 3 hidden.
            for (inP = 0; inP < 4; ++inP)
            {
                pageIndex[inP] = default(int?);
                pageName[inP] = null;
                if (_vpgeBSInfoStack.Count() > 0)
                {
                    _vpgeBSInfoStack.Pop(out pageIndex[inP], out pageName[inP]);
                }
            }

            param1.PageName = pageName[0];
            param1.CMDParameter = new VMLPageMngCMDParameter();
            param1.CMDParameter.TargetPage = pageIndex[0];
            if (param1.CMDParameter.TargetPage.HasValue)
            {
                param1.VisibilityProp = System.Windows.Visibility.Visible;
            }


            param2.PageName = pageName[1];
            param2.CMDParameter = new VMLPageMngCMDParameter();
            param2.CMDParameter.TargetPage = pageIndex[1];
            // Each filled slot after the first enables the slot before it and retargets back to
            // that earlier slot. Later blocks overwrite paramBack, so back ends on the
            // second-to-last filled slot. Example: with three filled slots, slots 0 and 1 are
            // enabled, slot 2 is visible but disabled, and back targets slot 1's page.
            if (param2.CMDParameter.TargetPage.HasValue)
            {
                param2.VisibilityProp = System.Windows.Visibility.Visible;
                param1.IsEnabled =true ;
                // KillStack is copied from a parameter built a few lines earlier, so it carries
                // whatever default VMLPageMngCMDParameter gives it.
                paramBack.CMDParameter = new VMLPageMngCMDParameter() { TargetPage = param1.CMDParameter.TargetPage, KillStack = param1.CMDParameter.KillStack };
                BackButtonIsEnabled.Value = true;
            }

            param3.PageName = pageName[2];
            param3.CMDParameter = new VMLPageMngCMDParameter();
            param3.CMDParameter.TargetPage = pageIndex[2];
            if (param3.CMDParameter.TargetPage.HasValue)
            {
                param3.VisibilityProp = System.Windows.Visibility.Visible;
                param2.IsEnabled = true;
                paramBack.CMDParameter = new VMLPageMngCMDParameter() { TargetPage = param2.CMDParameter.TargetPage, KillStack = param2.CMDParameter.KillStack };
                BackButtonIsEnabled.Value = true;
            }


            param4.PageName = pageName[3];
            param4.CMDParameter = new VMLPageMngCMDParameter();
            param4.CMDParameter.TargetPage = pageIndex[3];
            if (param4.CMDParameter.TargetPage.HasValue)
            {
                param4.VisibilityProp = System.Windows.Visibility.Visible;
                param3.IsEnabled = true;
                paramBack.CMDParameter = new VMLPageMngCMDParameter() { TargetPage = param3.CMDParameter.TargetPage, KillStack = param3.CMDParameter.KillStack };
                BackButtonIsEnabled.Value = true;
            }


            // New objects are assigned at the end, so all slots and the back target change
            // together instead of the old objects being edited in place.
            Parameter1.Value = param1;
            Parameter2.Value = param2;
            Parameter3.Value = param3;
            Parameter4.Value = param4;
            ParameterBack.Value = paramBack;

        }


        }

    /// <summary>
    /// Wraps a WizCloseState in ClosedState; nothing in this file reads or sets it.
    /// </summary>
    public class WizResultContainer
    {
        public WizCloseState ClosedState { get; set; }
    }

}
