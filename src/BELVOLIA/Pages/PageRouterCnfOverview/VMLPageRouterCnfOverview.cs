/*
 * Builds and maintains the router list for a router configuration overview page and derives the
 * page's title, selection, visibilities and button caption from it. On activation the page fills
 * `vm.Router` with detected TR-64 routers and subscribes to router and adapter change events; on
 * deactivation it unsubscribes, clears the list and drops its model references. Both event
 * handlers post their work to the GUI dispatcher, edit `vm.Router` and then call
 * `SetPageTitleAndSelection`. That method also adds a synthesized non-TR-64 entry for the active
 * default gateway when no listed router matches it. Shared state between these paths includes
 * `vm.Router`, `mvRouterActiveGateway`, `ShowActiveOnce`, `misMain` and the in-progress flag.
 */
using System;
using System.Windows;

namespace BELVOLIA.Pages.PageRouterCnfOverview
{
  /// <summary>
  /// Page logic behind the view model returned by `vm`; each lifecycle override does its own work
  /// first and then forwards to the matching `PageCalled*` helper of the base class.
  /// </summary>
  class VMLPageRouterCnfOverview : ObmeRia.MView.BaseClasses.VMLPageBase
  {
    /// <summary>
    /// we return info of first signaled active (and eventually) detected router
    /// </summary>
    private bool ShowActiveOnce { get; set; }

    /// <summary>
    /// Each access calls `GetVM`, so the long `vm.SelectedNetworkDevice.Value.Value` chains below
    /// re-read it every time.
    /// </summary>
    public VMPageRouterCnfOverview vm
    {
      get { return GetVM<VMPageRouterCnfOverview>(); }
    }
    
    /// <summary>
    /// Set in `OnSetActive` and reset to null in `OnKillActive`, so it is non-null only while the
    /// page is active and the application implements the model interface.
    /// </summary>
    ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = null;

    /// <summary>
    /// Kept so `OnKillActive` can unsubscribe from the same object the handlers were attached to.
    /// </summary>
    MCommon.MInfraISClientInfoCBImpl misCB = null;

		/// <summary>
		/// Read by both event handlers and `UpdateAdditionalInformation`; they check it for null
		/// because callbacks already queued on the dispatcher can still run after `OnKillActive`
		/// cleared it.
		/// </summary>
		MCommon.MInfraISClientInfoMain misMain = null;

		/// <summary>
		/// Receives the result of `ForceTermination` or `RequestConnection` from the
		/// connect/disconnect worker.
		/// </summary>
		Fendavel.RtrAgent.TRtrAgentDoXXXEventArgs RouterResultArgs = null;

		/// <summary>
		/// The list entry that represents the active default gateway: either a router whose
		/// `LocalIP` matched the gateway IP, or the synthesized entry. It lets
		/// `SetPageTitleAndSelection` drop the synthesized entry when the gateway changes.
		/// </summary>
		ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter> mvRouterActiveGateway = null;

		/// <summary>
		/// While true, `SetPageTitleAndSelection` leaves the connect/disconnect button caption
		/// untouched.
		/// </summary>
		bool _ConnectDisconnectInProgress = false;

		/// <summary>
		/// Password taken from the dialog in `WrongRouterPWD` and handed to `SetRouterCredentials`
		/// by the worker.
		/// </summary>
		string _RouterConfigPwd = string.Empty;

		bool _RequestConnect = true;

		/// <summary>
		/// Gateway IP seen on an earlier call of `SetPageTitleAndSelection`, used to notice a
		/// gateway change between calls.
		/// </summary>
		string strDefaultIPGatewayOld = string.Empty;
		
		public VMLPageRouterCnfOverview()
		{
    }

