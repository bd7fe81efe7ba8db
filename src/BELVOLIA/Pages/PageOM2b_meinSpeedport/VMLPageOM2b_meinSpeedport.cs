/*
 * Runs a page that shows one of three cards (details, devices, WLAN) in a center frame, chosen
 * from a three-entry top menu. The card objects live in a VMLMeinSpeedportManageApp that is
 * created in OnInitPage and torn down in OnCleanupPage. OnSetActive takes the gateway router from
 * the main-state snapshot, keeps it in _router, and then refreshes the card, the menu enable
 * states and the details menu text on the GUI dispatcher. It subscribes to main-state and
 * configuration events, and OnKillActive removes each of them, so the two methods must stay
 * paired. When the view has loaded, Pageloaded chooses the first card from the selection index or
 * from a deeplink in the page parameter.
 */
#region # using *.*
using System;
using System.Windows;

using MCommon;

using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using ObmeRia.MView.DatabindingHelper;

using BELVOLIA.Main;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual;
#endregion

namespace BELVOLIA.Pages.PageOM2b_meinSpeedport
{
	internal class VMLPageOM2b_meinSpeedport : VML_OM2b_FullPageBase<VMLPageOM2b_meinSpeedport, VMPageOM2b_meinSpeedport>
	{
		public VMLPageOM2b_meinSpeedport()
			: base(PageIDApp.PageOM2b_meinSpeedport)
		{
		}

		/// <summary>
		/// Card manager. Almost every method dereferences it without a null check, so OnInitPage
		/// must run before any of them.
		/// </summary>
		private VMLMeinSpeedportManageApp _vmlMeinSpeedportManageApp;
		/// <summary>
		/// Last known gateway router. FindSaveActiveRouterOnBestRoute only overwrites it with a
		/// non-null value, so a state without a router keeps the previous one.
		/// </summary>
		private VMDRouter _router;
		private string _RouterSerialNumber;
		private IConfiguration _iconfig;

		public override void OnInitPage()
		{
			base.OnInitPage();

			// The manager gets this page as its owner before Create builds its cards.
			_vmlMeinSpeedportManageApp = new VMLMeinSpeedportManageApp(this);
			bool _opretVMS = _vmlMeinSpeedportManageApp.Create();
		}
		public override void OnCleanupPage()
		{
			bool _b = _appxWindowHandling.UnregisterQueryCancelTarget(this);
			CleanUp();
			bool _opcl = _vmlMeinSpeedportManageApp.Cleanup(true);
			base.OnCleanupPage();
		}

		public void UpdateMenu()
		{
			OM2MenuItem entry = vm.MenuEntryList.Value.Find(item2 => item2.MenuText == vm.MENU_ENTRY_TEXT_DETAIL_Router || item2.MenuText == vm.MENU_ENTRY_TEXT_DETAIL);
			var gwRouter = this._om2bMM.MainState_Snap.bestRtrVMD;
			if (gwRouter != null && entry != null)
			{
				if (gwRouter.IsFritzbox)
				{
					entry.mvMenuText.Value = R.B(68064);
				}
				else
				{
					entry.mvMenuText.Value = R.B(68093);
				}				
			}
		}

		/// <summary>
		/// Init_VM_Resources comes first because OnShowPage reads the background brush it builds.
		/// _iconfig must be assigned before the event subscriptions below and before
		/// UpdateTopNavigationBar reads it.
		/// </summary>
		public override bool OnSetActive()
		{
			vm.Init_VM_Resources();
			_iconfig = _om2bMM.GetIConfiguration();
			vm.pageTitel.Value = R.B(65387);
			vm.selectionIndex.Value = 0;
			_om2bMM.GetMainStateMgmt().MainStateChanged += VMLPageOM2b_main_OnlineStateChanged;

			var main = this._om2bMM.MainState_Snap;
			if (main != null)
			{
				// Stores the snapshot's best router, or keeps the earlier one if the snapshot has
				// none.
				bool _jr = FindSaveActiveRouterOnBestRoute(R.B(68128), main.bestRtrVMD);

				// The card, navigation bar and menu refresh all run together through the GUI
				// dispatcher.
				_doOnGuiDispatcher.Invoke(delegate
				{
					UpdateCardsAndFrameVisibility();

					UpdateTopNavigationBar();
					UpdateMenu();
				});// Purpose="update GUI from background worker"
			}


			// Activation is passed on to the card that is currently shown, if there is one.
			VMLPageBase _vmlPageBase = _vmlMeinSpeedportManageApp.GetActivePage();
			if (_vmlPageBase != null)
				_vmlPageBase.OnSetActive();

			// Every activation adds these handlers again. Without the matching removal in
			// OnKillActive, each handler would run once for every earlier activation.
			_iconfig.Speedport_Entry_1_Device_PWDChanged += _iconfig_Speedport_Entry_1_Device_PWDChanged;
			_iconfig.Fritzbox_Entry_1_Device_Data_Changed += _iconfig_Fritzbox_Entry_1_Device_Data_Changed;			

			return base.OnSetActive();
		}

