/*
 * View model for the router WLAN configuration page. It holds bindable values for the title, the
 * encryption list and selected type, the SSID and key boxes, the hint text and an Error
 * notification, and it forwards user actions to its logic object vml. The three routed commands
 * (generate SSID, generate key, import configuration) and a change of the existing-password flag
 * each call a vml method. SSID input events choose between two notifications. DelayedInit hooks
 * the encryption selection, so picking a type updates the hint text and whether the key field
 * shows. At design time the constructor fills in dummy data.
 */
using System;
using System.Collections.Generic;

using ObmeRia.Model;
using ObmeRia.MView;			// For constants
using ObmeRia.View;			// For constants
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

using WizConnectionNS.Shared.MView;		// Page specific

using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using MCommon.Helper;

using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;

namespace WizConnectionNS.Pages.PageCnfRouterWLAN2
{
	public class VMPageCnfRouterWLAN2 : VMPageBaseEx<VMLPageCnfRouterWLAN2, WizConnectionParameter>
	// -------------------------------------------
	//	View model class for page "CnfRouterWLAN2"		// WizPageControl with ViewModelClass="VMPageCnfRouterWLAN2"
	// -------------------------------------------
	{
        /// <summary>
        /// Set by the first DelayedInit call, so the EncTypeSel handler is attached only once.
        /// </summary>
        private bool _DelayedInitWasCalled;
        /// <summary>
        /// Set from outside through set_matched_terminally. When true, wrong SSID input shows the
        /// maximum-length note instead of the wrong-character note.
        /// </summary>
        private bool _is_matched_terminally;

		public MViewType<Brush> SSIDBackgroundBrush { get; set; }
		public MViewType<NewErrorDescription> Error { get; set; }

		public static readonly RoutedCommand CMDGenerateSsid = new RoutedCommand("CMDGenerateSsid", typeof(VMPageCnfRouterWLAN2));

		public VMPageCnfRouterWLAN2() : base()
		// -------------------------------------------
		//	CTOR
		// -------------------------------------------
		{
			NetzwerkschluesselVisibility = new MViewType<Visibility>(Visibility.Visible);
			// Each binding pairs a static RoutedCommand with its handler. Static command fields
			// are initialized before this instance constructor runs, including those declared
			// further down.
			BindingCMDGenerateSsid = new CommandBinding(CMDGenerateSsid, HandleCMDGenerateSsid);
			BindingCMDGenerateKey = new CommandBinding(CMDGenerateKey, HandleCMDGenerateKey);
			BindingCMDCnfWLANImport = new CommandBinding(CMDCnfWLANImport, HandleCMDCnfWLANImport);
			EncTypeList = new ObservableCollection<VMDWlanEncType>();
			Title = new MViewType<string>("Placeholder");
			SubTitle = new MViewType<string>("Placeholder");	
			EncrytionHint = new MViewType<string>("");
			NotifacationSSIDVisibility = new MViewType<Visibility>(Visibility.Collapsed);
			SSIDBackgroundBrush = new MViewType<Brush>(Brushes.White);

			PasswordBoxDBExistingPasswdWasChanged = new MViewType<bool>(false);
			// Whenever the existing-password flag changes, the handler asks vml to recheck the
			// WLAN key.
			PasswordBoxDBExistingPasswdWasChanged.PropertyChanged += this.existingPasswordHasChanged_PropertyChanged;

			// Error starts at NoError, so the page opens without a notification.
			Error = new MViewType<NewErrorDescription>(CnfRouterWLANDialogueNotifications.NoError);

			// Runs only in the designer: fills in three encryption types, shows the SSID
			// notification, sets a sample secret and displays the wrong-encryption error so the
			// layout can be previewed.
			if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
			{
				//-------------------------
				// Dummy-Data for Design-Mode only
				// For Encryption type

				// WEP
				VMDWlanEncType vmd = new VMDWlanEncType();
				vmd.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP;
				EncTypeList.Add(vmd);

				// WPA_TKIP
				vmd = new VMDWlanEncType();
				vmd.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA_PSK;
				EncTypeList.Add(vmd);

				// WPA2_AES
				vmd = new VMDWlanEncType();
				vmd.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2_PSK;
				EncTypeList.Add(vmd);

				NotifacationSSIDVisibility.Value = Visibility.Visible;
			    // Content without Resource manager for DesignTime
			    VMDPageCnfRouterWLAN = new VMDPageCnfRouterWLAN();
			    VMDPageCnfRouterWLAN.Secret = "123456789012";
			    // The password box binding comes from the sample VMDPageCnfRouterWLAN's
			    // InOutSecret.
			    PasswordBoxDB = VMDPageCnfRouterWLAN.InOutSecret;
                Error.Value = CnfRouterWLANDialogueNotifications.RouterWrongEncryption;
                Error.ForcePropertyUpdate();
			}
		}	// Ctor

        void Passwd_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Resets Error to NoError and forces an update, which clears any shown notification.
            this.Error.Value = CnfRouterWLANDialogueNotifications.NoError;
            this.Error.ForcePropertyUpdate();
        }
        // PasswordBoxDB
        private void existingPasswordHasChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            vml.CheckRouterWLANKey();
        }

        // wrong text input
        public void SSIDBox_WrongTextInputEventHandler()
        {     
            // With _is_matched_terminally true, rejected input shows SSIDMaxChars; with false it
            // shows WrongSSIDInput. ForcePropertyUpdate follows in both cases.
            if (_is_matched_terminally)
            {
                Error.Value = CnfRouterWLANDialogueNotifications.SSIDMaxChars;
            }

            else
            {
                Error.Value = CnfRouterWLANDialogueNotifications.WrongSSIDInput;
            }
            Error.ForcePropertyUpdate();
        }
        
        // setter for is_matched_terminally
        public void set_matched_terminally(bool b)
        {            
            _is_matched_terminally = b;
        }

        // matching Input for Character check
        public void SSIDBox_MatchingTextInputEventHandler()
        {
           // Hands the current SSID value to vml for checking.
           vml.SSIDMatchingTextInput(VMDPageCnfRouterWLAN.Ssid.Value);
        }

        // wifi encryption
        internal void DelayedInit()
        {
            if (_DelayedInitWasCalled)                
            {
                return;
            }

            // The flag is set before the null checks. A first call that finds no
            // VMDPageCnfRouterWLAN or EncTypeSel still counts, and later calls return without
            // subscribing.
            _DelayedInitWasCalled = true;

            if (this.VMDPageCnfRouterWLAN != null && this.VMDPageCnfRouterWLAN.EncTypeSel != null)
            {
                this.VMDPageCnfRouterWLAN.EncTypeSel.PropertyChanged += EncTypeSel_PropertyChanged;
                // Called right after subscribing so that, if it raises PropertyChanged, the
                // handler sets the hint text and key visibility for the initial selection.
                this.VMDPageCnfRouterWLAN.EncTypeSel.ForcePropertyUpdate();
            }
        }

        void EncTypeSel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nothing changes while there is no page data or no selected encryption type.
            if (this.VMDPageCnfRouterWLAN == null ||
                this.VMDPageCnfRouterWLAN.EncTypeSel == null ||
                this.VMDPageCnfRouterWLAN.EncTypeSel.Value == null)
            {
                return;
            }

            // A new encryption choice clears the current error. Unlike other places in this class,
            // no ForcePropertyUpdate follows here.
            this.Error.Value = CnfRouterWLANDialogueNotifications.NoError;

            // Maps the selected type to a hint. Unknown and Undefined clear it; Open, WEP, WPA_PSK
            // and WPA2_PSK each get a German text; any other value leaves the previous hint.
            switch (VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType)
            {
                case WlanHelper.WLanBssidFlatEncType.Unknown:
                    this.EncrytionHint.Value = "";
                    break;
                case WlanHelper.WLanBssidFlatEncType.Open:
                    this.EncrytionHint.Value = "keine Sicherheit";
                    break;
                case WlanHelper.WLanBssidFlatEncType.WEP:
                    this.EncrytionHint.Value = "Mittlere Sicherheit mit WEP";
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                    this.EncrytionHint.Value = "Hohe Sicherheit mit WPA (min. 8 Zeichen)";
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                    this.EncrytionHint.Value = "Höchste Sicherheit mit WPA2 (min. 8 Zeichen)";
                    break;
                case WlanHelper.WLanBssidFlatEncType.Undefined: 
                    this.EncrytionHint.Value = "";
                    break;
                default:
                    break;
            }
            // Only Open hides the network key field. Hidden, unlike Collapsed, keeps the field's
            // layout space, so the page does not shift.
            if (this.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType == WlanHelper.WLanBssidFlatEncType.Open)
            {
                this.NetzwerkschluesselVisibility.Value = Visibility.Hidden;
            }
            else
            {
                this.NetzwerkschluesselVisibility.Value = Visibility.Visible;
            }
        }
		// --------------------------------------
		// CBinding for command CMDGenerateSsid
		public CommandBinding BindingCMDGenerateSsid { get; set; }
		// --------------------------------------
		// HandleCMDGenerateSsid
		public void HandleCMDGenerateSsid(Object sender, ExecutedRoutedEventArgs e)
		// --------------------------------------
		// Called if UI wants to generate a new SSID
		// --------------------------------------
		{
			// Forwarded only when the logic object is set; otherwise the command does nothing.
			if (vml != null)
			{
				vml.OnCMDGenerateSsid();
			}
		}	// HandleCMDGenerateSsid 

		public static readonly RoutedCommand CMDGenerateKey	= new RoutedCommand("CMDGenerateKey", typeof(VMPageCnfRouterWLAN2));
		// --------------------------------------
		// CBinding for command CMDGenerateKey
		public CommandBinding BindingCMDGenerateKey { get; set; }
		// --------------------------------------
		// HandleCMDGenerateKey
		public void HandleCMDGenerateKey(Object sender, ExecutedRoutedEventArgs e)
		// --------------------------------------
		// Called if UI wants us to generate a new Key
		// --------------------------------------
		{
			if (vml != null)
			{
				vml.OnCMDGenerateKey();
			}
		}	// HandleCMDGenerateKey
		
		public static readonly RoutedCommand CMDCnfWLANImport	= new RoutedCommand("CMDCnfWLANImport", typeof(VMPageCnfRouterWLAN2));
		// --------------------------------------
		// CBinding for command CMDCnfWLANImport
		public CommandBinding BindingCMDCnfWLANImport { get; set; }
		// --------------------------------------
		// HandleCMDCnfWLANImport
		public void HandleCMDCnfWLANImport(Object sender, ExecutedRoutedEventArgs e)
		// --------------------------------------
		// Called if UI wants us to import a WLAN configuration
		// --------------------------------------
		{
			if (vml != null)
			{
				vml.OnCMDCnfWLANImport();
			}
		}	// HandleCMDCnfWLANImport

		/// <summary>
		/// Hidden for open encryption and visible otherwise; starts as Visible.
		/// </summary>
		public MViewType<Visibility> NetzwerkschluesselVisibility { get; set; }
		public MViewType<string> EncrytionHint { get; set; }
		public MViewType<Visibility> NotifacationSSIDVisibility { get; set; }

		public MViewType<bool> PasswordBoxDBExistingPasswdWasChanged { get; set; }

		public MViewType<string> Title { get; set; }
		public MViewType<string> SubTitle { get; set; }	
		/// <summary>
		/// The constructor sets this only at design time, so DelayedInit and the encryption handler
		/// check it for null.
		/// </summary>
		public VMDPageCnfRouterWLAN VMDPageCnfRouterWLAN { get; set; }		// Page specific page member
		/// <summary>
		/// Filled only at design time here; otherwise it starts empty.
		/// </summary>
		public ObservableCollection<VMDWlanEncType> EncTypeList { get; set; }	// List of allowed encryption types - just to generate the combobox		
		public PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }

	}
}