    /// <summary>
    /// This method is called, before this page of a page group will be activated. Here you 
    /// should initialize all data context fields which are required to display this page.
    /// </summary>
    /// <returns>true, if page wants to be activated, false if not</returns>
    public override bool OnSetActive()
    {
      // Cleared first so that reactivating the page rebuilds the list instead of appending to
      // entries from an earlier activation.
      vm.Router.Clear();

      // If the application does not implement the model interface, the cast yields null and the
      // page activates with an empty list.
      lorravexAppModelMain = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
      if (lorravexAppModelMain != null)
      {
        misCB = lorravexAppModelMain.GetMInfraISClientInfoCBImpl();
        if (misCB != null)
        {
          // Both handlers only queue work on the GUI dispatcher, so list changes happen on the UI
          // thread in posting order.
          misCB.InfoCMIOB_TR64Router_Changed += new System.EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_TR64Router>>(misCB_InfoCMIOB_TR64Router_Changed);
          misCB.InfoCMIOB_Adapter_Changed += new System.EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_Adapter>>(misCB_InfoCMIOB_Adaper_Changed);
        }

        misMain = lorravexAppModelMain.GetMInfraISClientInfoMain();
				if (misMain != null)
				{
					// The returned flag is not checked; the router array below is read whether or
					// not the request succeeded.
					bool res = misMain.ForceRtrDeviceInfoDataForAllActiveRouter();

					// One timestamp is shared by every entry built in this pass. The TR-64 handler
					// later compares it with `DeviceInfo.LastDataRead` to decide whether the AAK
					// message may be shown yet.
					DateTime dtnow = DateTime.Now;
					Fendavel.MInfraIS2.Info.CMIOB_TR64Router[] arr = misMain.GetTR64RouterObjects();
					if (arr != null)
					{
						foreach (Fendavel.MInfraIS2.Info.CMIOB_TR64Router tr64 in arr)
						{
							// Only routers in the Detected visibility state become list entries;
							// the others are ignored until a change event reports them.
							if (tr64._Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
							{
                ObmeRia.MView.VMDRouter mvrouter = new ObmeRia.MView.VMDRouter();
								mvrouter.FillFromCMIOB_TR64Router(tr64);								

								Fendavel.MInfraIS2.Info.CMIOB_Adapter[] arrad = misMain.GetAdapterList();
								if (arrad != null)
								{
									foreach (Fendavel.MInfraIS2.Info.CMIOB_Adapter adapter in arrad)
									{

										if (adapter.AdapterState != Fendavel.MInfraIS2.Info.AdapterStateValues.HardwareRemoved)
											continue;

										// The first adapter whose `DeviceID` equals the router's
										// last-seen adapter reference supplies the adapter data;
										// `break` keeps that first match.
										if (adapter.DeviceID == tr64.DeviceIDAdapterLastSeen_Ref)
										{
											mvrouter.FillFromCMIOB_Adapter(adapter);
											break;
										}										
									}
								}

								mvrouter.AAKProvisioningHelperTimeStamp = dtnow;

                ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter> mviewNew = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter>(mvrouter);
                vm.Router.Add(mviewNew);

                // These flags are set per detected router as it is added.
                // `SetPageTitleAndSelection` recomputes them afterwards for the selected entry.
                vm.VisibilityActiveRouter.Value = System.Windows.Visibility.Visible;

                if (mvrouter.IsHybridTR64Router == true)
                {
                  vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Collapsed;
                  vm.VisibilityHybridTR64Router.Value = System.Windows.Visibility.Visible;
                }
                else
                {
                  vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Visible;
                }
							}
						}
					}

					// Runs only when `misMain` is available, after the whole list is built, so
					// counting and default selection see every detected router.
					SetPageTitleAndSelection();
				}

				// Called even when `misMain` is null; in that case it returns early for a TR-64
				// selection without requesting data.
				UpdateAdditionalInformation();
      }

      return PageCalledOnSetActive(this);
    }

    /// <summary>
    /// This method is called, before this page of a page group will be deactivated. Here the
    /// data context fields should be checked, if they need to be stored.
    /// </summary>
    /// <returns>true, if page wants to be deactivated, false if not</returns>
    public override bool OnKillActive()
    {
			// Removing with a freshly created delegate works because C# delegate removal matches
			// on target object and method, so this detaches the handlers added in `OnSetActive`.
			if (misCB != null)
			{
        misCB.InfoCMIOB_TR64Router_Changed -= new System.EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_TR64Router>>(misCB_InfoCMIOB_TR64Router_Changed);
        misCB.InfoCMIOB_Adapter_Changed -= new System.EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_Adapter>>(misCB_InfoCMIOB_Adaper_Changed);
      }

			// The list is emptied on deactivation, so any dispatcher callback still pending
			// afterwards works against an empty list.
			vm.Router.Clear();

      lorravexAppModelMain = null;
      misCB = null;
      misMain = null;


      return PageCalledOnKillActive(this);
    }


    /// <summary>
    /// This method is called, when the containing page group has completed all initializations, 
    /// has loaded all its contained pages and is ready to get displayed.
    /// </summary>
    public override void OnInitPage()
    {
      base.OnInitPage();

      PageCalledOnInitPage(this);
    }

    /// <summary>
    /// This method will be called, when this page is shown to the user.
    /// </summary>
    public override void OnShowPage()
    {
      PageCalledOnShowPage(this);
    }
    
    /// <summary>
    /// This method will be called, when this page will be hidden from the user.
    /// </summary>
    public override void OnHidePage()
    {
      PageCalledOnHidePage(this);
    }

    /// <summary>
    /// This method will be called before the containing page group will be destroyed.
    /// </summary>
    public override void OnCleanupPage()
    {
      PageCalledOnCleanupPage(this);
    }

    /// <summary>
    /// This method is called for each page of a page group, if the Cancel button is pressed.
    /// </summary>
    /// <returns>true, if the page could be canceled, false, if not</returns>
    public override bool OnQueryIsModified()
    {
      return PageCalledOnQueryIsModified(this);
    }

    /// <summary>
    /// This method is called to check, if all contained pages could be finished.
    /// If anyone returns false, the complete page will be canceled. If anyone
    /// opens a message box, the result of that will be returned by OnCancel.
    /// </summary>
    public override bool OnQueryCancel()
    {
      return PageCalledOnQueryCancel(this);
    }

    /// <summary>
    /// This method is called, if all pages agreed the cancel operation.
    /// </summary>
    public override void OnCancel()
    {
      PageCalledOnCancel(this);
    }


    /// <summary>
    /// Recomputes the page state from `vm.Router` and the current default gateway. It counts
    /// routers that are signaled and in the Active visibility state, takes the first of them as the
    /// default selection, and adds a synthesized entry for the gateway when no router matches it.
    /// It then sets visibilities, the button caption, combo enablement and the title. Every path
    /// that changes the list calls it afterwards.
    /// </summary>
    private void SetPageTitleAndSelection()
    {

			int routercount = 0;

			string selectedRouterModelName = null;
			ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter> routerSelection = null;

			Fendavel.MInfraIS2.Info.CMIOB_Adapter AdapterRelevantForActiveDefaultGateway = null;
			Fendavel.MInfraIS2.Info.CMIOB_IPMac ipMacRelevantForActiveDefaultGateway = null;
			Fendavel.MInfraIS2.Info.CMIOB_Connection cmConnectionRelevantForActiveDefaultGateway = null;
			bool bIsFritzbox = false;

			bool bIsActiveDefaultGatewayIsValid = false;
			string strDefaultIPGateway = string.Empty;

			ObmeRia.Model.ITAHMAppModelMain misConAdapterHLP = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
			if (misConAdapterHLP != null)
			{
				//Active Default Gateway IP
				bIsActiveDefaultGatewayIsValid = misConAdapterHLP.GetMInfraISClientInfoMain().GetActiveDefaultGatewayInfo(
 				 out strDefaultIPGateway,
 				 out AdapterRelevantForActiveDefaultGateway,
 				 out cmConnectionRelevantForActiveDefaultGateway,
 				 out ipMacRelevantForActiveDefaultGateway,
 				 out bIsFritzbox
				 );
				// On the first call with a valid gateway, only the IP is remembered. On later
				// calls, a changed IP drops the previous gateway entry if it was synthesized.
				// Example: the gateway moves from A to B; the synthesized entry for A is removed,
				// no router matches B in the loop, and a new entry for B is built below.
				if (bIsActiveDefaultGatewayIsValid)
				{
					if (mvRouterActiveGateway == null)
						//Remember default gateway
						strDefaultIPGatewayOld = strDefaultIPGateway;
					else
					{
						//Check known gateqay
						if (!strDefaultIPGateway.Equals(strDefaultIPGatewayOld))
						{
							//Remove from tr64 list
							strDefaultIPGatewayOld = strDefaultIPGateway;
							if (mvRouterActiveGateway.Value.IsTR64Router == false)
							{
								bool bres = vm.Router.Remove(mvRouterActiveGateway);
							}
						}
					}
				}
			}
	
			bool boolActiveGatewayFound = false;
			// Locks the collection object itself; the adapter and TR-64 handlers lock the same
			// object while enumerating.
			lock (vm.Router)
			{
				foreach (var routerMView in vm.Router)
				{
					// Entries that are null, not signaled or not in the Active visibility state
					// count neither toward `routercount` nor as a selection candidate.
					if (routerMView.Value == null)
						continue;

          if (!routerMView.Value.IsSignaled)
            continue;

          //ignore lost routers
          if (routerMView.Value.VisibilityState != ObmeRia.MView.MVRouterVisibility.Active)
            continue;
					
					routercount++;
						
					// The first qualifying entry in list order becomes the default selection, so
					// list order decides which router is preselected.
					if (routerSelection == null)
					{
						selectedRouterModelName = routerMView.Value.ModelName;
						routerSelection = routerMView;
					}
						
					if (bIsActiveDefaultGatewayIsValid == true)
					{
						// When several entries carry the gateway IP, the last one in list order
						// ends up in `mvRouterActiveGateway`.
						if (routerMView.Value.LocalIP.Equals(strDefaultIPGateway))
						{
							mvRouterActiveGateway = routerMView;
							boolActiveGatewayFound = true;
						}
					}
						
				}//end foreach
			}//end lock


			// A synthesized entry is created only when the gateway is valid, no listed router
			// carried its IP, and the gateway's IP/MAC record is itself Detected.
			if ((bIsActiveDefaultGatewayIsValid==true) &&
				(boolActiveGatewayFound== false) &&
				(ipMacRelevantForActiveDefaultGateway!=null) &&
				(ipMacRelevantForActiveDefaultGateway.Visibility== Fendavel.MInfraIS2.Info.Visibility.Detected)  
			   )
			{
				ObmeRia.MView.VMDRouter mvrouter = new ObmeRia.MView.VMDRouter();
				mvrouter.IsSignaled = true;
				mvrouter.IsTR64Router = false;
				mvrouter.IsDetected = true;
				mvrouter.FillFromCMIOB_Adapter(AdapterRelevantForActiveDefaultGateway);				
				mvrouter.VisibilityState = ObmeRia.MView.MVRouterVisibility.Active;	
					
				
				mvrouter.IsLTERouter = false;
				mvrouter.DeviceID = AdapterRelevantForActiveDefaultGateway.DeviceID;
				mvrouter.LocalIP = strDefaultIPGateway;
				// The MAC text comes from `ToString()` on the MAC object, matching the
				// `ToString()` form the TR-64 handler compares against for entries without a
				// `BaseObID`.
				mvrouter.MAC = ipMacRelevantForActiveDefaultGateway.MacAddress.ToString();
				
				mvrouter.FillFromCMIOB_IPMAC(ipMacRelevantForActiveDefaultGateway);
				// The model name is decided in order: the `bIsFritzbox` flag from the gateway
				// query, then the two `IPMacHelper` checks, and finally a fixed placeholder text.
				if(bIsFritzbox)
				{
					mvrouter.RealModelName						= "Fritzbox";
					mvrouter.ModelName								= "Fritzbox";
					mvrouter.IsFritzbox                       = true;
				}
				else if(MCommon.Helper.IPMacHelper.IsSpeedportLTERouter(ipMacRelevantForActiveDefaultGateway))
				{
					mvrouter.IsFritzbox = false;
					mvrouter.IsLTERouter = true;
					mvrouter.RealModelName = MCommon.Helper.IPMacHelper.SpeedportLTERouterName;
					mvrouter.ModelName = MCommon.Helper.IPMacHelper.SpeedportLTERouterName;
				}
				else if(MCommon.Helper.IPMacHelper.IsSpeedportLTE2_Router(ipMacRelevantForActiveDefaultGateway))
				{
					mvrouter.IsFritzbox = false;
					mvrouter.IsLTERouter = true;
					mvrouter.RealModelName = MCommon.Helper.IPMacHelper.SpeedportLTE2_RouterName;
					mvrouter.ModelName = MCommon.Helper.IPMacHelper.SpeedportLTE2_RouterName;
				}
				else
				{
					mvrouter.IsFritzbox = false;
					// `WrongRouterPWD` compares `ModelName` with this exact text to recognise an
					// unidentified device, so both literals must stay identical.
					mvrouter.RealModelName = "Unbekanntes Routergerät";
					mvrouter.ModelName = "Unbekanntes Routergerät";
				}

				ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter> mviewNew = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter>(mvrouter);
				
				vm.Router.Add(mviewNew);
				// Remembered so a later gateway change can remove this entry again.
				mvRouterActiveGateway = mviewNew;

				// Counts like any router. Example: one Active TR-64 router plus this entry gives a
				// count of 2, which shows the router combo.
				routercount++;
				if (routerSelection == null)
				{
					selectedRouterModelName = mviewNew.Value.RealModelName;
					routerSelection = mviewNew;
				}
			}


			// With nothing selected yet, the default selection is applied and the visibilities
			// follow its TR-64 flag. Otherwise the user's selection is kept and only its
			// visibilities and button caption are refreshed.
			if (vm.SelectedNetworkDevice.Value == null)
			{
				if (routerSelection!=null)
				{	
          if (routerSelection.Value.IsTR64Router == true)
          {
            vm.VisibilityActiveRouter.Value = System.Windows.Visibility.Visible;

            if (routerSelection.Value.IsHybridTR64Router == true)
            {
              vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Collapsed;
              vm.VisibilityHybridTR64Router.Value = System.Windows.Visibility.Visible;
            }
            else
            {
              vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Visible;
            }

            vm.VisibilityNotTR64Router.Value = System.Windows.Visibility.Collapsed;
            vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Visible;
          }
          else
          {
            vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Collapsed;

            vm.VisibilityActiveRouter.Value = System.Windows.Visibility.Collapsed;
            vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Collapsed;
            vm.VisibilityNotTR64Router.Value = System.Windows.Visibility.Visible;
            vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Hidden;

          }
					vm.SelectedNetworkDevice.Value = routerSelection;
					
				}
				else
				{
					vm.VisibilityActiveRouter.Value = System.Windows.Visibility.Collapsed;
					vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Hidden;
          vm.VisibilityNotTR64Router.Value = System.Windows.Visibility.Collapsed;
        }
			}
			else
			{
				// Assumes the selected wrapper still holds a value; only the outer `Value` was
				// checked above.
				if (vm.SelectedNetworkDevice.Value.Value.IsTR64Router == true)
				{
					vm.VisibilityActiveRouter.Value = System.Windows.Visibility.Visible;

					if (vm.SelectedNetworkDevice.Value.Value.IsHybridTR64Router == true)
					{
						vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Collapsed;
						vm.VisibilityHybridTR64Router.Value = System.Windows.Visibility.Visible;
					}
					else
					{
            vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Visible;
					}

          vm.VisibilityNotTR64Router.Value = System.Windows.Visibility.Collapsed;
					vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Visible;

					// The caption follows `ConnectionStatus` only while no connect or disconnect
					// is running. Statuses other than connected or disconnected get a third
					// caption.
					if (_ConnectDisconnectInProgress == false)
					{
						if (vm.SelectedNetworkDevice.Value.Value.ConnectionStatus == Fendavel.MInfraIS2.Info.RTR_CONNECTION_STATUS.CONNECTED)
						{
							vm.BtnConnect_Disconnect_Content.Value = "Trennen";
						}
						else if (vm.SelectedNetworkDevice.Value.Value.ConnectionStatus == Fendavel.MInfraIS2.Info.RTR_CONNECTION_STATUS.DISCONNECTED)
						{
							vm.BtnConnect_Disconnect_Content.Value = "Verbinden";
						}
						else
						{
							vm.BtnConnect_Disconnect_Content.Value = "ausgegraut";
						}
					}
				}
				else
				{
					vm.VisibilityActiveRouter.Value = System.Windows.Visibility.Collapsed;
					vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Collapsed;
          vm.VisibilityNotTR64Router.Value = System.Windows.Visibility.Visible;
          vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Hidden;
        }
			}

			// The router combo is offered only when at least two routers qualify.
			if (routercount < 2)
			{
				vm.IsEnabledRouterSelection.Value = false;
				vm.VisibilityRouterCombo.Value = System.Windows.Visibility.Collapsed;
			}
			else
			{
				vm.IsEnabledRouterSelection.Value = true;
				vm.VisibilityRouterCombo.Value = System.Windows.Visibility.Visible;
			}

			// With no qualifying router, the selection is cleared and `ShowActiveOnce` is armed.
			// The next detected router that the TR-64 handler refreshes then becomes the
			// selection.
			if (routercount == 0)
			{
				vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Hidden;
				vm.Title.Value = "Kein aktiver Router verfügbar";
				vm.VisibilityActiveRouter.Value = System.Windows.Visibility.Collapsed;
				vm.VisibilityActiveRouterNotHybrid.Value = System.Windows.Visibility.Collapsed;
				vm.SelectedNetworkDevice.Value = null;
        ShowActiveOnce = true;
			}
			else if (routercount == 1)
			{
				// With exactly one router, a TR-64 router gets the skip title with the router's
				// model name and the hint. Otherwise the title depends on the `IsFritzbox` and
				// `IsLTERouter` flags, and that router is forced to be the selection.
				if (routerSelection.Value.IsTR64Router == true)
				{
					vm.Title.Value = "Konfiguration für " + selectedRouterModelName + " überspringen";
					vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Visible;
				}
				else
				{
					vm.VisibilityTR64Routerhint.Value = System.Windows.Visibility.Hidden;
          if (routerSelection.Value.IsFritzbox == true)
          {
            vm.Title.Value = "Hinweis auf notwendige Konfiguration";
          }
          else if (routerSelection.Value.IsLTERouter == true)
          {
            vm.Title.Value = "Konfiguration für " + selectedRouterModelName + " überspringen";
          }
          else
          {
            vm.Title.Value = "Aktiver Router kann nicht konfiguriert werden";
          }
					
					vm.SelectedNetworkDevice.Value = routerSelection;
				}
			}
			else if (routercount > 0)
			{
				vm.Title.Value = "Konfiguration von einem von mehreren aktiven Routern überspringen";
			}
    }



   

    #region Misc CB routines

    /// <summary>
    /// Reacts to two adapter transitions only, comparing current and last state so repeated
    /// notifications in an unchanged state do nothing. When an adapter has just become
    /// HardwareRemoved, the page is recomputed. When an adapter has just left that state, the entry
    /// with its `DeviceID` is removed and the page recomputed. Nothing happens when no GUI
    /// dispatcher exists.
    /// </summary>
    void misCB_InfoCMIOB_Adaper_Changed(object sender, MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_Adapter> e)
    {
			if (_guiDispatcher != null)
			{
				var result = _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(
				delegate
				{
          if (e.Data._AdapterState == Fendavel.MInfraIS2.Info.AdapterStateValues.HardwareRemoved
            && e.Data._LastAdapterState != Fendavel.MInfraIS2.Info.AdapterStateValues.HardwareRemoved)
          {
						SetPageTitleAndSelection();
					}
					else if (vm.Router.Count > 0)
					{
            if (e.Data._AdapterState != Fendavel.MInfraIS2.Info.AdapterStateValues.HardwareRemoved
              && e.Data._LastAdapterState == Fendavel.MInfraIS2.Info.AdapterStateValues.HardwareRemoved)
            {
							bool bFound = false;
							
							if (vm.Router.Count>0)
							{
								lock (vm.Router)
								{
									foreach (var selvm in vm.Router)
									{
										// `break` follows the `Remove` at once, so enumeration
										// does not continue over the modified collection.
										if (selvm.Value.DeviceID.Equals(e.Data.DeviceID))
										{
											bFound = true;
										  bool bres = vm.Router.Remove(selvm);
                      SetPageTitleAndSelection();
											break;
										}
									}
								}

								if (bFound)
									SetPageTitleAndSelection();
							}

						}
					}
					// `DispatcherOperationCallback` requires an object result; null is returned
					// because nothing uses it.
					return null;
				}));
			}
    }


