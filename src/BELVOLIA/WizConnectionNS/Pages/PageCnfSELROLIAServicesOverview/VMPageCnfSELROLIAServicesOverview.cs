/*
 * View model of the services overview page: it holds the verification status and stored login name
 * of both services and rebuilds each name's display text whenever the name is set. The page logic
 * in vml pushes the configuration values in when the page becomes active, and its setters update
 * this model again after a delete. The commands route back the other way: the new-login handlers
 * write the command type and entry point into the wizard parameters and then ask the page manager
 * to navigate, and the delete handlers call vml's delete methods. Every handler does nothing when
 * vml or its page manager is null.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using WizConnectionNS.Shared.MView;
using LORRAVEX.Model;

namespace WizConnectionNS.Pages.PageCnfSELROLIAServicesOverview
{
    /// <summary>
    /// View model of the services overview; holds the status and name of both logins plus the texts
    /// derived from the names.
    /// </summary>
    public class VMPageCnfSELROLIAServicesOverview : VMPageBaseEx<VMLPageCnfSELROLIAServicesOverview, WizConnectionParameter>
    {
        /// <summary>
        /// Starts as Invalid_not_verified_yet and is overwritten from the configuration each time
        /// the page logic activates the page.
        /// </summary>
        public MViewType<SELROLIAServicesLoginVerificationStatus> MedienCenterLoginStatus { get; set; }
        
        /// <summary>
        /// The constructor must create MedienCenterLoginUserComment before anything sets this name,
        /// because the setter writes to it and would throw on null.
        /// </summary>
        private String _MedienCenterLoginName = null;
        public String MedienCenterLoginName
        {
            get { return _MedienCenterLoginName; }
            set
            {
                _MedienCenterLoginName = value;
                // The display text is rebuilt on every set; null yields the label followed by an
                // empty name.
                MedienCenterLoginUserComment.Value = String.Format("Ihr hinterlegtes „Mediencenter“ Login: {0}", value);
            }
        }

        /// <summary>
        /// Written only by the MedienCenterLoginName setter, so it stays empty until a name is
        /// assigned.
        /// </summary>
        public MViewType<string> MedienCenterLoginUserComment { get; set; }

        /// <summary>
        /// The page logic sets this on init from the WebDAV share mapping check, Visible when
        /// supported and Collapsed otherwise.
        /// </summary>
        public MViewType<Visibility> VisibleOnVistaWin7Visibility { get; set; }

        /// <summary>
        /// Same start value as the Mediencenter status and replaced the same way on activation.
        /// </summary>
        public MViewType<SELROLIAServicesLoginVerificationStatus> MeineDiensteLoginStatus { get; set; }

        private String _MeineDiensteLoginName = null;
        public String MeineDiensteLoginName
        {
            get { return _MeineDiensteLoginName; }
            set
            {
                _MeineDiensteLoginName = value;
                // For a stored name abc this gives "Ihr hinterlegtes „Meine Dienste“ Login: abc".
                MeineDiensteLoginUserComment.Value = String.Format("Ihr hinterlegtes „Meine Dienste“ Login: {0}", value);
            }
        }

        public MViewType<string> MeineDiensteLoginUserComment { get; set; }
        
        public VMPageCnfSELROLIAServicesOverview()
        {
            MedienCenterLoginStatus = new MViewType<SELROLIAServicesLoginVerificationStatus>(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet);
            MedienCenterLoginUserComment = new MViewType<string>("");
            // Collapsed until the page logic checks WebDAV support on init.
            VisibleOnVistaWin7Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            MeineDiensteLoginStatus = new MViewType<SELROLIAServicesLoginVerificationStatus>(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet);
            MeineDiensteLoginUserComment = new MViewType<string>("");

            // Static field initializers run before the first instance constructor, so each
            // RoutedCommand passed here is already created.
            BindingCMDNewMediencenterLogin = new CommandBinding (CMDNewMediencenterLogin, HandleExecutedNewMediencenterLogin);
            BindingCMDDeleteMedienCenterLogin = new CommandBinding(CMDDeleteMedienCenterLogin, HandleExecutedCMDDeleteMedienCenterLogin);
            BindingCMDNewMeineDiensteLogin =  new CommandBinding (CMDNewMeineDiensteLogin, HandleExecutedCMDNewMeineDiensteLogin);
            BindingCMDDeleteMeineDiensteLogin = new CommandBinding(CMDDeleteMeineDiensteLogin, HandleExecutedCMDDeleteMeineDiensteLogin);
            BindingCMDWhatIsMedienCenter = new CommandBinding(CMDWhatIsMedienCenter, HandleExecutedCMDWhatIsMedienCenter);
            BindingCMDWhatIsMeineDienste = new CommandBinding(CMDWhatIsMeineDienste, HandleExecutedCMDWhatIsMeineDienste);
            BindingCMDHyperLinkClicked = new CommandBinding(CMDHyperLinkClicked, HandleExecutedCMDHyperLinkClicked);
        }

        public static readonly RoutedCommand CMDNewMediencenterLogin = new RoutedCommand("CMDNewMediencenterLogin", typeof(VMPageCnfSELROLIAServicesOverview));
        /// <summary>
        /// WPF only runs the handler when this binding sits in the CommandBindings of an element on
        /// the command's route.
        /// </summary>
        public CommandBinding BindingCMDNewMediencenterLogin { get; set; }
        public void HandleExecutedNewMediencenterLogin(System.Object sender, ExecutedRoutedEventArgs e)
        {
            // Sets the command type and the entry point before navigating, so the login page knows
            // which service to add and where it was opened from.
            if (null != vml && null != vml._PM) 
            {
                // The command type goes on this view model's param, while the entry point goes on
                // the login page data reached through vml.param.
                param.pageSELROLIAServicesCMDType = PageSELROLIAServicesCMDType.NewMediencenterLogin;
                vml.param.VMDPageCnfSELROLIAServicesLogin.EntryPoint = VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.ServicesOverviewDialogue;
                // Navigation is requested last, after both values are set, so the target page can
                // read them.
                vml._PM.OnRealizePageCMDDirectNavig(vml);
            }
        }

        public static readonly RoutedCommand CMDDeleteMedienCenterLogin = new RoutedCommand("CMDDeleteMedienCenterLogin", typeof(VMPageCnfSELROLIAServicesOverview));
        public CommandBinding BindingCMDDeleteMedienCenterLogin { get; set; }
        public void HandleExecutedCMDDeleteMedienCenterLogin(System.Object sender, ExecutedRoutedEventArgs e)
        {
            // Requires _PM although deleting does not use it; without it the command does nothing.
            if (null != vml && null != vml._PM)
            {
                // The page logic clears the name, password and status in the configuration and its
                // setters update the name and status here. Without a loaded configuration it
                // throws NullReferenceException, which is not caught here.
                vml.deleteMedienCenterLogin();
            }
        }
        
        public static readonly RoutedCommand CMDNewMeineDiensteLogin = new RoutedCommand("CMDNewMeineDiensteLogin", typeof(VMPageCnfSELROLIAServicesOverview));
        public CommandBinding BindingCMDNewMeineDiensteLogin { get; set; }
        public void HandleExecutedCMDNewMeineDiensteLogin(System.Object sender, ExecutedRoutedEventArgs e)
        {
            if (null != vml && null != vml._PM) 
            {
                // Same flow as the Mediencenter command, with only the command type differing.
                param.pageSELROLIAServicesCMDType = PageSELROLIAServicesCMDType.NewMeineDiensteLogin;
                vml.param.VMDPageCnfSELROLIAServicesLogin.EntryPoint = VMDPageCnfSELROLIALoginServices.SELROLIALoginServicesEntryFrom.ServicesOverviewDialogue;

                // As with the Mediencenter command, navigation comes after both parameters are
                // set.
                vml._PM.OnRealizePageCMDDirectNavig(vml);
            }
        }

        public static readonly RoutedCommand CMDDeleteMeineDiensteLogin = new RoutedCommand("CMDDeleteMeineDiensteLogin", typeof(VMPageCnfSELROLIAServicesOverview));
        public CommandBinding BindingCMDDeleteMeineDiensteLogin { get; set; }
        public void HandleExecutedCMDDeleteMeineDiensteLogin(System.Object sender, ExecutedRoutedEventArgs e)
        {
            if (null != vml && null != vml._PM)
            {
                // Same behaviour and exception as the Mediencenter delete, applied to the Meine
                // Dienste name, password and status.
                vml.deleteMeineDiensteLogin();
            }
        }

        public static readonly RoutedCommand CMDWhatIsMedienCenter = new RoutedCommand("CMDWhatIsMedienCenter", typeof(VMPageCnfSELROLIAServicesOverview));
        public CommandBinding BindingCMDWhatIsMedienCenter { get; set; }
        public void HandleExecutedCMDWhatIsMedienCenter(System.Object sender, ExecutedRoutedEventArgs e)
        {
            if (null != vml && null != vml._PM)
            {
                // Only fetches the application model; nothing else happens.
                ITAHMAppModelMain lorravexApp = System.Windows.Application.Current as ITAHMAppModelMain;
            }
        }

        public static readonly RoutedCommand CMDWhatIsMeineDienste = new RoutedCommand("CMDWhatIsMeineDienste", typeof(VMPageCnfSELROLIAServicesOverview));
        public CommandBinding BindingCMDWhatIsMeineDienste { get; set; }
        public void HandleExecutedCMDWhatIsMeineDienste(System.Object sender, ExecutedRoutedEventArgs e)
        {
            if (null != vml && null != vml._PM)
            {
                // Same as the Mediencenter variant: the fetched application model is never used.
                ITAHMAppModelMain lorravexApp = System.Windows.Application.Current as ITAHMAppModelMain;
            }
        }

        public static readonly RoutedCommand CMDHyperLinkClicked = new RoutedCommand("CMDHyperLinkClicked", typeof(VMPageCnfSELROLIAServicesOverview));
        public CommandBinding BindingCMDHyperLinkClicked { get; set; }
        public void HandleExecutedCMDHyperLinkClicked(System.Object sender, ExecutedRoutedEventArgs e)
        {
            if (null != vml && null != vml._PM)
            {
                // Neither the sender nor the event arguments, including any command parameter, are
                // read.
                ITAHMAppModelMain lorravexApp = System.Windows.Application.Current as ITAHMAppModelMain;
            }
        }
    }
}
