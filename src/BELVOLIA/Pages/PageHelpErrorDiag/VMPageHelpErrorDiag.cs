/*
 * Holds the bindable state and commands of the help and error-diagnosis page and passes execution
 * on to the logic class reached through vml. The constructor starts easy support collapsed and
 * wires the routed remote-control command and the custom command target to handlers that call into
 * that logic class.
 */
using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;


using System.Windows.Input;

using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;


namespace BELVOLIA.Pages.PageHelpErrorDiag
{
    internal class VMPageHelpErrorDiag : VMPageBase
    {
        #region ctor
        public VMPageHelpErrorDiag()
        {
            // Starts collapsed so the link stays hidden until the logic class has checked the
            // routers.
            EasySupportVisibility = new MViewType<Visibility>( Visibility.Collapsed );

            BindingCMDStartRemoteControl = new CommandBinding( CMDStartRemoteControl );
            BindingCMDStartRemoteControl.Executed += BindingCMDStartRemoteControl_Executed;

            CCTActivateEasySupport = new CustomCommandTarget();
            CCTActivateEasySupport.Executed += CCTActivateEasySupport_Executed;

            bool isInDesignTime = HelperDesignTime.IsInDesignTime;
        }
        #endregion

        #region commands

        /// <summary>
        /// Being static, this one command object is shared by every instance of the page. It only
        /// reaches the handler once the view adds BindingCMDStartRemoteControl to its
        /// CommandBindings.
        /// </summary>
        public static readonly RoutedCommand CMDStartRemoteControl
            = new RoutedCommand(R.B(63641), typeof(VMPageHelpErrorDiag) );

        #endregion

        #region helper

        public VMLPageHelpErrorDiag vml
        {
            get { return GetVML<VMLPageHelpErrorDiag>(); }
        }

        #endregion

        #region  databinding

        public MViewType<Visibility> EasySupportVisibility { get; set; }

        public CustomCommandTarget CCTActivateEasySupport { get; set; }
        void CCTActivateEasySupport_Executed( object sender, object parameter )
        {
            vml.CCTActivateEasySupport_Executed();
        }

        #region For Command - Database

        public CommandBinding BindingCMDStartRemoteControl { get; private set; }
        void BindingCMDStartRemoteControl_Executed( object sender,
            ExecutedRoutedEventArgs e )
        {
            // The boolean result from the logic class is discarded here.
            vml.OnCMDStartRemoteControl();
        }

        #endregion


        #endregion

    }
}
