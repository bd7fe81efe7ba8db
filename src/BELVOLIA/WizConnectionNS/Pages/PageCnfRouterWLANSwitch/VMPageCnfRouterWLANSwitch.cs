/*
 * Holds the bound text and the two visibility values for the WLAN switch links, and wires the edit
 * and switch routed commands. Each command handler passes the call on to the page's logic object,
 * which also writes the link values when the page becomes active. The constructor sets the
 * defaults the view shows until then.
 */
using MCommon.Helper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using System.Windows.Input;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageCnfRouterWLANSwitch
{
    /// <summary>
    /// Enthält den ViewModel für die View (XAML) "Page_cnftr064wl".
    /// </summary>
    public class VMPageCnfRouterWLANSwitch : VMPageBaseEx<VMLPageCnfRouterWLANSwitch, WizConnectionParameter>
    {
        #region Databinding

        public MViewType<string> TextLinkCMDSwitchRouterWLANMViewType { get; set; }

        public MViewType<System.Windows.Visibility> VisibilityLinkCMDOFF { get; set; }

        public MViewType<System.Windows.Visibility> VisibilityLinkCMDON { get; set; }


        #endregion

        #region Constructors

        /// <summary>
        /// The logic picks one of these labels: OFF when the router reports WLAN enabled, ON
        /// otherwise.
        /// </summary>
        public string _CMDSwitchRouterWLANOFF = "Funknetzwerk (WLAN) abschalten";
        public string _CMDSwitchRouterWLANON = "Funknetzwerk (WLAN) aktivieren";

        /// <summary>
        /// Initializes a new instance of the <see cref="VMPageCnfRouterWLANSwitch"/> class.
        /// </summary>
        public VMPageCnfRouterWLANSwitch()
        {

            #region OnRecieveCommandsFromView
            BindingCMDEditRouterWLAN = new CommandBinding(VMPageCnfRouterWLANSwitch.CMDEditRouterWLAN, this.HandleExecutedCMDEditRouterWLAN);
            BindingCMDSwitchRouterWLAN = new CommandBinding(VMPageCnfRouterWLANSwitch.CMDSwitchRouterWLAN, this.HandleExecutedCMDSwitchRouterWLAN);
            #endregion

            // Instance field initializers run before the constructor body, so the OFF label is
            // already set here.
            TextLinkCMDSwitchRouterWLANMViewType = new MViewType<string>(_CMDSwitchRouterWLANOFF);

            // Defaults until OnSetActive applies the router state: the ON link is shown and the
            // OFF link is collapsed.
            VisibilityLinkCMDOFF = new MViewType<System.Windows.Visibility>(System.Windows.Visibility.Collapsed);
            VisibilityLinkCMDON = new MViewType<System.Windows.Visibility>(System.Windows.Visibility.Visible);
        }
        #endregion

        #region Cammand Handler
        /// <summary>
        /// Command: RoutedCommand "EditRouterWLAN"
        /// </summary>
        public static readonly RoutedCommand CMDEditRouterWLAN = new RoutedCommand("EditRouterWLAN", typeof(VMPageCnfRouterWLANSwitch));
        public CommandBinding BindingCMDEditRouterWLAN { get; set; }
        /// <summary>
        /// Does nothing when no logic object is attached; otherwise the logic object sets Edit mode
        /// and opens the WLAN edit page.
        /// </summary>
        public void HandleExecutedCMDEditRouterWLAN(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            //Methode in Page's Logik bzw. deren Code-Behind aufrufen
            if (this.vml != null)
            {
                this.vml.OnCMDEditRouterWLAN();
            }
        }
        /// <summary>
        /// Command: RoutedCommand "SwitchRouterWLAN"
        /// </summary>
        public static readonly RoutedCommand CMDSwitchRouterWLAN = new RoutedCommand("SwitchRouterWLAN", typeof(VMPageCnfRouterWLANSwitch));
        public CommandBinding BindingCMDSwitchRouterWLAN { get; set; }
        /// <summary>
        /// Forwards to the logic object, which decides between SwitchON and SwitchOFF from the
        /// router's current WLAN state.
        /// </summary>
        public void HandleExecutedCMDSwitchRouterWLAN(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            //Methode in Page's Logik bzw. deren Code-Behind aufrufen
            if (this.vml != null)
            {
                this.vml.OnCMDSwitchRouterWLAN();
            }
        }


        #endregion
    }
}
