/*
 * Page logic for entering, checking and storing a router password. The page registers as a
 * query-cancel target while it exists. When it becomes active it resets the view and takes the
 * best router from the main state snapshot, and UpdateState keeps that router current later on. On
 * load, and through the show and close commands, the page switches between the introduction and
 * the password field, with a Speedport or Fritzbox layout. Saving checks the password against the
 * router and then stores it in memory and, if chosen, in the configuration. The closing-block part
 * asks the user before the page may be left while blocking is on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MCommon;
using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using BELVOLIA.Shared;
using BELVOLIA.Shared.View.Helper;
using DlgManagerNS;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
	/// <summary>
	///   VML of the Card_Network_Speed_Pwd page.
	/// </summary>
	internal class VMLCard_Network_Speed_Pwd : VMLOM2PageBase<VMLCard_Network_Speed_Pwd, VMCard_Network_Speed_Pwd>
	{
		#region Attributes

		/// <summary>
		/// The current router, set by OnSetActive and by UpdateState. A null value means no router
		/// is known, and most steps then skip router-specific layout.
		/// </summary>
		private VMDRouter _router;
		/// <summary>
		/// The serial number of the last router seen. UpdateState compares against it so that Error
		/// is cleared only when the router changes.
		/// </summary>
		private string _RtrSerialnumber;
		private HelperOverlayHelp _pHelperOverlay;
		/// <summary>
		/// Becomes true once the user cancels the exit dialog, and from then on both blocking and
		/// the dialog are skipped.
		/// </summary>
		private bool ignore_unsaved_changes = false; 
		/// <summary>
		/// Volatile flags: isshowBlockDlg stops a second exit dialog from opening while one is
		/// shown, and killblocking is true between wrap_BlockClosing and wrap_FreeClosing.
		/// </summary>
		private volatile bool isshowBlockDlg = false;
		private volatile bool killblocking = false;
		
		#endregion

		/// <summary>
		///   C'tor.
		/// </summary>
		public VMLCard_Network_Speed_Pwd()
			: base(PageIDApp.Card_Network_Speed_Pwd)
		{
		}

		/// <summary>
		///   2nd stage c'tor: Called when Page is created.
		/// </summary>
		public override void OnInitPage()
		{
			base.OnInitPage();

			// Paired with UnregisterQueryCancelTarget in OnCleanupPage.
			bool unused = _appxWindowHandling.RegisterQueryCancelTarget(this);

		}

		public override void OnCleanupPage()
		{
			bool unused = _appxWindowHandling.UnregisterQueryCancelTarget(this);

			base.OnCleanupPage();
		}

		/// <summary>
		/// A non-Fritzbox router shows the router image and hides both username controls. A
		/// Fritzbox shows the username checkbox, hides the image and leaves the username field as
		/// it is.
		/// </summary>
		private void showSpeedportView(bool isSpeedport)
		{
			if (isSpeedport)
			{
				vm.PWD_ImageSpeedPwd_Visibility.Value = Visibility.Visible;
				vm.UserName_Checkbox_Visibility.Value = Visibility.Collapsed;
				vm.Username_Field_Visibility.Value = Visibility.Collapsed;
			}

			else
			{
				vm.UserName_Checkbox_Visibility.Value = Visibility.Visible;
				vm.PWD_ImageSpeedPwd_Visibility.Value = Visibility.Collapsed;
			}

		}

		/// <summary>
		///   Called, when the page is loaded.
		/// </summary>
		public override void OnLoaded()
		{
			base.OnLoaded();

			bool applied = vm.UIElementPasswordbox.ApplyTemplate();

			// The stored password is looked up per router type: an empty stored Speedport password
			// counts only for non-Fritzbox routers, and an empty Fritzbox password only for
			// Fritzbox. A missing router is treated like a non-Fritzbox router here.
			if (string.IsNullOrEmpty(AppParam._Speedport_RouterPWD) && (_router == null || _router.IsFritzbox == false) ||
			    string.IsNullOrEmpty(AppParam._Fritzbox_Routerpwd) && _router != null && _router.IsFritzbox == true)
			{
				vm.PWD_Field_Visibility.Value = Visibility.Collapsed;
				vm.PWD_ImageSpeedPwd_Visibility.Value = Visibility.Collapsed;
				if(_router != null)
					showSpeedportView(_router.IsFritzbox == false);
				vm.PWD_Introduction_Text_Visibility.Value = Visibility.Visible;
			}
			else
			{
				vm.PWD_Field_Visibility.Value = Visibility.Visible;
				if( _router != null)
					showSpeedportView(_router.IsFritzbox == false);
				vm.PWD_Introduction_Text_Visibility.Value = Visibility.Collapsed;
			}
		}

		/// <summary>
		///   Called, when the page becomes current page.
		/// </summary>
		public override bool OnSetActive()
		{
			// Resets the username and the visibilities each time the page becomes active, so no
			// state from an earlier visit carries over.
			vm.UserName_IsChecked.Value = false;
			vm.UserName_IsChecked.Value = false;
			vm.RouterUserName.Value = "";
			vm.Username_Field_Visibility.Value = Visibility.Collapsed;
			vm.page_PWD_Hint_Text.Value = A.Load(74976);
			vm.PWD_Field_Visibility.Value = Visibility.Collapsed;
			vm.PWD_ImageSpeedPwd_Visibility.Value = Visibility.Collapsed;
			vm.UserName_Checkbox_Visibility.Value = Visibility.Collapsed;
			vm.Error.Value = CnfRouterPwdDialogueNotifications._NoError;

			// The router comes from the main state snapshot. Without a snapshot or router, _router
			// and the serial keep their previous values.
			VMDMain om2bMMMainState = _om2bMM.MainState_Snap;
			if (om2bMMMainState != null)
			{
				_router = om2bMMMainState.bestRtrVMD;
				if (_router != null)
				{
					_RtrSerialnumber = _router.SerialNumber;
					vm.pageTitel.Value = _router.ShortModelName.ToUpper() + A.Load(75116);
					if (_router.IsFritzbox)
						vm.page_PWD_Introduction_Text.Value = A.Load(75139);
					else
						vm.page_PWD_Introduction_Text.Value = A.Load(75321);
				}
			}
			return base.OnSetActive();
		}

		/// <summary>
		///   Called, when the page is shown.
		/// </summary>
		public override void OnShowPage()
		{
			base.OnShowPage();
		}

		/// <summary>
		///   Called, when the page goes inactive.
		/// </summary>
		public override bool OnKillActive()
		{
			// The page stays active when PreventKillAction returns true. CleanUp and the base call
			// run only when leaving is allowed.
			if (PreventKillAction())
				return false;
	
			CleanUp();

			return base.OnKillActive();
		}

		/// <summary>
		///   MainPage informs about MainState change.
		/// </summary>
		/// <param name = "router"> New system device data. </param>
		public void UpdateState(VMDRouter router)
		{
			// The title follows any non-null router. Error is cleared only on a change of router:
			// for example, stored serial "A" and a router with "B" clear it, the same "A" keeps
			// it, and null clears it only if a serial was recorded. Exceptions are swallowed.
			try
			{
				_router = router;
				if (router != null)
					vm.pageTitel.Value = router.ShortModelName.ToUpper() + A.Load(75116);

				if (router != null && _RtrSerialnumber != router.SerialNumber)
				{
					_RtrSerialnumber = router.SerialNumber;
					vm.Error.Value = CnfRouterPwdDialogueNotifications._NoError;
				}
				else if( router == null && string.IsNullOrEmpty(_RtrSerialnumber) == false)
				{
					_RtrSerialnumber = string.Empty;
					vm.Error.Value = CnfRouterPwdDialogueNotifications._NoError;
				}
			}
			catch (Exception)
			{
			}
		}

		#region CMD Methods

		internal void OnCMDBtn_Save_SPEEDPORT_PWD()
		{
			// Without a router nothing is checked or stored; only a message box is shown.
			if (_router == null)
			{
				_om2bMM.MessageBox(
					SafeOwner(),
					A.LoadWD("1001962"),
					A.Load(75523),
					MessageBoxButton.OK,
					MessageBoxImage.Hand);
			}
			else
			{
				VMOverlayHelpCMDParameter overlay;
				// An empty password is never sent for checking. Instead, overlay help is shown at
				// the password box.
				if (IsRouterPwdEmpty())
				{
					overlay = new VMOverlayHelpCMDParameter();
					overlay.PageID = (int)PageIDApp.Card_Network_Speed_Pwd;
					overlay.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_EmptyPWD;
					overlay.PlacementTarget = vm.UIElementPasswordbox;
					_pHelperOverlay = new HelperOverlayHelp(_PM.GetVMLMainBase(), _om2bMM as ITAHMAppModelMain);
					_pHelperOverlay.ShowLocalizedOverlayHelp(overlay, TAHMVMStatic.ViewModelFactory.LanguageResourceManager);
					return;
				}
				string routerpassword = "";
				string routeruser = "";
				var config = new RouterConfigManager();
				TR64_ReturnValues rt = TR64_ReturnValues.Error;
				routerpassword = vm.InOutSecret_RouterPWD_In.Passwd.Value;
				// A username is passed only for a Fritzbox; for other routers it stays "".
				if (_router.IsFritzbox)
				{
					if (string.IsNullOrEmpty(vm.RouterUserName.Value))
						routeruser = "";
					else
						routeruser = vm.RouterUserName.Value;
				}
				// The result selects one of three paths: Success stores the password,
				// Authorization_Error shows overlay help, and any other value shows a TR-064 error
				// message.
				rt = config.CheckRouterPWD(_PM.wndOwnable, _router, routeruser , routerpassword);
				if (rt == TR64_ReturnValues.Success)
				{
					string Fritzbox_Username = "";
					// Speedport: the password is kept in AppParam. It is written to the
					// configuration only when saving is checked, with the MAC stored only for
					// TR064_I2 routers and "" for others. TR064_I2 routers also get the
					// credentials, with a null user.
					if (!_router.IsFritzbox)
					{
						Fritzbox_Username = null;
						AppParam._Speedport_RouterPWD = vm.InOutSecret_RouterPWD_In.Passwd.Value;
						if (vm.SavePWD_IsChecked.Value)
						{
							IConfiguration iCfg = _om2bMM.GetIConfiguration();
							iCfg.Speedport_Entry_1_Device_PWD = vm.InOutSecret_RouterPWD_In.Passwd.Value;
							if (_router.IsTR064_I2)
								iCfg.Speedport_Entry_1_Device_MAC = _router.MAC;
							else
								iCfg.Speedport_Entry_1_Device_MAC = "";
						}
						if (_router.IsTR064_I2)
							_om2bMM.MisMain((mMain) =>
							{
								mMain.SetRouterCredentials(_router.MAC, new RouterCredentials() { User = null, Password = vm.InOutSecret_RouterPWD_In.Passwd.Value });
							});
					}
					else
					{
						// Fritzbox: the username stays "" unless one was entered. The password,
						// username and MAC are persisted only when saving is checked.
						if (!string.IsNullOrEmpty(vm.RouterUserName.Value))
							Fritzbox_Username = routeruser;
						AppParam._Fritzbox_Routerpwd = routerpassword;
						AppParam._Fritzbox_RouterUsername = Fritzbox_Username;
						if (vm.SavePWD_IsChecked.Value)
						{
							IConfiguration iCfg = _om2bMM.GetIConfiguration();
							iCfg.Fritzbox_Entry_1_Device_MAC = _router.MAC;
							iCfg.Fritzbox_Entry_1_Device_PWD = routerpassword;
							iCfg.Fritzbox_Entry_1_Device_Username = Fritzbox_Username;
						}
					}
					((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards();
				}
				else if (rt == TR64_ReturnValues.Authorization_Error)
				{
					// The entered password is cleared. The special-character topic applies only to
					// non-Fritzbox routers. When a username was given, the topic changes to the
					// password-or-username one and the overlay is placed at the user checkbox.
					overlay = new VMOverlayHelpCMDParameter();
					overlay.PageID = (int) PageIDApp.Card_Network_Speed_Pwd;
					vm.InOutSecret_RouterPWD_In.Passwd.Value = null;
					vm.InOutSecret_RouterPWD_In.PasswordExists.Value = true;
					if (config.PwdContainsSpecialChar(routerpassword) && !_router.IsFritzbox)
						overlay.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_SpecialChars;
					else
					    overlay.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD;

					if (string.IsNullOrEmpty(routeruser))
						overlay.PlacementTarget = vm.UIElementPasswordbox;
					else
					{
						overlay.OverlayHelpTopic = OverlayHelpTopic.Overlay_Card_Network_Speed_Pwd_Wrong_RouterPWD_or_Username;
						overlay.PlacementTarget = vm.UIElementUserCheckbox;
					}
					_pHelperOverlay = new HelperOverlayHelp(_PM.GetVMLMainBase(), _om2bMM as ITAHMAppModelMain);
					_pHelperOverlay.ShowLocalizedOverlayHelp(overlay, TAHMVMStatic.ViewModelFactory.LanguageResourceManager);
					vm.Error.Value = CnfRouterPwdDialogueNotifications._WrongPassword;
					// Raises the update explicitly, so the wrong-password error is signalled even
					// if Error already held that value.
					vm.Error.ForcePropertyUpdate();
				}
				else
				{
					config.ShowTR064Errormessage(SafeOwner(), A.Load(75691), rt);
				}
			}
		}

		/// <summary>
		/// Shows the password field in place of the introduction and moves focus to the password
		/// box.
		/// </summary>
		internal void OnCMDBtn_Show_Pw_Field()
		{
			vm.PWD_Field_Visibility.Value = Visibility.Visible;

			if (_router != null)
			{
				showSpeedportView(_router.IsFritzbox == false);
			}

			vm.PWD_Introduction_Text_Visibility.Value = Visibility.Collapsed;
			bool b = vm.UIElementPasswordbox.Focus();
		}
		
		/// <summary>
		/// Returns to the introduction state and hides the router image and the username checkbox.
		/// </summary>
		internal void OnCMDBtn_Close_SPEEDPORT_PWD_Field()
		{
			vm.PWD_Field_Visibility.Value = Visibility.Collapsed;
			vm.PWD_Introduction_Text_Visibility.Value = Visibility.Visible;
			vm.PWD_ImageSpeedPwd_Visibility.Value = Visibility.Collapsed;
			vm.UserName_Checkbox_Visibility.Value = Visibility.Collapsed;
		}


		#endregion

		#region BlockClosing

		/// <summary>
		/// Does nothing once the user has chosen to ignore unsaved changes. Otherwise it turns on
		/// blocking, with HandleClosingBlocked as the callback.
		/// </summary>
		private void wrap_BlockClosing()
		{
			if (ignore_unsaved_changes)
				return;

			killblocking = true;
			BlockClosing(HandleClosingBlocked);
		}
		private void wrap_FreeClosing()
		{
			killblocking = false;
			FreeClosing();
		}
		/// <summary>
		/// Returns false when blocking is off, or when the user cancels the dialog, which also
		/// frees closing and ignores later blocking. Returns true for any other dialog result, or
		/// when a dialog is already open.
		/// </summary>
		private bool PreventKillAction()
		{
			if (ignore_unsaved_changes == false)
				if (killblocking)
				{
					if (isshowBlockDlg == false)
					{
						isshowBlockDlg = true;
						try
						{
							if (DlgOM_om_exit_overlayResult.Canceled == DlgOM_om_exit_overlay.Show(SafeOwner()))
							{
								wrap_FreeClosing();
								ignore_unsaved_changes = true;
								return false;
							}
							else
								return true;
						}
						finally
						{
							isshowBlockDlg = false;
						}
					}
					return true;
				}
			return false;
		}
		#endregion
		public void CleanUp()
		{

		}

		private bool IsHttpInetAvailable()
		{
			// A null result from MisMain counts as false.
			return _om2bMM.MisMain(misMain => misMain.IsHttpInetAvailable()) ?? false;
		}

		private bool IsRouterPwdEmpty()
		{
			if (vm.InOutSecret_RouterPWD_In.Passwd.Value == null || vm.InOutSecret_RouterPWD_In.Passwd.Value.Length == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns false only for null, so an empty string gives true.
		/// </summary>
		private bool CheckLengthOfRouterPwd()
		{
			if (vm.InOutSecret_RouterPWD_In.Passwd.Value == null)
				return false;
			
			return true;
		}

		/// <summary>
		/// Shows the same exit dialog as PreventKillAction, but only when blocking is reported.
		/// Exceptions are logged and rethrown, and the dialog flag is reset in every case.
		/// </summary>
		private void HandleClosingBlocked(bool isBlock)
		{
			if (!isBlock)
				return;

			if (isshowBlockDlg == false)
			{
				isshowBlockDlg = true;
				try
				{
					if (DlgOM_om_exit_overlayResult.Canceled == DlgOM_om_exit_overlay.Show(SafeOwner()))
					{
						wrap_FreeClosing();
						ignore_unsaved_changes = true;
					}
				}
				catch (Exception err)
				{
					OutputHelper.WriteLine(string.Format("OM_DesignTemplate_X: om_exit_overlay: Exception: Debug/Save data: {0}", err));
					throw;
				}
				finally
				{
					isshowBlockDlg = false;
				}
			}
		}
	}
}
