/*
 * Runs a network connectivity check and shows the results in the bound view model. OnSetActive and
 * OnLoaded start OnCMDConnectionTest once per activation; unless the app model reports the
 * internet as available or not yet known, DoConnTestRefreshInformation creates a temporary PPPoE
 * dial entry and runs DlgProgressWorkerThread behind a progress dialog, which fills _adapter,
 * _router, the dial protocol XML and the PPPoE flag. The three CheckShow methods then run twice:
 * first with checkOnly true to set the private flags that pick the two headers, then with
 * checkOnly false to fill the collections and traffic lights. InformationToText turns the visible
 * results into text for printing and export.
 */
using DlgManagerNS;
using DlgMisc;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;
using Fendavel.MSystemHlp.Web;
using MCommon;
using MCommon.Dialer;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using BELVOLIA.Pages.PageSystemDiag;
using BELVOLIA.Shared;
using Visibility = System.Windows.Visibility;
using SystemNetwork = Fendavel.MSystemHlp.SystemNetwork;

namespace BELVOLIA.Pages.PageConnTest
{
    /// <summary>
    /// Page logic for the connection test. Its private flags carry results from the worker thread
    /// and from the first (check-only) evaluation pass into the header decision and the second
    /// (display) pass, so they must be reset before each run, which OnCMDConnectionTest does.
    /// </summary>
    internal class VMLPageConnTest : ObmeRia.MView.BaseClasses.VMLPageBase
    {
        /// <summary>
        /// Reset to zero on each activation and incremented before each PreCheckDialParams call,
        /// which receives the new count, so the first test dial of an activation passes 1.
        /// </summary>
        private uint PPPoEDialTestCount;
        /// <summary>
        /// Created fresh in OnSetActive around _DialProtocoll; the worker thread dials and hangs up
        /// through it, ResultEventHandler adds an element to its protocol, and its text fields
        /// supply the error description after a failed dial.
        /// </summary>
        private DialProgressWorker _Dialworker;
        /// <summary>
        /// Read by CleanupTempData; the out parameter of the same name in InitPPPoeDialTest is a
        /// separate variable.
        /// </summary>
        private string PPPoETestProfile;
        /// <summary>
        /// New empty document per activation; the dial worker writes its steps into it and
        /// ShowPPPoEZugangsTest lists the elements two levels below the root.
        /// </summary>
        private XmlDocument _DialProtocoll;
        /// <summary>
        /// Written by DlgProgressWorkerThread on the worker thread (set to null first) and read by
        /// both evaluation passes after the progress dialog finishes.
        /// </summary>
        private CMIOB_Adapter[] _adapter;
        private CMIOB_TR64Router[] _router;
        /// <summary>
        /// True when no adapter passed the state filters in CheckShowNetworkCards; it is the first
        /// and highest-priority case in the header decision.
        /// </summary>
        private bool _AdapterTestNotSuccessful;
        /// <summary>
        /// Only ever set to true, in the check pass of CheckShowNetworkCards; OnCMDConnectionTest
        /// clears it before each run.
        /// </summary>
        private bool _OneAdapterDisabled;
        /// <summary>
        /// Set in the check pass of CheckShowNetworkCards and cleared again by
        /// CheckShowConnectionTest whenever a network link is active, so it only affects the
        /// headers when no adapter has a link.
        /// </summary>
        private bool _OneAdapterDHCPDisabled;
        /// <summary>
        /// Set to true when an adapter reports a default IPv4 gateway; it decides whether
        /// OnCMDStartRouterWebUI opens strDefaultIPGateway or the fixed fallback.
        /// </summary>
        private bool _adapterGatewayExists;
        private string strDefaultIPGateway;
        /// <summary>
        /// Copy of the result of the last CheckShowTR064Router call; in the check pass it becomes
        /// true as soon as one detected router is seen.
        /// </summary>
        private bool _TR64RouterDetected;
        /// <summary>
        /// Parsed from the provisioning code of a detected router in CheckShowTR064Router and used
        /// to choose the second header when a router was found and the PPPoE test passed.
        /// </summary>
        private TR64ProvisioningCodeAccessCode _TR64ProvisioningCodeAccessCode;
        /// <summary>
        /// True when no adapter had the L3IP_Up state in the last CheckShowConnectionTest call.
        /// </summary>
        private bool _LinkTestNotSuccessful;
        /// <summary>
        /// Set to true only on the worker thread after a dial error; OnCMDConnectionTest clears it
        /// before each run.
        /// </summary>
        private bool _PPPoETestNotSuccessful;
        /// <summary>
        /// Filled from the dial worker's text fields after a failed dial and cleared before each
        /// run.
        /// </summary>
        private string _PPPoETestErrorDescription;
        private string _PPPoETestErrorHint;
        private ITAHMAppModelMain _lorravexAppModelMain;
        /// <summary>
        /// Holds the placeholder text set before the HTTP request, replaced by the response text in
        /// WebCBEventHandler; ResultEventHandler writes whichever value it has into the dial
        /// protocol.
        /// </summary>
        private string _SmtDslConfiguration;
        /// <summary>
        /// Created per successful dial; ResultEventHandler sets it and WaitForHttpRequestEvents
        /// waits on it, so the worker stops waiting as soon as the request finishes.
        /// </summary>
        private AutoResetEvent m_mtxHttpRequestResult;
        /// <summary>
        /// Starts true and is set to false in OnSetActive, so only the first OnLoaded after each
        /// activation starts the test.
        /// </summary>
        private bool _DoneOnceAfterOnActivated = true;

        public VMLPageConnTest()
        {

        }

        /// <summary>
        /// Typed access to the page's view model; every method that changes the display goes
        /// through it.
        /// </summary>
        public VMPageConnTest vm
        {
            get { return GetVM<VMPageConnTest>(); }
        }

        #region Base behaviours

        /// <summary>
        /// Caches the application as ITAHMAppModelMain; if the application does not implement it,
        /// the field stays null and OnCMDConnectionTest does nothing.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

            this.PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Gives each activation a new protocol document and dial worker so entries of an earlier
        /// run are not listed again. The refresh button is hidden only when IsINetAvailable returns
        /// true; false or null shows it.
        /// </summary>
        public override bool OnSetActive()
        {
            PPPoEDialTestCount = 0;

            _DialProtocoll = new XmlDocument();
            _Dialworker = new DialProgressWorker(_DialProtocoll);

            _DoneOnceAfterOnActivated = false;

            if (_lorravexAppModelMain != null)
            {
                if (_lorravexAppModelMain.IsINetAvailable() == true)
                {
                    vm.BtnRefreshInformationVisibility.Value = Visibility.Hidden;
                }
                else
                {        
                    vm.BtnRefreshInformationVisibility.Value = Visibility.Visible;
                }
            }

            return this.PageCalledOnSetActive(this);
        }

        /// <summary>
        /// The test runs here rather than in OnSetActive, after the page is loaded, and only once
        /// per activation because the flag is set back to true first.
        /// </summary>
        public override void OnLoaded()
        {
            if (_DoneOnceAfterOnActivated != true)
            {
                _DoneOnceAfterOnActivated = true;
                OnCMDConnectionTest();
            }

            this.PageCalledPostOnLoaded(this);
        }

        /// <summary>
        /// Dropping the app model reference makes any later OnCMDConnectionTest call a no-op.
        /// </summary>
        public override void OnCleanupPage()
        {
            _lorravexAppModelMain = null;

            this.PageCalledOnCleanupPage(this);
        }