		/// <summary>
		/// Only the enable states of the menu entries depend on this configuration data, so only
		/// the navigation bar is refreshed.
		/// </summary>
		private void _iconfig_Fritzbox_Entry_1_Device_Data_Changed(object sender, EventArgs e)
		{
			_doOnGuiDispatcher.Invoke(delegate
			{
				UpdateTopNavigationBar();
			});
		}

		private void _iconfig_Speedport_Entry_1_Device_PWDChanged(object sender, EventArgs e)
		{
			_doOnGuiDispatcher.Invoke(delegate
			{
				UpdateTopNavigationBar();
			});
		}

		public override void OnShowPage()
		{
			vm.MainPage.Background = vm.imgBrushDefaultPageBackground;
			UpdateTopNavigationBar();
			UpdateMenu();

			base.OnShowPage();            
		}
		public override bool OnKillActive()
		{
			// Leaving the page is refused while the Manual card reports a router action in
			// progress. In that case the method returns early, so the subscriptions and resources
			// stay in place for the page that remains active. The cast depends on the active page
			// ID matching that card type.
			if (_vmlMeinSpeedportManageApp.GetActivePageID() == (int)PageIDApp.Card_MeinSpeedport_Manual &&
				((VMLCard_MeinSpeedport_Manual)_vmlMeinSpeedportManageApp.GetActivePage()).isRouteractioninProgress())
				return false;

			VMLPageBase _vmlPageBase = _vmlMeinSpeedportManageApp.GetActivePage();
			if (_vmlPageBase != null)
				_vmlPageBase.OnKillActive();

			// Removes the three subscriptions that OnSetActive added.
			_om2bMM.GetMainStateMgmt().MainStateChanged -= VMLPageOM2b_main_OnlineStateChanged;
			_iconfig.Fritzbox_Entry_1_Device_Data_Changed -= _iconfig_Fritzbox_Entry_1_Device_Data_Changed;
			_iconfig.Speedport_Entry_1_Device_PWDChanged -= _iconfig_Speedport_Entry_1_Device_PWDChanged;
			
			// Drops the background brush. The next OnSetActive builds a new one.
			vm.Free_VM_Resources();
			return base.OnKillActive();
		}


		/// <summary>
		/// Returns false when the manager's non-final cleanup reports a failure.
		/// </summary>
		private bool CleanUp()
		{
			bool b = true;

			if (!_vmlMeinSpeedportManageApp.Cleanup(false))
			{
				b = false;
			}
			return b;
		}
		/// <summary>
		/// The frame is only tested for null and is not passed on. The router handed to the manager
		/// may be null.
		/// </summary>
		private void SetUpdateCardTo(PageIDApp id, VMLMeinSpeedportManageApp manag, System.Windows.Controls.Frame frame, VMDRouter _router)
		{
			if (frame != null)//interessanter weise ist das frame NULL in der erste page navigation bzw. muss erst aufgeklappt werden.
			{
				manag.UpdateCurrentCard(id, _router);
			}
		}
		/// <summary>
		/// Compares the active page ID with each of the three card IDs and updates only the card
		/// that matches. For the Manual card, when the router has IsTR64Router set and IsFritzbox
		/// unset, a support-state request goes through MisMain before the card update. The device
		/// ID is copied first, so the request uses the router known at this moment even if _router
		/// changes later.
		/// </summary>
		private void UpdateCardsAndFrameVisibility()
		{
			if (_vmlMeinSpeedportManageApp.GetActivePageID() == (int)PageIDApp.Card_MeinSpeedport_Devices)
			{
				SetUpdateCardTo(PageIDApp.Card_MeinSpeedport_Devices, this._vmlMeinSpeedportManageApp, vm.frameCardCenter, _router);
			}
			if (_vmlMeinSpeedportManageApp.GetActivePageID() == (int)PageIDApp.Card_MeinSpeedport_Manual)
			{
				if (_router != null)
				{
					if (_router.IsTR64Router && !_router.IsFritzbox)
					{
						//erst Datenanfrage anschieben, BackgroundThread, und am Ende aktuallisieren
						string Device_ID = _router.DeviceID;
						_doOnGuiDispatcher.Invoke(delegate
						{
							this._om2bMM.MisMain((mMain) =>
							{
								mMain.ForceRouterAcquireEasySupportState(Device_ID);
							});
						});
					}
				}
				SetUpdateCardTo(PageIDApp.Card_MeinSpeedport_Manual, this._vmlMeinSpeedportManageApp, vm.frameCardCenter, _router);
			}
			if (_vmlMeinSpeedportManageApp.GetActivePageID() == (int)PageIDApp.Card_MeinSpeedport_WLAN)
			{
				SetUpdateCardTo(PageIDApp.Card_MeinSpeedport_WLAN, this._vmlMeinSpeedportManageApp, vm.frameCardCenter, _router);
			}
		}