    /// <summary>
    /// Finds the entry for the reported router by `BaseObID`, or by MAC text for entries without a
    /// `BaseObID`, such as the synthesized gateway entry. Remove signals are left to the adapter
    /// handler. A known entry is refreshed, removed if no longer detected, and may trigger the AAK
    /// message. An unknown router is added only when it is Detected.
    /// </summary>
    void misCB_InfoCMIOB_TR64Router_Changed(object sender, MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_TR64Router> e)
    {
			if (_guiDispatcher != null)
			{
				var result = _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(
				delegate
				{

          ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter> mviewPresent = null;
					lock (vm.Router)
					{
            foreach (var selvmr in vm.Router)
            {
              if (object.Equals(selvmr.Value.BaseObID, e.Data.ID))
              {
                mviewPresent = selvmr;
                break;
              }
              else if((selvmr.Value.BaseObID.HasValue == false)&&
                (selvmr.Value.MAC.Equals(e.Data.MacAddressRtr.ToString()))
                )
              {                
                mviewPresent = selvmr;
                break;
              }
            }
					}

					if (e.SignalTyp == Fendavel.MInfraIS2.SignalTyp.Remove)
					{
						//handled from misCB_InfoCMIOB_Adaper_Changed
					}
					else
					{
						if (mviewPresent != null)
						{
              mviewPresent.Value.FillFromCMIOB_TR64Router(e.Data);

							if (misMain != null)
							{
								Fendavel.MInfraIS2.Info.CMIOB_Adapter[] arrad = misMain.GetAdapterList();
								if (arrad != null)
								{
									foreach (Fendavel.MInfraIS2.Info.CMIOB_Adapter adapter in arrad)
									{
										if (adapter.AdapterState != Fendavel.MInfraIS2.Info.AdapterStateValues.HardwareRemoved)
											continue;

										if (adapter.DeviceID == e.Data.DeviceIDAdapterLastSeen_Ref)
										{
                      mviewPresent.Value.FillFromCMIOB_Adapter(adapter);
											break;
										}
									}
								}
							}

              // After the count dropped to zero, the first refreshed, still-detected router is
              // selected once; the flag then stays off until a zero count arms it again.
              if (mviewPresent.Value.IsDetected == true)
              {
                if (ShowActiveOnce == true)
                {
                  vm.SelectedNetworkDevice.Value = mviewPresent;
                  ShowActiveOnce = false;
                }
              }
              else
              {
                bool bres = vm.Router.Remove(mviewPresent);
              }

              // The entry was filled in place, so the binding wrapper is told to re-raise its
              // property updates before the page is recomputed.
              mviewPresent.ForcePropertyUpdate();
							SetPageTitleAndSelection();

							// The message is offered at most once per entry: `AAK_MessageShown` is
							// set before the dialog opens, so the answer does not matter.
							if (mviewPresent.Value.AAK_MessageShown == false)
							{
								if (MCommon.TR064RouterHelper.IsRouterActiveAndInAAKMode(e.Data) == true)
								{
									DateTime timestamp1 = e.Data.DeviceInfo.LastDataRead;
									DateTime timestamp2 = mviewPresent.Value.AAKProvisioningHelperTimeStamp;

									TimeSpan span = timestamp1 - timestamp2;

									// The message waits for device data read after the entry's
									// timestamp. Example: the timestamp is set at T by
									// `OnSetActive` or `UpdateAdditionalInformation`, and data
									// read at T-5s is older, so the timestamp moves to now and the
									// check repeats on a later event with newer data.
									if (timestamp1 < timestamp2)
									{
										//no action - show later
										mviewPresent.Value.AAKProvisioningHelperTimeStamp = DateTime.Now;
									}
									else
									{
                    mviewPresent.Value.AAK_MessageShown = true;
										if (MCommon.TR064RouterHelper.IsRouterActiveAndInAAKMode(e.Data) == true)
										{
											string strA = "Der " + e.Data.Modelname + " ist aktiv, befindet sich jedoch in einem Auto-Konfigurations-Modus.";
											strA += System.Environment.NewLine + System.Environment.NewLine + "Die Vollversion R2D2 OM-Connection bietet eine vollständige und auf die Besonderheiten des Systemanschlusses abgestimmte Router- und Mehrwertdienste-Konfiguration.";

											MessageBoxResult msgResult = DlgManagerNS.MessageBox.Show(SafeOwner(), "Hinweis", strA, MessageBoxButton.YesNo, MessageBoxImage.Question);
											if (msgResult == MessageBoxResult.Yes)
											{
												// Answering Yes passes the router's local IP to the
												// shared AAK helper, which starts the browser.
												bool bres = BELVOLIA.Shared.AAKBrowserCall.AAKActiveCheckRedirectStartBrowser(e.Data.LocalIPAddr);
											}
										}
									}
								}
							}
						}
						else
						{
							if (e.Data.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
							{
                ObmeRia.MView.VMDRouter mviewdata = new ObmeRia.MView.VMDRouter();
								mviewdata.FillFromCMIOB_TR64Router(e.Data);

                ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter> mviewNew = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDRouter>(mviewdata);

								if (misMain != null)
								{
									Fendavel.MInfraIS2.Info.CMIOB_Adapter[] arrad = misMain.GetAdapterList();
									if (arrad != null)
									{
										foreach (Fendavel.MInfraIS2.Info.CMIOB_Adapter adapter in arrad)
										{
											if (adapter.AdapterState != Fendavel.MInfraIS2.Info.AdapterStateValues.HardwareRemoved)
												continue;

											if (adapter.DeviceID == e.Data.DeviceIDAdapterLastSeen_Ref)
											{
                        mviewNew.Value.FillFromCMIOB_Adapter(adapter);
												// Asks for extended data for the matched adapter's
												// device as soon as the new router is linked to it.
												misMain.ForceRtrExtData(adapter.DeviceID);
												break;
											}
										}
									}
								}

								// Added before the recompute, so the new router already counts
								// toward the title and selection.
								vm.Router.Add(mviewNew);

								SetPageTitleAndSelection();
							}
						}
					}
					return null;
				}));
			}
    }
    #endregion