        public override void OnShowPage()
        {
            this.PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Removes the temporary dial entry before the page is left.
        /// </summary>
        public override bool OnKillActive()
        {
            CleanupTempData();

            return this.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            this.PageCalledOnHidePage(this);
        }

        public override bool OnQueryIsModified()
        {
            return this.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return this.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            this.PageCalledOnCancel(this);
        }

        #endregion Base behaviours

        #region Methods

        /// <summary>
        /// Lists the dial protocol under the PPPoE section. It shows nothing unless
        /// StateConnectionTest is true, which the display pass of CheckShowConnectionTest sets, so
        /// it must be called after that pass. Each element child of each root child becomes one
        /// entry; if the element has attributes, the text of the last one is put in front, so an
        /// attribute with text "Status" on an element with text "verbunden" gives "Status -
        /// verbunden".
        /// </summary>
        private void ShowPPPoEZugangsTest()
        {
            SingleEntry item;

            if (vm.StateConnectionTest.Value != true)               // Show only, if the connection test was successful
            {
                return;
            }

            vm.PPPoETestVisibility.Value = Visibility.Visible;
            // The PPPoE traffic light is the inverse of the flag set by the worker thread.
            vm.StatePPPoETest.Value = !_PPPoETestNotSuccessful;

            if (_PPPoETestNotSuccessful == true)
            {
                vm.ToolTipTextPPPoETest.Value = "Die Prüfung des PPPoE-Verbindungsaufbaus ist NICHT ERFOLGREICH gewesen.";
            }
            else
            {
                vm.ToolTipTextPPPoETest.Value = "Die Prüfung des PPPoE-Verbindungsaufbaus war ERFOLGREICH.";
            }

            // The first entry is a fixed caption, added before the protocol lines.
            item = new SingleEntry("Zugangstest");
            vm.PPPoEZugangstest.Add(item);

            try
            {
                // Seems to me, that that's the only way to access this? I find no, simple way to access it via an indexer...
                foreach (XmlNode ChildNodes1 in _DialProtocoll.DocumentElement.ChildNodes)
                {
                    // The cast skips text, whitespace and other non-element nodes among the root's
                    // children.
                    XmlElement XmlElement1 = ChildNodes1 as XmlElement;
                    if (XmlElement1 == null)
                    {
                        continue;
                    }

                    if (XmlElement1.NodeType == XmlNodeType.Comment)
                    {
                        continue;
                    }

                    foreach (XmlNode ChildNodes2 in ChildNodes1.ChildNodes)
                    {
                        XmlElement XmlElement2 = ChildNodes2 as XmlElement;
                        if (XmlElement2 == null)
                        {
                            continue;
                        }

                        if (XmlElement2.NodeType == XmlNodeType.Comment)
                        {
                            continue;
                        }

                        string attrName = string.Empty;
                        // The loop keeps only the last attribute's text when an element has
                        // several attributes.
                        if (XmlElement2.HasAttributes == true)
                        {
                            foreach (XmlAttribute Attr1 in XmlElement2.Attributes)
                            {
                                attrName = Attr1.InnerText;
                            }
                        }

                        // Elements without attributes, or whose last attribute is empty, are
                        // listed with their text alone.
                        if (String.IsNullOrEmpty(attrName) == true)
                        {
                            item = new SingleEntry(XmlElement2.InnerText);
                            vm.PPPoEZugangstest.Add(item);
                        }
                        else
                        {
                            item = new SingleEntry(attrName + " - " + XmlElement2.InnerText);
                            vm.PPPoEZugangstest.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An empty protocol document has no DocumentElement, so reading its ChildNodes
                // throws; that and any other error appear as a single display-error entry instead
                // of stopping the page.
                item = new SingleEntry("Anzeigefehler:" + e.Message);
                vm.PPPoEZugangstest.Add(item);
            }
        }

        /// <summary>
        /// Evaluates the adapter list in one of two modes. With checkOnly true it only sets
        /// _OneAdapterDisabled, _OneAdapterDHCPDisabled and the LAN or WLAN error blocks; with
        /// checkOnly false it adds one entry per adapter to NWCards and sets the section state and
        /// tooltip. In both modes _AdapterTestNotSuccessful ends true when the array is null, empty
        /// or every adapter is filtered out.
        /// </summary>
        private void CheckShowNetworkCards(CMIOB_Adapter[] adapter, bool checkOnly)
        {
            SingleEntry item = null;
            bool TestSuccessful = false;
            bool oneAdapterOK = false;

            if ((adapter != null) && (adapter.Length > 0))
            {
                // In the display pass the section, the detail text and the print and save buttons
                // become visible as soon as the list is non-empty; the section state is set to
                // true here and overwritten after the loop.
                if (checkOnly == false)
                {
                    vm.NWCardsVisibility.Value = Visibility.Visible;
                    vm.UserInfoDetailTextVisibility.Value = Visibility.Visible;
                    vm.BtnPrintVisibility.Value = Visibility.Visible;
                    vm.BtnSaveVisibility.Value = Visibility.Visible;

                    vm.StateNWCards.Value = true;
                }

                foreach (var o in adapter)
                {
                    // Adapters that are not signaled, or that are connecting, reconnecting,
                    // disconnecting or removed, are skipped in both modes and do not count toward
                    // a successful test.
                    if (o.isSignaled == false)
                    {
                        continue;
                    }

                    if (o.AdapterState == AdapterStateValues.Connecting)
                    {
                        continue;
                    }

                    if (o.AdapterState == AdapterStateValues.Reconnecting)
                    {
                        continue;
                    }

                    if (o.AdapterState == AdapterStateValues.Disconnecting)
                    {
                        continue;
                    }

                    if (o.AdapterState == AdapterStateValues.HardwareRemoved)
                    {
                        continue;
                    }

                    // Check pass: each adapter left after filtering sets at most one error block,
                    // chosen by its state and whether it is WLAN.
                    if (checkOnly == true)
                    {
                        if (o.AdapterState == AdapterStateValues.Disabled)
                        {
                            _OneAdapterDisabled = true;

                            if (o.IsWlan() == true)
                            {
                                vm.SetNetworkAdapterErrorVisibility(true, ConnTestAdapterErrorStates.Disabled);
                            }
                            else
                            {
                                vm.SetNetworkAdapterErrorVisibility(false, ConnTestAdapterErrorStates.Disabled);
                            }
                        }
                        else if (o.AdapterState == AdapterStateValues.L3IP_Down)
                        {
                            if (o.IsWlan() == true)
                            {
                                vm.SetNetworkAdapterErrorVisibility(true, ConnTestAdapterErrorStates.NOTConnected);
                            }
                            else
                            {
                                vm.SetNetworkAdapterErrorVisibility(false, ConnTestAdapterErrorStates.NOTConnected);
                            }
                        }
                        else
                        {
                            // The DHCP check only applies to adapters that are neither disabled
                            // nor in L3IP_Down.
                            if (o.DHCPEnabled == false)
                            {
                                _OneAdapterDHCPDisabled = true;

                                if (o.IsWlan() == true)
                                {
                                    vm.SetNetworkAdapterErrorVisibility(true, ConnTestAdapterErrorStates.DHCPDisabled);
                                }
                                else
                                {                                 
                                    vm.SetNetworkAdapterErrorVisibility(false, ConnTestAdapterErrorStates.DHCPDisabled);
                                }
                            }
                        }

                        // Any adapter that passed the filters counts as a successful adapter test,
                        // even a disabled one.
                        TestSuccessful = true;
                        continue;
                    }

                    // Display pass: one entry per adapter with name, connection ID, interface kind
                    // and state, each on its own line.
                    string state = ObmeRia.View.ValueConverter.ConverterNetworkAdapterStatus2String.NetworkAdapterStatus2String(o.AdapterState);

                    item = new SingleEntry("Adapter-Name");
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("Bezeichnung: {0}", o.Name);
                    sb.AppendLine();
                    sb.AppendFormat("Netzwerkbezeichnung: {0}", o.NetConnectionID);     // SSID, ESSID, BSSID
                    sb.AppendLine();
                    sb.Append("Netzwerkkartenart(-type): ");
                    // Several Ethernet speeds share one label, and the wireless WAN kinds share
                    // another; any other interface type is labelled as undefined.
                    switch (o.NetwInterfaceType)
                    {
                        case SystemNetwork.NetwInterfaceTypeValues.Ethernet:
                        case SystemNetwork.NetwInterfaceTypeValues.FastEther:
                        case SystemNetwork.NetwInterfaceTypeValues.FastEtherFX:
                        case SystemNetwork.NetwInterfaceTypeValues.GigabitEthernet:
                            {
                                sb.Append("Ethernet");
                                break;
                            }
                        case SystemNetwork.NetwInterfaceTypeValues.IEEE80211:
                            {
                                sb.Append("LAN (802.11)");
                                break;
                            }
                        case SystemNetwork.NetwInterfaceTypeValues.IEEE80216WMAN:
                        case SystemNetwork.NetwInterfaceTypeValues.WWANPP:
                        case SystemNetwork.NetwInterfaceTypeValues.WWANPP2:
                            {
                                sb.Append("DFÜ-Adapter");
                                break;
                            }
                        default:
                            {
                                sb.Append("undefiniert");
                                break;
                            }
                    }
                    sb.AppendLine();

                    sb.AppendFormat("Zustand: {0}", state);
                    sb.AppendLine();
                    item.Data = sb.ToString();
                    vm.NWCards.Add(item);

                    TestSuccessful = true;

                    // Only the Disabled state gives a red light; every other state that passed the
                    // filters, including L3IP_Down, counts as an active adapter.
                    if (o.AdapterState == AdapterStateValues.Disabled)
                    {
                        item.TrafficLightVisibility = Visibility.Visible;
                        item.Tooltiptext = "Dieser Adapter wurde NICHT aktiviert";
                        item.TrafficLightState = false;
                    }
                    else
                    {
                        oneAdapterOK = true;
                        item.TrafficLightVisibility = Visibility.Visible;
                        item.Tooltiptext = "Dieser Adapter wurde aktiviert";
                        item.TrafficLightState = true;
                    }
                }
            }

            // Set in both modes, so the display pass repeats the check pass's result for the same
            // array.
            _AdapterTestNotSuccessful = !TestSuccessful;

            if (checkOnly == true)
            {
                return;
            }

            // For example, two adapters, one disabled and one in L3IP_Down, give TestSuccessful
            // and oneAdapterOK both true and a good section state; a single disabled adapter gives
            // TestSuccessful true but a bad state.
            if (TestSuccessful == true)
            {
                if (oneAdapterOK == true)
                {
                    vm.StateNWCards.Value = true;
                    vm.ToolTipTextNWCards.Value = "Die Prüfung der Netzwerkkarten ist mit gutem Ergebnis verlaufen.";
                }
                else
                {
                    vm.StateNWCards.Value = false;
                    vm.ToolTipTextNWCards.Value = "Die Prüfung der Netzwerkkarten ist mit schlechtem Ergebnis verlaufen bzw. es wurde keine Netzwerkkarte in Betrieb angetroffen.";
                }
            }
            else
            {
                vm.NWCards.Add(new SingleEntry("Anzeigefehler: Netzwerkkarten-Informationen konnten nicht abgefragt werden"));
                vm.StateNWCards.Value = false;
                vm.ToolTipTextNWCards.Value = "Die Prüfung der Netzwerkkarten ist mit schlechtem Ergebnis verlaufen.";
            }
        }

        /// <summary>
        /// Evaluates TR-064 routers that are marked Detected. The check pass stops at the first
        /// detected router after recording model names, the provisioning access code and a possible
        /// AAK-mode router; the display pass goes through all detected routers, adds an entry for
        /// each and sets the section state and tooltip. _TR64RouterDetected ends true when at least
        /// one detected router was seen.
        /// </summary>
        private void CheckShowTR064Router(CMIOB_TR64Router[] router, bool checkOnly)
        {
            SingleEntry item = null;
            bool TestSuccessful = false;
            bool? TR069RouterConnectionOK_l = null;
            string cMode;

            if (router != null)
            {
                if (router.Length > 0)
                {
                    foreach (var o in router)
                    {
                        // Show only on activated adapters                        
                        if (o._Visibility != Fendavel.MInfraIS2.Info.Visibility.Detected)
                        {
                            continue;
                        }

                        if (checkOnly == false)
                        {
                            // Display pass only: the section becomes visible and gets a first
                            // state from this router; both are set again below and after the loop.
                            vm.TR64RouterVisibility.Value = Visibility.Visible;

                            if (o.Connection_Status == RTR_CONNECTION_STATUS.CONNECTED)
                            {
                                vm.StateTR64MviewType.Value = true;
                            }
                            else
                            {
                                vm.StateTR64MviewType.Value = false;
                            }
                        }

                        // choose one error, no/wrong configured or PPPoE failed..
                        if (o.Connection_Status == RTR_CONNECTION_STATUS.UNCONFIGURED)
                        {
                            vm._strTR64RouterNotConfigured_Modelname = o.Modelname;
                        }
                        else if (o.Connection_Status != RTR_CONNECTION_STATUS.CONNECTED)
                        {
                            vm._strTR64RouterWrongConfigured_Modelname = o.Modelname;
                        }

                        // Set for every detected router regardless of status, so the view model
                        // always has a model name for the PPPoE-failed case.
                        vm._strTR64RouterPPPoEFailed_Modelname = o.Modelname;

                        // The seventh character of the provisioning code (index 6) holds the
                        // access code. A shorter code, or a character that is not a name or number
                        // of TR64ProvisioningCodeAccessCode, gives UNKNOWN.
                        cMode = (o.ProvisioningCode != null && o.ProvisioningCode.Length > 6) ? o.ProvisioningCode.Substring(6, 1) : null;
                        // Enum.TryParse also accepts a digit whose value no member has; such a
                        // value reaches the final else branch of the access-code choice in
                        // DoConnTestRefreshInformation.
                        if (cMode == null || Enum.TryParse(cMode, out _TR64ProvisioningCodeAccessCode) == false)
                        {
                            _TR64ProvisioningCodeAccessCode = TR64ProvisioningCodeAccessCode.UNKNOWN;
                        }

                        // Only the first matching router is kept; DoConnTestRefreshInformation
                        // resets the field before the check pass, and the display pass can still
                        // set it from a later router if the check pass left it null.
                        if (_TR64RouterInAAKMode == null)
                        {
                            if (_TR64ProvisioningCodeAccessCode == TR64ProvisioningCodeAccessCode.TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE)
                            {
                                _TR64RouterInAAKMode = o;
                            }
                        }

                        // In the check pass only the first detected router is used.
                        if (checkOnly == true)
                        {
                            TestSuccessful = true;
                            break;
                        }

                        item = new SingleEntry("Router-Modell");
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat("Typenart: {0}", o.RouterType.ToString());
                        sb.AppendLine();
                        sb.AppendFormat("Modell: {0}", o.Modelname.ToString());
                        sb.AppendLine();                        
                        sb.AppendFormat("Serienummer: {0}", o.Serialnumber.ToString());
                        sb.AppendLine();
                        string state = ObmeRia.View.ValueConverter.ConverterTR64RouterConnectionStatus2String.TR64RouterConnectionStatus2String(o);
                        sb.AppendFormat("Verbindungszustand: {0}", state);
                        sb.AppendLine();
                        string errstr = ObmeRia.View.ValueConverter.ConverterTR64RouterLastConnectionError2String.TR64RouterLastConnectionError2String(o.LastConnectionError);
                        sb.AppendFormat("Letzter Verbindungsfehler: {0}", errstr);
                        sb.AppendLine();
                        sb.AppendFormat("Firmware-Version: {0}", o.Firmwareversion.ToString());
                        sb.AppendLine();
                        item.Data = sb.ToString();
                        
                        item.TrafficLightVisibility = Visibility.Visible;
                        // A router counts as OK only in the CONNECTED state; any other status
                        // gives a red light and the configuration-error tooltip.
                        if (o.Connection_Status == RTR_CONNECTION_STATUS.CONNECTED)
                        {
                            item.TrafficLightState = true;
                            TR069RouterConnectionOK_l = true;

                            vm.StateTR64MviewType.Value = true;
                            item.Tooltiptext = "TR-064-Router gefunden.";
                        }
                        else
                        {
                            item.TrafficLightState = false;
                            vm.StateTR64MviewType.Value = false;
                            item.Tooltiptext = "Fehler bei der TR-064-Konfiguration.";
                        }

                        vm.TR64RouterObservableCollection.Add(item);
                        
                        TestSuccessful = true;
                    }
                }
            }

            // Set in both passes; the header decision reads the value from the check pass.
            _TR64RouterDetected = TestSuccessful;

            if (checkOnly == true)
            {
                return;
            }

            // The summary is good only if at least one detected router was connected;
            // TR069RouterConnectionOK_l stays null otherwise and counts as a failure.
            if (TestSuccessful == false)
            {
                vm.StateTR64MviewType.Value = false;
                vm.ToolTipTextTR64RouterInfos.Value = "Test auf TR-064-Router ohne Erfolg.";
                vm.TR64RouterObservableCollection.Add(new SingleEntry("Es wurde kein TR-064-Router mit aktivem TR-064-Port gefunden."));
            }
            else
            {
                if (TR069RouterConnectionOK_l == true)
                {
                    vm.StateTR64MviewType.Value = true;
                    vm.ToolTipTextTR64RouterInfos.Value = "Test auf TR-064-Router erfolgreich.";
                }
                else
                {
                    vm.StateTR64MviewType.Value = false;
                    vm.ToolTipTextTR64RouterInfos.Value = "TR-064-Router hat beim letzten Verbindungsaufbau einen Fehler offenbart.";                    
                }
            }
        }

        /// <summary>
        /// Evaluates the network link of each adapter. In the display pass it does nothing unless
        /// StateNWCards is true, so it must run after the display pass of CheckShowNetworkCards.
        /// Both passes set _LinkTestNotSuccessful and StateConnectionTest from whether any adapter
        /// is in L3IP_Up; the check pass also records whether any filtered adapter has a gateway,
        /// while the display pass adds an entry per adapter, with IP details for linked ones.
        /// </summary>
        private void CheckShowConnectionTest(CMIOB_Adapter[] adapter, CMIOB_TR64Router[] router, bool checkOnly)
        {
            if (checkOnly == false)
            { 
                if (vm.StateNWCards.Value == true)                                                     // Show only, if adapter test was ok
                {
                    vm.ConnectionTestVisibility.Value = Visibility.Visible;
                }
                else
                {
                    return;
                }
            }

            SingleEntry item = null;
            bool TestSuccessful = false;
            bool oneNetworkCardLinkActive = false;
            
            // The filters are those of CheckShowNetworkCards plus Disabled, so a disabled adapter
            // gets no link entry.
            if (adapter != null)
            {
                if (adapter.Length > 0)
                {
                    foreach (var o in adapter)
                    {
                        if (o.isSignaled == false)
                        {
                            continue;
                        }

                        if (o.AdapterState == AdapterStateValues.Connecting)
                        {
                            continue;
                        }

                        if (o.AdapterState == AdapterStateValues.Reconnecting)
                        {
                            continue;
                        }

                        if (o.AdapterState == AdapterStateValues.Disconnecting)
                        {
                            continue;
                        }

                        if (o.AdapterState == AdapterStateValues.Disabled)
                        {
                            continue;
                        }

                        if (o.AdapterState == AdapterStateValues.HardwareRemoved)
                        {
                            continue;
                        }

                        // rest
                        if (checkOnly == true)
                        {
                            if (o.AdapterState == AdapterStateValues.L3IP_Up || o.AdapterState == AdapterStateValues.L3IP_Up)
                            {
                                oneNetworkCardLinkActive = true;
                            }

                            // Only if gateway exists, test in the past was ok
                            if (o.DefaultIPGatewayIPv4 != null && o.DefaultIPGatewayIPv4.Length > 0)
                            {
                                _adapterGatewayExists = true;
                            }

                            continue;
                        }
                                                
                        // Display pass: one entry per adapter with name, connection ID, MAC and
                        // interface kind; the address lines are only added for adapters in
                        // L3IP_Up.
                        item = new SingleEntry("Adapter-Verbindung");
                        item.TrafficLightVisibility = Visibility.Visible;
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat("Bezeichnung: {0}", o.Name);
                        sb.AppendLine();
                        sb.AppendFormat("Netzwerkbezeichnung: {0}", o.NetConnectionID);     // SSID, ESSID, BSSID
                        sb.AppendLine();
                        sb.AppendFormat("MAC-Adresse: {0}", o.MACAddress);
                        sb.AppendLine();
                        sb.Append("Netzwerkkartenart(-type): ");
                        switch (o.NetwInterfaceType)
                        {
                            case SystemNetwork.NetwInterfaceTypeValues.Ethernet:
                            case SystemNetwork.NetwInterfaceTypeValues.FastEther:
                            case SystemNetwork.NetwInterfaceTypeValues.FastEtherFX:
                            case SystemNetwork.NetwInterfaceTypeValues.GigabitEthernet:
                                {
                                    sb.Append("Ethernet");
                                    break;
                                }
                            case SystemNetwork.NetwInterfaceTypeValues.IEEE80211:
                                {
                                    sb.Append("LAN (802.11)");
                                    break;
                                }
                            case SystemNetwork.NetwInterfaceTypeValues.IEEE80216WMAN:
                            case SystemNetwork.NetwInterfaceTypeValues.WWANPP:
                            case SystemNetwork.NetwInterfaceTypeValues.WWANPP2:
                                {
                                    sb.Append("DFÜ-Adapter");
                                    break;
                                }
                            default:
                                {
                                    sb.Append("undefiniert");
                                    break;
                                }
                        }
                        sb.AppendLine();

                        if (o.AdapterState == AdapterStateValues.L3IP_Up || o.AdapterState == AdapterStateValues.L3IP_Up)
                        {
                            item.TrafficLightState = true;
                            item.Tooltiptext = "Physikalische Verbindung besteht";
                            oneNetworkCardLinkActive = true;

                            if (o.IPAddressv4 != null && o.IPAddressv4.Length > 0)
                            {
                                sb.Append("Lokale IP(v4)-Adresse(n):");
                                foreach (var ip in o.IPAddressv4)
                                {
                                    sb.Append(" ");
                                    sb.Append(ip);
                                }
                                sb.AppendLine();
                            }

                            if (o.IPSubnetv4 != null && o.IPSubnetv4.Length > 0)
                            {
                                sb.Append("Subnet(v4):");
                                foreach (var sub in o.IPSubnetv4)
                                {
                                    sb.Append(" ");
                                    sb.Append(sub);
                                }
                                sb.AppendLine();
                            }

                            // In the display pass a gateway only counts when the adapter's link is
                            // up.
                            if (o.DefaultIPGatewayIPv4 != null && o.DefaultIPGatewayIPv4.Length > 0)
                            {
                                sb.Append("Default IP Gateways:");
                                foreach (var gw in o.DefaultIPGatewayIPv4)
                                {
                                    _adapterGatewayExists = true;

                                    sb.Append(" ");
                                    sb.Append(gw);
                                }
                                sb.AppendLine();
                            }

                            if (o.DNSServerIPv4 != null && o.DNSServerIPv4.Length > 0)
                            {
                                sb.Append("DNS-Server:");
                                foreach (var dns in o.DNSServerIPv4)
                                {
                                    sb.Append(" ");
                                    sb.Append(dns);
                                }
                                sb.AppendLine();
                            }
                        }
                        else
                        {
                            item.TrafficLightState = false;
                            item.Tooltiptext = "KEINE physikalische Verbindung";
                        }

                        // The entry is added with a red or green light either way, and any added
                        // entry marks the display as successful.
                        item.Data = sb.ToString();
                        vm.ConnectionTest.Add(item);
                        TestSuccessful = true;
                    }
                }
            }      

            // Only the L3IP_Up state counts; an adapter in any other remaining state leaves the
            // link test failed.
            _LinkTestNotSuccessful = !oneNetworkCardLinkActive;

            if (oneNetworkCardLinkActive == true)
            {
                vm.StateConnectionTest.Value = true;
                vm.ToolTipTextConnectionTest.Value = "Dieser Verbindungstest war erfolgreich.";               

                // With an active link the view model is cleared in both modes unless no gateway
                // was found and the PPPoE test failed; for example link up, no gateway and a
                // failed dial keeps what is shown.
                if (_adapterGatewayExists == false)
                {                               
                    if ((_PPPoETestNotSuccessful == false))
                    { 
                        vm.Clear(true);
                        vm.Clear(false);
                    }
                }
                else
                {
                    vm.Clear(true);
                    vm.Clear(false);
                }

                // An active link cancels the DHCP-disabled flag from the check pass of
                // CheckShowNetworkCards, so the DHCP-disabled header is only chosen when no
                // adapter has a link.
                _OneAdapterDHCPDisabled = false;
            }
            else
            {
                vm.StateConnectionTest.Value = false;
                vm.ToolTipTextConnectionTest.Value = "Dieser Verbindungstest konnte keine aktive Netzwerkkarte feststellen.";               

                if (_LinkTestNotSuccessful == false && _PPPoETestNotSuccessful == true)
                {
                    vm.Clear(true);
                    vm.Clear(false);
                }
            }

            // When no adapter passed the filters, a display-error entry is added and both the LAN
            // and WLAN text blocks are shown.
            if (checkOnly == false)
            {
                if (TestSuccessful == false)
                {
                    vm.ConnectionTest.Add(new SingleEntry("Anzeigefehler: Netzwerk-Informationen konnten nicht abgefragt werden"));

                    vm.TxtBlockLANVisibility.Value = Visibility.Visible;
                    vm.TxtBlockWLANVisibility.Value = Visibility.Visible;
                }
                
                vm.StateConnectionTest.Value = oneNetworkCardLinkActive;
            }
        }
        
        /// <summary>
        /// Runs the full test and chooses the headers. Order: create the temporary dial entry and
        /// check the dial parameters, run DlgProgressWorkerThread behind a cancellable progress
        /// dialog, delete the entry, then, unless cancelled, run the check pass, pick the headers
        /// from its flags and the default-gateway lookup, and run the display pass. A cancelled
        /// dialog only sets the cancelled and no-results headers.
        /// </summary>
        internal void DoConnTestRefreshInformation()
        {            
            bool bResult;

            var pgs = new DlgMisc.DlgTProgress();
            pgs.DialogText = "Bitte warten, die Router-Einstellungen werden gesucht...";
            pgs.CancelAllowed = true;
          
            DlgProgressSettings dlgsettings = new DlgProgressSettings();
            dlgsettings.StartIncValue = 0;
            // The worker reports progress as a percentage, so the range is 0 to 100.
            dlgsettings.EndIncValue = 100;                            // Maximum value, we don't have a value for this. Use percentage instead

            // The PPPoE list first shows only the waiting text; ShowPPPoEZugangsTest adds the
            // protocol lines after the run.
            vm.PPPoEZugangstest.Clear();
            var item = new SingleEntry(pgs.DialogText);
            vm.PPPoEZugangstest.Add(item);

            string PPPoETestProfileLoc = null;
            // Without a PPPoE device the counter and the parameter check are skipped, but the
            // progress dialog and worker still run.
            bResult = InitPPPoeDialTest(out PPPoETestProfileLoc);
            if (bResult == true)
            {
                PPPoEDialTestCount++;

                IntPtr hwnd = IntPtr.Zero;

                // The owner window handle stays zero when no ownable window is set.
                if (_PM.wndOwnable != null)
                {
                   hwnd = (new WindowInteropHelper(_PM.wndOwnable)).Handle;
                }
                
                // With no protocol the worker just dials, retries to dial on error and returns an error description...
                if (_Dialworker.PreCheckDialParams(PPPoETestProfileLoc, PPPoEDialTestCount, hwnd) == false)
                {
                    // A failed parameter check ends the run here with the dial worker's last
                    // result in the PPPoE list; the progress dialog is not shown and the headers
                    // keep the testing state.
                    item = new SingleEntry("PPP-Dial-Verbindung kann nicht durchgeführt werden: " + _Dialworker.GetLastResult().ToString());
                    vm.PPPoEZugangstest.Add(item);
                    return;
                }
            }

            bResult = HelperWindow.SetWndOwnerSafe(pgs, _PM.wndOwnable);
            // The code after this call reads _adapter, _router and _PPPoETestNotSuccessful, which
            // the worker thread fills.
            bResult = pgs.RunWorkerThread(dlgsettings, DlgProgressWorkerThread);
            // The temporary entry is deleted whether or not the user cancelled.
            bResult = CleanupPPPoeDialTest(PPPoETestProfileLoc);

            // if user breaked query...
            if (pgs.Cancelled == false)
            {
                // Check pass: the three methods only set flags here, and their order matters,
                // because CheckShowConnectionTest clears the DHCP-disabled flag set by
                // CheckShowNetworkCards when a link is active.
                bool orgParam = true;

                // write the subheader content at once
                CheckShowNetworkCards(_adapter, orgParam);
                CheckShowConnectionTest(_adapter, _router, orgParam);

                // check which kind of TR64Router...AAK or manuall
                _TR64RouterInAAKMode = null;
                CheckShowTR064Router(_router, orgParam);

                CMIOB_Adapter mADapter = null;                                                      // for desription direct via button
                CMIOB_IPMac mIPMAc = null;
                CMIOB_Connection mConnection = null;

                string strGW = null;
                bool hasGatewayConnection = false;
                bool hasGatewayGetted = false;
                ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = Application.Current as ObmeRia.Model.ITAHMAppModelMain;
                if (lorravexAppModelMain != null)
                {
                    // The gateway lookup decides between the unknown-router and no-router headers
                    // below and gives OnCMDStartRouterWebUI its gateway string.
                    hasGatewayGetted = lorravexAppModelMain.GetMInfraISClientInfoMain().GetActiveDefaultGatewayInfo(out strGW, out mADapter, out mConnection, out mIPMAc, out hasGatewayConnection);
                    if (hasGatewayGetted == true)
                    {
                        strDefaultIPGateway = strGW;
                    }
                }

                // Header priority: no adapter, then disabled or DHCP-disabled adapters, then no
                // link, then a detected TR-064 router, then a failed dial, then success. For
                // example: adapters fine, link up, no TR-064 router, dial OK and a gateway found
                // give headers TestSuccessful1c and ErrorPPPoEOKUnknownRouter8.
                if (_AdapterTestNotSuccessful == true)                               // Error: test not ok at all;
                {
                    vm.SetHeader1(ConnectionTestHeader1.TestNOTSuccessful1d);
                    vm.SetHeader2(ConnectionTestHeader2.ErrorNoAdapter2);
                }
                else                                                                       // AdapetrInfosTest was ok all to try...
                {
                    // Both DHCP branches only set the first header; the second header is not
                    // changed here.
                    if (_OneAdapterDisabled == true && _OneAdapterDHCPDisabled == true)       // at least one network card is defect or disabled
                    {
                        vm.SetHeader1(ConnectionTestHeader1.TestNOTSuccessful1d);
                    }
                    else if (_OneAdapterDHCPDisabled == true)
                    {
                        vm.SetHeader1(ConnectionTestHeader1.TestNOTSuccessful1d);                   // ConnectionTest was ok all the same
                    }
                    else
                    {
                        if (_LinkTestNotSuccessful == true)                                         // AdapterConnectionTest was not ok
                        {
                            vm.SetHeader1(ConnectionTestHeader1.TestNOTSuccessful1d);
                            vm.SetHeader2(ConnectionTestHeader2.ErrorNoLink3);
                        }
                        else
                        {
                            // With a detected router, a failed dial gives the combined failure
                            // header; otherwise the provisioning access code picks the second
                            // header.
                            if (_TR64RouterDetected == true)                                            // TR64Router detected - that's the current interface
                            {
                                if (_PPPoETestNotSuccessful == true)
                                {
                                    vm.SetHeader1(ConnectionTestHeader1.TestNOTSuccessful1d);
                                    vm.SetHeader2(ConnectionTestHeader2.ErrorPPoEFailedAndTR64RouterFailed9a);
                                }
                                else
                                {                                    
                                    vm.Clear(true);
                                    vm.Clear(false);
                                    vm.SetHeader1(ConnectionTestHeader1.TestSuccessful1c);

                                    // check which kind of TR64Router...the current interface
                                    if (_TR64ProvisioningCodeAccessCode == TR64ProvisioningCodeAccessCode.TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE)
                                    {
                                        vm.SetHeader2(ConnectionTestHeader2.ErrorTR64RouterNotConfigured7a);
                                    }
                                    else if (_TR64ProvisioningCodeAccessCode == TR64ProvisioningCodeAccessCode.MANUALLY_CONFIGURED ||
                                        _TR64ProvisioningCodeAccessCode == TR64ProvisioningCodeAccessCode.AUTOMATICALLY_CONFIGURED)
                                    {
                                        vm.SetHeader2(ConnectionTestHeader2.ErrorTR64RouterWrongConfigured6);
                                    }
                                    else if (_TR64ProvisioningCodeAccessCode == TR64ProvisioningCodeAccessCode.UNKNOWN)
                                    {
                                        vm.SetHeader2(ConnectionTestHeader2.ErrorTR64RouterAAKFailed7b);
                                    }
                                    else // creation failed
                                    {
                                        vm.SetHeader2(ConnectionTestHeader2.ErrorTR64RouterNotConfigured7a);
                                    }
                                }
                            }
                            else if (_PPPoETestNotSuccessful == true)
                            {
                                vm.SetHeader1(ConnectionTestHeader1.TestNOTSuccessful1d);

                                // A gateway from the lookup is taken as a sign of an unknown
                                // router; without one the no-router header is used.
                                if (hasGatewayGetted == true) // at least maybe there is a gateway/router existing...
                                {
                                    vm.SetHeader2(ConnectionTestHeader2.ErrorPPoEFailedAndUnknownRouterFailed9b);
                                }
                                else
                                {
                                    vm.SetHeader2(ConnectionTestHeader2.ErrorPPPoENoRouter4);
                                }
                            }
                            else
                            {                               
                                if (_PPPoETestNotSuccessful == false)
                                {
                                    if (_TR64RouterDetected == false)
                                    {
                                        vm.Clear(true);
                                        vm.Clear(false);
                                        vm.SetHeader1(ConnectionTestHeader1.TestSuccessful1c);

                                        // As in the failure case, a found gateway selects the
                                        // unknown-router header and no gateway selects the
                                        // no-router header.
                                        if (hasGatewayGetted == true) // at least maybe there is a gateway/router existing...
                                        {
                                            vm.SetHeader2(ConnectionTestHeader2.ErrorPPPoEOKUnknownRouter8);
                                        }
                                        else
                                        {                                      
                                            vm.SetHeader2(ConnectionTestHeader2.PPPoEOKNoRouter5);
                                        }
                                    }
                                    else
                                    {
                                        vm.SetHeader1(ConnectionTestHeader1.TestSuccessful1c);
                                        vm.SetHeader2(ConnectionTestHeader2.PPPoEOKNoRouter5);
                                    }
                                }
                            }
                        }
                    }
                }

                // Display pass: CheckShowNetworkCards must come before CheckShowConnectionTest,
                // which needs StateNWCards, and ShowPPPoEZugangsTest must come last because it
                // needs StateConnectionTest.
                orgParam = false;
                
                CheckShowNetworkCards(_adapter, orgParam);
                CheckShowConnectionTest(_adapter, _router, orgParam);
                CheckShowTR064Router(_router, orgParam);
                                
                ShowPPPoEZugangsTest();
            }
            else
            {
                // After a cancel no results are shown; collections keep only what was added before
                // the dialog.
                vm.SetHeader1(ConnectionTestHeader1.Breaked1a);
                vm.SetHeader2(ConnectionTestHeader2.NoResults10);
            }
        }

        /// <summary>
        /// Prepares the temporary dial entry for the PPPoE test. It takes the first PPPoE RAS
        /// device that is up and working and creates a DSL entry under the fixed profile name with
        /// fixed test credentials. It returns true whenever a device was found, even if creating
        /// the entry failed; both failures add a line to the PPPoE list.
        /// </summary>
        bool InitPPPoeDialTest(out string PPPoETestProfile)
        {
            PPPoETestProfile = "ConnTest";

            RasDeviceTypeMask DeviceTypes = RasDeviceTypeMask.RAS_DEVICE_TYPE_PPPOE;
            RasDevInfo[] DevInfos;
            RasError rasResult;
            RasDevInfo DevInfoSelection = new RasDevInfo();            
            bool bPPPoEDevice = false;

            rasResult = RasHelper.RasEnumDevicesEx(DeviceTypes, RasDeviceNameFilterOption.ENUM_DEVMOD_UpAndWorking, out DevInfos);
            // The device array is only read when the enumeration reports success.
            if (rasResult == RasError.SUCCESS && DevInfos.Length > 0)
            {
                // The loop ends after the first device, so only the first enumerated device is
                // used.
                foreach (RasDevInfo DevInfo in DevInfos)
                {
                    DevInfoSelection = DevInfo;
                    bPPPoEDevice = true;
                    break;
                }
            }

            if (bPPPoEDevice == false)
            {
                var item = new SingleEntry("Es wurde kein PPPoE-fähiges Netzwerkgerät gefunden. Kann PPPoE-Verbindung nicht prüfen.");
                vm.PPPoEZugangstest.Add(item);
            }

            if (bPPPoEDevice == true)
            {
                // Privide the PPPoE connecton test

                RasEntry newEntry = new RasEntry(DevInfoSelection.szDeviceType, DevInfoSelection.szDeviceName, null, string.Empty);
                RasCredentials TestCredentials = new RasCredentials();
                TestCredentials.szUserName = "testuser@provider.example";
                TestCredentials.szPassword = "<PASSWORD>";                
                RasError RasError_loc = ObmeRia.DialerHelper.GenerateDslEntry(null, PPPoETestProfile, newEntry, true, TestCredentials);
                if (RasError_loc != RasError.SUCCESS)
                {
                    // The error text is appended directly after the profile name, without a
                    // separator.
                    var item = new SingleEntry("PPP-Dial-Verbindungselement kann nicht eingerichtet werden: " + PPPoETestProfile + RasError_loc.ToString());
                    vm.PPPoEZugangstest.Add(item);
                }
            }
            return bPPPoEDevice;
        }

        /// <summary>
        /// Deletes the dial entry named by the argument when it is not null or empty; the RAS
        /// result is not checked and the method returns true in every case.
        /// </summary>
        bool CleanupPPPoeDialTest(string PPPoETestProfiletmp)
        {
            if (String.IsNullOrEmpty(PPPoETestProfiletmp) == false)
            {
                RasError rasResult = RasHelper.RasDeleteEntry(null, PPPoETestProfiletmp);
            }
            
            return true;
        }

        /// <summary>
        /// Reset to null before each check pass and set by CheckShowTR064Router to the first
        /// detected router whose access code is the redirect value; OnCMDStartAAKRouter does
        /// nothing while it is null.
        /// </summary>
        public CMIOB_TR64Router _TR64RouterInAAKMode = null;                       // it's only used to get access to the ip if in aak mode and to start in browser - we have no more info here. 

        /// <summary>
        /// Event is called as long as data is left to read and/or the TCP/IP communication is idle.
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event.</param>
        /// <param name="args">transfer parameters, see WebCBEventArgs for details.</param>
        /// <returns>Returns an enumeration that describes if the operation was
        /// completed without errors or if errors occurred. For the event handler
        /// that’s being called via the WebCBEventHandler delegate of the
        /// referenced HttpRequest instance please refer to the
        /// WebCBRet documentation for details.</returns>
        private HttpRequest.WebCBRet WebCBEventHandler(System.Object sender, HttpRequest.WebCBEventArgs args)
        {
            // Starts from Abort so that any data read ends the transfer after it has been stored.
            HttpRequest.WebCBRet result = HttpRequest.WebCBRet.Abort;

            // While the response has not been read, Continue keeps the request running.
            if (args.IsResponseNotRead == true)
            {
                result = HttpRequest.WebCBRet.Continue;
            }
            else
            {
                // The data is read line by line and every line gets Environment.NewLine, so "a\nb"
                // becomes "a", newline, "b", newline, whatever line breaks the response used.
                StringReader readerstream = new StringReader(args.RequestReadData.ToString());           
                StringBuilder sb = new StringBuilder();

                string line;                
                while (readerstream.Peek() >= 0)
                {
                    line = readerstream.ReadLine();
                    sb.Append(line);
                    sb.Append(System.Environment.NewLine);
                }

                _SmtDslConfiguration = sb.ToString();

                result = HttpRequest.WebCBRet.Abort;
            }

            return result;
        }

        /// <summary>
        /// Event handler that’s called after the requested URL has been accessed.
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event.</param>
        /// <param name="args">Transfer parameters, see WebCBEventArgs for details.</param>
        private void ResultEventHandler(System.Object sender, HttpRequest.ResultEventArgs args)
        {
            // The protocol element gets the response text, or the placeholder set before the
            // request if no data arrived; the event is set afterwards so the waiting worker thread
            // sees the element already written.
            _Dialworker.CreateProtocolElement("TR-064-Provisioning-Code:", "Code: " + _SmtDslConfiguration);
            bool b = m_mtxHttpRequestResult.Set();
        }

        /// <summary>
        /// Wait for reception of events for the max MaxwaitSec and decide if user 
        /// did break it by itselfe (over worker ref). As this is a thread a race condition between
        /// thread termination and last passing of CBRet.Abort is possible...
        /// </summary>
        /// <param name="MaxwaitSec">Max wait time (in milliseconds) for the events.</param>
        /// <param name="worker">Worker reference.</param>
        private void WaitForHttpRequestEvents(int MaxwaitSec, BackgroundWorker worker)
        {
            // Waits in 500 ms slices so cancellation is noticed between slices; 60000 ms gives 120
            // slices, and a value below 500 gives no wait at all. It returns early when the result
            // event is set or the worker is asked to cancel.
            const int timeout = 500;                                // 500ms

            int counter = MaxwaitSec / timeout;
            while (counter > 0)
            {
                if (m_mtxHttpRequestResult.WaitOne(timeout, false) == true)
                {
                    break;
                }

                if (worker.CancellationPending == true)
                {
                    break;
                }

                counter--;
            }

            return;
        }

        /// <summary>
        /// DoWork thread for the dlgProgress box.
        /// Do the PPPoE test, TR064 Router provisioning code read and Windows API
        /// network cards or dial tests here.
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event.</param>
        /// <param name="e">Transfer parameters, see DoWorkEventArgs for details.</param>
        private void DlgProgressWorkerThread(System.Object sender, DoWorkEventArgs e)
        {
            // transfer args...we don't use this here...are just for demo why this exist...just said it's there...pass if you want 
            _ = e.Argument as DlgProgressSettings;

            // The BackgroundWorker gives us a method for reporting progress.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Progress steps are 20 for the adapter query and 40 for the dial; nothing later
            // reports progress.
            worker.ReportProgress(20, "Netwerkadapter werden abgefragt...");
            // Both lists start null so a run that returns early or has no app model leaves nothing
            // from an earlier run.
            _adapter = null;
            _router = null;
            ITAHMAppModelMain lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            MInfraISClientInfoMain mInfIS1Adater = null;
            if (lorravexAppModelMain != null)
            {
                mInfIS1Adater = lorravexAppModelMain.GetMInfraISClientInfoMain();
                if (mInfIS1Adater != null)
                {
                    mInfIS1Adater.ForceRtrDeviceInfoDataForAllActiveRouter();
                    // adapter
                    _adapter = mInfIS1Adater.GetAdapterList();

                    // This is the only cancellation point before the dial; returning here leaves
                    // _router null.
                    if (worker.CancellationPending == true)
                    {
                        return;
                    }
                }
            }

            // PPPoE, from TAHodeMonitor, overtake Dial-Functions...PPPoE could be done from Fendavel library, but
            // we want to see an error description and this could be casted easyly like this, as below
            worker.ReportProgress(40, "PPPoE-Test wird ausgeführt...");
            DialResult PPPoEDialResult = _Dialworker.Dial(worker);

            // just check for one specific type...Core error - if dial was succusess, run the TR064 provisioning code requests
            if (PPPoEDialResult.HasDialError == false)
            {
                // A new event per dial makes sure a signal from an earlier request cannot end this
                // wait.
                m_mtxHttpRequestResult = new AutoResetEvent(false);
                m_mtxHttpRequestResult.Reset();

                // This text stays in the protocol when no response data arrives before the result
                // handler runs.
                _SmtDslConfiguration = "not determinded";

                HttpRequest myRequest = new HttpRequest();
                if (myRequest != null)
                {
                    // Next we start an asynchronous request. 
                    const string userAgentName = "TR-064-Test Client/1.0";
                    myRequest.UserAgent = userAgentName;

                    // Normal Client init
                    Uri requestUrl = new Uri("http://fritz.box:49000/tr64desc.xml");

                    // The request uses the system's default proxy settings.
                    myRequest.UseSystemDefaultProxy = true;
                    // The wait only happens when the request started; otherwise the request is
                    // stopped right away.
                    if (myRequest.Start(WebCBEventHandler, ResultEventHandler, "TR64", requestUrl, null) == true)
                    {
                        WaitForHttpRequestEvents(60000, worker);     // Max timeout is at least 30s due to the TCP/IP timout
                    }

                    if (myRequest != null)
                    {
                        // The request is stopped after the wait, whether it finished, timed out or
                        // was cancelled.
                        myRequest.Stop();
                        myRequest = null;
                    }
                }

                // HangUp on correct place after each dial
                _Dialworker.Hangup();
            }

            // The flag is only ever set to true here; OnCMDConnectionTest clears it before the
            // next run.
            if (PPPoEDialResult.HasDialError == true)
            {
                // Also for callee's
                _PPPoETestNotSuccessful = true;
                _PPPoETestErrorDescription = _Dialworker._TextDesc;
                _PPPoETestErrorHint = _Dialworker._TextHint;
            }

            if (lorravexAppModelMain != null)
            {
                // TR064Router's
                mInfIS1Adater = lorravexAppModelMain.GetMInfraISClientInfoMain();
                if (mInfIS1Adater != null)
                {
                    // The router list is read whether or not the dial succeeded.
                    _router = mInfIS1Adater.GetTR64RouterObjects();
                }
            }
        }

        /// <summary>
        /// Deletes the dial entry named by the PPPoETestProfile field when that field is not null
        /// or empty; the RAS result is ignored.
        /// </summary>
        void CleanupTempData()
        {
            if (String.IsNullOrEmpty(PPPoETestProfile) == false)
            {
                RasError rasResult = RasHelper.RasDeleteEntry(null, PPPoETestProfile);
            }
        }

        #endregion Methods

        #region CMD Handling

        /// <summary>
        /// Check, pppoe, tr64....wrapper for databinded methods
        /// </summary>
        internal void OnCMDConnectionTest()
        {
            if (_lorravexAppModelMain != null)
            {
                vm.ConnectionTest.Clear();
                vm.NWCards.Clear();
                vm.PPPoEZugangstest.Clear();
                vm.TR64RouterObservableCollection.Clear();
                // The evaluation only ever sets these flags to true, so they must be cleared here
                // or a failure from an earlier run would carry over.
                _AdapterTestNotSuccessful = false;
                _OneAdapterDisabled = false;
                _OneAdapterDHCPDisabled = false;
                _LinkTestNotSuccessful = false;
                _PPPoETestNotSuccessful = false;
                _PPPoETestErrorHint = null;
                _PPPoETestErrorDescription = null;
                _adapterGatewayExists = false;
                strDefaultIPGateway = "";

                // The testing headers stay visible until DoConnTestRefreshInformation or one of
                // the branches below replaces them.
                vm.SetHeader1(ConnectionTestHeader1.Testing1b);
                vm.SetHeader2(ConnectionTestHeader2.NoResults10);

                vm.Hint.Value = null;

                vm.BtnConnectionsVisibility.Value = Visibility.Collapsed;
                vm.PPPoETestVisibility.Value = Visibility.Collapsed;
                vm.NWCardsVisibility.Value = Visibility.Collapsed;
                vm.TR64RouterVisibility.Value = Visibility.Collapsed;
                vm.ConnectionTestVisibility.Value = Visibility.Collapsed;
                vm.UserInfoDetailTextVisibility.Value = Visibility.Collapsed;
                vm.BtnPrintVisibility.Value = Visibility.Collapsed;
                vm.BtnSaveVisibility.Value = Visibility.Collapsed;
                vm.Header2Visibility.Value = Visibility.Visible;
                vm.Hint2Visibility.Value = Visibility.Collapsed;

                vm.NotConfiguredAAKVisibility.Value = Visibility.Collapsed;
                vm.NotConfiguredWebUIVisibility.Value = Visibility.Collapsed;
                vm.WrongConfiguredAAKVisibility.Value = Visibility.Collapsed;
                vm.WrongConfiguredWebUIVisibility.Value = Visibility.Collapsed;
                vm.UnknownRouterWebUIVisibility.Value = Visibility.Collapsed;
                vm.TxtBlockLANVisibility.Value = Visibility.Collapsed;
                vm.TxtBlockLANNoCableVisibility.Value = Visibility.Collapsed;
                vm.ErrorBlockLANDisabledVisibility.Value = Visibility.Collapsed;
                vm.ErrorBlockLANNoDHCPVisibility.Value = Visibility.Collapsed;
                vm.TxtBlockWLANVisibility.Value = Visibility.Collapsed;
                vm.TxtBlockWLANNoConnectionVisibility.Value = Visibility.Collapsed;
                vm.ErrorBlockWLANDisabledVisibility.Value = Visibility.Collapsed;
                vm.ErrorBlockWLANNoDHCPVisibility.Value = Visibility.Collapsed;
                vm.BtnCheckRouterWebUIStartBrowserVisibility.Value = Visibility.Collapsed;

                // Null states mean no result yet; the text export prints no marker for a null
                // state.
                vm.StateNWCards.Value = null;
                vm.StateConnectionTest.Value = null;
                vm.StatePPPoETest.Value = null;
                vm.StateTR64MviewType.Value = null;

                if (_lorravexAppModelMain.IsINetAvailable() == true)
                {
                    vm.SetHeader1(ConnectionTestHeader1.AlreadyOnline1e);
                    vm.SetHeader2(ConnectionTestHeader2.NoErrorOnline1);
                }
                else
                {
                    // IsINetAvailable is called a second time here; a null result means the state
                    // is not known yet and no test is run.
                    if (_lorravexAppModelMain.IsINetAvailable() == null)
                    {
                        vm.SetHeader1(ConnectionTestHeader1.NotYetTested1a);
                        vm.SetHeader2(ConnectionTestHeader2.NoResults10);
                    }
                    else
                    {
                        DoConnTestRefreshInformation();
                    }
                }
            }
        }

        /// <summary>
        /// Prints the same text that OnCMDExportInformation writes to a file.
        /// </summary>
        internal void OnCMDPrintInformation()
        {
            // get information as plain text
            string info = InformationToText();

            // print it
            PrinterHelper.PrintText("TAHoma-Erweiterte-Informationen", info, "Konnektivitätstest");
        }

        /// <summary>
        /// Asks for a target file with a default name; the ref argument carries the chosen file
        /// name back, and cancelling the dialog ends the command.
        /// </summary>
        internal void OnCMDExportInformation()
        {
            string txtFileName = "LORRAVEXTest1.txt";

            // getdest file
            if (MWindowsFormsHlp.SaveFileDialog.Show("Speicherort", null, ref txtFileName, "Textdatei,*.txt") == false)
                return;

            // get information as plain text
            string info = InformationToText();

            // save it to file
            SystemErrorCodes result = FileHelper.StringToFile(txtFileName, info, false);

            // show error
            if (result != SystemErrorCodes.SysErrorCode_Success)
            {
                // A failed write shows the returned system error code in an error message box
                // owned by the page's window.
                string err = string.Format("Datei-Systemfehler ist: {0}", result);
                MessageBoxResult dlgRes = DlgManagerNS.MessageBox.Show(SafeOwner(), TAHoma.AppName, err, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the network connections control panel; the returned result is not used.
        /// OnCMDEnableDHCP does the same.
        /// </summary>
        internal void OnCMDEnableAdapter()
        {
            // ncpa.cpl
            bool retVal = SystemControlPanel.OpenNetworkConnectionsDlg();
        }

        internal void OnCMDEnableDHCP()
        {
            // ncpa.cpl
            bool retVal = SystemControlPanel.OpenNetworkConnectionsDlg();
        }

        /// <summary>
        /// Starts the AAK browser redirect for the router's local IP only when a check pass
        /// recorded an AAK-mode router.
        /// </summary>
        internal void OnCMDStartAAKRouter()
        {
            if (_TR64RouterInAAKMode != null)
            {
                AAKBrowserCall.AAKActiveCheckRedirectStartBrowser(_TR64RouterInAAKMode.LocalIPAddr);
            }
        }

        internal void OnCMDStartRouterWebUI()
        {
            string url = "";

            // The flag comes from the check pass, while strDefaultIPGateway comes from the gateway
            // lookup in DoConnTestRefreshInformation.
            if (_adapterGatewayExists == true)      // Would normally true in this case
            {
                url = strDefaultIPGateway;          // One known router gateway exists
            }
            else
            {
                url = string.Format("http://192.168.178.1/");   // unknown router...hope it's the default gateway
            }

            // An empty URL, such as an empty gateway string after a failed lookup, opens no
            // browser.
            if (url.Equals("") == false)
                Browser.StartDefaultBrowser(url, true);
        }

        #endregion CMD Handling

        #region Tools

        /// <summary>
        /// Builds the plain-text report in the same order as the page: title, second header, hints,
        /// then only those hint and error blocks that are visible, and finally each visible result
        /// section with [WAHR] or [NICHT-WAHR] markers for non-null states. Because it reads
        /// visibility, the text matches what the user sees.
        /// </summary>
        string InformationToText()
        {
            StringBuilder sb = new StringBuilder();

            if (vm.PageTitle.Value != null)
            {
                sb.Append(vm.PageTitle.Value);
                sb.AppendLine();
            }

            if (vm.Header2.Value != null)
            {
                sb.Append(vm.Header2.Value);
                sb.AppendLine();
            }

            if (vm.Hint.Value != null)
            {
                sb.Append(vm.Hint.Value);
                sb.AppendLine();
            }

            if (vm.Hint2.Value != null)
            {
                // An empty second hint still produces an empty line.
                if (vm.Hint2.Value.Equals("") == false)
                {
                    sb.Append(vm.Hint2.Value);
                }

                sb.AppendLine();
            }

            sb.AppendLine();

            // Each visible block writes its caption and, where the block has one, its button text
            // on the next line.
            if (vm.BtnConnectionsVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTConnectionsVisibility.Value);
                sb.AppendLine();
                sb.Append(vm.TXTConnectionsVisibilityBtn.Value);
                sb.AppendLine();
            }

            if (vm.TxtBlockLANVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTLANCaption.Value);
                sb.AppendLine();
            }

            if (vm.TxtBlockLANNoCableVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTLANCaptionNoConnection.Value);
                sb.AppendLine();
            }

            if (vm.ErrorBlockLANDisabledVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTLANCaptionAdapterDisabled.Value);
                sb.AppendLine();
                sb.Append(vm.TXTLANCaptionAdapterDisabledBtn.Value);
                sb.AppendLine();
            }

            if (vm.ErrorBlockLANNoDHCPVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTLANCaptionAdapterDHCPDisabled.Value);
                sb.AppendLine();
                sb.Append(vm.TXTLANCaptionAdapterDHCPDisabledBtn.Value);
                sb.AppendLine();
            }

            if (vm.TxtBlockWLANVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTWLANCaption.Value);
                sb.AppendLine();
            }

            if (vm.TxtBlockWLANNoConnectionVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTWLANCaptionNoConnection.Value);
                sb.AppendLine();
            }

            if (vm.ErrorBlockWLANDisabledVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTWLANCaptionAdapterDisabled.Value);
                sb.AppendLine();
                sb.Append(vm.TXTWLANCaptionAdapterDisabledBtn.Value);
                sb.AppendLine();
            }

