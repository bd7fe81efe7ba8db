/*
 * Runs the logic behind a WPF page that searches a local hotspot database, shows the results and
 * reports whether a hotspot is connected or can be connected. OnSetActive subscribes to HotspotDB
 * update events and to the info client's BSSID and connection change events, opens the database on
 * a background thread and refreshes the GUI; OnKillActive removes those subscriptions and closes
 * the database. Each search runs inside a progress dialog's worker, which writes
 * _hotspotsearchSysErrCode and _hotspotsearchResult; SetHotSpotSearchResults then turns those
 * fields into view-model values. Change events are moved onto _guiDispatcher before they touch
 * _bssids or the view model. Whether a mail user and password are both set decides several
 * visibilities and header texts.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.HSDB;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using MCommon;
using MCommon.Helper;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.ValueConverter;
using BELVOLIA.Shared.MView;
using Visibility = System.Windows.Visibility;

namespace BELVOLIA.Pages.PageHotspotSearchConn
{
    /// <summary>
    /// Page logic that writes every result into the view model returned by vm; it holds the state
    /// shared between the UI thread, the progress workers and the database thread.
    /// </summary>
    class VMLPageHotspotSearchConn : VMLPageBase
    {
        public VMLPageHotspotSearchConn()
            : base()
        {
            
        }

        /// <summary>
        /// Typed access to the page's view model; every GUI change in this class is made through
        /// it.
        /// </summary>
        public VMPageHotspotSearchConn vm
        {
            get
            {
                return GetVM<VMPageHotspotSearchConn>();
            }
        }

        #region OnCmd

        /// <summary>
        /// Shows the WLAN problem dialog modally, then works out again whether the solve-problem
        /// command should stay visible.
        /// </summary>
        internal void OnCMDSolveWlanProblem()
        {
            DlgManagerNS.SolveWlanProblemsResult res = DlgManagerNS.DlgSolveWlanProblems.Show(this.SafeOwner());
            Check_SolveWlanProblemVisibility();
        }

        internal void OnCMDConnectHotSpot()
        {
        }

        internal void OnCMDDisconnectHotSpot()
        {
            if (_connectedConnectionToHotSpot != null)
            {
                if (String.IsNullOrEmpty(_connectedConnectionToHotSpot.WLANProfile))
                {
                    string connectionName = _connectedConnectionToHotSpot.WLANSSID;
                }
                else
                {
                    string profileName = _connectedConnectionToHotSpot.WLANProfile;
                }
            }
        }

        /// <summary>
        /// Refreshes all GUI state through UpdateGui; ConnectToHotSpot also calls this when the
        /// connect helper reports missing credentials.
        /// </summary>
        internal void OnCMDEditHotSpot()
        {
            UpdateGui();
        }

        internal void OnCMDNoHotSpotCustomer()
        {
        }

        internal void OnCMDSearchHotSpot()
        {

        }

        internal void OnCMDShowMap()
        {
            DataRowView selectedRowView = vm.SelectedHotSpot.Value;
        }

        /// <summary>
        /// On OK, reloads the country selection and roaming flag from the configuration and reopens
        /// the database, because HotspotDB.Open takes both as arguments. If the app model or
        /// configuration is missing, the old settings are kept but the database is still reopened.
        /// </summary>
        internal void OnCMDHotSpotOptions()
        {
            if (DlgManagerNS.DlgHotSpotSettings.Show(this.SafeOwner()) == DlgManagerNS.DlgHotSpotSettingsResult.OK)
            {
                if (_lorravexAppModelMain != null)
                {
                    IConfiguration con = _lorravexAppModelMain.GetIConfiguration();

                    if (con != null)
                    {
                        _searchCountrySel = con.HotSpotSettingsCountrySelection;
                        _searchRoaming = con.HotSpotSettingsWantRoamingpartners;
                    }
                }

                // Must close first: threadInitOpenDB calls Open only when IsOpen is false, so an
                // open database would keep the old country and roaming settings.
                CloseDB();
                InitOpenDBAsync();
            }
        }

        /// <summary>
        /// Passes the search text from the UI thread to DlgProgressWorkerThread, which runs on the
        /// dialog's worker.
        /// </summary>
        string _searchString = "";
        /// <summary>
        /// Runs the text search inside a modal progress dialog that cannot be cancelled. Once
        /// RunWorkerThread returns, it reads the fields the worker wrote and shows them as a plain,
        /// non-distance search.
        /// </summary>
        internal void OnCMDStartLocalHotspotSearch(string searchstring)
        {
            _searchString = searchstring;

            DlgMisc.DlgTProgress dlg = new DlgMisc.DlgTProgress();
            HelperWindow.SetWndOwnerSafe(dlg, _PM.wndOwnable);
            dlg.DialogText = "Hotspot search ...";
            dlg.CancelAllowed = false;
            
            DlgMisc.DlgProgressSettings dps = new DlgMisc.DlgProgressSettings();
            // The dialog's progress range runs from 0 to 100.
            dps.StartIncValue = 0;
            dps.EndIncValue = 100;

            bool res = dlg.RunWorkerThread(dps, DlgProgressWorkerThread);

            // false hides the distance column. An empty result then shows the "no hotspot found in
            // a range of _distance kilometer" text.
            SetHotSpotSearchResults(_hotspotsearchSysErrCode, _hotspotsearchResult, false);
        }
        /// <summary>
        /// Error code and result table of the last search. The worker writes them through out
        /// parameters, and the UI thread reads them in SetHotSpotSearchResults.
        /// </summary>
        private SystemErrorCodes _hotspotsearchSysErrCode;
        private DataTable _hotspotsearchResult;

        /// <summary>
        /// Search radius in kilometres for distance searches. It is also printed in the
        /// empty-result text of a plain search, for example "in a range of 10 kilometer".
        /// </summary>
        double _distance = 10.0;
        /// <summary>
        /// Maximum number of entries requested for each autocompletion search.
        /// </summary>
        int _autocompletionLimit = 10;
        /// <summary>
        /// Runs a distance search around the selected result row; a null selection does nothing.
        /// The row's coordinate comes from GetLocationCoordFromHotSpotDataRow, which never returns
        /// null and falls back to all zeros when a row cannot be read.
        /// </summary>
        internal void OnCMDDistanceSearch(DataRowView selectedRowView, DataTable searchResults)
        {
            if (selectedRowView != null)
            {
                DataColumnCollection cols = searchResults.Columns;
                DataRow datarow = selectedRowView.Row;

                // Kept in a field because the worker delegate takes no argument that could carry
                // it.
                _coordCurrentDistanceSearch = GetLocationCoordFromHotSpotDataRow(datarow, cols);

                DlgMisc.DlgTProgress dlg = new DlgMisc.DlgTProgress();
                bool setok = HelperWindow.SetWndOwnerSafe(dlg, _PM.wndOwnable);
                dlg.DialogText = "Hotspot search near hotspot ...";
                dlg.CancelAllowed = false;

                DlgMisc.DlgProgressSettings dps = new DlgMisc.DlgProgressSettings();
                dps.StartIncValue = 0;
                dps.EndIncValue = 100;
                
                bool res = dlg.RunWorkerThread(dps, DlgProgressWorkerThreadDistanceSearch);

                // true shows the distance column and sorts it ascending, so the nearest hotspot
                // comes first and is selected.
                SetHotSpotSearchResults(_hotspotsearchSysErrCode, _hotspotsearchResult, true);
            }
        }

        /// <summary>
        /// Builds a degree/minute/second coordinate from six named columns. Each cell is unboxed as
        /// long and then narrowed to int. A cell of another type (for example DBNull or an int)
        /// throws an invalid cast, and a missing column gives IndexOf -1, so ItemArray[-1] throws.
        /// Both cases are caught and give LocationCoord(0,0,0,0,0,0).
        /// </summary>
        private LocationCoord GetLocationCoordFromHotSpotDataRow(DataRow row, DataColumnCollection cols)
        {
            LocationCoord ret = null;

            try
            {
                ret = new LocationCoord(
                    (int)((long)row.ItemArray[cols.IndexOf("hotspot_Latitude_deg")]),
                    (int)((long)row.ItemArray[cols.IndexOf("hotspot_Latitude_min")]),
                    (int)((long)row.ItemArray[cols.IndexOf("hotspot_Latitude_sec")]),
                    (int)((long)row.ItemArray[cols.IndexOf("hotspot_Longitude_deg")]),
                    (int)((long)row.ItemArray[cols.IndexOf("hotspot_Longitude_min")]),
                    (int)((long)row.ItemArray[cols.IndexOf("hotspot_Longitude_sec")]));
            }
            catch (Exception)
            {
                ret = new LocationCoord(0,0,0,0,0,0);
            } 
                        
            return ret;
        }
        #endregion OnCmd

        /// <summary>
        /// Binds the result table (both callers pass the same field as hotspotsearchResult), sets
        /// up column sorting, and then takes one of four branches: access forbidden, any other
        /// error, rows found, or no rows. Each branch sets the grid, info and bottom-info
        /// visibilities and the description text.
        /// </summary>
        private void SetHotSpotSearchResults(SystemErrorCodes hotspotsearchSysErrCode, DataTable hotspotsearchResult, bool distanceSearch)
        {
            vm.HotSpotSearchResults.Value = _hotspotsearchResult;

            vm.IsHotSpotSearchResultColumnDistanceVisible.Value = distanceSearch;
            if (distanceSearch)
            {
                // Only distance searches sort by the distance column.
                vm.InvokeDistanceColumnSort.Invoke(ListSortDirection.Ascending);
            }
            // Re-applies sorting after the table has been swapped, so DefaultView[0] below is the
            // first row in sorted order.
            vm.ForceViewRefreshSort.Invoke(null);


            #region 1) Access forbidden
            // The database cannot be searched. The description tells apart an invalid country
            // selection, confirmed by ValidateCountrySelection returning ERROR_INVALID_PARAMETER,
            // from any other database state, which is shown as text through the converter.
            if (hotspotsearchSysErrCode == SystemErrorCodes.ERROR_ACCESS_FORBIDDEN)
            {
                vm.HotSpotSearchResultsVisibility.Value = Visibility.Collapsed;

                if (HotspotDB.CurrentState == HotspotDB.HSDBState.INVALID_COUNTRY_SELECTION &&
                    HotspotDB.ValidateCountrySelection(_searchCountrySel, _searchRoaming) == SystemErrorCodes.ERROR_INVALID_PARAMETER)
                {
                    vm.HotSpotSearchResultInfoDescription.Value = string.Format("No hotspot search is possible because the data base is only valid for roaming exclusion countries.");
                }
                else
                {
                    vm.HotSpotSearchResultInfoDescription.Value = string.Format("Local hotspot search results info not possible while DB is {0}", 
                        ConverterHotSpotDBState2String.HotSpotDBInvalidState2String(HotspotDB.CurrentState));
                }
                vm.HotSpotSearchResultInfoVisibility.Value = Visibility.Visible;

                vm.HotSpotSearchResultInfoBottomVisibility.Value = Visibility.Collapsed;
                return;
            }
            #endregion

            #region 2) Search error
            // Any other non-success code gets the "No hotspot in database" text, whatever the
            // actual error is.
            if (hotspotsearchSysErrCode != SystemErrorCodes.ERROR_SUCCESS)
            {
                vm.HotSpotSearchResultsVisibility.Value = Visibility.Collapsed;
                vm.HotSpotSearchResultInfoBottomVisibility.Value = Visibility.Collapsed;

                vm.HotSpotSearchResultInfoDescription.Value = "Local hotspot search results (No hotspot in database)";
                vm.HotSpotSearchResultInfoVisibility.Value = Visibility.Visible;

                vm.HotSpotSearchResultInfoBottomVisibility.Value = Visibility.Collapsed;                
                return;
            }
            #endregion

            // Selects the first row in view order and scrolls it into view. For example, 1 row
            // gives "(1 hotspot)", and 3 rows from a distance search give "(3 hotspots around
            // selected hotspot)". The info panel is hidden here and the bottom info is shown.
            if (hotspotsearchResult != null &&
                hotspotsearchResult.Rows != null &&
                hotspotsearchResult.Rows.Count > 0)
            {
                vm.ScrollHotSpotItemIntoView.Value = hotspotsearchResult.DefaultView[0];

                vm.SelectedHotSpot.Value = hotspotsearchResult.DefaultView[0];
                vm.HotSpotSearchResultsVisibility.Value = Visibility.Visible;
                vm.HotSpotSearchResultInfoDescription.Value = string.Format("Local hotspot search results ({0} hotspot{1}{2})",
                    hotspotsearchResult.Rows.Count,
                    hotspotsearchResult.Rows.Count > 1 ? "s" : "",
                    distanceSearch ? " around selected hotspot" : "");
                vm.HotSpotSearchResultInfoVisibility.Value = Visibility.Collapsed;

                vm.HotSpotSearchResultInfoBottomVisibility.Value = Visibility.Visible;
                return;
            }
            else
            {
                // Covers a null table and a table with zero rows.
                vm.HotSpotSearchResultsVisibility.Value = Visibility.Collapsed;
            

                // No rows found which matches condition
                if (distanceSearch)
                {
                    vm.HotSpotSearchResultInfoDescription.Value = string.Format("No hotspot found matching current search condition.");
                }
                else
                {
                    // _distance is a double and is formatted with default formatting, so 10.0
                    // prints as "10".
                    vm.HotSpotSearchResultInfoDescription.Value = string.Format("No hotspot found in a range of {0} kilometer near current location.", _distance);
                }

                vm.HotSpotSearchResultInfoVisibility.Value = Visibility.Visible;
                vm.HotSpotSearchResultInfoBottomVisibility.Value = Visibility.Collapsed;
                return;
            }
        }

        /// <summary>
        /// Centre of the current distance search; it is set on the UI thread before the worker
        /// starts.
        /// </summary>
        private LocationCoord _coordCurrentDistanceSearch;

        /// <summary>
        /// Runs on the progress dialog's worker. It does a text search with _searchString and
        /// writes both shared result fields.
        /// </summary>
        private void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;            
            DlgMisc.DlgProgressSettings settings = (DlgMisc.DlgProgressSettings)e.Argument;

            _hotspotsearchSysErrCode = HotspotDB.SearchHotspot(_searchString, out _hotspotsearchResult);
        }

        /// <summary>
        /// Runs on the progress dialog's worker. It searches within _distance of
        /// _coordCurrentDistanceSearch and writes the same shared fields as the text search.
        /// </summary>
        private void DlgProgressWorkerThreadDistanceSearch(object sender, DoWorkEventArgs e)
        {
            _hotspotsearchSysErrCode = HotspotDB.SearchHotspot(_coordCurrentDistanceSearch, _distance, out _hotspotsearchResult);
        }    
        
        #region Init
        /// <summary>
        /// Order matters here. _isPageActive is set before InitOpenDBAsync so the open thread does
        /// not close the database straight away. _misMain is fetched before the WLAN, BSSID and
        /// hotspot checks because they all read it. If the app model or info client is missing,
        /// those checks see null and report no adapter data, no BSSIDs and no connection.
        /// </summary>
        public override bool OnSetActive()
        {
            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

            _isPageActive = true;

            // OnKillActive removes this handler with a new delegate instance. That works because
            // C# delegate equality compares target and method.
            HotspotDB.UpdateResult += new HotspotDB.UpdateResultEventHandler(HotspotDB_UpdateResult);

            InitOpenDBAsync();

            if (_lorravexAppModelMain != null)
            {
                misCB = _lorravexAppModelMain.GetMInfraISClientInfoCBImpl();

                if (misCB != null)
                {
                    misCB.InfoCMIOB_WLanBssid_Changed += new EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid>>(CBImpl_InfoCMIOB_WLanBssid_Changed);
                    misCB.InfoCMIOB_Connection_Changed += new EventHandler<MCommon.MISCBCustomEventArgs<CMIOB_Connection>>(misCB_InfoCMIOB_Connection_Changed);
                }

                // Queried by GetBssidList, IsConnectedToHotspot, Check_SolveWlanProblemVisibility
                // and DeleteHotSpotProfiles.
                _misMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            }            
            
            #region CheckWlanProblem
            Check_SolveWlanProblemVisibility();
            #endregion CheckWlanProblem

            #region Get bssid list
            GetBssidList();
            #endregion

            #region Check if we are connected / or its possible to connect to a hotspot and update hotspot gui
            CheckHotSpot();
            #endregion

            CheckAndSetCMDLinkNoHotSpotCustomerVisibility();

            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Replaces the cached BSSID list; it leaves the cache unchanged when _misMain is null.
        /// </summary>
        internal void GetBssidList()
        {
            if (_misMain != null)
            {
                _bssids = _misMain.GetWLanBssidObjects();
            }
        }
        /// <summary>
        /// Cached BSSID objects. The BSSID change handler replaces single entries in place or
        /// reloads the whole list.
        /// </summary>
        CMIOB_WLanBssid[] _bssids;
        /// <summary>
        /// Strongest hotspot found by the last CheckHotSpot; it is reset to null on each call.
        /// </summary>
        CMIOB_WLanBssid bssidConnectable;
        /// <summary>
        /// Recomputes the connection state and the connect and disconnect visibilities. Connect is
        /// shown only when the page is not connected, a BSSID list exists, a strongest hotspot is
        /// found and both mail user and password are non-empty. When connected, only disconnect is
        /// shown and the login buttons are disabled. It ends with CheckAndSetHeaderDescription,
        /// which reads IsHotSpotConnectable, so that value has to be set first.
        /// </summary>
        internal void CheckHotSpot()
        {
            // Also stores the matching connection for the disconnect command.
            _isConnectedToHotspot = IsConnectedToHotspot(out _connectedConnectionToHotSpot);
            bssidConnectable = null;

            vm.IsHotSpotDisconnectable.Value = Visibility.Collapsed;
            
            #region LoginData
            // Runs before the connected branch, which then overrides the buttons with
            // UpdateLoginDataButtons(false).
            UpdateVisibility4LoginDataControls();
            #endregion LoginData

            if (_isConnectedToHotspot == false)
            {
                if (_bssids == null)
                {
                    vm.IsHotSpotConnectable.Value = Visibility.Collapsed;
                    CheckAndSetHeaderDescription();
                    return;
                }

                if (_misMain != null)
                {
                    bssidConnectable = _misMain.GetStrongestHotSpot(null);
                }

                if (bssidConnectable != null)
                {
                    // Collapsed first, so a missing app model or configuration leaves it hidden.
                    vm.IsHotSpotConnectable.Value = Visibility.Collapsed;

                    #region Check if login/password to hotspot is empty
                    ITAHMAppModelMain appModelIMProxyAppModelMain = Application.Current as ITAHMAppModelMain;
                    if (appModelIMProxyAppModelMain != null)
                    {
                        ObmeRia.Model.IConfiguration con = appModelIMProxyAppModelMain.GetIConfiguration();
                        if (con != null)
                        {
                            if (String.IsNullOrEmpty(con.EMailKennwort) || String.IsNullOrEmpty(con.EMailUser))
                            {                                
                                vm.IsHotSpotConnectable.Value = Visibility.Collapsed;
                            }
                            else
                            {
                                vm.IsHotSpotConnectable.Value = Visibility.Visible;
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    vm.IsHotSpotConnectable.Value = Visibility.Collapsed;
                }
            }
            else
            {
                vm.IsHotSpotDisconnectable.Value = Visibility.Visible;
                vm.IsHotSpotConnectable.Value = Visibility.Collapsed;
                vm.UpdateLoginDataButtons(false);
            }

            CheckAndSetHeaderDescription();
        }

        /// <summary>
        /// State from the last CheckHotSpot. The connection change handler compares fresh results
        /// against _isConnectedToHotspot.
        /// </summary>
        private CMIOB_Connection _connectedConnectionToHotSpot;
        private bool _isConnectedToHotspot = false;

        /// <summary>
        /// Reverses OnSetActive. _isPageActive is cleared first so that a threadInitOpenDB still
        /// running sees the page as inactive and closes the database it opens.
        /// </summary>
        public override bool OnKillActive()
        {
            _isPageActive = false;

            HotspotDB.UpdateResult -= new HotspotDB.UpdateResultEventHandler(HotspotDB_UpdateResult);

            // Closes only an open database and detaches the autocompletion handler together with
            // it.
            CloseDB();

            if (_lorravexAppModelMain != null)
            {
                if (misCB != null)
                {
                    misCB.InfoCMIOB_WLanBssid_Changed -= new EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid>>(CBImpl_InfoCMIOB_WLanBssid_Changed);
                    misCB.InfoCMIOB_Connection_Changed -= new EventHandler<MCommon.MISCBCustomEventArgs<CMIOB_Connection>>(misCB_InfoCMIOB_Connection_Changed);
                }
            }

            // Cleared so the page keeps no references while inactive. The checks that read
            // _misMain treat null as having no data.
            _lorravexAppModelMain = null;
            misCB = null;
            _misMain = null;

            return PageCalledOnKillActive(this);
        }

        /// <summary>
        /// Source of the BSSID and connection change events; it is set in OnSetActive and cleared
        /// in OnKillActive.
        /// </summary>
        MCommon.MInfraISClientInfoCBImpl misCB;
        MCommon.MInfraISClientInfoMain _misMain; 
        ITAHMAppModelMain _lorravexAppModelMain;
        /// <summary>
        /// Country selection and roaming flag passed to HotspotDB.Open and
        /// ValidateCountrySelection. They are loaded in OnInitPage and again after the settings
        /// dialog, and stay null/false when no configuration is available.
        /// </summary>
        private string[] _searchCountrySel;
        private bool _searchRoaming;

        /// <summary>
        /// Loads the hotspot search settings before the first activation so that InitOpenDBAsync in
        /// OnSetActive opens the database with them.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            #region Get HS Settings
            this._lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

            if (this._lorravexAppModelMain != null)
            {
                ObmeRia.Model.IConfiguration con = _lorravexAppModelMain.GetIConfiguration();

                if (con != null)
                {
                    _searchCountrySel = con.HotSpotSettingsCountrySelection;
                    _searchRoaming = con.HotSpotSettingsWantRoamingpartners;
                }
            }
            #endregion

            base.PageCalledOnInitPage(this);
        }

        /// <summary>
        /// This and the following lifecycle overrides only forward to the matching base
        /// notification.
        /// </summary>
        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        /// <summary>
        /// Moves the work onto _guiDispatcher because it reads and writes _bssids and the view
        /// model; with no dispatcher the event is ignored. The matching entry is found by its hash
        /// key. A removal reloads the whole list, and any other signal replaces the entry and
        /// refreshes the GUI. A BSSID not already cached matches no entry and changes nothing,
        /// unless the cache was null and had to be reloaded.
        /// </summary>
        private void CBImpl_InfoCMIOB_WLanBssid_Changed(object sender, MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid> e)
        {
            if (_guiDispatcher != null)
            {
                _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(
                (aa) =>
                {
                    if (_bssids == null)
                    {
                        GetBssidList();
                    }

                    if (_bssids != null)
                    {
                        for (int i = 0; i < _bssids.Length; i++)
                        {
                            // Compares the cached key with the event key's string form using
                            // string equality.
                            if (_bssids[i].DevIDBssidMD5Hash_Key.Equals(e.Data.DevIDBssidMD5Hash_Key.ToString()))
                            {
                                if (e.SignalTyp == SignalTyp.Remove)
                                {
                                    GetBssidList();
                                    break;
                                }
                                else
                                {
                                    _bssids[i] = e.Data;
                                    CheckHotSpot(); // Update GUI controls
                                    break;
                                }
                            }
                        }
                    }

                    return null;
                }), /*arg*/(object)null);
            }
        }

        /// <summary>
        /// Refreshes the GUI only when the connected-to-hotspot result flips. For example, false
        /// becomes true once a signalled WLAN connection to a hotspot BSSID appears. A switch from
        /// one hotspot to another keeps the result true and triggers nothing.
        /// </summary>
        private void misCB_InfoCMIOB_Connection_Changed(object sender, MCommon.MISCBCustomEventArgs<CMIOB_Connection> e)
        {
            if (_guiDispatcher != null)
            {
                System.Windows.Threading.DispatcherOperation oRes = _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(
                (aa) => 
                {                    
                    CMIOB_Connection connectionToHotSpot;
                    if (_isConnectedToHotspot != IsConnectedToHotspot(out connectionToHotSpot))
                    {
                        CheckHotSpot(); // Update GUI controls
                    }

                    return null; 
                }), null);
            }
        }

        #region Gui
        /// <summary>
        /// Shows the solve-WLAN-problem command only when an adapter exists (or cannot be checked)
        /// and the WLAN API reports a service error, a service that is not running, or no process
        /// id. Every other availability state hides it.
        /// </summary>
        private void Check_SolveWlanProblemVisibility()
        {
            bool wlanAdapterFound = false;            

            if (_misMain != null)
            {
                wlanAdapterFound = _misMain.WlanAdapterExists();                
            }
            else
            {
                wlanAdapterFound = true; // We can't say - so we assume there is a WLAN adapter
            }


            Visibility vis = Visibility.Collapsed;
            if (wlanAdapterFound)
            {
                switch (WlanApiHelper.WlanIsApiAvailable())
                {
                    case WlanApiAvailability.WLAN_SVC_ERROR:
                    case WlanApiAvailability.WLAN_SVC_NOT_RUNNING:
                    case WlanApiAvailability.WLAN_SVC_NO_PROCESSID:
                        vis = Visibility.Visible;
                        break;

                    case WlanApiAvailability.WLAN_API_NOT_AVAILABLE:
                    case WlanApiAvailability.WLAN_API_PROTECTED_API_NOT_AVAILABLE:
                    case WlanApiAvailability.WLAN_API_UNCECKED:
                    case WlanApiAvailability.WLAN_SVC_RUN_OR_NOT_UNCLEAR:
                    default:
                        //Do not show
                        break;
                }
            }
            vm.CMDSolveWlanProblemVisibility.Value = vis;
        }
        
        /// <summary>
        /// Builds the header text, an optional bold line and the login-state text from two inputs:
        /// whether both mail user and password are set, and the IsHotSpotConnectable value
        /// CheckHotSpot left behind. Connected: the text depends on login data. Not connected
        /// without login data: a prompt to enter it. Not connected with login data: the text
        /// depends on whether connecting is possible. The login-state panel is shown only when a
        /// branch wrote to loginDataStateSB.
        /// </summary>
        private void CheckAndSetHeaderDescription()
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder loginDataStateSB = new StringBuilder();

            string mailuser = null;
            bool mailUserAvail = false;

            // Read from the view model, so CheckHotSpot must have set it before this runs.
            bool possibilityToConnect = vm.IsHotSpotConnectable.Value == Visibility.Visible;

            bool shownBold = false;
            StringBuilder sbBold = new StringBuilder();
            #region LoginData
            ITAHMAppModelMain appModelIMProxyAppModelMain = Application.Current as ITAHMAppModelMain;
            if (appModelIMProxyAppModelMain != null)
            {
                ObmeRia.Model.IConfiguration con = appModelIMProxyAppModelMain.GetIConfiguration();
                if (con != null)
                {
                    if (String.IsNullOrEmpty(con.EMailKennwort) || String.IsNullOrEmpty(con.EMailUser))
                    {
                        mailUserAvail = false;
                    }
                    else
                    {
                        mailUserAvail = true;
                        mailuser = con.EMailUser;
                    }
                }
            }
            #endregion

            #region 1) Check if you are connected to hotspot
            // Connected without login data leaves loginDataStateSB empty, which hides the
            // login-state panel below.
            if (_isConnectedToHotspot)
            {
                if (mailUserAvail)
                {
                    sb.Append("You are connected to the hotspot and can connect to the bavarian research network.");
                    loginDataStateSB.Append("Ready\nData connection with user:\n");
                    loginDataStateSB.Append(mailuser);
                }
                else
                {
                    sb.Append("You are connected to the hotspot but you can't connect to the bavarian research network. ");
                    sb.Append("To do this first, you have to pay (most hotspots charges), register and finally you will receive your private user data. ");
                    sb.Append("Please insert new login type with your private user data above. By doing this, you can access bavarian research network. ");
                }
            } 
            #endregion
            #region 2) If is not connected, check if login / password is empty
            else if (mailUserAvail == false) // Empty login / password
            {
                sb.Append("You can't connect to bavarian research network. Please insert new login data above. ");
            }
            #endregion
            #region 3) Normal login data and Possible / not possibility to connect
            else if (mailUserAvail && possibilityToConnect)
            {
                sb.Append("You choose the best hotspot and you can connect to the bavarian research network. ");
                loginDataStateSB.Append("Ready\nData connection with user:\n");
                loginDataStateSB.Append(mailuser);                
            }
            else if (mailUserAvail && (!possibilityToConnect))
            {
                shownBold = true;
                // Only this branch sets shownBold: login data present but no connectable hotspot.
                sbBold.Append("No wlan hotspot can be found in your area. Please try connecting again after opening your Wifi Adapter.");

                sb.Append("To be able to connect to the bavarian research network first: You must pay, (for most of the hotspots) register there and give data usage permission. ");

                loginDataStateSB.Append("Ready\nData connection with user:\n");
                loginDataStateSB.Append(mailuser);
            }
            #endregion

            #region Bold Desc

            if (shownBold)
            {
                vm.HeaderDescriptionBold.Value = sbBold.ToString();
                vm.HeaderDescriptionBoldVisibility.Value = Visibility.Visible;
            }
            else
            {
                vm.HeaderDescriptionBoldVisibility.Value = Visibility.Collapsed;
            }

            #endregion Bold Desc

            
            vm.HeaderDescription.Value = sb.ToString();
            // An empty builder means login data is missing, so the panel is hidden and its old
            // text is kept.
            if (loginDataStateSB.Length > 0)
            {
                vm.LoginDataStateVisibility.Value = Visibility.Visible;
                vm.LoginDataState.Value = loginDataStateSB.ToString();
            }
            else
            {
                vm.LoginDataStateVisibility.Value = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// With login data, hides the new-login-data input and collapses IsLoginDataAvailable.
        /// Without it, shows IsLoginDataAvailable and sets the link text and description.
        /// </summary>
        private void CheckAndSetCMDLinkNoHotSpotCustomerVisibility()
        {
            if (LoginDataAvailable())
            {
                // Set visibility of CMDLinkNoHotSpotCustomer to collapsed
                vm.InputLoginDataVisibility.Value = Visibility.Collapsed;
                vm.IsLoginDataAvailable.Value = Visibility.Collapsed;
            }
            else
            {
                vm.IsLoginDataAvailable.Value = Visibility.Visible;
                vm.InputLoginDataText.Value = "Enter new login data";
                vm.InputLoginDataDescription.Value = "Enter new login data of your home country and/or change the selected hotspot search region";
            }
        }

        /// <summary>
        /// Disables the login-data buttons when no login data exists and leaves them unchanged
        /// otherwise.
        /// </summary>
        private void CheckAndSetLoginDataButtonsVisibility(bool isConnectedToHotSpot)
        {
            if (!LoginDataAvailable())
            {
                vm.UpdateLoginDataButtons(false);
            }
        }

        /// <summary>
        /// True only when the app model and configuration exist and both EMailKennwort and
        /// EMailUser are non-empty. CheckHotSpot and CheckAndSetHeaderDescription repeat the same
        /// test inline.
        /// </summary>
        private bool LoginDataAvailable()
        {
            bool ret = false;
            ITAHMAppModelMain appModelIMProxyAppModelMain = Application.Current as ITAHMAppModelMain;
            if (appModelIMProxyAppModelMain != null)
            {
                ObmeRia.Model.IConfiguration con = appModelIMProxyAppModelMain.GetIConfiguration();
                if (con != null)
                {
                    if (String.IsNullOrEmpty(con.EMailKennwort) || String.IsNullOrEmpty(con.EMailUser))
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }
        #endregion gui

        /// <summary>
        /// This method is only to updates the visibility states 
        /// </summary>
        public void UpdateSelectedHotspot(DataRowView selectedHotSpot, DataTable hotSpotSearchResults, 
            ObmeRia.View.Helper.CustomCommandTarget cctHSSearchResultsShowMap, ObmeRia.View.Helper.CustomCommandTarget cctHSSearchResultsDistanceSearch)
        {
            // Distance search is offered only when the row's coordinate is valid by
            // ContainsValidCoords, and the map only when the internet is available. A null row, a
            // null table or no app model hides both. Both command targets are used on every path,
            // so they must not be null.
            if (selectedHotSpot != null && hotSpotSearchResults != null)
            {
                if (_lorravexAppModelMain != null)
                {
                    DataColumnCollection cols = hotSpotSearchResults.Columns;
                    DataRow datarow = selectedHotSpot.Row;

                    if (GetLocationCoordFromHotSpotDataRow(datarow, cols).ContainsValidCoords())
                    {
                        cctHSSearchResultsDistanceSearch.Visibility.Value = Visibility.Visible;
                    }
                    else
                    {
                        cctHSSearchResultsDistanceSearch.Visibility.Value = Visibility.Collapsed;
                    }

                    if (_lorravexAppModelMain.IsINetAvailable() == true)
                    {
                        cctHSSearchResultsShowMap.Visibility.Value = Visibility.Visible;
                        return;
                    }
                    else
                    {
                        cctHSSearchResultsShowMap.Visibility.Value = Visibility.Collapsed;
                        return;
                    }
                }                               
            }
            cctHSSearchResultsDistanceSearch.Visibility.Value = Visibility.Collapsed;
            cctHSSearchResultsShowMap.Visibility.Value = Visibility.Collapsed;
        }

        #endregion Init

        #region BasicCheckIsConnectedToHotSpot

        /// <summary>
        /// Returns the first connection that is signalled, of WLAN type, in Connected state, and
        /// whose BSSID is known and marked as a hotspot. Returns false with a null connection when
        /// _misMain or the connection list is null, or when nothing matches.
        /// </summary>
        private bool IsConnectedToHotspot(out Fendavel.MInfraIS2.Info.CMIOB_Connection connectionToHotSpot)
        {
            bool ret = false;
            connectionToHotSpot = null;

            if (_misMain == null)
            {
                return ret;
            }

            CMIOB_Connection[] s = _misMain.GetConnectionObjects();

            if (s == null)
            {
                return ret;
            }

            foreach (CMIOB_Connection con in s)
            {
                if (con.isSignaled == false)
                {
                    continue;
                }

                if (con.eConnectionType == ConnectionType.WLAN)
                {
                    if (con.WLANConnectedState == WlanConnectionState.Connected)
                    {
                        // A connection whose BSSID key is not known to the info client is skipped,
                        // not treated as a hotspot.
                        CMIOB_WLanBssid bssid = _misMain.GetWLanBssid4Bssid(con.WLANBSSID_Key);

                        if (bssid == null)
                        {
                            continue;
                        }

                        if (bssid.IsHotspot == true)
                        {
                            ret = true;
                            connectionToHotSpot = con;
                            break;
                        }
                    }
                }
            }

            return ret;
        }
        #endregion BasicCheckIsConnectedToHotSpot

        #region Connection

        /// <summary>
        /// The connect helper picks the nearest hotspot and asks questions through UserQuestion,
        /// owned by this page's window. The switch handles each result code. Missing credentials
        /// only refresh the GUI through OnCMDEditHotSpot. Codes without a case are ignored. Any
        /// exception is reported through OutputHelper and shown as the undefined-error message.
        /// </summary>
        public void ConnectToHotSpot()
        {
            try
            {
                BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.HotspotConnectResult hsConRes =
                    BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.CreateStandardHotSpotConnectObject(
                    Application.Current as ITAHMAppModelMain, UserQuestion.CreateUserQuestionObject()).
                    GetNearestHotspotConnectionWithUserInteraction(this.SafeOwner());

                switch (hsConRes.ErrorCode)
                {
                    case BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.ResultCode.Success:
                        DoConnectToHotSpot(hsConRes.NearestHotSpot);
                        break;
                    case BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.ResultCode.Error_NoCredentials:
                        this.OnCMDEditHotSpot();
                        break;
                    case BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.ResultCode.Error_NoHotSpotFound:
                        ShowNoHotSpotFoundMessageBox();
                        break;
                    case BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.ResultCode.Error_Undef:
                        ShowUndefErrorMsg();
                        break;
                    case BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.ResultCode.Error_NoWlanAdapter:
                        ShowNoWlanAdapterFound();
                        break;
                    case BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.ResultCode.Error_CouldNotDisconnectWLANs:
                        ShowCouldNotDisconnectWlans();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                OutputHelper.AssertAndWriteLine("ConnectToHotSpot Runtime exception : {0}", ex.Message);
                ShowUndefErrorMsg();
                return;
            }
        }

        private void DoConnectToHotSpot(CMIOB_WLanBssid bssid)
        {
        }

        /// <summary>
        /// This and the following Show* helpers each show one modal box owned by SafeOwner, with an
        /// OK button and the Hand icon.
        /// </summary>
        private void ShowNoWlanAdapterFound()
        {
            DlgManagerNS.MessageBox.Show(
                this.SafeOwner(),
                "Information",
                "The hotspot can't be connected because your PC has no active wifi adapter.",
                MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        private void ShowNoHotSpotFoundMessageBox()
        {
            DlgManagerNS.MessageBox.Show(
                this.SafeOwner(),
                "Information",
                "We couldn't find any connectable hotspot in your area", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        private void ShowUndefErrorMsg()
        {
            DlgManagerNS.MessageBox.Show(
                this.SafeOwner(),
                "Information", 
                "We couldn't connect to hotspot, please check your network connections. If there is no connectable hotspot available, please check your login data and the database selection on the navbar.", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        private void ShowCouldNotDisconnectWlans()
        {
            DlgManagerNS.MessageBox.Show(
                this.SafeOwner(),
                "Information",
                "Please disable all active non wifi connections e.g. LAN.",
                MessageBoxButton.OK, MessageBoxImage.Hand);
        }


        #endregion Connection

        #region Autocompletion

        /// <summary>
        /// Applies a completion list only on success and only when its mask still equals the
        /// current search text. For example, a result for "Mun" that arrives after the text has
        /// become "Muni" is dropped.
        /// </summary>
        private void HotspotDB_AutocompletionResult(object sender, HotspotDB.AutocompletionSearchCompleteEventArgs e)
        {
            if (e.ErrorCode == SystemErrorCodes.ERROR_SUCCESS)
            {
                if (e.SearchMask.Equals(vm.LocalHotSpotSearchString.Value))
                {
                    vm.AutoCompletionList.Value = e.ComplList;
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous autocompletion search for at most _autocompletionLimit entries.
        /// The result arrives through HotspotDB.AutocompletionResult, which is subscribed only
        /// after a successful Open in threadInitOpenDB.
        /// </summary>
        internal void OnCMDTextChangedDelayed(string searchString)
        {
            HotspotDB.StartAutocompletionSearch(searchString, _autocompletionLimit);
        }
        #endregion Autocompletion
        
        #region Access HotspotDB

        /// <summary>
        /// Written on the UI thread in OnSetActive and OnKillActive, and read by the database
        /// thread and the HotspotDB update handler.
        /// </summary>
        private bool _isPageActive;

        /// <summary>
        /// Reopens the database after a HotspotDB update only while the page is active.
        /// threadInitOpenDB opens it only if it is currently closed.
        /// </summary>
        private void HotspotDB_UpdateResult(object sender, HotspotDB.UpdateResultEventArgs e)
        {
            if (_isPageActive)
            {
                InitOpenDBAsync();    
            }
            
        }

        /// <summary>
        /// Uses a background thread so it does not keep the process alive; the name identifies it
        /// in thread lists.
        /// </summary>
        private void InitOpenDBAsync()
        {
            Thread thread = new Thread(threadInitOpenDB);
            thread.IsBackground = true;
            thread.Name = "VMLPageHotspotSearchConn_InitOpenDBAsync";
            thread.Start();
        }

        /// <summary>
        /// Initialises HotspotDB once, opens it with the current country and roaming settings if it
        /// is closed, and subscribes the autocompletion handler after each successful Open. If init
        /// fails, nothing is opened.
        /// </summary>
        private void threadInitOpenDB()
        {
            bool initOk = true;

            if (HotspotDB.IsInit == false)
            {
                initOk = HotspotDB.Init() == SystemErrorCodes.ERROR_SUCCESS;
            }

            if (initOk && HotspotDB.IsOpen == false)
            {
                if (HotspotDB.Open(_searchCountrySel, _searchRoaming) == SystemErrorCodes.ERROR_SUCCESS)
                {
                    HotspotDB.AutocompletionResult += new HotspotDB.AutocompletionSearchCompleteEventHandler(HotspotDB_AutocompletionResult);
                }
            }

            // Covers OnKillActive running while this thread was still opening: its CloseDB may
            // have come before Open, so the database is closed again here.
            if (_isPageActive == false)
            {
                // Page is no longer active, so close DB            
                SystemErrorCodes sys = HotspotDB.Close();
            }
        }

        /// <summary>
        /// Detaching the handler here matters because threadInitOpenDB adds it on every successful
        /// Open; without this, a later reopen would add a second subscription.
        /// </summary>
        private void CloseDB()
        {
            if (HotspotDB.IsOpen == true)
            {
                SystemErrorCodes sys = HotspotDB.Close();
                HotspotDB.AutocompletionResult -= new HotspotDB.AutocompletionSearchCompleteEventHandler(HotspotDB_AutocompletionResult);
            }            
        }
        #endregion Access HotspotDB

        #region LoginData
        /// <summary>
        /// Asks for confirmation, then clears the login data before deleting hotspot profiles. It
        /// returns true only when the user confirmed and the app model, configuration and _misMain
        /// all exist. If _misMain is null, the login data is already cleared but the GUI is not
        /// refreshed.
        /// </summary>
        internal bool OnCMDDeleteLoginData()
        {
            if (DlgManagerNS.MessageBox.Show(_PM.wndOwnable, "Information",
                "Are you sure that you want to delete the login data and hotspot connections?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                if (_lorravexAppModelMain == null)
                {
                    return false;
                }

                if (!DeleteLoginData(_lorravexAppModelMain))
                {
                    return false;
                }

                if (_misMain == null)
                {
                    return false;
                }

                DeleteHotSpotProfiles(_misMain);

                UpdateGui();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets both values to empty strings, which makes LoginDataAvailable return false. It
        /// returns false only when no configuration exists.
        /// </summary>
        private bool DeleteLoginData(ITAHMAppModelMain lorravexAppModelMain)
        {
            IConfiguration con = lorravexAppModelMain.GetIConfiguration();

            if (con == null)
            {
                return false;
            }

            con.EMailKennwort = "";
            con.EMailUser = "";

            return true;
        }

        /// <summary>
        /// Opens a WLAN API handle and returns at once if that fails. It deletes every signalled
        /// hotspot profile whose visibility is Detected, and for each successful delete also
        /// removes it from the user-created profile record. Failed deletes are skipped silently.
        /// </summary>
        private void DeleteHotSpotProfiles(MCommon.MInfraISClientInfoMain misMain)
        {
            if (misMain == null)
            {
                return;
            }

            WlanApiHelper wlanApiHelper = new WlanApiHelper();
            SystemErrorCodes sysErr = wlanApiHelper.WlanOpen();
            if (sysErr != SystemErrorCodes.ERROR_SUCCESS)
            {
                return;
            }


            CMIOB_WLanProfile[] profiles = misMain.GetWLanProfileObjects();

            if (profiles == null)
            {
                return;
            }

            foreach (CMIOB_WLanProfile wp in profiles)
            {
                if (wp.isSignaled == false)
                {
                    continue;
                }

                if (wp.IsHotspot)
                {
                    if (wp.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                    {
                        sysErr = wlanApiHelper.WlanDeleteProfile(wp.DeviceGUID, wp.Name);

                        if (sysErr == SystemErrorCodes.ERROR_SUCCESS)
                        {
                            bool suc = WlanHelper.RemoveUserCreatedProfile(wp.DeviceGUID, wp.Name);
                        }
                    }
                }
            }

            SystemErrorCodes dropSuccess = wlanApiHelper.WlanClose();
        }
        #endregion LoginData

        #region General
        /// <summary>
        /// Reloads the BSSID list before CheckHotSpot, because CheckHotSpot reads _bssids.
        /// UpdateVisibility4LoginDataControls runs last, so its button state replaces the false
        /// that CheckHotSpot sets while connected.
        /// </summary>
        private void UpdateGui()
        {
            GetBssidList();
            CheckHotSpot();
            CheckAndSetCMDLinkNoHotSpotCustomerVisibility();
            Check_SolveWlanProblemVisibility();
            UpdateVisibility4LoginDataControls();
        }

        /// <summary>
        /// Enables the login-data buttons when login data exists, and shows the new-login-data link
        /// only when it does not.
        /// </summary>
        private void UpdateVisibility4LoginDataControls()
        {
            bool ret = LoginDataAvailable();

            vm.UpdateLoginDataButtons(ret);
            vm.UpdateNewLoginDataLink(!ret);
        }
        #endregion General

        #region UserInput
        /// <summary>
        /// Answers the connect helper's questions with Yes/No message boxes. Instances come only
        /// from CreateUserQuestionObject because the constructor is private.
        /// </summary>
        public class UserQuestion : BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.IHSConnectUserInteraction
        {
            private UserQuestion()
            {
            }
            static public UserQuestion CreateUserQuestionObject()
            {
                return new UserQuestion();
            }

            /// <summary>
            /// Yes and No map directly; Cancel and any other result, such as None or OK, map to
            /// Cancel.
            /// </summary>
            private BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer FromMessageBoxResult(MessageBoxResult res)
            {
                switch (res)
                {
                    case MessageBoxResult.Cancel:
                        return BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer.Cancel;
                    case MessageBoxResult.No:
                        return BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer.No;
                    case MessageBoxResult.Yes:
                        return BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer.Yes;
                    default:
                        return BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer.Cancel;
                }
            }

            public BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer DisconnectExistingAndConnectToHS(Window parentWindow)
            {
                /* Question 1/3: Disconnect WLANs and connect to Hotspot? */
                MessageBoxResult res = DlgManagerNS.MessageBox.Show(
                    parentWindow,
                    "Information",
                    "Do you want to connect to this strongest hotspot? You will be disconnected from your current WLAN and inactive WLAN profiles will be activated if WLAN to hotspot connections are disabled.",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);
                return FromMessageBoxResult(res);
            }

            /// <summary>
            /// The connection name in the question comes from VMLHelper.GetNameForConnection.
            /// </summary>
            public BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer AlreadyOnlineConnectToHSAnyway(CMIOB_Connection con, Window parentWindow)
            {
                /* Question 2/3: You are online at with your current network ... continue anyway? */
                MessageBoxResult res = DlgManagerNS.MessageBox.Show(
                    parentWindow, 
                    "Information", 
                    string.Format("You are currently connected to the {0}. Do you want to continue anyway?", BELVOLIA.Shared.MView.VMLHelper.GetNameForConnection(con)),
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                return FromMessageBoxResult(res);
            }

            public BELVOLIA.Shared.MView.VMLHotSpotConnectHelper.UserAnswer PossibilityToConnectExists(Window parentWindow)
            {
                /* Question 3/3: I've found a possibility to connect, let's do that, ok? */
                MessageBoxResult res = DlgManagerNS.MessageBox.Show(
                    parentWindow, "Information", 
                    "You aren't connected to any network or hotspot but there is a possibility to connect to a hotspot. Do you want to connect now?",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                return FromMessageBoxResult(res);
            }
        }
        #endregion UserInput
    }
}
