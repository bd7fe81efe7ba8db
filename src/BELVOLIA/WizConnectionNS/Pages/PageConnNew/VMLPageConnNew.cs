using System;
using System.Linq;
using System.Windows;

using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using WizConnectionNS.Shared.MView;
using ObmeRia.MView;

using Fendavel.MInfraIS2.Info;
using MSysHlp = Fendavel.MSystemHlp;
using MCommon;
using ObmeRia.View.Helper;

namespace WizConnectionNS.Pages.PageConnNew
{
	/// <summary>
	/// Logische Schicht der Seite 'Neue Verbindung'
	/// </summary>
	public class VMLPageConnNew : VMLPageBaseEx<VMPageConnNew, WizConnectionParameter>
	{
		/// <summary>
		/// Progress dialog shown while scanning
		/// </summary>
		private DlgMisc.DlgTProgressImpl _dlg;

		/// <summary>
		/// Application main model
		/// </summary>
		private ObmeRia.Model.ITAHMAppModelMain _lorravexAppModelMain = null;

		/// <summary>
		/// MyInfraStructure
		/// </summary>
		private MCommon.MInfraISClientInfoMain _mis = null;

		/// <summary>
		/// Attention initialized in OnLoaded event
		/// in case of changing logic dependand of   OnLoaded event, please rework affected code.
		/// </summary>
		private bool _allowOneOnLoadedExecution = false;

		
		/// <summary>
		/// Function is called when user wants to analyse again
		/// </summary>
		internal void OnCMDPCAnalyseAgain()
		{
			// Information about access via router changes
			this.ForceTR64RouterProvisioningUpdate();
			// A re-analysis waits at least 3 s, whereas the first analysis in OnLoaded uses a
			// minimum of 0.
			int minAnalyseWaitTimeSecs = 3;


			//
			// makes sure routers object list filled before analysing list
			//
			this.vm.ConnectionNew.Clear();

			int scanUpTimeWaitSecs = this.CheckGetScanUpTimeWaitSecs(minAnalyseWaitTimeSecs);
			

			bool bIsRouterWaitingCancled = false;
			// Inform user, is case of analysing the network may be complicated. There may happen some server timeouts because the discovery process needs touching a lot of remote network hosts while scanning
			if ((scanUpTimeWaitSecs > 2) && (this._PM.wnd.IsVisible))
			{
				bIsRouterWaitingCancled = new DlgMisc.DlgTProgressImpl().WaitShowProgressDlg(this._PM.wnd, scanUpTimeWaitSecs);
			}

			// Here any true result from the dialog counts as a cancel. This includes a cancel from
			// the router-changed handler, because this dialog is not stored in _dlg and is not
			// checked for an external cancel.
			if (bIsRouterWaitingCancled)
			{
				// Fill connection  with empty entry representing that the was cancled early
				ObmeRia.MView.VMDConnectionNew vMDConnectionNew = new ObmeRia.MView.VMDConnectionNew();
				vMDConnectionNew.Name = "<Analyse abgebrochen>";
				vMDConnectionNew.Description = "";
				vMDConnectionNew.Type = ObmeRia.MView.VMConnectionNewType.Dummy;
				this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(vMDConnectionNew));
			}
			else
			{
				// Analsyse and fill  new connection list
				this.FillConnectionNewList();
			}
		}


		/// <summary>
		/// returns calculated wait seconds
		/// </summary>
		/// <param name="minAnalyseWaitTimeSecs"></param>
		/// <returns></returns>
		internal int CheckGetScanUpTimeWaitSecs(int minAnalyseWaitTimeSecs)
		{
			///
			/// calculate 
			/// 
			int requiredSecs4ScanUpTimeMinimum = 40; // empiric default

			///
			/// recalculate based on all known scan times over all lan adapters
			/// 
			if ((this._lorravexAppModelMain != null) && (this._mis != null))
			{
				// The infrastructure may return no value, and then the default of 40 s is kept. A
				// returned value below minAnalyseWaitTimeSecs is raised to that minimum. For
				// example, 1 s returned with a minimum of 3 gives 3 s.
				int? reqScanWaitSecs = this._mis.CalcReqScanUpTimeWaitSecs(requiredSecs4ScanUpTimeMinimum);
				if (reqScanWaitSecs.HasValue)
				{
					// Use setting from infrastructure
					requiredSecs4ScanUpTimeMinimum = reqScanWaitSecs.Value;

					if (requiredSecs4ScanUpTimeMinimum < minAnalyseWaitTimeSecs)
					{
						requiredSecs4ScanUpTimeMinimum = minAnalyseWaitTimeSecs; // Allow minimum bigger then infrastructure settings
					}
				}
			}

			return requiredSecs4ScanUpTimeMinimum;
		}