            if (vm.ErrorBlockWLANNoDHCPVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTWLANCaptionAdapterDHCPDisabled.Value);
                sb.AppendLine();
                sb.Append(vm.TXTWLANCaptionAdapterDHCPDisabledBtn.Value);
                sb.AppendLine();
            }

            if (vm.UnknownRouterWebUIVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTUnknownRouterWebUIVisibility.Value);
                sb.AppendLine();
                sb.Append(vm.TXTRouterWebUIStartBrowserBtn.Value);
                sb.AppendLine();
            }

            if (vm.WrongConfiguredWebUIVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTWrongConfiguredWebUIVisibilityWebUI.Value);
                sb.AppendLine();
                sb.Append(vm.TXTRouterWebUIStartBrowserBtn.Value);
                sb.AppendLine();
            }

            if (vm.WrongConfiguredAAKVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTWrongConfiguredAAKVisibility.Value);
                sb.AppendLine();
                sb.Append(vm.TXTRouterAAKStartBtn.Value);
                sb.AppendLine();
            }

            if (vm.NotConfiguredAAKVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTNotConfiguredAAKVisibility.Value);
                sb.AppendLine();
                sb.Append(vm.TXTRouterAAKStartBtn.Value);
                sb.AppendLine();
            }

            if (vm.NotConfiguredWebUIVisibility.Value == Visibility.Visible)
            {
                sb.Append(vm.TXTNotConfiguredWebUIVisibility.Value);
                sb.AppendLine();
                sb.Append(vm.TXTRouterWebUIStartBrowserBtn.Value);
                sb.AppendLine();
            }

            sb.AppendLine();
            sb.Append("Einsehbare Verbindungstestinformationen" + Environment.NewLine);

            if (vm.NWCardsVisibility.Value == Visibility.Visible)
            {
                sb.Append(SectionToText("Netzwerkkarten:", vm.NWCards, vm.StateNWCards));
            }

            if (vm.ConnectionTestVisibility.Value == Visibility.Visible)
            {
                sb.Append(SectionToText("Verbindungstest:", vm.ConnectionTest, vm.StateConnectionTest));
            }


            // The PPPoE section is written here rather than by SectionToText: each entry's
            // Description is tab-indented, including continuation lines, and its Data is not
            // written.
            if (vm.PPPoETestVisibility.Value == Visibility.Visible)
            {
                sb.Append("PPPoE-Verbindung mit User-Account bei Beispielprovider.example (mit Dummy):");
                if ((vm.StatePPPoETest.Value != null))
                {
                    sb.AppendFormat("[{0}]", (vm.StatePPPoETest.Value == true) ? "WAHR" : "NICHT-WAHR");
                }
                sb.AppendLine();

                if (vm.PPPoEZugangstest != null)
                {
                    foreach (var item in vm.PPPoEZugangstest)
                    {
                        if ((item.TrafficLightState != null))
                        {
                            sb.AppendFormat("[{0}]", (item.TrafficLightState == true) ? "WAHR" : "NICHT-WAHR");
                        }
                        if (item.Description != null)
                        {
                            sb.Append("\t");
                            sb.Append(item.Description.Replace(System.Environment.NewLine, System.Environment.NewLine + "\t"));
                            sb.AppendLine();
                        }
                    }

                }

                sb.AppendLine();
            }

            if (vm.TR64RouterVisibility.Value == Visibility.Visible)
            {
                sb.Append(SectionToText("TR-064-Konfiguration:", vm.TR64RouterObservableCollection, vm.StateTR64MviewType));          
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes one result section: the name with a state marker when the state is set, then for
        /// each entry an optional marker, the Description and the Data indented by a tab. Every
        /// line break inside Data is followed by a tab, so Data "A" + newline + "B" + newline
        /// becomes tab, "A", newline, tab, "B", newline, tab, newline. A blank line closes the
        /// section.
        /// </summary>
        string SectionToText(string sectionName, ObservableCollection<SingleEntry> section, MViewType<bool?> sectionState)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(sectionName);

            // Both a null state object and a null value omit the marker.
            if ((sectionState != null) && (sectionState.Value != null))
            {
                sb.AppendFormat("[{0}]", (sectionState.Value == true) ? "WAHR" : "NICHT-WAHR");
            }

            sb.AppendLine();

            if (section != null)
            {
                foreach (var item in section)
                {
                    if ((item.TrafficLightState != null))
                    {
                        sb.AppendFormat("[{0}]", (item.TrafficLightState == true) ? "WAHR" : "NICHT-WAHR");
                    }

                    if (item.Description != null)
                    {
                        sb.Append(item.Description);
                        sb.AppendLine();
                    }

                    if (item.Data != null)
                    {
                        sb.Append("\t");
                        sb.Append(item.Data.Replace(Environment.NewLine, Environment.NewLine + "\t"));
                        sb.AppendLine();
                    }                    
                }

            }

            sb.AppendLine();

            return sb.ToString();
        }

        #endregion Tools
    }
}