		/// <summary>
		/// A gateway router is read from the snapshot only when the new state reports one.
		/// Otherwise null is passed, which keeps the stored _router. The GUI refresh runs only
		/// while some router is known.
		/// </summary>
		private void VMLPageOM2b_main_OnlineStateChanged(object sender, VMDMainStateEventArgs e)
		{
			string _router_SN = _RouterSerialNumber;
			string _busyGettingBestRouterValue = R.B(68147);
			VMDRouter gwRouter =
				e._newState.HasGatewayRouter() ? this._om2bMM.MainState_Snap.bestRtrVMD : null;
			FindSaveActiveRouterOnBestRoute(_busyGettingBestRouterValue, gwRouter);

			if (_router != null)
			{
				_RouterSerialNumber = _router.SerialNumber;
				_doOnGuiDispatcher.Invoke(delegate
				{
					UpdateCardsAndFrameVisibility();

					UpdateTopNavigationBar();
					UpdateMenu();
				});// Purpose="update GUI from background worker"
			}		


		}//eof void VMLPageOM2b_main_OnlineStateChanged(object sender, VMDMainStateEventArgs e)

		/// <summary>
		/// The WLAN entry is enabled only when all of these hold: the best connection is WLAN, a
		/// router is known, AppParam holds a password for that router type, and the configured SSID
		/// equals the connection's SSID. Example: IsFritzbox is set, _Fritzbox_Routerpwd is
		/// non-empty, and the SSIDs match, so the entry is enabled; with a different SSID it is
		/// disabled. With no best connection the WLAN entry is left unchanged. The devices entry
		/// changes only for IsFritzbox routers and is disabled while RequiresCredentials is set.
		/// </summary>
		private void UpdateTopNavigationBar()
		{
			var wlanMenuItem = vm.MenuEntryList.Value.Find(item => item.MenuText == vm.MENU_ENTRY_TEXT_WLAN);
			var conn = this._om2bMM.MainState_Snap.bestConnVMD;

			if (conn != null)
			{
				if (conn.IsWlan)
				{
					//turn off if there is no PWD yet
					if (_router != null && (
						(!string.IsNullOrEmpty(AppParam._Speedport_RouterPWD) && !_router.IsFritzbox) || 
						(!string.IsNullOrEmpty(AppParam._Fritzbox_Routerpwd) && _router.IsFritzbox))
						)
					{
						//if WLAN was not yet reconfigured - enable speedport_wlan entry in selection bar
						if (this._iconfig.MeinSpeedport_WLANSSID == conn.WLANSSID)
							wlanMenuItem.isEnabled = true;
						else
							wlanMenuItem.isEnabled = false;
					}
					else
					{
						wlanMenuItem.isEnabled = false;
					}
				}
				else
				{
					wlanMenuItem.isEnabled = false;
				}
			}

			if (_router != null)
			{
				if (_router.IsFritzbox)
				{
					//disable devices and enable details when there is no PW for FritzBox
					var deviceMenuItem = vm.MenuEntryList.Value.Find(item => item.MenuText == vm.MENU_ENTRY_TEXT_DEVICES);
					if(_router.RequiresCredentials)
						deviceMenuItem.isEnabled = false;
					else
						deviceMenuItem.isEnabled = true;
				}
			}					
					
		}

		#region navigation

		#region navigation core methods
		/// <summary>
		/// Indexes 0, 1 and 2 follow the order of MenuEntryList and the selectionIndex values that
		/// the navigate methods set. Any other value is ignored.
		/// </summary>
		internal void navigateToPageForTheSelectedIndex(int selectedMenuEntryiD)
		{
			switch (selectedMenuEntryiD)
			{
				case 0:
					navigateToSpeedportDetails();
					break;
				case 1:
					navigateToSpeedportDevices();
					break;
				case 2:
					navigateToSpeedportWLAN();
					break;
			}
		}
		