		internal void OnCMDOpenSelectedRouter()
		{
			if (ValidateSelection() == true)
			{
				bool bres = Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser("http://" + vm.SelectedNetworkDevice.Value.Value.LocalIP, true);
			}
		}

    internal void OnCMDConfSelectedRouter()
    {
    }


    /// <summary>
    /// Only identified models get the password dialog. On OK, the password is stored and
    /// `Connect_DisconnectTR64Router` runs with the in-progress flag set, so
    /// `SetPageTitleAndSelection` leaves the button caption alone in the meantime. The placeholder
    /// model name from `SetPageTitleAndSelection` leads to an error message instead.
    /// </summary>
    internal void WrongRouterPWD()
    {
			if (ValidateSelection() == true)
			{
				if (!vm.SelectedNetworkDevice.Value.Value.ModelName.Equals("Unbekanntes Routergerät"))
				{
					string pwd;
					string subject;
					bool bforce = true;

					String strContent = "Mit der eingestellten Konfiguration ist es nicht möglich die Webseite von " + vm.SelectedNetworkDevice.Value.Value.ModelName + " zu öffnen.";
			
					DlgManagerNS.DlgPasswordResult result = DlgManagerNS.DlgPassword.Show(SafeOwner(), "Router Webseite öffnen", strContent, out subject, out pwd, out bforce);
					if (result == DlgManagerNS.DlgPasswordResult.OK)
					{
						this._ConnectDisconnectInProgress = true;
						this._RouterConfigPwd = pwd;
						this.Connect_DisconnectTR64Router();
						this._ConnectDisconnectInProgress = false;
					}
				}
				else
				{
          string strConnectText = string.Format("Beim Öffnen des Webinterfaces ist ein unerwarteter Fehler auf dem Router aufgetreten!");
          MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(SafeOwner(), "Hinweis", strConnectText, MessageBoxButton.OK, MessageBoxImage.Information);
				}		
			}
		}

