/*
 * View-model state for a router password page. Every value the view binds to is held in an
 * MViewType: visibilities, texts, checkbox states, the username and an error description. The
 * password itself is held in a PasswordBoxPlainTextDatabinding. Three static routed commands are
 * bound in the constructor, and their handlers forward to the page logic object returned by vml.
 * Any change on the password value resets Error to no error. The view assigns the layout element
 * properties so that the logic object can focus them and place overlays on them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using BELVOLIA.Shared;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
	/// <summary>
	///   VM of the Card_Network_Speed_Pwd page.
	/// </summary>
	internal class VMCard_Network_Speed_Pwd : ObmeRia.MView.BaseClasses.VMPageBase
	{
		/// <summary>
		/// These commands are static and shared by all instances. Each instance creates its own
		/// CommandBinding for each command, and the matching handler forwards the command to vml.
		/// </summary>
		public static readonly RoutedCommand CMDBtn_Show_Pw_Field = new RoutedCommand("CMDBtn_Show_Pw_Field", typeof (VMCard_Network_Speed_Pwd));
		public static readonly RoutedCommand CMDBtn_Close_SPEEDPORT_PWD_Field = new RoutedCommand("CMDBtn_Close_SPEEDPORT_PWD_Field", typeof (VMCard_Network_Speed_Pwd));
		public static readonly RoutedCommand CMDBtn_Save_SPEEDPORT_PWD = new RoutedCommand("CMDBtn_Save_SPEEDPORT_PWD", typeof (VMCard_Network_Speed_Pwd));

		public VMCard_Network_Speed_Pwd()
		{
			// Starting layout: the short panel and the introduction text are visible, while the
			// long grid, the password field, the router image and the username controls are
			// collapsed. Saving the password starts checked and the username option starts
			// unchecked.
			this.pageTitel = new MViewType<string>(A.Load(74778));
			this.page_PWD_Introduction_Text = new MViewType<string>(string.Empty);
			this.page_PWD_Hint_Text = new MViewType<string>(string.Empty);
			this.BtnBindingCMDBtn_Save_SPEEDPORT_PWD = new CommandBinding(VMCard_Network_Speed_Pwd.CMDBtn_Save_SPEEDPORT_PWD);
			this.BtnBindingCMDBtn_Save_SPEEDPORT_PWD.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Save_SPEEDPORT_PWD_Executed);
			this.BtnBindingCMDBtn_Show_Pw_Field = new CommandBinding(VMCard_Network_Speed_Pwd.CMDBtn_Show_Pw_Field);
			this.BtnBindingCMDBtn_Show_Pw_Field.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Show_Pw_Field_Executed);
			this.BtnBindingCMDBtn_Close_SPEEDPORT_PWD_Field = new CommandBinding(VMCard_Network_Speed_Pwd.CMDBtn_Close_SPEEDPORT_PWD_Field);
			this.BtnBindingCMDBtn_Close_SPEEDPORT_PWD_Field.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Close_SPEEDPORT_PWD_Field_Executed);
			this.GridPWDLong = new MViewType<Visibility>(Visibility.Collapsed);
			this.StackPanelPWDShort = new MViewType<Visibility>(Visibility.Visible);
			this.PWD_Introduction_Text_Visibility = new MViewType<Visibility>(Visibility.Visible);
			this.PWD_Field_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
			this.PWD_ImageSpeedPwd_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
			this.Hint_Weitere_Hilfe_PWDImage = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.Pixel));
			this.SavePWD_IsChecked = new MViewType<bool>(true);
			this.UserName_IsChecked = new MViewType<bool>(false);
			this.RouterUserName = new MViewType<string>("");
			this.UserName_Checkbox_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
			this.Username_Field_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
			this.InOutSecret_RouterPWD_In = new PasswordBoxPlainTextDatabinding();
			// With this subscription, editing the password clears any error shown, such as a
			// wrong-password message.
			this.InOutSecret_RouterPWD_In.Passwd.PropertyChanged += Passwd_PropertyChanged;
			this.Error = new MViewType<NewErrorDescription>(CnfRouterPwdDialogueNotifications._NoError);
		}

		/// <summary>
		/// The logic object is fetched through GetVML on every access. Only the save handler checks
		/// it for null before forwarding.
		/// </summary>
		public VMLCard_Network_Speed_Pwd vml
		{
			get { return GetVML<VMLCard_Network_Speed_Pwd>(); }
		}


		#region MVDBType Properties

		public MViewType<string> pageTitel { get; set; }
		public MViewType<string> page_PWD_Introduction_Text { get; set; }
		public MViewType<string> page_PWD_Hint_Text { get; set; }
		public MViewType<ImageSource> BackgroundImageSrc { get; set; }
		public MViewType<Visibility> GridPWDLong { get; set; }
		public MViewType<Visibility> StackPanelPWDShort { get; set; }
		public MViewType<Visibility> PWD_Introduction_Text_Visibility { get; set; }
		public MViewType<Visibility> PWD_Field_Visibility { get; set; }
		public MViewType<Visibility> PWD_ImageSpeedPwd_Visibility { get; set; }
		public MViewType<bool> SavePWD_IsChecked { get; set; }
		public MViewType<bool> UserName_IsChecked { get; set; }
		public MViewType<Visibility> UserName_Checkbox_Visibility { get; set; }
		public MViewType<Visibility> Username_Field_Visibility { get; set; }
		public MViewType<string> RouterUserName { get; set; }
		public MViewType<ImageSource> Hint_Weitere_Hilfe_PWDImage { get; set; }

		public PasswordBoxPlainTextDatabinding InOutSecret_RouterPWD_In { get; set; }

		/// <summary>
		/// The setter stores the value and then sets the "exists" state from it. For example, "abc"
		/// gives ResetPasswordExists(true) and clears the changed flag, while null or "" gives
		/// ResetPasswordExists(false).
		/// </summary>
		public string RouterPWD_In_Secret
		{
			get { return InOutSecret_RouterPWD_In.Passwd.Value; }
			set
			{
				InOutSecret_RouterPWD_In.Passwd.Value = value;
				if (value != null && value.Length > 0)
				{
					InOutSecret_RouterPWD_In.ResetPasswordExists(true);
					InOutSecret_RouterPWD_In.ExistingPasswdWasChanged.Value = false;
				}
				else
				{
					InOutSecret_RouterPWD_In.ResetPasswordExists(false);
				}
			}
		}
		/// <summary>
		/// Reads and writes the changed flag that the setter of RouterPWD_In_Secret clears whenever
		/// it stores a non-empty password.
		/// </summary>
		public bool RouterPWD_In_Changed
		{
			get { return InOutSecret_RouterPWD_In.ExistingPasswdWasChanged.Value; }
			set { InOutSecret_RouterPWD_In.ExistingPasswdWasChanged.Value = value; }
		}
		public bool RouterPWD_Exists
		{
			get { return InOutSecret_RouterPWD_In.PasswordExists.Value.Value; }
		}

		public MViewType<NewErrorDescription> Error { get; set; }

		#endregion

		#region Layout Objects

		/// <summary>
		/// The logic object calls ApplyTemplate and Focus on the password box and anchors overlay
		/// help on it. Overlay help for a wrong password or username is anchored on the user
		/// checkbox instead.
		/// </summary>
		public FrameworkElement UIElementPasswordbox { get; set; }
		public System.Windows.Controls.TextBox UIElementUsernamebox { get; set; }
		public FrameworkElement UIElementUserCheckbox { get; set; }

		public CommandBinding BtnBindingCMDBtn_Show_Pw_Field { get; private set; }
		private void BindingCMDBtn_Show_Pw_Field_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.vml.OnCMDBtn_Show_Pw_Field();
		}

		public CommandBinding BtnBindingCMDBtn_Close_SPEEDPORT_PWD_Field { get; private set; }
		private void BindingCMDBtn_Close_SPEEDPORT_PWD_Field_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.vml.OnCMDBtn_Close_SPEEDPORT_PWD_Field();
		}

		public CommandBinding BtnBindingCMDBtn_Save_SPEEDPORT_PWD { get; private set; }
		private void BindingCMDBtn_Save_SPEEDPORT_PWD_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (this.vml != null)
				this.vml.OnCMDBtn_Save_SPEEDPORT_PWD();
		}

		/// <summary>
		/// Runs on every property change of the password value, whatever property is named.
		/// </summary>
		void Passwd_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			Error.Value = CnfRouterPwdDialogueNotifications._NoError;
		}

		/// <summary>
		/// Called after the checkbox state has changed. Unchecking empties the username so that the
		/// save command, which reads RouterUserName for Fritzbox routers, sends no hidden value.
		/// </summary>
		public void UserName_CheckBox_Clicked()
		{
			if (this.UserName_IsChecked.Value)
				Username_Field_Visibility.Value = Visibility.Visible;
			else
			{
				RouterUserName.Value = "";
				Username_Field_Visibility.Value = Visibility.Collapsed;
			}
		}
		#endregion

	}
}
