/*
 * Two routed commands let the router-mode page record which path the user picked and move on at
 * once. The constructor binds each command to a handler that writes its choice into
 * param.pageCnfRouterModeCMDType and then calls OnRealizePageCMDDirectNavig with the page object.
 * The value is written before that call, so the choice is already in the shared parameter when
 * navigation runs.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using System.Windows.Controls;
using ObmeRia.MView;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageCnfRouterMode

{
    public class VMPageCnfRouterMode : VMPageBaseEx<VMLPageCnfRouterMode, WizConnectionNS.Shared.MView.WizConnectionParameter>
    {
        // Construction and Destruction

         public VMPageCnfRouterMode()
        {
            // Each binding pairs a static command with its handler. The two handlers follow the
            // same pattern and differ only in the value they store.
            BindingCMDCnfModeManual = new CommandBinding(VMPageCnfRouterMode.CMDCnfModeManual, HandleExecutedCnfModeManual);
            BindingCMDCnfRouterWLAN = new CommandBinding(VMPageCnfRouterMode.CMDCnfRouterWLAN, HandleExecutedCnfRouterWLAN);
        }

        // RoutedCommands
        public static readonly RoutedCommand CMDCnfModeManual = new RoutedCommand("CnfModeManual", typeof(VMPageCnfRouterMode));

        public CommandBinding BindingCMDCnfModeManual
        {
            get;
            set;
        }

        public void HandleExecutedCnfModeManual(object sender, ExecutedRoutedEventArgs e)
        {
            base.param.pageCnfRouterModeCMDType = WizConnectionNS.Shared.MView.PageCnfRouterModeCMDType.ManualBrowser;

            // When either the page object or its manager is null, only the choice is stored and no
            // navigation happens.
            if ((base.vml != null) && (base.vml._PM != null))
                base.vml._PM.OnRealizePageCMDDirectNavig(base.vml);
        }

        public static readonly RoutedCommand CMDCnfRouterWLAN = new RoutedCommand("CnfRouterWLAN", typeof(VMPageCnfRouterMode));

        public CommandBinding BindingCMDCnfRouterWLAN
        {
            get;
            set;
        }

        public void HandleExecutedCnfRouterWLAN(object sender, ExecutedRoutedEventArgs e)
        {
            base.param.pageCnfRouterModeCMDType = WizConnectionNS.Shared.MView.PageCnfRouterModeCMDType.TR64RouterWLAN;

            if ((base.vml != null) && (base.vml._PM != null))
                base.vml._PM.OnRealizePageCMDDirectNavig(base.vml);
        }
    }
}
