/*
 * View model of the bandwidth-analysis login page, plus a static catalog of the notifications it
 * shows. LoginDataDialogueNotifications builds each NewErrorDescription once in its static
 * constructor. Each one combines a localized text looked up under this page's id, an image, and
 * highlight flags for the e-mail and password fields, and all except Nothing are built on top of
 * Nothing. The view model exposes bindable MViewType values that the controller page (vml) reads
 * and writes. Editing the password marks it as changed on that controller and clears any error
 * shown.
 */
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;

using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;

using ObmeRia.Model;
using LORRAVEX.Model;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfBandbreitenAnalyseLogin {
	// For dialogues that are intended to verify or obtain new data for configuration objects
	public class LoginDataDialogueNotifications {
		/// <summary>
		/// Looks up a localized text by key under this page's id. It is called only while the
		/// static constructor runs.
		/// </summary>
		static object GetRDEntry(string key) {
			return WizConnectionNS.Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
		}
		/// <summary>
		/// Static field initializers run before the static constructor body, so _pageID is already
		/// set when GetRDEntry is first called.
		/// </summary>
		static int? _pageID = (int)PageIDWizConnection.PageCnfBandbreitenAnalyseLogin;
		public static ObmeRia.View.Helper.NewErrorDescription Nothing;
		public static ObmeRia.View.Helper.NewErrorDescription NoError; // when loading data this would clear
		public static ObmeRia.View.Helper.NewErrorDescription EMailWrongInputCharacter;
		public static ObmeRia.View.Helper.NewErrorDescription EMailNonMatching;

		public static ObmeRia.View.Helper.NewErrorDescription VerificationCanceled;
		public static ObmeRia.View.Helper.NewErrorDescription InvalidLogin;
		public static ObmeRia.View.Helper.NewErrorDescription InvalidLoginNotBooked;
		public static ObmeRia.View.Helper.NewErrorDescription InvalidEmptyPassword; 
		public static ObmeRia.View.Helper.NewErrorDescription InvalidEmptyLogin;
		public static ObmeRia.View.Helper.NewErrorDescription CleanupNotification;
		public static ObmeRia.View.Helper.NewErrorDescription UnknownError; // catchall

		static LoginDataDialogueNotifications(){
			// Nothing is the base: no text, no image, and both field highlights off. Every later
			// description passes it first, then an empty string, email_address or password, then
			// only the settings it changes.
			Nothing = new ObmeRia.View.Helper.NewErrorDescription(null,"",new ObmeRia.View.Helper.ErrorSetting("notification",null), new ObmeRia.View.Helper.ErrorSetting("notification_image", null),new ObmeRia.View.Helper.ErrorSetting("password_brush",false), new ObmeRia.View.Helper.ErrorSetting("email_address_brush",false));
			NoError = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "",new ObmeRia.View.Helper.ErrorSetting("notification",GetRDEntry("NoError")), new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareAvail));
			EMailWrongInputCharacter = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "", new ObmeRia.View.Helper.ErrorSetting("email_address_brush", false), new ObmeRia.View.Helper.ErrorSetting("password_brush", false)
				, new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareNotAvail), new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("EMailWrongCharacterInput")));
			// Highlights only the e-mail field. The syntax check returns it when the address is
			// invalid or not flagged as matched.
			EMailNonMatching = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "email_address", new ObmeRia.View.Helper.ErrorSetting("email_address_brush", true)
				, new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareRequestConfirmation), new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("EMailNonMatching")));
			VerificationCanceled = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "", new ObmeRia.View.Helper.ErrorSetting("email_address_brush", false), new ObmeRia.View.Helper.ErrorSetting("password_brush", false)
				, new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareNotAvail), new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("VerificationCanceled")));
			// InvalidLogin and InvalidLoginNotBooked differ only in their notification text, and
			// both highlight both fields.
			InvalidLogin = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "email_address", new ObmeRia.View.Helper.ErrorSetting("email_address_brush", true)
				, new ObmeRia.View.Helper.ErrorSetting("password_brush", true), new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareRequestConfirmation), new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("InvalidLogin")));
			InvalidLoginNotBooked = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "email_address", new ObmeRia.View.Helper.ErrorSetting("email_address_brush", true)
				, new ObmeRia.View.Helper.ErrorSetting("password_brush", true), new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareRequestConfirmation), new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("InvalidLoginNotBooked")));
			InvalidEmptyPassword = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "password", new ObmeRia.View.Helper.ErrorSetting("password_brush", true), new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareRequestConfirmation),
				new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("InvalidLoginEmptyPassword")));
			InvalidEmptyLogin = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "email_address", new ObmeRia.View.Helper.ErrorSetting("email_address_brush", true),
				new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareRequestConfirmation), new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("InvalidEmptyLogin")));
			// Only clears the notification text, and is set when the page is cleaned up.
			CleanupNotification = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "", new ObmeRia.View.Helper.ErrorSetting("notification",null));
			// Fallback for every verification status that has no mapping of its own.
			UnknownError = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "", new ObmeRia.View.Helper.ErrorSetting("notification_image", ObmeRia.View.Helper.ImagesEnum.SoftwareNotAvail), new ObmeRia.View.Helper.ErrorSetting("notification", GetRDEntry("UnknownError")));
		}
	}
	/// <summary>
	/// Holds the bindable state of the page, while the controller page reaches it through GetVM and
	/// vm.
	/// </summary>
	public class VMPageCnfBandbreitenAnalyseLogin : VMPageBaseEx<VMLPageCnfBandbreitenAnalyseLogin, WizConnectionNS.Shared.MView.WizConnectionParameter> {
		#region delegates and delegator functions
		#endregion //delegates and delegator functions
		#region view model elements
		public MViewType<string> InfoText {get;set;}
		public MViewType<System.Windows.Controls.Image> InfoImage{get;set;}
		/// <summary>
		/// The controller assigns one of the LoginDataDialogueNotifications entries here to show a
		/// status and highlight fields.
		/// </summary>
		public MViewType<ObmeRia.View.Helper.NewErrorDescription> Error { get; set; }
		public MViewType<string> BandbreitenAnalysePassword { get; set; }
		/// <summary>
		/// Nullable so the controller can reset it to null before assigning the real value on
		/// activation.
		/// </summary>
		public MViewType<bool?> hasValidPassword { get; set; }
		/// <summary>
		/// When true, the controller takes the password from BandbreitenAnalysePassword instead of
		/// the stored configuration value.
		/// </summary>
		public MViewType<bool> existingPasswordHasChanged { get; set; }
		public MViewType<string> BandbreitenAnalyseLoginUser { get; set; }
		public MViewType<Brush> EmailBackgroundBrush {get;set;}
		public MViewType<Brush> PasswordBackgroundBrush {get;set;}
		/// <summary>
		/// Replaces any current error with the wrong-character notification.
		/// </summary>
		public void WrongTextInputEventHandler() { //user input indication
			this.Error.Value=LoginDataDialogueNotifications.EMailWrongInputCharacter;
		}
		/// <summary>
		/// Resets the shown error to NoError, whatever was shown before.
		/// </summary>
		public void MatchingTextInputEventHandler() { //user input indication
			this.Error.Value=LoginDataDialogueNotifications.NoError;
		}
		void BandbreitenAnalysePassword_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// The view could be bound to certain values after validation which makes sense when loading but when the user wants
			//to change data, the displayed error info must fade, or already an uncompleted pass word change will raise the error
			vml.passwdChangedInUi=true;
			// Reassigns only when a different description is shown, leaving NoError untouched.
			if (LoginDataDialogueNotifications.NoError!=this.Error.Value) {
				this.Error.Value=LoginDataDialogueNotifications.NoError;
			}
		}
		public VMPageCnfBandbreitenAnalyseLogin() {
			this.InfoText = new MViewType<string>("");
			this.InfoImage = new MViewType<System.Windows.Controls.Image>(null);
			hasValidPassword = new MViewType<bool?>(false);
			this.BandbreitenAnalysePassword = new MViewType<string>("");
			// Subscribed after the initial empty value is set, so only later changes mark the
			// password as edited on vml.
			this.BandbreitenAnalysePassword.PropertyChanged +=new PropertyChangedEventHandler(BandbreitenAnalysePassword_PropertyChanged);
			this.BandbreitenAnalyseLoginUser = new MViewType<string>("");
			this.existingPasswordHasChanged=new MViewType<bool>(false);
			this.EmailBackgroundBrush= new MViewType<Brush>(Brushes.White);
			this.PasswordBackgroundBrush= new MViewType<Brush>(Brushes.White);
			//do not bind direct to datasource of the MView because we can react on changes ourselves
			this.Error = new MViewType<ObmeRia.View.Helper.NewErrorDescription>(LoginDataDialogueNotifications.NoError);
			// Pairs the routed command with its handler so the view can register the binding.
			BindingCMDOpenNewEMailHomepage = new CommandBinding(CMDOpenNewEMailHomepage, HandleExecutedCMDOpenNewEMailHomepage);
		}
		#endregion //view model elements
		#region run time
		public CommandBinding BindingCMDOpenNewEMailHomepage {get;set;}
		/// <summary>
		/// Static, so one command instance is shared by every view model of this type.
		/// </summary>
		public static readonly RoutedCommand CMDOpenNewEMailHomepage = new RoutedCommand("CMDOpenNewEMailHomepage", typeof(VMPageCnfBandbreitenAnalyseLogin));
		public void HandleExecutedCMDOpenNewEMailHomepage(object sender, ExecutedRoutedEventArgs e) {
			if (null != this.vml && null != this.vml._PM) {
				ObmeRia.Model.ITAHMAppModelMain iLorravexApp = Application.Current as ObmeRia.Model.ITAHMAppModelMain;
			}
		}
		#endregion //run time
	}
}