		internal void Connect_DisconnectTR64Router()
		{
    }

		internal void OnCMDBtn_Connect_Disconnect()
		{
		}

		/// <summary>
		/// Builds a router proxy and parses the selected router's MAC text. A parse failure
		/// (`ArgumentException`) only reports progress, and nothing is sent. The target IP is the
		/// selected router's `LocalIP` unless an adapter with its `DeviceID` is found, in which
		/// case that adapter's first IPv4 default gateway is used. A connected router is
		/// terminated; any other status requests a connection. The result is stored in
		/// `RouterResultArgs`.
		/// </summary>
		private void DlgProgressConnect_DisconnectWorkerThread(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)sender;
			DlgMisc.DlgProgressSettings settings = (DlgMisc.DlgProgressSettings)e.Argument;

      MCommon.Router.TRtrProxy cntrl = new MCommon.Router.TRtrProxy();
      bool res = cntrl.Init();
      
			if (vm.SelectedNetworkDevice.Value.Value != null)
      {

        Fendavel.MSystemHlp.Container.MACAddress router_MAC_address = null;
        try
        {
          // Parse failures surface as `ArgumentException`; the message is reported and
          // `router_MAC_address` stays null, which skips the rest.
          router_MAC_address = Fendavel.MSystemHlp.Container.MACAddress.Parse(vm.SelectedNetworkDevice.Value.Value.MAC);
        }
        catch (ArgumentException)
        {
          worker.ReportProgress(20, "Fehler beim Einlesen der Router MAC Adresse!");
        }

        if (router_MAC_address != null)
        {
          string router_IPAddress = vm.SelectedNetworkDevice.Value.Value.LocalIP;
          ObmeRia.Model.ITAHMAppModelMain MainVM = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;

          MCommon.MInfraISClientInfoMain misCBInfoMain = null;
          if (MainVM != null)
          {
            misCBInfoMain = MainVM.GetMInfraISClientInfoMain();
          }

          if (misCBInfoMain != null)
          {
            Fendavel.MInfraIS2.Info.CMIOB_Adapter AdapterRelevantForActiveDefaultGateway = misCBInfoMain.GetAdapter4ID(vm.SelectedNetworkDevice.Value.Value.DeviceID, true);
            if (AdapterRelevantForActiveDefaultGateway != null)
            {
              router_IPAddress = AdapterRelevantForActiveDefaultGateway.DefaultIPGatewayIPv4[0];
            }
          }

          if (vm.SelectedNetworkDevice.Value.Value.ConnectionStatus == Fendavel.MInfraIS2.Info.RTR_CONNECTION_STATUS.CONNECTED)
          {
            worker.ReportProgress(20, "Verbindung mit Router wird beendet ...");
            cntrl.SetRouterCredentials(router_MAC_address, null, _RouterConfigPwd);
            RouterResultArgs = cntrl.ForceTermination(router_MAC_address, router_IPAddress);
          }
          else
          {
            worker.ReportProgress(20, "Verbindung mit Router wird aufgebaut ...");
            cntrl.SetRouterCredentials(router_MAC_address, null, _RouterConfigPwd);
            RouterResultArgs = cntrl.RequestConnection(router_MAC_address, router_IPAddress);
          }
        }
      }
    }

