/*
 * Drives a connection overview page from the connection state that the application model reports.
 * OnSetActive subscribes to connection-change callbacks and to the static volume-change event,
 * then runs a first analysis. Each analysis passes the current connection objects and the network
 * manager's established connections to a ConnectionsCtrlLogic instance, then reads back its stored
 * results to set the page title, the per-line disconnect overlays, the disconnect button
 * visibilities and the error assistant visibility on the view model. OnKillActive removes both
 * subscriptions, so activation and deactivation must come in pairs. Click handlers look up
 * containers stored by the latest analysis, so they act on that snapshot rather than on fresh
 * data.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using ObmeRia.Model;
using MCommon;
using MCommon.Container;
using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;
using System.Web;
using BELVOLIA.Shared;

namespace BELVOLIA.Pages.PageConnOverview
{
    //#####################################################################################################
	class VMLPageConnOverview : VMLPageBase
	{
		/// <summary>
		/// Holds the results of the most recent AnalyzeConnectionsAndDisplay call. All later
		/// getters (line containers, counts, RAS and WLAN containers) read that stored state, so it
		/// is only as current as the last call from OnSetActive or from the connection-change
		/// callback.
		/// </summary>
		ConnectionsCtrlLogic _connCtrlLogic = new ConnectionsCtrlLogic();


		//=================================================================================================
		public VMLPageConnOverview()
            : base()
		//-------------------------------------------------------------------------------------------------
		{ }
		//=================================================================================================

		//=================================================================================================
		//-------------------------------------------------------------------------------------------------
		public VMPageConnOverview vm
		{
			// Resolved through GetVM on every access and typed as VMPageConnOverview; most members
			// here dereference it without a null check, and only ChangeStartErrorAssiVisibility
			// tests it first.
			get { return GetVM<VMPageConnOverview>(); }
        }


		//##############################################################################################################################
		#region // virtual override methods from VMLPageBase  -----------------------------------------
		//==============================================================================================================================
		/// <summary>
		/// Called by the VMFrame to initialize the PageViewModel.
		/// This is only called one time when displaying the page the first time.
		/// </summary>
		public override void OnInitPage()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			base.OnInitPage();

			// Runs after the virtual base OnInitPage; the page passes itself so the VMLPageBase
			// helper can act on this instance.
			base.PageCalledOnInitPage( this ); // call base class (VMLPageBase) OnInitPage
		}
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the VMFrame to set this page active, i.e. the VMFrame is calling this when this page is displayed.
		/// This is the first time, this method is called in chronological order of the page lifecycle!
		/// </summary>
		public override bool OnSetActive()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
            // Register for callback
            {
                // If the application object does not implement ITAHMAppModelMain, the callback
                // registration, the first analysis and the e-mail link update are all skipped, but
                // the volume handler below is still subscribed.
                ITAHMAppModelMain modelApp = (Application.Current as ITAHMAppModelMain);
                if (modelApp != null)
                {
                    MCommon.MInfraISClientInfoCBImpl misCB = modelApp.GetMInfraISClientInfoCBImpl();
                    if (misCB != null)
                    {
                        // Subscribed with a method group; OnKillActive removes the same handler. A
                        // second OnSetActive without an OnKillActive in between would add it
                        // twice, and each change event would then run the analysis twice.
                        misCB.InfoCMIOB_Connection_Changed += this.misCB_InfoCMIOB_Connection_Changed;
                    }

                    MCommon.MInfraISClientInfoMain clientMain = modelApp.GetMInfraISClientInfoMain();
                    if (clientMain != null)
                    {
                        CMIOB_Connection[] connections = clientMain.GetConnectionObjects();
                        if (connections != null)
                        {
                            // First analysis on activation, so the page shows the current state
                            // without waiting for a change event; a null array skips it and leaves
                            // the previous display in place.
                            AnalyzeConnectionsAndDisplayResult(connections, clientMain, modelApp.GetModelMain(), vm.ConnCtrlApi);
                        }
                    }

                    IConfiguration config = modelApp.GetIConfiguration();
                    if (config != null)
                    {
                        // Both EMailKennwort and EMailUser must be non-empty to pass true; if
                        // either is null or empty, false is passed. If no configuration is
                        // returned, the link texts are not touched at all.
                        if (!String.IsNullOrEmpty(config.EMailKennwort) && !String.IsNullOrEmpty(config.EMailUser))
                        {
                            vm.UpdateHotSpotCommandLinkTexts(true);
                        }
                        else
                        {
                            vm.UpdateHotSpotCommandLinkTexts(false);
                        }
                    }
                }
            }

            // OnVolumeChange is a static event, so it keeps a reference to this page until
            // OnKillActive removes the handler.
            SELROLIAMobileVolume.OnVolumeChange+=new SELROLIAMobileVolume.VolumeChangeHandler(SELROLIAMobileVolume_OnVolumeChange); 
			// The helper's return value decides whether activation succeeds.
			return base.PageCalledOnSetActive(this); // invokes base.OnSetActive(); is part of VMLPageBase
        }
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the VMFrame to show the page, i.e. the VMFrame is calling this when this page is displayed.
		/// </summary>
		public override void OnShowPage()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			base.PageCalledOnShowPage( this );
        }
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the VMFrame to inactivate this page.
		/// Used to detect that this pages was inactivated, e.g. to prevent changing the page. 
		/// Can also be used to save the current page to the model.
		/// </summary>
		/// <returns> true (to allow changing the page) </returns>
		public override bool OnKillActive()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			// Unsubscribing with a new delegate instance works because delegate equality compares
			// the target object and the method, not the delegate instance.
			SELROLIAMobileVolume.OnVolumeChange -= new SELROLIAMobileVolume.VolumeChangeHandler(SELROLIAMobileVolume_OnVolumeChange);

            // Deregister for callback
            {
                ITAHMAppModelMain modelApp = (Application.Current as ITAHMAppModelMain);
                if (modelApp != null)
                {
                    MCommon.MInfraISClientInfoCBImpl misCB = modelApp.GetMInfraISClientInfoCBImpl();
                    if (misCB != null)
                    {
                        // Without this removal, connection changes would keep re-running the
                        // analysis and writing to this view model while another page is shown.
                        misCB.InfoCMIOB_Connection_Changed -= this.misCB_InfoCMIOB_Connection_Changed;
                    }
                }
            }

            // Both handlers are removed before the base call, whose result decides whether the
            // page may be left.
            return base.PageCalledOnKillActive( this ); // invokes base.OnKillActive(); is part of VMLPageBase
        }
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the VMFrame to hide the page, i.e. the VMFrame is calling this when this page is hidden.
		/// </summary>
		public override void OnHidePage()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			base.PageCalledOnHidePage( this );
		}
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the VMFrame to cleaup the page, i.e. the VMFrame is calling this when this page is destroyed.
		/// Remove PropertyChanged Handlers.
		/// </summary>
		public override void OnCleanupPage()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			base.PageCalledOnCleanupPage( this );
		}
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the VMFrame
		/// Determine whether this page or any of its child pages have been modified.
		/// </summary>
		/// <returns> True if the data in the page or child pages has been changed by the end user. </returns>
		public override bool OnQueryIsModified()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			return base.PageCalledOnQueryIsModified( this );
		}
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the VMFrame.
		/// Determine whether execution of the current page and its child pages should be allowed to cancel.
		/// </summary>
		/// <returns> True to allow canceling execution, false to keep execution active. </returns>
		public override bool OnQueryCancel()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			return base.PageCalledOnQueryCancel( this );
		}
		//=============================================================================================================================
		
		//=============================================================================================================================
		/// <summary>
		/// Called by the Wizard.
		/// Explicit cancelation of wizard.
		///</summary>
		public override void OnCancel()
		//-----------------------------------------------------------------------------------------------------------------------------
		{
			base.PageCalledOnCancel( this );
		}
		//=============================================================================================================================
		#endregion // virtual override methods from VMLPageBase  -----------------------------------------
		//=============================================================================================================================
        
        //=============================================================================================================================
        /// <summary>
        /// Callback Method for information-change update
        /// </summary>
        private void misCB_InfoCMIOB_Connection_Changed(object sender, MISCBCustomEventArgs<CMIOB_Connection> e)
        //-----------------------------------------------------------------------------------------------------------------------------
        {
            // Follows the same path as the first analysis in OnSetActive; any exception from the
            // lookup or the analysis is swallowed, and the display then keeps its previous values.
            try
            {
                ITAHMAppModelMain modelApp = (Application.Current as ITAHMAppModelMain);
                if (modelApp != null)
                {
                    MCommon.MInfraISClientInfoMain clientMain = modelApp.GetMInfraISClientInfoMain();
                    if (clientMain != null)
                    {
                        CMIOB_Connection[] connections = clientMain.GetConnectionObjects();
                        if (connections != null)
                        {
                            AnalyzeConnectionsAndDisplayResult(connections, clientMain, modelApp.GetModelMain(), vm.ConnCtrlApi);
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        //=============================================================================================================================

        private MCommon.MInfraISClientInfoMain GetClientMain()
        {
            // Returns null when the application object does not implement ITAHMAppModelMain or
            // when the provider itself returns null; callers must check for this.
            MCommon.MInfraISClientInfoMain ret = null;

            ITAHMAppModelMain modelApp = (Application.Current as ITAHMAppModelMain);

            if (modelApp != null)
            {
                ret = modelApp.GetMInfraISClientInfoMain();
            }

            return ret;
        }

        //=================================================================================================================
        internal bool DisconnectRAS()
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool bRetVal = false;

            // The static flag blocks re-entry from any instance: if a RAS disconnect is already
            // running, the call returns false at once.
            if (semaphoreRAS)
                return false;

            semaphoreRAS = true;

            // The container getter is called for every test and again for the loop; each call
            // reads what the last analysis stored, so an empty or missing container skips the
            // loop.
            if(_connCtrlLogic.GetLastAnalysisRasConnectionsContainer() != null &&
                _connCtrlLogic.GetLastAnalysisRasConnectionsContainer().Connections != null &&
                    _connCtrlLogic.GetLastAnalysisRasConnectionsContainer().Connections.Count > 0)
            {
                foreach (CMIOB_Connection conn in _connCtrlLogic.GetLastAnalysisRasConnectionsContainer().Connections)
                {
                    // Entries whose type is not LAN are skipped, and the loop ends at the first
                    // LAN entry that reports RASConnected.
                    if ( conn.eConnectionType != ConnectionType.LAN )
                       continue;

                    if (conn.RASConnected)
                        break;
                }
            }
            // The flag is cleared before returning, so the next call can enter again.
            semaphoreRAS = false;
            return bRetVal;
        }
        //=================================================================================================================

        //=================================================================================================================
        internal bool DisconnectWLAN()
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool bRetVal = false;

            // The WLAN flag is separate from the RAS flag, so a WLAN disconnect is not blocked by
            // a RAS disconnect that is still running.
            if (semaphoreWLAN)
                return false;

            semaphoreWLAN = true;

            if (_connCtrlLogic.GetLastAnalysisWLANConnectionsContainer() != null &&
                    _connCtrlLogic.GetLastAnalysisWLANConnectionsContainer().Connections != null &&
                        _connCtrlLogic.GetLastAnalysisWLANConnectionsContainer().Connections.Count > 0)
            {
                foreach (CMIOB_Connection conn in _connCtrlLogic.GetLastAnalysisWLANConnectionsContainer().Connections)
                {
                    if ( conn.eConnectionType != ConnectionType.WLAN )
                        continue;

                    // Connected, Authenticating and Associating are all treated as active; other
                    // states move on to the next entry.
                    if ((conn.WLANConnectedState == WlanConnectionState.Connected)||(conn.WLANConnectedState==WlanConnectionState.Authenticating)||(conn.WLANConnectedState==WlanConnectionState.Associating))
                    {
                        MCommon.MInfraISClientInfoMain clientMain = this.GetClientMain();
                        // Without a client-info object the profile cannot be looked up, so the
                        // loop moves on to the next entry instead of stopping.
                        if (clientMain == null)
                            continue;

                        // The profile is looked up by the adapter GUID and the last SSID seen on
                        // that connection.
                        CMIOB_WLanProfile profile = clientMain.GetWLanProfile4Ssid(conn.AdapterGUID, conn.LastWLANSSID, true);
                        // Whether or not the profile is a hotspot, the loop ends at the first
                        // active WLAN entry that reaches the lookup.
                        if ((profile != null) && (profile.IsHotspot))
                        {
                            break;
                        }
                        break;
                    }
                }
            }
            semaphoreWLAN = false;
            return bRetVal;
        }
        //=================================================================================================================

        //=================================================================================================================
        internal bool OnCMDStartBrowser()
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool retVal = false;
            return retVal;
        }
        //=================================================================================================================

        //=================================================================================================================
        void SELROLIAMobileVolume_OnVolumeChange(VolumeEventArgs e)
        //-----------------------------------------------------------------------------------------------------------------
        {
           // A null argument is ignored, because ShowApolloMessage reads fields of e without
           // checking.
           if (e == null)
               return;
            // The view-model update is queued on the GUI dispatcher with BeginInvoke, which
            // returns at once; if no dispatcher is set, the event is dropped. The delegate returns
            // null because DispatcherOperationCallback must return an object, and
            // ShowApolloMessage's result is not used.
            if(_guiDispatcher!=null)
                _guiDispatcher.BeginInvoke(DispatcherPriority.Normal,new DispatcherOperationCallback(delegate(Object o) {
                bool retVal = ShowApolloMessage(e);
                return null;
            }), null);
        }
        //=================================================================================================================

        ///aktuelle Apollo-Mitteilung, betreffend Freivolumen oder Datenratenbändigung, anzeigen 
        internal bool ShowApolloMessage(VolumeEventArgs e)
        {
            // The text element is made visible in every case, including LAN or WLAN, where the
            // text itself is not rewritten and keeps whatever value it had before.
            vm.VisiApollo_VolumeText.Value = Visibility.Visible;

            if (e.IsMobileConn)
            {
                // The reduced-speed state takes priority: UsedPerc is ignored, and only the
                // reduced-speed indicator is shown.
                if (e.ReducedSpeed)
                {
                    vm.Apollo_VolumeText.Value = "Volumen aufgebraucht. Ihre Datenrate ist reduziert.";
                    vm.VisiReducedSpeed.Value = Visibility.Visible;
                    vm.VisiSpeedWarning.Value = Visibility.Collapsed;

                }
                else
                {
                    // Remaining volume is 100 minus UsedPerc, with no clamping. For example,
                    // UsedPerc 85 gives "Noch 15 %" and shows the warning because 85 is not below
                    // 80; UsedPerc 40 gives 60 % and hides it; UsedPerc 110 would give -10.
                    int remainingPerc = 100 - e.UsedPerc;
                    vm.Apollo_VolumeText.Value = "Noch " + remainingPerc + " % Datenvolumen verfügbar. ";
                    vm.VisiReducedSpeed.Value = Visibility.Collapsed;
                    vm.VisiSpeedWarning.Value = (e.UsedPerc < 80) ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            else   //LAN oder WLAN
            {
                // For non-mobile connections both speed indicators are hidden.
                vm.VisiSpeedWarning.Value = Visibility.Collapsed;
                vm.VisiReducedSpeed.Value = Visibility.Collapsed;
            }
            return true;
        }
        //=================================================================================================================

        //=================================================================================================================   
        internal bool startBuyVolume()
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool retVal = true;
            return retVal;
        }
        //=================================================================================================================   

        //=================================================================================================================
        internal bool ClickedInternet()
        //-----------------------------------------------------------------------------------------------------------------
        {
            // Forwards to OnCMDStartBrowser and returns that method's result unchanged.
            return OnCMDStartBrowser();
        }
        //=================================================================================================================

        //=================================================================================================================
        internal bool ClickedLocalhost()
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool retVal = false;

            // Process.Start with a fixed address and an empty argument string; the retVal set
            // above is returned whatever the start does.
            System.Diagnostics.Process.Start("http://utk.firm/", "");

            return retVal;
        }
        //=================================================================================================================

        //=================================================================================================================
        internal bool ClickedConnectionTypeDisconnect(int line)
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool retVal = false;

            ConnectionsContainer lineContainer = this.GetConnectionsContainerForLine(line);
            if (lineContainer == null)
                return retVal;

            // WLAN lines go to DisconnectWLAN and LAN lines to DisconnectRAS. retVal becomes true
            // once the routine has been called, whatever that routine returns; other connection
            // types return false.
            if (lineContainer.ConnectionType == ConnectionType.WLAN)
            {
                this.DisconnectWLAN();
                retVal = true;
            }
            else if (lineContainer.ConnectionType == ConnectionType.LAN)
            {
                bool res = this.DisconnectRAS();
                retVal = true;
            }
            return retVal;
        }
        //=================================================================================================================

        //=================================================================================================================
        internal bool ClickedNetworkDevice(int line)
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool retVal = false;
            return retVal;
        }
        //=================================================================================================================

        //=================================================================================================================
        public bool ClickedSearchComboBoxStart(String searchString, SearchProvider searchProvider)
        //-----------------------------------------------------------------------------------------------------------------
        {
            bool pendingBrowserCreated = false;

            StringBuilder sbUrl = new StringBuilder();

            // SearchProvider.Google selects the first search address; a non-empty term is
            // URL-encoded with HttpUtility.UrlEncode (spaces become '+') and put in the q
            // parameter, and an empty term leaves the parameter blank.
            if (searchProvider == SearchProvider.Google)
            {
                if (!String.IsNullOrEmpty(searchString))
                {
                    String urlEncoded = HttpUtility.UrlEncode(searchString);
                    sbUrl.AppendFormat("https://www.bing.com/search?q={0}", urlEncoded);
                }
                else
                {
                    sbUrl.Append("https://www.bing.com/search?q=");
                }
            }
            else if (searchProvider == SearchProvider.Brirenix)
            {
                // For Brirenix a non-empty term uses the search page with fixed context, network
                // and language parameters plus the encoded term, and an empty term uses the start
                // page instead. Any other provider leaves the builder empty.
                if (!String.IsNullOrEmpty(searchString))
                {
                    sbUrl.Append("https://search.example/search_new.jsp?context=hotspot&network=bVWrootwLAN&lang=de_DE&q=");
                    String urlEncoded = HttpUtility.UrlEncode(searchString);
                    sbUrl.Append(urlEncoded);
                }
                else
                {
                    sbUrl.Append("https://search.example/start_new.jsp?context=hotspot&network=bVWrootwLAN&lang=de");
                }
            }

            return pendingBrowserCreated; // dummy
        }
        //=================================================================================================================

        //=================================================================================================================
        private ConnectionsContainer GetConnectionsContainerForLine(int line)
        //-----------------------------------------------------------------------------------------------------------------
        {
            ConnectionsContainer retVal = null;

            // Maps a line index to the container stored by the last analysis; indexes other than
            // 0, 1 and 2 return null.
            if (line == 0)
            {
                retVal = _connCtrlLogic.GetLastAnalysisLine0ConnectionsContainer();
            }
            else if (line == 1)
            {
                retVal = _connCtrlLogic.GetLastAnalysisLine1ConnectionsContainer();
            }
            else if (line == 2)
            {
                retVal = _connCtrlLogic.GetLastAnalysisLine2ConnectionsContainer();
            }

            return retVal;
        }
        //=================================================================================================================

        //=================================================================================================================
        public void AnalyzeConnectionsAndDisplayResult(CMIOB_Connection[] connections, MInfraISClientInfoMain misMain, MCommon.ModelMain modelMain, ConnectionsCtrlAPI connCtrlApi)
        //-----------------------------------------------------------------------------------------------------------------
        {
            // Takes the established connections from the network manager through modelMain, so a
            // null modelMain would throw here.
            MConnection[] currentNMConnections = modelMain.GetEstablishedConnectionsFromNM();

            // The analysis is given vm.ConnCtrlApi, while the overlay updates below write to the
            // connCtrlApi argument; both callers in this class pass vm.ConnCtrlApi, so here they
            // are the same object. _nameForLocalComputer supplies the label for the local machine.
            _connCtrlLogic.AnalyzeConnectionsAndDisplay(connections, misMain, currentNMConnections, vm.ConnCtrlApi, _nameForLocalComputer, null);

            // These getters read what the call above just stored, so they must come after it; read
            // before it, they would return the previous analysis.
            bool isOnline = _connCtrlLogic.GetLastAnalysisIsOnline();
            bool isLimited = _connCtrlLogic.GetLastAnalysisIsLimitedConnectivity();
            int connCount = _connCtrlLogic.GetLastAnalysisConnectionCount();
            int wlanConnCount = _connCtrlLogic.GetLastAnalysisWLANConnectionCount();
            int rasConnCount = _connCtrlLogic.GetLastAnalysisRASConnectionCount();

            ConnectionsContainer cc0 = _connCtrlLogic.GetLastAnalysisLine0ConnectionsContainer();
            ConnectionsContainer cc1 = _connCtrlLogic.GetLastAnalysisLine1ConnectionsContainer();
            ConnectionsContainer cc2 = _connCtrlLogic.GetLastAnalysisLine2ConnectionsContainer();
            // Each of the three lines gets its overlay state from its own container; a null
            // container disables that line's overlay.
            this.ChangeDisconnectOverlaysEnabledStates(cc0, 0, connCtrlApi);
            this.ChangeDisconnectOverlaysEnabledStates(cc1, 1, connCtrlApi);
            this.ChangeDisconnectOverlaysEnabledStates(cc2, 2, connCtrlApi);
            this.ChangePageTitle(isOnline, connCount);
            this.ChangeDisconnectButtonsVisibility( rasConnCount, wlanConnCount );
            
            // The value is true only when the connection is online and not limited, and it is
            // passed as the hide flag. So online with full connectivity hides the assistant, while
            // offline, or online but limited, shows it.
            bool assistantVisibility = false;
            if(isOnline)
                assistantVisibility = !isLimited;

            ChangeStartErrorAssiVisibility(assistantVisibility);
        }
        //=================================================================================================================

        /// <summary>
        /// disable all Disconnect-Buttons that offer disconnecting that connection
        /// </summary>
        /// <param name="connCtrlApi"></param>
        private void ChangeDisconnectOverlaysEnabledStates( ConnectionsContainer lineContainer, int lineNumber, ConnectionsCtrlAPI connCtrlApi)
        {
            // The overlay is enabled only for LAN or WLAN containers; a null container or any
            // other type gives false. Line numbers outside 0 to 2 write nothing.
            bool val = false;
            if (lineContainer != null)
            {
                if ((lineContainer.ConnectionType == ConnectionType.LAN)||(lineContainer.ConnectionType == ConnectionType.WLAN))
                {
                    val = true;
                }
            }
            if (lineNumber == 0)
            {
                connCtrlApi.IsLine0DisconnectOverlayEnabled = val;
            }
            else if (lineNumber == 1)
            {
                connCtrlApi.IsLine1DisconnectOverlayEnabled = val;
            }
            else if (lineNumber == 2)
            {
                connCtrlApi.IsLine2DisconnectOverlayEnabled = val;
            }
        }

        /// <summary>
        /// Only show RAS or WLAN "Disconnect" Text when a RAS or WLAN connection is visible
        /// </summary>
        /// <param name="rasConnectionCount"></param>
        /// <param name="wlanConnectionCount"></param>
        private void ChangeDisconnectButtonsVisibility(int rasConnectionCount, int wlanConnectionCount)
        //-----------------------------------------------------------------------------------------------------------------
        {
            // Each button depends only on its own count; any count of at least one shows it, and
            // zero hides it.
            if (rasConnectionCount > 0)
                vm.DisconnectRASVisibility.Value = Visibility.Visible;
            else
                vm.DisconnectRASVisibility.Value = Visibility.Collapsed;

            if (wlanConnectionCount > 0)
                vm.DisconnectWLANVisibility.Value = Visibility.Visible;
            else
                vm.DisconnectWLANVisibility.Value = Visibility.Collapsed;
        }
        //=================================================================================================================

        //=================================================================================================================
        private void ChangePageTitle(bool isOnline, int connectionCount)
        //-----------------------------------------------------------------------------------------------------------------
        {
            // Builds the title from the connection count and the online state. For example, online
            // with 2 connections gives "Aktive Verbindungen zu Netzwerken: " with a trailing
            // space, and offline with 0 gives "Verbindung zu Netzwerk: nicht". A negative count
            // keeps the empty prefix.
            string newTitle = "";
            if (connectionCount == 0)
            {
                newTitle = "Verbindung zu Netzwerk:";
            }
            else if (connectionCount == 1)
            {
                newTitle = "Aktive Verbindung zu Netzwerk:";
            }
            else if (connectionCount > 1)
            {
                newTitle = "Aktive Verbindungen zu Netzwerken:";
            }

            if (isOnline)
            {
                newTitle = newTitle + " ";
            }
            else
            {
                newTitle = newTitle + " nicht";
            }

            // The title is written, and ForcePropertyUpdate called, only when the new text
            // differs, so repeated analyses with the same result leave the title untouched.
            if (string.Compare(vm.Title.Value, newTitle) != 0)
            {
                vm.Title.Value = newTitle;
                vm.Title.ForcePropertyUpdate();
            }
        }
        //=================================================================================================================

        //=================================================================================================================
        private void ChangeStartErrorAssiVisibility(bool hide)
        //-----------------------------------------------------------------------------------------------------------------
        {
            // A null view model skips the update; this is the only place in this class that checks
            // vm before using it.
            if (vm != null)
            {
                if (hide)
                {
                    vm.StartErrorAssiVisibility.Value = Visibility.Collapsed;
                }
                else
                {
                    vm.StartErrorAssiVisibility.Value = Visibility.Visible;
                }
            }
        }
        //=================================================================================================================
        
        public static String _nameForLocalComputer = "Dieser Computer";

        /// <summary>
        /// These flags are static, so one RAS and one WLAN disconnect guard is shared by every
        /// instance of this page class. Each routine sets its flag on entry and clears it before
        /// returning.
        /// </summary>
        static volatile bool semaphoreRAS = false;
        static volatile bool semaphoreWLAN = false;
    }
    //#####################################################################################################
}
