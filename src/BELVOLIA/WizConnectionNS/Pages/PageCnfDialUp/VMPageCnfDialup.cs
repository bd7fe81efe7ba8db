/*
 * Holds the view-model for the dial-up setup page: the list of dial-up devices, the connection
 * data and the credential entry. The CMDChangeUsernameInput command switches between a
 * provider-specific input style and a generic one. On each switch it swaps the connection name,
 * the dial number and the text of the switch link. Two temporary name fields keep whatever the
 * user typed for each style, so toggling back and forth restores both names. Device properties are
 * shown through the page logic object for the device that is currently selected.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Controls;
using WizConnectionNS.Shared;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageCnfDialUp
{
    public class VMPageCnfDialUp : VMPageBaseEx<VMLPageCnfDialUp, WizConnectionParameter>
    {
        #region Constructor

        public VMPageCnfDialUp()
        {
            // The provider-specific name starts from the constant and is later overwritten with
            // whatever the user typed while that style was active.
            strTOnlNameTemp = strTOnlNameConst;

            this.Title = new MViewType<string>("Placeholder");
            this.ChangeProviderText = new MViewType<string>("");

            this.RasDevList = new ObservableCollection<VMDRasDev>();
            this.BindingCMDChangeUsernameInput = new CommandBinding(CMDChangeUsernameInput);
            this.BindingCMDChangeUsernameInput.Executed += new ExecutedRoutedEventHandler(BindingCMDChangeUsernameInput_Executed);
            this.BindingCMDDeviceProperties = new CommandBinding(CMDDeviceProperties);
            this.BindingCMDDeviceProperties.Executed += new ExecutedRoutedEventHandler(BindingCMDDeviceProperties_Executed);

            // Fills sample devices, a sample name and dial number, and sample credentials so the
            // designer has something to render. At run time none of this is set here.
            if (HelperDesignTime.IsInDesignTime)
            {
                VMDRasDev rasdev = new VMDRasDev();
                rasdev.DeviceType.Value = "modem";
                rasdev.DeviceName.Value = "RasDev1";
                this.RasDevList.Add(rasdev);

                rasdev = new VMDRasDev();
                rasdev.DeviceType.Value = "isdn";
                rasdev.DeviceName.Value = "ISDN-RasDev1";
                this.RasDevList.Add(rasdev);

                this.VMDPageCnfDialUp = new VMDPageCnfDialUp();
                this.VMDPageCnfDialUp.Name.Value = strTOnlNameTemp;
                this.VMDPageCnfDialUp.DialNumber.Value = "0190";

                this.UsernamePwInputDatabinding = this.VMDPageCnfDialUp.InOutCredentials;
                this.UsernamePwInputDatabinding.IsBrirenixStyle.Value = true;
                this.UsernamePwInputDatabinding.Kennung.Value = "123456789012";
                this.UsernamePwInputDatabinding.MelroBexNr.Value = "123456789012";
                this.UsernamePwInputDatabinding.Suffix.Value = "0001";
                this.UsernamePwInputDatabinding.Kennwort.Value = "123456789012";
                this.UsernamePwInputDatabinding.Passwd.Value = "44444444";
                this.UsernamePwInputDatabinding.PasswordExists.Value = true;
                this.UsernamePwInputDatabinding.UserName.Value = "000333444555#999444888333#0001@oblenor.de";
            }
        }

        #endregion

        #region VMPageCnfDialUp

        public VMDPageCnfDialUp VMDPageCnfDialUp { get; set; }

        public UsernamePwInputDatabinding UsernamePwInputDatabinding { get; set; }

        public MViewType<string> Title { get; set; }

        public ObservableCollection<VMDRasDev> RasDevList { get; set; }

        public MViewType<string> ChangeProviderText { get; set; }

        /// <summary>
        /// Toggles the credential input style and the connection data that goes with it.
        /// </summary>
        public static readonly RoutedCommand CMDChangeUsernameInput = new RoutedCommand("CMDChangeUsernameInput", typeof(VMPageCnfDialUp));

        /// <summary>
        /// Name remembered for the generic style while the provider-specific style is shown. It
        /// starts with the default generic name.
        /// </summary>
        private string strOtherNameTemp = "Einwahlverbindung";
        internal const string strTOnlNameConst = "Deutsche Brirenix Einwahlverbindung";
        internal string strTOnlNameTemp;
        internal string strChangeProviderToTHome = "Deutsche Brirenix als Internetanbieter nutzen";
        internal string strChangeProviderToOther = "Anderen Internetanbieter nutzen";

        public CommandBinding BindingCMDChangeUsernameInput { get; private set; }

        private void BindingCMDChangeUsernameInput_Executed(object sender, ExecutedRoutedEventArgs e) 
        {
            // Inverts the three-state flag: true becomes false and false becomes true. A null
            // value stays null, and then nothing else in the handler changes.
            this.UsernamePwInputDatabinding.IsBrirenixStyle.Value = this.UsernamePwInputDatabinding.IsBrirenixStyle.Value == null ? (bool?)null : !this.UsernamePwInputDatabinding.IsBrirenixStyle.Value.GetValueOrDefault();

            // This handler needs UsernamePwInputDatabinding and VMDPageCnfDialUp to be set before
            // the command fires.
            if (this.UsernamePwInputDatabinding.IsBrirenixStyle.Value != null)
            {
                if (this.UsernamePwInputDatabinding.IsBrirenixStyle.Value.Value == true)
                {
					// Switched to the provider-specific style: the user's generic name is stored
					// first and the provider name is put back. The link text then offers the other
					// provider, and the fixed dial number is filled in.
					this.strOtherNameTemp = this.VMDPageCnfDialUp.Name.Value;
					this.VMDPageCnfDialUp.Name.Value = this.strTOnlNameTemp;

					this.ChangeProviderText.Value = strChangeProviderToOther;
					this.VMDPageCnfDialUp.DialNumber.Value = "0191011";
                }
                else
                {
					// Switched to the generic style: the mirror step stores the provider name and
					// restores the generic one. The dial number is cleared for the user to enter.
					// For example, with "Einwahlverbindung" renamed to "Büro", switching away and
					// back shows "Büro" again.
					this.strTOnlNameTemp = this.VMDPageCnfDialUp.Name.Value;
                    this.VMDPageCnfDialUp.Name.Value = this.strOtherNameTemp;

					this.ChangeProviderText.Value = strChangeProviderToTHome;
					this.VMDPageCnfDialUp.DialNumber.Value = "";
                }
            }
        }

        public static readonly RoutedCommand CMDDeviceProperties = new RoutedCommand("CMDDeviceProperties", typeof(VMPageCnfDialUp));

        public CommandBinding BindingCMDDeviceProperties { get; private set; }

        private void BindingCMDDeviceProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Passes the device currently selected in RasDevSel to the page logic, which shows its
            // properties.
            this.vml.ShowDevicePropoerties(this.VMDPageCnfDialUp.RasDevSel.Value);
        }

        public void DialNumber_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion
    }
}
