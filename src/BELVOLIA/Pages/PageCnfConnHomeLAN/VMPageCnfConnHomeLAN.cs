/*
 * Holds the bindable state of the adapter details page and the two routed commands it offers. The
 * constructor creates the title, router visibility, adapter and router wrappers with defaults and
 * builds one CommandBinding per command. The view adds these bindings to itself, and each executed
 * handler forwards to the matching method on the page logic returned by vml.
 */
using System.Windows.Input;
using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.MView;

namespace BELVOLIA.Pages.PageCnfConnHomeLAN
{
    class VMPageCnfConnHomeLAN : VMPageBase
    {
        #region Commands

        /// <summary>
        /// The commands are static and shared by all instances, while each instance builds its own
        /// CommandBinding for them in the constructor.
        /// </summary>
        public static readonly RoutedCommand CMDRouterSettings = new RoutedCommand("", typeof(VMPageCnfConnHomeLAN));
        public static readonly RoutedCommand CMDOpenConnectionSettings = new RoutedCommand("", typeof(VMPageCnfConnHomeLAN));

        #endregion

        #region Bindings

        /// <summary>
        /// Page logic fetched from the base class on each access; the command handlers do nothing
        /// while it is null.
        /// </summary>
        public VMLPageCnfConnHomeLAN vml { get { return GetVML<VMLPageCnfConnHomeLAN>(); } }

        #region CMDRouterSettings

        public CommandBinding BindingCMDRouterSettings { get; private set; }

        private void BindingCMDRouterSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) return;
            vml.OnCMDRouterSettings();
        }


        #endregion

        #region CMDOpenConnectionSettings

        public CommandBinding BindingCMDOpenConnectionSettings { get; private set; }

        private void BindingCMDOpenConnectionSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) return;
            vml.OnCMDOpenConnectionSettings();
        }


        #endregion

        /// <summary>
        /// The page logic changes these through Value and then calls ForcePropertyUpdate on the
        /// wrapper.
        /// </summary>
        public MViewType<string> Title { get; set; }
        public MViewType<Visibility> IsRouterAvailableVisibility { get; set; }
        public MViewType<VMDAdapter> Adapter { get; set; }
        public MViewType<VMDRouter> Router { get; set; }


        #endregion

        #region Construct


        public VMPageCnfConnHomeLAN()
            : base()
        {
            this.Title = new MViewType<string>(ResManagerWiz.GetWizString(ResManagerWiz.R.LORRAVEX_ConnSetting_Adapter_Details));
            // Router details start hidden until the page logic finds a router.
            this.IsRouterAvailableVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            // Adapter and router start as empty objects so the page logic can fill Value in place
            // without creating them.
            this.Adapter = new MViewType<VMDAdapter>(new VMDAdapter());
            this.Router = new MViewType<VMDRouter>(new VMDRouter());

            // *======================================*
            // * Events
            // *======================================*

            this.BindingCMDRouterSettings = new CommandBinding(CMDRouterSettings);
            this.BindingCMDRouterSettings.Executed += new ExecutedRoutedEventHandler(BindingCMDRouterSettings_Executed);

            this.BindingCMDOpenConnectionSettings = new CommandBinding(CMDOpenConnectionSettings);
            this.BindingCMDOpenConnectionSettings.Executed += new ExecutedRoutedEventHandler(BindingCMDOpenConnectionSettings_Executed);

            bool f = HelperDesignTime.IsInDesignTime;
        }

        #endregion

    }
}