		/// <summary>
		/// Example: with null passed and _router already set, _router is kept, its serial number is
		/// stored again, and the method returns true. It returns false only when no router has ever
		/// been stored.
		/// </summary>
		private bool FindSaveActiveRouterOnBestRoute(string label, VMDRouter gatewayRouter)
		{
			bool b = false;
			if (gatewayRouter != null)                {_router = gatewayRouter;}
			if (_router != null)                      {_RouterSerialNumber = _router.SerialNumber; b = true;}
			return b;
		}
		#endregion navigation core methods

		/// <summary>
		/// Matches on mvMenuText, the text UpdateMenu rewrites, and accepts either of its two
		/// values. Setting selectionIndex afterwards pushes the index to the top navigation control
		/// through the view model's PropertyChanged handler.
		/// </summary>
		internal void navigateToSpeedportDetails()
		{
			foreach (var entry in vm.MenuEntryList.Value)
			{
				if (entry.mvMenuText.Value == vm.MENU_ENTRY_TEXT_DETAIL ||
					entry.mvMenuText.Value == vm.MENU_ENTRY_TEXT_DETAIL_Router)
				{
					vm.SetMenuSelection(entry);
					break;
				}
			}

			setCenterCardTo(PageIDApp.Card_MeinSpeedport_Manual);
			vm.selectionIndex.Value = 0;
		}

		internal void navigateToSpeedportDevices()
		{
			foreach (var entry in vm.MenuEntryList.Value)
			{
				if (entry.MenuText == vm.MENU_ENTRY_TEXT_DEVICES)
				{
					vm.SetMenuSelection(entry);
					break;
				}
			}

			setCenterCardTo(PageIDApp.Card_MeinSpeedport_Devices);
			vm.selectionIndex.Value = 1;
		}

		internal void navigateToSpeedportWLAN()
		{
			foreach (var entry in vm.MenuEntryList.Value)
			{
				if (entry.MenuText == vm.MENU_ENTRY_TEXT_WLAN)
				{
					vm.SetMenuSelection(entry);
					break;
				}
			}
			setCenterCardTo(PageIDApp.Card_MeinSpeedport_WLAN);
			vm.selectionIndex.Value = 2;
		}
		
		/// <summary>
		/// The previous active ID is read before SetActivePage, so the frame is refilled only when
		/// the card actually changes. Asking for the card that is already shown just sets it active
		/// again.
		/// </summary>
		private void setCenterCardTo(PageIDApp id)
		{
			int? swId = this._vmlMeinSpeedportManageApp.GetActivePageID();

			var _setActivePage = this._vmlMeinSpeedportManageApp.SetActivePage((int)id);

			if (swId != (int)id)
			{
				FillPageFrame(id, vm.frameCardCenter);
			}
		}

		#endregion navigation



		/// <summary>
		/// Called through the view model from the view's Loaded event. A non-zero selection index,
		/// for example 2, switches to that card. After that the deeplink, if any, is applied.
		/// </summary>
		public void Pageloaded()
		{
			if (_router != null)
			{
				if (_router.IsTR64Router && !_router.IsFritzbox)
				{
					//erst Datenanfrage anschieben, BackgroundThread, und am Ende aktuallisieren
					string Device_ID = _router.DeviceID;
					_doOnGuiDispatcher.Invoke(delegate
					{
						this._om2bMM.MisMain((mMain) =>
						{
							mMain.ForceRouterAcquireEasySupportState(Device_ID);
						});
					});
				}
			}

			if (vm.selectionIndex.Value != 0)
			{
				// Screenshot spy switch navigation
				this.navigateToPageForTheSelectedIndex(vm.selectionIndex.Value);
			}

			// A deeplink is reset to PageIDApp.nothing as soon as it is used, so a later load does
			// not repeat it. Any other value, including nothing, selects the Manual card.
			if (_param != null)
			{
				// Deeplink switch navigation				
				var _OM2b_PageSwitch_deeplink = ((LORRAVEXAppParameter)this._param)._OM2b_PageSwitch_deeplink;
				switch (_OM2b_PageSwitch_deeplink)
				{
					case PageIDApp.Card_MeinSpeedport_WLAN:
					{ ((LORRAVEXAppParameter)this._param)._OM2b_PageSwitch_deeplink = PageIDApp.nothing; this.navigateToSpeedportWLAN();break; }
					case PageIDApp.Card_MeinSpeedport_Devices:
					{ ((LORRAVEXAppParameter)this._param)._OM2b_PageSwitch_deeplink = PageIDApp.nothing; this.navigateToSpeedportDevices();break; }				
					default:
						{ this.setCenterCardTo(PageIDApp.Card_MeinSpeedport_Manual); break; }
				}
			}
			else			
			{this.setCenterCardTo(PageIDApp.Card_MeinSpeedport_Manual);}
		}
	}
}//eof namespace BELVOLIA.Pages.PageOM2b_meinSpeedport