		/// <summary>
		/// Function analyse environment available connections and fills connection list 
		/// </summary>
		internal void FillConnectionNewList()
		{
			if ((this.vm == null) || (this.vm.ConnectionNew == null))
			{
				return; // Wrong VM Binding
			}
			this.vm.SelectedConnectionNew = null;

			//
			// Analyse
			//

			// Available dial up devices
            MSysHlp.Ras.RasDevInfo[] dialUpDeviceInfoArr = null;
            MSysHlp.Ras.RasDevInfo[] vpnDeviceInfoArr = null;
				
            MSysHlp.Ras.RasDeviceTypeMask rasDeviceTypeMask;
            MSysHlp.Ras.RasDeviceNameFilterOption rasDeviceNameFilterOption;

            // Dialup
            rasDeviceTypeMask = MSysHlp.Ras.RasDeviceTypeMask.Modem;
            rasDeviceNameFilterOption = MSysHlp.Ras.RasDeviceNameFilterOption.noFilter;
            // A failing device enumeration is treated like finding no devices, so that connection
            // type is simply not offered.
            if (MSysHlp.Ras.RasHelper.RasEnumDevicesEx(rasDeviceTypeMask, rasDeviceNameFilterOption, out dialUpDeviceInfoArr) != MSysHlp.Ras.RasError.ERROR_SUCCESS)
            {
                dialUpDeviceInfoArr = null; // failure
            }

            // VPN but handled as PPOE
            rasDeviceTypeMask = MSysHlp.Ras.RasDeviceTypeMask.VPN;
            rasDeviceNameFilterOption = MSysHlp.Ras.RasDeviceNameFilterOption.startsWithPPPoE; 
            if (MSysHlp.Ras.RasHelper.RasEnumDevicesEx(rasDeviceTypeMask, rasDeviceNameFilterOption, out vpnDeviceInfoArr) != MSysHlp.Ras.RasError.ERROR_SUCCESS)
            {
                vpnDeviceInfoArr = null; // failure
            }


			/// Available remote device info list
            
            CMIOB_TR64Router[] IR64RouterObjs = null;
		    CMIOB_RASEntry[] iRASEntryArr = null;
	        CMIOB_WLanBssid[] iWlanBssidArr = null;
   
            
            //get Infrastructure Information
            MCommon.MInfraISClientInfoMain mis = this._lorravexAppModelMain.GetMInfraISClientInfoMain();
            IR64RouterObjs = mis.GetTR64RouterObjects();
            iRASEntryArr = mis.GetRASEntryObjects();
            iWlanBssidArr = mis.GetWLanBssidObjects();

			//
			// Analysing
			//
			//  1. speedport router
			//  2. DSL Modem
			//  3. WLAN (not hotspot + wps)
			//  4. not connected hotspot entries
			//  5. isdn or modem if available
			//  6. unknown router at the active default gateway


			// 1. speedport router
			bool bIsModemAvailable = false;
			bool bIsNonConectedSpeedportAvailable = false;
			bool bIsNonConectedDSLRouterAvailable = false;
			bool bIsAAKconnectionPossible = false;

			
			bool bIsHotspotAvailable = false;
            bool bIsWLANAvailable = false;  // only not hotspot
            bool bWlanWPSAvailable = false;
            bool bIsDialUpAvailable = false;


			///
			/// TR64 router either active in AAK mode (automatic configuration possible)
			/// or listed but not connected (manual configuration)
			/// 
			
			CMIOB_Adapter adapterObjct = null;
			CMIOB_Adapter usedAdapter = null;

			string remoteGwIp = null;
 			CMIOB_Connection remoteGwConnection = null;
			CMIOB_IPMac remoteGwIPMac = null;
			bool bIsGwFritzBox = false;


			///
			/// Router is active and in AAK mode, so automatic provisioning possible
			/// 
            if ((IR64RouterObjs != null) && (IR64RouterObjs.Length > 0))
            {
				// The first router that is active in AAK mode wins and is stored in param for
				// later pages. Automatic setup takes priority over the manual entry below.
				foreach (CMIOB_TR64Router iRtr in IR64RouterObjs)
				{
					if (MCommon.TR064RouterHelper.IsRouterActiveAndInAAKMode(iRtr))
					{
						bIsAAKconnectionPossible = true;
						base.param.Tr64RouterFound = iRtr;
						break;
					}
				}

				///
				/// Router is listed, but not in online AAK mode conneceted, so manual configuration mandatory
				/// 
				if (!bIsAAKconnectionPossible)
				{
					// Fallback to the first live router. Its last-seen adapter is looked up so the
					// entry can say whether it is reached over WLAN or LAN.
					foreach (CMIOB_TR64Router iRtr in IR64RouterObjs)
					{
						if (iRtr.isSignaled
							&& (iRtr.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected))
						{
							bIsNonConectedSpeedportAvailable = true;
							base.param.Tr64RouterFound = iRtr;

							// Get affected adapter, required for later WLAN connection handling
							if ((this._lorravexAppModelMain == null) || (mis == null)) break;

							adapterObjct = mis.GetAdapter4ID(iRtr.DeviceIDAdapterLastSeen_Ref, true);
							break; 
						}
					}
				}
			}

 
			// 2. DSL Modem, only if no router found: remove modems already used by a phonebook entry
            if ((vpnDeviceInfoArr != null) && (vpnDeviceInfoArr.Length > 0) && !bIsAAKconnectionPossible && !bIsNonConectedSpeedportAvailable)
            {
                bIsModemAvailable = true;

                if ((iRASEntryArr != null) && (iRASEntryArr.Length > 0))
                {
                    foreach (CMIOB_RASEntry ePhbEntry in iRASEntryArr)
                    {
                        // Seen entry
                        if ((ePhbEntry.isSignaled)
                            && (ePhbEntry.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected))
                        {
                            // MATCH
                            foreach (MSysHlp.Ras.RasDevInfo iDD in vpnDeviceInfoArr)
                            {
                                // A match only clears the flag. The outer loop then stops at the
                                // first live entry that matched.
                                if (ePhbEntry.szDeviceName == iDD.szDeviceName)
                                {
                                    // Already present in phonebook
                                    bIsModemAvailable = false;
                                }
                            }

                            if (bIsModemAvailable == false)
                            {
                                break;
                            }
                        }
                    }
                }
               
            }


            /// scan WLAN, together with special handling for hot spot and wps
            if ((iWlanBssidArr != null) && (iWlanBssidArr.Length > 0))
			{

                bIsHotspotAvailable = false;
                bIsWLANAvailable = false;  // only not hotspot

				// A hotspot is offered only when the hotspot entry is visible and the machine is
				// not already connected to a hotspot.
				bIsHotspotAvailable = MCommon.Helper.WlanHelper.IsHotSpotFakeEntryVisible(iWlanBssidArr, (CMIOB_WLanProfile[])null, false)
					&& !mis.IsConnectedToHotspot();

				uint nbWPSAvailable = 0;
                foreach (CMIOB_WLanBssid eWlanBssid in iWlanBssidArr)
				{
					// Only live BSSIDs without a WLAN profile count. A BSSID that already has a
					// profile is treated as configured.
					if (eWlanBssid.isSignaled
						&& (eWlanBssid.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
						&& string.IsNullOrEmpty(eWlanBssid.ProfileName))
					{
						// ignore profiles -> Phonebook for wlan available
                        if (eWlanBssid.IsWPSAvailable && !eWlanBssid.SsidUnknown)
                        {
                            bWlanWPSAvailable = true;
                            
							nbWPSAvailable++;
                            

                            try
                            {
                                // This object is only constructed to check that the SSID, device
                                // ID and adapter GUID are present. A missing value only raises an
                                // assert and does not change the flags.
                                new MSysHlp.WLAN.WiFiProtectedSetup.WPSDeviceParameter(eWlanBssid.Ssid, eWlanBssid.DeviceID, eWlanBssid.AdapterGuid);
                            }catch (ArgumentNullException)
                            {
                                MSysHlp.OutputHelper.AssertAndWriteLine("Could not fill all values WPS device parameter.");                                    
                            }
                        }
                        
                        if (!eWlanBssid.IsHotspot) bIsWLANAvailable = true;

                        // The loop ends early once a non-hotspot WLAN is known and more than one
                        // WPS BSSID has been counted. With exactly one WPS network the scan
                        // continues to the end of the list.
                        if((bIsWLANAvailable) && (bWlanWPSAvailable) && (nbWPSAvailable>1)) break; // break at all at least two wps available
                    }
				}
			}



			// isdn or modem if available
            if ((dialUpDeviceInfoArr != null) && (dialUpDeviceInfoArr.Length > 0))
            {
                bIsDialUpAvailable = true;

                if ((iRASEntryArr != null) && (iRASEntryArr.Length > 0))
                {
                    // Dial-up stays offered as soon as one modem/ISDN device has no live phonebook
                    // entry using it. The inner break ends the search for one device on a match.
                    // The outer break stops once a device has no match.
                    foreach (MSysHlp.Ras.RasDevInfo iDD in dialUpDeviceInfoArr)
                    {
                        bIsDialUpAvailable = true;

                        foreach (CMIOB_RASEntry iRasEntry in iRASEntryArr)
                        {
                            // Seen entry
							if ((iRasEntry.isSignaled)
								&& (iRasEntry.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected))
                            {
                                // MATCH
                                if (iRasEntry.szDeviceName == iDD.szDeviceName)
                                {
                                    // Already present in phonebook
                                    bIsDialUpAvailable = false;
                                    break;
                                }
                            }
                        }

                        if (bIsDialUpAvailable)
                        {
                            break;
                        }
                    }

                }
                
            }


			// No TR64 router found: check active default gateway for an unknown router
			if (!bIsNonConectedSpeedportAvailable && !bIsAAKconnectionPossible && (this._mis != null))
			{
				// Only used when no TR64 router was found. It reports the active default gateway
				// as an unknown router, and may report it as a Fritz!Box. remoteGwIp, usedAdapter
				// and bIsGwFritzBox are filled by ref for the entry built further down.
				bIsNonConectedDSLRouterAvailable = this._mis.GetActiveDefaultGatewayInfo(out remoteGwIp, out usedAdapter, out remoteGwConnection, out remoteGwIPMac, out bIsGwFritzBox);
			}


			string routerType2Name = "";
			// Description text for the TR64 router. When the model name mapping returns a
			// non-empty name, the else branch still resets it to "". So text survives only when
			// the mapping is empty and Modelname is set.
			if ((bIsAAKconnectionPossible || bIsNonConectedSpeedportAvailable) && (base.param.Tr64RouterFound != null))
			{
				routerType2Name = ObmeRia.View.ValueConverter.ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name (base.param.Tr64RouterFound.RouterType);
				if ((string.IsNullOrEmpty(routerType2Name)) && !(string.IsNullOrEmpty(base.param.Tr64RouterFound.Modelname)))
				{
					routerType2Name = base.param.Tr64RouterFound.Modelname; // may be still present
				}
				else
				{
					routerType2Name = ""; // nothing known
				}
			}


			/// 
			/// Fill VMD entry list with connection list
			/// 
            if (bIsAAKconnectionPossible)
            {
                ObmeRia.MView.VMDConnectionNew newConnEntry = new ObmeRia.MView.VMDConnectionNew();

				newConnEntry.Name = "Unkonfigurierter Speedport Router";
				newConnEntry.Description = string.Format("{0}automatische Konfiguration möglich", (base.param.Tr64RouterFound!=null?routerType2Name+", ":""));

                newConnEntry.Type = ObmeRia.MView.VMConnectionNewType.Speedport_AAK;
				newConnEntry.TR64RouterType = ObmeRia.View.Helper.TR64RouterTypeHelper.GetTR64RouterType4RInfoRouterType (base.param.Tr64RouterFound.RouterType);
				newConnEntry.RouterConnectedViaWLAN = ((adapterObjct!=null) && (adapterObjct.IsWlan ()) );  
                this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(newConnEntry));
            }
			else if (bIsNonConectedSpeedportAvailable)
			{
                ObmeRia.MView.VMDConnectionNew newConnEntry = new ObmeRia.MView.VMDConnectionNew();	
				newConnEntry.Name = (adapterObjct!=null) && (adapterObjct.IsWlan ()) ?
                    "DSL Verbindung über Funknetz (WLAN) einrichten" :
                    "Kabelgebundene DSL Verbindung einrichten";

                newConnEntry.Description = string.Format("{0}DSL-Router{1}", (base.param.Tr64RouterFound!=null?routerType2Name+" ":""),  (adapterObjct!=null) && (adapterObjct.IsWlan ()) ?
                    " (WLAN)":
                    " (LAN)");

				newConnEntry.RouterConnectedViaWLAN = ((adapterObjct!=null) && (adapterObjct.IsWlan ()) );  
				newConnEntry.Type = ObmeRia.MView.VMConnectionNewType.Speedport_NoAAK;
				newConnEntry.TR64RouterType = ObmeRia.View.Helper.TR64RouterTypeHelper.GetTR64RouterType4RInfoRouterType (base.param.Tr64RouterFound.RouterType);
				this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(newConnEntry));   

			}
			else  if (bIsModemAvailable) // no router but dial up support
			{
                ObmeRia.MView.VMDConnectionNew newConnEntry = new ObmeRia.MView.VMDConnectionNew();
				newConnEntry.Name = "Kabelgebundene DSL Verbindung einrichten";
				newConnEntry.Description = "DSL-Modem";
                newConnEntry.Type = ObmeRia.MView.VMConnectionNewType.XDSL;
				this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(newConnEntry));   				
			}


		
			if (bIsNonConectedDSLRouterAvailable)
			{
				ObmeRia.MView.VMDConnectionNew newConnEntry = new ObmeRia.MView.VMDConnectionNew();	
				newConnEntry.Type = ObmeRia.MView.VMConnectionNewType.NonConectedRouter;
				newConnEntry.UnkownDefaultGWIP = remoteGwIp;
				
				newConnEntry.UnkownDefaultGWIsFritzBox = bIsGwFritzBox;

				if (bIsGwFritzBox)
				{
                    newConnEntry.Name = "Fritz!Box Router";
					newConnEntry.Description = "Fritz!Box Router";
				}
				else
				{
					newConnEntry.Name = "Unbekannter Router";
					newConnEntry.Description = "Router oder Gerät";
				}
				newConnEntry.RouterConnectedViaWLAN = ((usedAdapter!=null) && (usedAdapter.IsWlan ()) );  

				string strLanOrWLAN;
				if (newConnEntry.RouterConnectedViaWLAN == false)
				{
					strLanOrWLAN = " (LAN)";
				}
				else
				{
					strLanOrWLAN = " (WLAN)";
				}
				newConnEntry.Name += strLanOrWLAN; 
				this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(newConnEntry));


			}

            if (bIsWLANAvailable)
            {
                ObmeRia.MView.VMDConnectionNew newConnEntry = new ObmeRia.MView.VMDConnectionNew();
                newConnEntry.Name = "Verbindung über Funknetz (WLAN) einrichten";
				newConnEntry.Description = "Öffentliche oder private Funknetze, auch DSL-Router (kabellos)";
                newConnEntry.Type = ObmeRia.MView.VMConnectionNewType.WLANAvail;
                this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(newConnEntry));
            }


            if (bIsHotspotAvailable)
            {
                ObmeRia.MView.VMDConnectionNew newConnEntry = new ObmeRia.MView.VMDConnectionNew();
                newConnEntry.Name = "Verbindung über HotSpot der Brirenix einrichten";
				newConnEntry.Description = "Öffentliche HotSpots der Brirenix";
                newConnEntry.Type = ObmeRia.MView.VMConnectionNewType.HotspotAvail;
                this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(newConnEntry));
            }



			if (bIsDialUpAvailable)
			{
                ObmeRia.MView.VMDConnectionNew newConnEntry = new ObmeRia.MView.VMDConnectionNew();
				newConnEntry.Name = "Verbindung über ISDN oder Analog-Modem einrichten";
				newConnEntry.Description = "";
                newConnEntry.Type = ObmeRia.MView.VMConnectionNewType.DialUp;
				this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(newConnEntry));
			}
							


			/// 
			/// check for empty list, then add entry to give user feedback
			/// 
			if (this.vm.ConnectionNew.Count == 0)
			{
                ObmeRia.MView.VMDConnectionNew noEntryConnEntry = new ObmeRia.MView.VMDConnectionNew();
                noEntryConnEntry.Name = "<keine Vorschläge ermittelt>";
				noEntryConnEntry.Description = "";
                noEntryConnEntry.Type = ObmeRia.MView.VMConnectionNewType.Dummy;
				this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(noEntryConnEntry));
			}
		}

		/// <summary>
		/// Liefert default gw zu connection
		/// </summary>
		/// <param name="conn"></param>
		/// <returns></returns>
		private string GetDefaultGW(CMIOB_Connection conn)
		{
			string retString = null;
			if (conn == null) return retString;

			CMIOB_Adapter adpt = GetAdapter4Connection(conn);
			// The first IPv4 gateway of the adapter is used. The result is null when there is no
			// connection, no adapter or no gateway.
			if ((adpt != null) && (adpt.DefaultIPGatewayIPv4 != null) && (adpt.DefaultIPGatewayIPv4.Length>0))
			{
				retString = adpt.DefaultIPGatewayIPv4[0];
			}

			return retString;
		}

		/// <summary>
		/// Liefert adapter für connection
		/// </summary>
		/// <param name="conn"></param>
		/// <returns></returns>
		private CMIOB_Adapter GetAdapter4Connection(CMIOB_Connection conn)
		{
			CMIOB_Adapter retAdapt = null;
			if (conn == null) return retAdapt;

			if (this._lorravexAppModelMain != null)
			{
			    MCommon.MInfraISClientInfoMain mis = this._lorravexAppModelMain.GetMInfraISClientInfoMain();
                if (mis != null)
                {
                    // The adapter is looked up by WLANorRtrDeviceID through a freshly fetched
                    // infrastructure client, not the cached _mis.
                    retAdapt = mis.GetAdapter4ID(conn.WLANorRtrDeviceID, true);
                }
			}

			return retAdapt;
		}

		/// <summary>
		/// Start of page activation
		/// </summary>
		public override void OnInitPage()
		{
			// Mandatory call
			base.OnInitPage();

			// Get main model
			this._lorravexAppModelMain = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
			if (this._lorravexAppModelMain != null)
			{
				// Get Infrasturcture client
				this._mis = this._lorravexAppModelMain.GetMInfraISClientInfoMain();
			}

			// Mandatory Call
			base.PageCalledOnInitPage(this);
		}

		/// <summary>
		/// Framework call function to let VML become active
		/// </summary>
		/// <returns></returns>
		public override bool OnSetActive()
		{
			// we want it to have the required methods called
			_allowOneOnLoadedExecution = true;

			// Results from an earlier visit to the page are reset, so a router found before is not
			// reused.
			base.param.pageConnNewCMDType = PageConnNewCMDType.undefined; // Reset (default undefined)
			base.param.Tr64RouterFound = null; // Reset (default null)
			
			// Set wizzard windows to only cancel navigation
			this._PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);

			// Register to router change event to cancel the progress dialog once a router is ready
			ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
			if (lorravexAppModelMain != null)
			{
				MCommon.MInfraISClientInfoCBImpl mis = lorravexAppModelMain.GetMInfraISClientInfoCBImpl();
				if (mis != null)
				{
					// The subscription is paired with the removal in OnKillActive. Without it,
					// repeated activations would stack handlers.
					mis.InfoCMIOB_TR64Router_Changed += new EventHandler<MCommon.MISCBCustomEventArgs<CMIOB_TR64Router>>(misCB_InfoCMIOB_TR64Router_Changed);
				}
			}

			// Mandatory Call
			return base.PageCalledOnSetActive(this);
		}

		/// <summary>
		/// During loaded event VML is initialized
		/// </summary>
		public override void OnShowPage()
		{
			// Mandatory Call
			base.PageCalledOnShowPage(this);
		}

		/// <summary>
		/// On loaded event executed after kill and set active that is not suitable for arranging VML stuff
		/// </summary>
		public override void OnLoaded()
		{
			// OnLoaded can fire several times per activation. Only the first call after
			// OnSetActive scans and fills the list, because the flag is cleared straight after
			// this check. Anything added here must tolerate running at most once per OnSetActive.
			if (!this._allowOneOnLoadedExecution)
			{
				return;
			}
			// OnLoaded may happen more often but executed functions are allowed to be executed only 
			// once per OnSetActive, what is achieved by that flag
			this._allowOneOnLoadedExecution = false;

			this._dlg = null;
			if ((this.vm == null) || (this.vm.ConnectionNew == null))
			{
				return; // Wrong VM Binding
			}
			

			//
			// makes sure routers object list filled before analysing list
			//
			this.vm.ConnectionNew.Clear();


			//
			// Analyse and get progress dialog time span
			//

			// Analyse TR64 device information after performing a immediate scan
			int minAnalyseWaitTimeSecs = 0;
			//  calculate the number os seconds required for waiting scanning complete
			int scanUpTimeWaitSecs = this.CheckGetScanUpTimeWaitSecs(minAnalyseWaitTimeSecs);
			bool bDlgResBreakAnalysing = false;

			// Information about access via router changes
			if (this.IsTR64RouterAvailable())
			{
				// When a live router is seen, the wait is at least 5 s so the forced provisioning
				// update has time to report back. A computed value of 0 becomes 5.
				if (scanUpTimeWaitSecs < 5) scanUpTimeWaitSecs = 5; // minimum wait time when a router is present
				this.ForceTR64RouterProvisioningUpdate();
			}

			// Inform user, is case of analysing the network may be complicated. There may happen some server timeouts because the discovery process needs touching a lot of remote network hosts while scanning
			if ((scanUpTimeWaitSecs > 2) && (this._PM.wnd.IsVisible))
			{
				// Dialog waiting for scan up time defined
				this._dlg = new DlgMisc.DlgTProgressImpl();
				bDlgResBreakAnalysing = this._dlg.WaitShowProgressDlg(this._PM.wnd, scanUpTimeWaitSecs);
			}
			
			// Analysis still runs when the dialog returned false, or when it was cancelled from
			// outside the dialog through CancelledFromExtern. Only a cancel made by the user
			// inside the dialog takes the "aborted" branch. The router-changed handler cancels the
			// dialog so that a router in AAK mode is listed at once, not skipped.
			if (!bDlgResBreakAnalysing || ((this._dlg!=null) && (this._dlg.DlgTProgress != null) && this._dlg.DlgTProgress.CancelledFromExtern))
			{
				// release progress dialog ( is safe to use it)
				this._dlg = null;

				// Analsyse and fill new connections list
				this.FillConnectionNewList();
			}
			else
			{
				///
				/// User cancelled waiting progress dialog
				/// 

				// release progress dialog ( is safe to use it)
				this._dlg = null;

				// Fill connection  with empty entry representing that the was cancled early
				ObmeRia.MView.VMDConnectionNew vMDConnectionNew = new ObmeRia.MView.VMDConnectionNew();
				vMDConnectionNew.Name = "<Analyse abgebrochen>";
				vMDConnectionNew.Description = "";
				vMDConnectionNew.Type = ObmeRia.MView.VMConnectionNewType.Dummy;
				this.vm.ConnectionNew.Add(new MViewType<VMDConnectionNew>(vMDConnectionNew));
			}

			
		}



		/// <summary>
		/// CALLED from View.CNE_AppMain.DList_SelectionChanged
		/// </summary>
		/// <returns></returns>
		public override bool OnKillActive()
		{
			// Stop all background tasks
			this._dlg = null;

			// Unregister from router change event
			ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
			if (lorravexAppModelMain != null)
			{
                MCommon.MInfraISClientInfoCBImpl mis = lorravexAppModelMain.GetMInfraISClientInfoCBImpl();
                if (mis != null)
                {
                    mis.InfoCMIOB_TR64Router_Changed -= this.misCB_InfoCMIOB_TR64Router_Changed;
                }
			}

			// Clear available connections
			this.vm.ConnectionNew.Clear();


			// Mandatory call
			return base.PageCalledOnKillActive(this);
		}


		public override void OnHidePage()
		{
			// Mandatory call
			base.PageCalledOnHidePage(this);
		}

		/// <summary>
		/// Call after user did finished with error
		/// </summary>
		public override void OnCleanupPage()
		{
			// Mandatory call
			base.PageCalledOnCleanupPage(this);
		}
		

		public override bool OnQueryIsModified()
		{
			// Mandatory call
            return base.PageCalledOnQueryIsModified(this);
		}

		public override bool OnQueryCancel()
		{
			// Mandatory call
            return base.PageCalledOnQueryCancel(this);
		}

		public override void OnCancel()
		{
			// Mandatory call
            base.PageCalledOnCancel(this);
		}

		public override bool OnApply()
		{
			// Mandatory call
			return base.PageCalledOnApply(this);
		}

		public override void OnOK()
		{
			// Mandatory call
            base.PageCalledOnOK(this);
		}

		/// <summary>
		/// Must be OOB compatible set 'nextPage' to force call this on page OnNext event handler in order to allow validation
		/// Called from Framework function VMLPageManagSingle:ButtonClickOn_OnNext in order to navigate correctly to next page
		/// </summary>
		/// <returns>false for stay on page or true for continue to next page</returns>
		public override bool OnNext()
		{
			// Mandatory call
			return base.PageCalledOnNext(this);
		}

		public override bool OnBack()
		{
			// Mandatory call
            return base.PageCalledOnBack(this);
        }

		public override bool OnFinish()
		{
			// Mandatory call
			return base.PageCalledOnFinish(this);
		}


		/// <summary>
		/// Cancels the progress dialog when a router becomes active in AAK mode
		/// </summary>
		public void misCB_InfoCMIOB_TR64Router_Changed(object sender, MCommon.MISCBCustomEventArgs<CMIOB_TR64Router> e)
		{
			// Raised by the infrastructure when a TR64 router changes. _dlg is copied to a local
			// first because OnLoaded and OnKillActive set it to null. Without the copy it could
			// turn null between the check and the Cancel call.
			if ((e!=null) && MCommon.TR064RouterHelper.IsRouterActiveAndInAAKMode(e.Data))
			{
				// close dialog
			    DlgMisc.DlgTProgressImpl dlgInner = this._dlg;
			    if ((dlgInner != null) && (dlgInner.DlgTProgress != null))
			    {
			        dlgInner.DlgTProgress.Cancel();
			    }
			}
		}


		/// <summary>
		/// Returns true if any TR64 router is currently seen
		/// </summary>
		/// <returns></returns>
		public bool IsTR64RouterAvailable()
		{
			bool bIsMetAnyDevice = false;

			// Based on latest information from the infrastructure
			if (this._mis == null)
			{
				return false;
			}
			CMIOB_TR64Router[] allTR64RouterDevices = this._mis.GetTR64RouterObjects();
			if ((allTR64RouterDevices == null) || (allTR64RouterDevices.Length == 0))
			{
				return false;
			}

			foreach (CMIOB_TR64Router eRouter in allTR64RouterDevices)
			{
				// Null entries in the router array are skipped. A router counts only when it is
				// signalled and live.
				if ((eRouter != null) && eRouter.isSignaled && (eRouter.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected))
				{
					bIsMetAnyDevice = true;
					break;
				}
			}

			return bIsMetAnyDevice;
		}


		private void ForceTR64RouterProvisioningUpdate()
		{
			// Information about access via router changes
			if (this._mis != null)
			{
				// Does nothing when the infrastructure client was not obtained in OnInitPage.
				this._mis.ForceRtrDeviceInfoDataForAllActiveRouter();
			}
		}
	} // class
} // nmsp