		/// <summary>
		/// Returns false and shows a message when any link of the selection chain is null or the IP
		/// is empty. Callers use a true result as permission to read
		/// `SelectedNetworkDevice.Value.Value.LocalIP` without their own null checks.
		/// </summary>
		internal bool ValidateSelection()
		{
			if ((vm == null)||
        (vm.SelectedNetworkDevice  == null)||
        (vm.SelectedNetworkDevice.Value == null) ||
        (vm.SelectedNetworkDevice.Value.Value == null) ||        
        (vm.SelectedNetworkDevice.Value.Value.LocalIP == null) ||
        (vm.SelectedNetworkDevice.Value.Value.LocalIP.Length == 0)
        )
			{
        string strConnectText = string.Format("Kein konfigurierbarer Router ausgewählt.");
        MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(SafeOwner(), "Hinweis", strConnectText, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

      return true;
    }


		/// <summary>
		/// For a selected TR-64 router with a `DeviceID`, it requests both extended data and device
		/// info. It then resets the entry's AAK timestamp to now, so only device info read after
		/// this request can trigger the AAK message.
		/// </summary>
		internal void UpdateAdditionalInformation()
		{
			if (vm != null)
			{
				if ((vm.SelectedNetworkDevice != null) && (vm.SelectedNetworkDevice.Value != null) && 
						(vm.SelectedNetworkDevice.Value.Value != null) && (!String.IsNullOrEmpty(vm.SelectedNetworkDevice.Value.Value.DeviceID)))
				{
					if (vm.SelectedNetworkDevice.Value.Value.IsTR64Router == true)
					{
            if (misMain == null)
              return;

						misMain.ForceRtrExtData(vm.SelectedNetworkDevice.Value.Value.DeviceID);
						//update both signals,
						misMain.ForceRtrDeviceInfoData(vm.SelectedNetworkDevice.Value.Value.DeviceID);
						vm.SelectedNetworkDevice.Value.Value.AAKProvisioningHelperTimeStamp = DateTime.Now;
					}				
				}
			}
		}
	}
}
