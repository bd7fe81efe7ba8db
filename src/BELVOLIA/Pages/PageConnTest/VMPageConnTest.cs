/*
 * Holds the bindable state of a connection test page: its title, result header and hints, the LAN
 * and WLAN adapter error blocks, the router panels, four result collections and the toolbar button
 * visibilities. Each display string is looked up once through A.R.B when the instance is built.
 * Seven routed commands each forward straight to a method on the object returned by vml.
 * SetHeader1 resets the header and both hints to empty text, so it must run before SetHeader2, or
 * it wipes what SetHeader2 wrote. SetNetworkAdapterErrorVisibility only makes blocks visible, so
 * Clear for the same adapter kind is what hides the blocks of an earlier result.
 */
#region usings

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using BELVOLIA.Pages.PageSystemDiag;

#endregion

namespace BELVOLIA.Pages.PageConnTest {
    #region Properties

    /// <summary>
    /// State lives in MViewType wrappers and is changed by writing their Value, so a view bound to
    /// a wrapper keeps that same instance; none of the setters below replaces a wrapper after the
    /// constructor.
    /// </summary>
    internal class VMPageConnTest : VMPageBase {
        #region commands

        /// <summary>
        /// Each command is named from a string resource and owned by this type; the matching
        /// CommandBinding properties further down attach the handlers.
        /// </summary>
        public static readonly RoutedCommand CMDRefreshInformation = new RoutedCommand(A.R.B(43432), typeof(VMPageConnTest));
        public static readonly RoutedCommand CMDPrintInformation = new RoutedCommand(A.R.B(20194), typeof(VMPageConnTest));
        public static readonly RoutedCommand CMDExportInformation = new RoutedCommand(A.R.B(20233), typeof(VMPageConnTest));
        public static readonly RoutedCommand CMDEnableAdapter = new RoutedCommand(A.R.B(43487), typeof(VMPageConnTest));
        public static readonly RoutedCommand CMDEnableDHCP = new RoutedCommand(A.R.B(43520), typeof(VMPageConnTest));
        public static readonly RoutedCommand CMDStartAAKRouter = new RoutedCommand(A.R.B(43547), typeof(VMPageConnTest));
        public static readonly RoutedCommand CMDStartRouterWebUI = new RoutedCommand(A.R.B(43582), typeof(VMPageConnTest));

        #endregion commands

        /// <summary>
        /// Router model names that SetHeader2 splices into its texts at the moment it runs. They
        /// must be assigned before the matching SetHeader2 call: 7a uses the first, 6 the second
        /// and 9a the third. Left at "", the text still gets the surrounding pieces, just with
        /// nothing between them.
        /// </summary>
        public string _strTR64RouterNotConfigured_Modelname = "";
        public string _strTR64RouterWrongConfigured_Modelname = "";
        public string _strTR64RouterPPPoEFailed_Modelname = "";

        #region vml

        /// <summary>
        /// Fetched through GetVML&lt;VMLPageConnTest&gt;() on every access; all command handlers
        /// and nothing else in this class go through it.
        /// </summary>
        public VMLPageConnTest vml {
            get { return GetVML<VMLPageConnTest>(); }
        }

        #endregion vml

        #region Visibility

        /// <summary>
        /// Header2Visibility starts Collapsed; SetHeader2 sets it Visible only for case 9a and
        /// Collapsed only for case 8.
        /// </summary>
        public MViewType<Visibility> Header2Visibility { get; set; }
        public MViewType<Visibility> Hint2Visibility { get; set; }

        #endregion Visibility

        #region text

        /// <summary>
        /// The title texts below correspond one to one with the cases of SetHeader1; _header1a is
        /// also the title shown before any call.
        /// </summary>
        private readonly string _header1a = A.R.B(35765); // T_CONN_HDR_001a_TITLE_A1 NotYetTested 	-> 1a
        private readonly string _header1a2 = A.R.B(35856); // T_CONN_HDR_001a2_TITLE_A2 Breaked-> 1a2

        private readonly string _header1b = A.R.B(35923); // T_CONN_HDR_001b_TITLE_B	Testing ->1b
        private readonly string _header1c = A.R.B(35996); // T_CONN_HDR_001c_TITLE_C1	TestSuccessful -> 1c
        private readonly string _header1d = A.R.B(36109); // T_CONN_HDR_001d_TITLE_D1	TestNotSuccessful ->1d
        private readonly string _header1e = A.R.B(36186); // T_CONN_HDR_001e_TITLE_D2	AlreadyOnline ->1e

        #region header2

        /// <summary>
        /// _header2a is both the starting header and the one restored by SetHeader2(NoResults10).
        /// </summary>
        private readonly string _header2a = A.R.B(36233); // T_CONN_HDR_002a_TIT_XX NoResults -> 2x
        private readonly string _header2Online = A.R.B(36296); // T_CONN_HDR_002Online_TIT_ONLINE NoErrorOnline -> 2online
        private readonly string _header2c = A.R.B(36504); // T_CONN_HDR_002c_TIT_A1 PPPoEOKNoRouter -> 2c

        #region error messages

        /// <summary>
        /// The trailing newline puts a line break after this header before any following text in
        /// the same block.
        /// </summary>
        private readonly string _header2dErrNoAdapter = A.R.B(36768) + Environment.NewLine; // T_CONN_HDR_002d_001_TIT_B1A	ErrorNoAdapter -> 2d-001
        /// <summary>
        /// Built from five resource pieces joined with no separator, so the pieces must carry their
        /// own spacing.
        /// </summary>
        private readonly string _hintdErrNoAdapter = A.R.B(36863) + A.R.B(36904) + A.R.B(37078) + A.R.B(37123) +
                                                     A.R.B(37269); // T_CONN_HDR_002d_001_HINT_B1A	--> 2d-001-hint

        private readonly string _header2dErrNoLink = A.R.B(37338); // T_CONN_HDR_002d_002_TIT_B1B 	ErrorNoLink -> 2d-002b
        private readonly string _hintmoreReason = A.R.B(37486); // T_CONN_HDR_002d_003_HINT_B1B --> 2d-003

        private readonly string _header2dErrPPPoENoRouter = A.R.B(37551); // T_CONN_HDR_002d_003_TIT_B1C ErrorPPPoENoRouter -> 2d-003
        /// <summary>
        /// The two pairs of Environment.NewLine leave a blank line before the last piece. Pieces
        /// 38035 and 38136 also close the 9a and 9b hints, so changing either resource alters all
        /// three.
        /// </summary>
        private readonly string _hintd2ErrPPPoENoRouter = A.R.B(37687) + A.R.B(37881) + A.R.B(38035) +
                                                          Environment.NewLine + Environment.NewLine +
                                                          A.R.B(38136); // T_CONN_HDR_002d_003_Hint_B1C	  --> 2d-003-hint

        private readonly string _hintErrPPPoEOKTR64RouterNotConfigured = A.R.B(38288); // T_CONN_HDR_002d_004_005_006_7TIT_C -> ErrorTR64RouterNotConfigured -> 2d-004-005-006-007

        private readonly string _header2ErrPPPoEOKTR64RouterAAKFailed = A.R.B(38450) + A.R.B(38606); // T_CONN_HDR_002d_004_005_006_7TIT_C -> ErrorTR64RouterAAKFailed -> 2d-004-005-006-007
        private readonly string _hintErrPPPoEOKTR64RouterAAKFailed = A.R.B(38671); // T_CONN_HDR_002d_004_005_006_7HINT_C

        private readonly string _header2ErrPPPoEFailedANDRouterFailed = A.R.B(38778); // T_CONN_HDR_002d_004_005_006_7TIT_C -> ErrorPPoEFailedAndTR64RouterFailed -> 2d-004-005-006-007/2d-009a
        /// <summary>
        /// Part A and Part B are not used as they stand: SetHeader2 case 9a puts the router model
        /// name between them, with piece 35728 on both sides of it.
        /// </summary>
        private readonly string _hint2ErrPPPoEFailedANDTR64RouterFailed_PartA = A.R.B(38910) + A.R.B(39062);
        private readonly string _hint2ErrPPPoEFailedANDTR64RouterFailed_PartB = A.R.B(39187) + A.R.B(38035) + Environment.NewLine +
                                                                                Environment.NewLine + A.R.B(39254) +
                                                                                Environment.NewLine +
                                                                                Environment.NewLine +
                                                                                A.R.B(38136); // T_CONN_HDR_002d_004_005_006_7HINT_C/T_CONN_HDR_002d_009a_HINT_E

        /// <summary>
        /// Looks up the same resource as _header2ErrPPPoEFailedANDRouterFailed, so cases 9a and 9b
        /// show an identical header and differ only in their hints.
        /// </summary>
        private readonly string _header2ErrPPPoEFailedANDUnknownRouter = A.R.B(38778); // T_CONN_HDR_002d_004_005_006_7TIT_C -> ErrorPPoEFailedAndUnknownRouterFailed -> 2d-004-005-007/2d-009b
        private readonly string _hint2ErrPPPoEFailedANDUnknownRouter = A.R.B(38910) + A.R.B(39424) + A.R.B(38035) +
                                                                       Environment.NewLine + Environment.NewLine +
                                                                       A.R.B(39254) + Environment.NewLine +
                                                                       Environment.NewLine +
                                                                       A.R.B(38136); // T_CONN_HDR_002d_004_005_006_7HINT_C 

        #endregion error messages

        #endregion header2

        #region PPPoE test

        private readonly string _TXTLANCaption = A.R.B(39614); // TXT_LAN_TEST_BLOCK
        private readonly string _TXTLANNoConnection = A.R.B(39689); // TXT_LAN_TEST_BLOCK_NO_CONNECTION
        private readonly string _TXTWLANCaption = A.R.B(39893); // TXT_WLAN_TEST_BLOCK
        /// <summary>
        /// Four resource pieces separated by blank lines, bound to the WLAN block shown when a
        /// wireless adapter has no connection.
        /// </summary>
        private readonly string _TXTWLANNoConnection = A.R.B(39946) + Environment.NewLine + Environment.NewLine + A.R.B(40144) + Environment.NewLine + Environment.NewLine + A.R.B(40404) +
                                                  Environment.NewLine + Environment.NewLine +
                                                  A.R.B(40728); // TXT_WLAN_TEST_BLOCK_NO_CONNECTION

        private readonly string _TXTAdapterDisabled = A.R.B(40970); // TXT_NET_ADAPTER_TEST_BLOCK_DISABLED
        private readonly string _TXTAdapterDisabledBtn = A.R.B(41136); // TXT_NET_ADAPTER_TEST_BLOCK_DISABLED_BTN
        private readonly string _TXTAdapterDHCPDisabled = A.R.B(41203); // TXT_NET_ADAPTER_DHCP_BLOCK_DISABLED
        private readonly string _TXTAdapterDHCPDisabledBtn = A.R.B(41431); // TXT_NET_ADAPTER_DHCP_BLOCK_DISABLED_BTN
        private readonly string _TXTRouterAAKStartBtn = A.R.B(41494); // TXT_CONN_ERR_TR64_START_BTN_AAK

        private readonly string _TXTUnknownRouterWebUIVisibility = A.R.B(41563); // TXT_TR64_ERR_UNKNOWN_ROUTER

        private readonly string _TXTWrongConfiguredWebUIVisibility = A.R.B(41795); // TXT_TR64_ERR_WRONG_CONFIGURED
        private readonly string _TXTConnectionsVisibility = A.R.B(42029); // BTN_CONNECTIONS_EMPTY

        private readonly string _TXTConnectionsVisibilityBtn = A.R.B(42281); // BTN_CONNECTIONS_EMPTY_BTN

        private readonly string _TXTCheckRouterWebUIStartBrowserBtn = A.R.B(42306); // TXT_CONN_TEST_CHECK_ROUTER_START_BROWSER
        private readonly string _TXTRouterWebUIStartBrowserBtn = A.R.B(42405); // TXT_CONN_ERR_TR64_START_BTN_WEBUI

        private readonly string _TXTWrongConfiguredWebUIVisibilityWebUI = A.R.B(42504); // TXT_TR64_ERR_WRONG_CONFIGUREDWEBUI
        private readonly string _TXTWrongConfiguredAAKVisibility = A.R.B(42684) + Environment.NewLine + Environment.NewLine + A.R.B(43016); // TXT_TR64_ERR_WRONG_CONFIGUREDAAK

        private readonly string _TXTNotConfiguredAAKVisibility = A.R.B(43103); // TXT_CONN_ERR_TR64_NOT_CONFIGURED_TEXTAAK
        private readonly string _TXTNotConfiguredWebUIVisibility = A.R.B(43218); // TXT_CONN_ERR_TR64_NOT_CONFIGURED_TEXTWEBUI
       

        #endregion PPPoE test

        #endregion text

        #region public properties

        #region Page Title

        /// <summary>
        /// Header2, Hint and Hint2 are written by SetHeader1 and SetHeader2; PageTitle only by
        /// SetHeader1.
        /// </summary>
        public MViewType<string> PageTitle { get; set; }
        public MViewType<string> Header2 { get; set; }
        public MViewType<string> Hint { get; set; }
        public MViewType<string> Hint2 { get; set; }

        #endregion Page Title

        #region PPPoE test

        public MViewType<string> TXTLANCaption { get; set; }
        public MViewType<string> TXTLANCaptionNoConnection { get; set; }
        public MViewType<string> TXTLANCaptionAdapterDHCPDisabled { get; set; }
        public MViewType<string> TXTLANCaptionAdapterDHCPDisabledBtn { get; set; }

        public MViewType<string> TXTWLANCaptionAdapterDHCPDisabled { get; set; }
        public MViewType<string> TXTWLANCaptionAdapterDHCPDisabledBtn { get; set; }

        public MViewType<string> WrongConfiguredWebUIVisibilityTXT { get; set; }

        public MViewType<string> TXTWrongConfiguredWebUIVisibilityWebUI { get; set; }
        public MViewType<string> TXTWLANCaptionAdapterDisabled { get; set; }
        public MViewType<string> TXTWLANCaptionAdapterDisabledBtn { get; set; }

        public MViewType<string> TXTUnknownRouterWebUIVisibility { get; set; }
        public MViewType<string> TXTCheckRouterWebUIStartBrowserBtn { get; set; }
        public MViewType<Visibility> BtnCheckRouterWebUIStartBrowserVisibility { get; set; }

        public MViewType<string> TXTRouterWebUIStartBrowserBtn { get; set; }
        public MViewType<string> TXTRouterAAKStartBtn { get; set; }
        public MViewType<string> TXTWLANCaption { get; set; }
        public MViewType<string> TXTWLANCaptionNoConnection { get; set; }

        public MViewType<string> TXTWrongConfiguredAAKVisibility { get; set; }

        public MViewType<Visibility> NWCardsVisibility { get; set; }
        public MViewType<Visibility> ConnectionTestVisibility { get; set; }
        public MViewType<Visibility> PPPoETestVisibility { get; set; }
        public MViewType<Visibility> TR64RouterVisibility { get; set; }
        public MViewType<Visibility> UserInfoDetailTextVisibility { get; set; }
        public MViewType<string> TXTWrongConfiguredWebUIVisibility { get; set; }

        /// <summary>
        /// The collections are created empty once and never replaced here, so a bound list stays
        /// attached to the same instance while entries are added or removed.
        /// </summary>
        public ObservableCollection<SingleEntry> PPPoEZugangstest { get; set; }
        public ObservableCollection<SingleEntry> NWCards { get; set; }
        public ObservableCollection<SingleEntry> ConnectionTest { get; set; }
        public ObservableCollection<SingleEntry> TR64RouterObservableCollection { get; set; }

        public MViewType<string> ToolTipTextNWCards { get; set; }
        public MViewType<string> ToolTipTextConnectionTest { get; set; }
        public MViewType<string> ToolTipTextPPPoETest { get; set; }
        public MViewType<string> ToolTipTextTR64RouterInfos { get; set; }

        /// <summary>
        /// Three-valued test states: null, as set at construction, is the value before any result
        /// is stored.
        /// </summary>
        public MViewType<bool?> StateNWCards { get; set; }
        public MViewType<bool?> StateConnectionTest { get; set; }
        public MViewType<bool?> StatePPPoETest { get; set; }
        public MViewType<bool?> StateTR64MviewType { get; set; }

        #region Fix 163

        /// <summary>
        /// Shown by SetHeader2(PPPoEOKNoRouter5) and hidden again by NoResults10 and
        /// ErrorNoAdapter2; the other cases leave it as it was.
        /// </summary>
        public MViewType<Visibility> BtnConnectionsVisibility { get; set; }
        public MViewType<string> TXTConnectionsVisibility { get; set; }
        public MViewType<string> TXTConnectionsVisibilityBtn { get; set; }

        #endregion

        #endregion PPPoE test

        #region Buttons

        /// <summary>
        /// Each trailing comment names the command whose button this visibility governs.
        /// </summary>
        public MViewType<Visibility> BtnRefreshInformationVisibility { get; set; } // CMDRefreshInformation
        public MViewType<Visibility> BtnSaveVisibility { get; set; } // CMDExportInformation
        public MViewType<Visibility> BtnPrintVisibility { get; set; } // CMDPrintInformation

        #endregion Buttons

        #region Error Visibility

        /// <summary>
        /// Each adapter kind has an outer block plus three sub-blocks for no connection, disabled
        /// and DHCP disabled; Clear hides all four of one kind at once.
        /// </summary>
        public MViewType<Visibility> TxtBlockLANVisibility { get; set; }
        public MViewType<Visibility> TxtBlockLANNoCableVisibility { get; set; }
        public MViewType<Visibility> ErrorBlockLANDisabledVisibility { get; set; }
        public MViewType<string> TXTLANCaptionAdapterDisabled { get; set; }
        public MViewType<string> TXTLANCaptionAdapterDisabledBtn { get; set; }
        public MViewType<string> TXTNotConfiguredAAKVisibility { get; set; }
        public MViewType<Visibility> ErrorBlockLANNoDHCPVisibility { get; set; }

        public MViewType<Visibility> TxtBlockWLANVisibility { get; set; }
        public MViewType<Visibility> TxtBlockWLANNoConnectionVisibility { get; set; }
        public MViewType<Visibility> ErrorBlockWLANDisabledVisibility { get; set; }
        public MViewType<Visibility> ErrorBlockWLANNoDHCPVisibility { get; set; }

        public MViewType<Visibility> NotConfiguredAAKVisibility { get; set; }
        public MViewType<string> TXTNotConfiguredWebUIVisibility { get; set; }
        public MViewType<Visibility> NotConfiguredWebUIVisibility { get; set; }
        public MViewType<Visibility> WrongConfiguredAAKVisibility { get; set; }
        public MViewType<Visibility> WrongConfiguredWebUIVisibility { get; set; }
        public MViewType<Visibility> UnknownRouterWebUIVisibility { get; set; }

        #endregion Error Visibility

        #endregion public properties

        #region Binding

        #region commands

        /// <summary>
        /// Every wrapper and collection is created here, so the bound properties are non-null from
        /// the start; all panels begin Collapsed except the refresh button, which begins Hidden.
        /// </summary>
        public VMPageConnTest() {
            PageTitle = new MViewType<string>(_header1a);
            Header2 = new MViewType<string>(_header2a);
            Header2Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            // The hints start as null rather than ""; they first become "" when SetHeader1 runs.
            Hint = new MViewType<string>(null);
            Hint2 = new MViewType<string>(null);
            Hint2Visibility = new MViewType<Visibility>(Visibility.Collapsed);

            #region PPPoE test

            // Captions get their fixed texts here; apart from the two WLAN captions reset in
            // SetNetworkAdapterErrorVisibility and the router texts in SetHeader2, they are not
            // rewritten later in this class.
            TXTLANCaption = new MViewType<string>(_TXTLANCaption);
            TXTLANCaptionNoConnection = new MViewType<string>(_TXTLANNoConnection);
            TXTLANCaptionAdapterDHCPDisabled = new MViewType<string>(_TXTAdapterDHCPDisabled);
            TXTLANCaptionAdapterDHCPDisabledBtn = new MViewType<string>(_TXTAdapterDHCPDisabledBtn);

            // The WLAN disabled captions reuse the same source strings as the LAN ones set further
            // down, so both adapter kinds show identical wording.
            TXTWLANCaptionAdapterDisabled = new MViewType<string>(_TXTAdapterDisabled);
            TXTWLANCaptionAdapterDisabledBtn = new MViewType<string>(_TXTAdapterDisabledBtn);


            #region TR64-Router

            TXTWrongConfiguredWebUIVisibilityWebUI = new MViewType<string>(_TXTWrongConfiguredWebUIVisibilityWebUI);
            TXTRouterWebUIStartBrowserBtn = new MViewType<string>(_TXTRouterWebUIStartBrowserBtn);
            TXTRouterAAKStartBtn = new MViewType<string>(_TXTRouterAAKStartBtn);
            TXTWLANCaption = new MViewType<string>(_TXTWLANCaption);
            TXTWLANCaptionNoConnection = new MViewType<string>(_TXTWLANNoConnection);
            // As with the disabled captions, the WLAN DHCP texts are the very strings used for
            // LAN.
            TXTWLANCaptionAdapterDHCPDisabled = new MViewType<string>(_TXTAdapterDHCPDisabled);
            TXTWLANCaptionAdapterDHCPDisabledBtn = new MViewType<string>(_TXTAdapterDHCPDisabledBtn);
            TXTUnknownRouterWebUIVisibility = new MViewType<string>(_TXTUnknownRouterWebUIVisibility);
            TXTWrongConfiguredWebUIVisibility = new MViewType<string>(_TXTWrongConfiguredWebUIVisibility);
            TXTWrongConfiguredAAKVisibility = new MViewType<string>(_TXTWrongConfiguredAAKVisibility);
            TXTCheckRouterWebUIStartBrowserBtn = new MViewType<string>(_TXTCheckRouterWebUIStartBrowserBtn);
            BtnCheckRouterWebUIStartBrowserVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            #endregion TR64-Router

            // The collections are created empty; nothing in this class adds entries to them.
            PPPoEZugangstest = new ObservableCollection<SingleEntry>();
            NWCards = new ObservableCollection<SingleEntry>();
            ConnectionTest = new ObservableCollection<SingleEntry>();
            TR64RouterObservableCollection = new ObservableCollection<SingleEntry>();

            NWCardsVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            ConnectionTestVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            PPPoETestVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            TR64RouterVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            UserInfoDetailTextVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            // Tooltips start as null and are not set anywhere else in this class.
            ToolTipTextNWCards = new MViewType<string>(null);
            ToolTipTextConnectionTest = new MViewType<string>(null);
            ToolTipTextPPPoETest = new MViewType<string>(null);
            ToolTipTextTR64RouterInfos = new MViewType<string>(null);

            // All four test states begin at null, the third value of bool?, distinct from both a
            // true and a false result.
            StateNWCards = new MViewType<bool?>(null);
            StateConnectionTest = new MViewType<bool?>(null);
            StatePPPoETest = new MViewType<bool?>(null);
            StateTR64MviewType = new MViewType<bool?>(null);

            #region Fix 163

            BtnConnectionsVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            TXTConnectionsVisibility = new MViewType<string>(_TXTConnectionsVisibility);
            TXTConnectionsVisibilityBtn = new MViewType<string>(_TXTConnectionsVisibilityBtn);

            #endregion

            #endregion PPPoE test

            #region Buttons

            // Hidden rather than Collapsed, so the refresh button keeps its layout space while
            // invisible; SetHeader2(NoErrorOnline1) sets the same value again.
            BtnRefreshInformationVisibility = new MViewType<Visibility>(Visibility.Hidden);
            BtnSaveVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            BtnPrintVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            #endregion Buttons

            #region Error Visibility

            TxtBlockLANVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            TxtBlockLANNoCableVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            ErrorBlockLANDisabledVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            // The LAN disabled captions are created here, in the error visibility group, beside
            // the block that shows them.
            TXTLANCaptionAdapterDisabled = new MViewType<string>(_TXTAdapterDisabled);
            TXTLANCaptionAdapterDisabledBtn = new MViewType<string>(_TXTAdapterDisabledBtn);
            ErrorBlockLANNoDHCPVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            TxtBlockWLANVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            TxtBlockWLANNoConnectionVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            ErrorBlockWLANDisabledVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            ErrorBlockWLANNoDHCPVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            NotConfiguredWebUIVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            TXTNotConfiguredWebUIVisibility = new MViewType<string>(_TXTNotConfiguredWebUIVisibility);
            NotConfiguredAAKVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            TXTNotConfiguredAAKVisibility = new MViewType<string>(_TXTNotConfiguredAAKVisibility);
            WrongConfiguredWebUIVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            WrongConfiguredAAKVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            UnknownRouterWebUIVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            #endregion Error Visibility

            #region Commands

            // Each command gets its own binding with an Executed handler only; a view has to add
            // these bindings to a CommandBindings collection before the commands reach this
            // object.
            BindingCMDRefreshInformation = new CommandBinding(CMDRefreshInformation);
            BindingCMDRefreshInformation.Executed += BindingCMDRefreshInformation_Executed;

            BindingCMDPrintInformation = new CommandBinding(CMDPrintInformation);
            BindingCMDPrintInformation.Executed += BindingCMDPrintInformation_Executed;

            BindingCMDExportInformation = new CommandBinding(CMDExportInformation);
            BindingCMDExportInformation.Executed += BindingCMDExportInformation_Executed;

            BindingCMDEnableAdapter = new CommandBinding(CMDEnableAdapter);
            BindingCMDEnableAdapter.Executed += BindingCMDEnableAdapter_Executed;

            BindingCMDEnableDHCP = new CommandBinding(CMDEnableDHCP);
            BindingCMDEnableDHCP.Executed += BindingCMDEnableDHCP_Executed;

            BindingCMDStartAAKRouter = new CommandBinding(CMDStartAAKRouter);
            BindingCMDStartAAKRouter.Executed += BindingCMDStartAAKRouter_Executed;

            BindingCMDStartRouterWebUI = new CommandBinding(CMDStartRouterWebUI);
            BindingCMDStartRouterWebUI.Executed += BindingCMDStartRouterWebUI_Executed;

            #endregion commands
        }

        /// <summary>
        /// Exposed so a view can register the binding; only this class assigns it.
        /// </summary>
        public CommandBinding BindingCMDRefreshInformation { get; private set; }

        /// <summary>
        /// Refresh reruns the connection test through vml.OnCMDConnectionTest rather than just
        /// redrawing the shown data.
        /// </summary>
        private void BindingCMDRefreshInformation_Executed(object sender, ExecutedRoutedEventArgs e) {
            vml.OnCMDConnectionTest();
        }

        public CommandBinding BindingCMDPrintInformation { get; private set; }

        private void BindingCMDPrintInformation_Executed(object sender, ExecutedRoutedEventArgs e) {
            vml.OnCMDPrintInformation();
        }


        public CommandBinding BindingCMDExportInformation { get; private set; }


        private void BindingCMDExportInformation_Executed(object sender, ExecutedRoutedEventArgs e) {
            vml.OnCMDExportInformation();
        }

        #endregion commands

        #region CMDEnableAdapter

        public CommandBinding BindingCMDEnableAdapter { get; private set; }


        private void BindingCMDEnableAdapter_Executed(object sender, ExecutedRoutedEventArgs e) {
            vml.OnCMDEnableAdapter();
        }

        #endregion CMDEnableAdapter

        #region CMDEnableDHCP

        public CommandBinding BindingCMDEnableDHCP { get; private set; }


        private void BindingCMDEnableDHCP_Executed(object sender, ExecutedRoutedEventArgs e) {
            vml.OnCMDEnableDHCP();
        }

        #endregion CMDEnableDHCP

        #region CMDStartAAKRouter

        public CommandBinding BindingCMDStartAAKRouter { get; private set; }

        private void BindingCMDStartAAKRouter_Executed(object sender, ExecutedRoutedEventArgs e) {
            vml.OnCMDStartAAKRouter();
        }      

        #endregion CMDStartAAKRouter

        #region CMDStartRouterWebUI

        public CommandBinding BindingCMDStartRouterWebUI { get; private set; }


        private void BindingCMDStartRouterWebUI_Executed(object sender, ExecutedRoutedEventArgs e) {
            
            vml.OnCMDStartRouterWebUI();
        }

        #endregion CMDStartRouterWebUI

        #endregion Binding

        #region SetHeaders

        /// <summary>
        /// Sets the page title for a test stage and blanks the result texts. Example:
        /// SetHeader1(Testing1b) sets Header2, Hint and Hint2 to "" and PageTitle to _header1b,
        /// while Hint2Visibility, Header2Visibility and the router panels keep their values.
        /// </summary>
        public void SetHeader1(ConnectionTestHeader1 value) {
            // Blanked first so a new title never shows beside the header or hints of an earlier
            // result; any SetHeader2 call made before this one is therefore lost.
            Header2.Value = "";
            Hint.Value = "";
            Hint2.Value = "";

            // A value not listed here leaves PageTitle unchanged, while the three texts above have
            // already been blanked.
            switch (value) {
                case ConnectionTestHeader1.NotYetTested1a:
                    PageTitle.Value = _header1a;
                    break;
                case ConnectionTestHeader1.Breaked1a:
                    PageTitle.Value = _header1a2;
                    break;
                case ConnectionTestHeader1.Testing1b:
                    PageTitle.Value = _header1b;
                    break;
                case ConnectionTestHeader1.TestSuccessful1c:
                    PageTitle.Value = _header1c;
                    break;
                case ConnectionTestHeader1.TestNOTSuccessful1d:
                    PageTitle.Value = _header1d;
                    break;
                case ConnectionTestHeader1.AlreadyOnline1e:
                    PageTitle.Value = _header1e;
                    break;
            }
        }

        /// <summary>
        /// Applies one result case by setting only the properties that case lists; anything it does
        /// not touch keeps its previous value. Visibilities this method sets Visible (router
        /// panels, check-router button) are set back to Collapsed nowhere in this class, so later
        /// calls add to what earlier ones showed.
        /// </summary>
        public void SetHeader2(ConnectionTestHeader2 value) {
            switch (value) {
                // Restores the starting header and hides the connections button, without touching
                // the hints or router panels.
                case ConnectionTestHeader2.NoResults10:
                    Header2.Value = _header2a;
                    BtnConnectionsVisibility.Value = Visibility.Collapsed;
                    break;
                case ConnectionTestHeader2.PPPoEOKNoRouter5:
                    Header2.Value = _header2c;
                    BtnConnectionsVisibility.Value = Visibility.Visible;
                    break;
                // Hides the refresh button but keeps its layout space; BtnConnectionsVisibility is
                // left as it was.
                case ConnectionTestHeader2.NoErrorOnline1:
                    Header2.Value = _header2Online;
                    BtnRefreshInformationVisibility.Value = Visibility.Hidden;
                    break;
                case ConnectionTestHeader2.ErrorNoAdapter2:
                    Header2.Value = _header2dErrNoAdapter;
                    Hint.Value = _hintdErrNoAdapter;
                    BtnConnectionsVisibility.Value = Visibility.Collapsed;
                    break;
                // Shows the more-reasons hint but collapses Hint2's area, so a Hint2 from an
                // earlier case stays set but hidden.
                case ConnectionTestHeader2.ErrorNoLink3:
                    Header2.Value = _header2dErrNoLink;
                    Hint2Visibility.Value = Visibility.Collapsed;
                    Hint.Value = _hintmoreReason;
                    break;
                // Both hints are filled and Hint2 is made visible. Header2Visibility is left as
                // is, which keeps its starting Collapsed until case 9a shows it.
                case ConnectionTestHeader2.ErrorPPPoENoRouter4:
                    Header2.Value = _header2dErrPPPoENoRouter;
                    Hint.Value = _hintmoreReason;
                    Hint2.Value = _hintd2ErrPPPoENoRouter;
                    Hint2Visibility.Value = Visibility.Visible;
                    break;
                // Header2 gets the not-configured text, and the model name goes into the web UI
                // text, which is rebuilt on each call from the base string so repeated calls do
                // not pile up names.
                case ConnectionTestHeader2.ErrorTR64RouterNotConfigured7a:
                    Header2.Value = _hintErrPPPoEOKTR64RouterNotConfigured;
                    // Example: with _strTR64RouterNotConfigured_Modelname "M", the text becomes
                    // the base not-configured text, then piece 35728, then "M", then piece 35731.
                    TXTNotConfiguredWebUIVisibility.Value = _TXTNotConfiguredWebUIVisibility + A.R.B(35728) +  _strTR64RouterNotConfigured_Modelname + A.R.B(35731);
                    NotConfiguredWebUIVisibility.Value = Visibility.Visible;
                    NotConfiguredAAKVisibility.Value = Visibility.Visible;
                   break;
                // Both the header and the web UI text wrap _strTR64RouterWrongConfigured_Modelname
                // between pieces 35728 and 35760, rebuilt each call from the base strings; both
                // wrong-configured panels are then shown.
                case ConnectionTestHeader2.ErrorTR64RouterWrongConfigured6:
                    Header2.Value = _TXTWrongConfiguredWebUIVisibility + A.R.B(35728) +  _strTR64RouterWrongConfigured_Modelname + A.R.B(35760);
                    TXTWrongConfiguredWebUIVisibilityWebUI.Value = _TXTWrongConfiguredWebUIVisibilityWebUI + A.R.B(35728) + _strTR64RouterWrongConfigured_Modelname + A.R.B(35760);

                    WrongConfiguredWebUIVisibility.Value = Visibility.Visible;
                    WrongConfiguredAAKVisibility.Value = Visibility.Visible;
                    break;
                // Shows only the web UI panel of the wrong-configured pair; the AAK panel keeps
                // whatever an earlier case set.
                case ConnectionTestHeader2.ErrorTR64RouterAAKFailed7b:
                    Header2.Value = _header2ErrPPPoEOKTR64RouterAAKFailed;
                    Hint.Value = _hintErrPPPoEOKTR64RouterAAKFailed;                    
                    WrongConfiguredWebUIVisibility.Value = Visibility.Visible;
                    break;
                // The only case that makes Header2Visibility Visible. It also shows the
                // check-router browser button.
                case ConnectionTestHeader2.ErrorPPoEFailedAndTR64RouterFailed9a:
                    Header2.Value = _header2ErrPPPoEFailedANDRouterFailed;
                    Header2Visibility.Value = Visibility.Visible;
                    Hint.Value = _hintmoreReason;
                    // Example: with model name "M", Hint2 is Part A, piece 35728, "M", piece 35728
                    // again, then Part B, which ends with the same pieces as the 9b hint.
                    Hint2.Value = _hint2ErrPPPoEFailedANDTR64RouterFailed_PartA + A.R.B(35728) + _strTR64RouterPPPoEFailed_Modelname + A.R.B(35728) + _hint2ErrPPPoEFailedANDTR64RouterFailed_PartB;
                    Hint2Visibility.Value = Visibility.Visible;
                    BtnCheckRouterWebUIStartBrowserVisibility.Value = Visibility.Visible;
                    break;
                // Sets no header text: Header2 keeps its previous value but is collapsed, and only
                // the unknown-router panel is shown.
                case ConnectionTestHeader2.ErrorPPPoEOKUnknownRouter8:
                    Header2Visibility.Value = Visibility.Collapsed;
                    UnknownRouterWebUIVisibility.Value = Visibility.Visible;
                    break;
                // Like 9a but with a fixed hint and no model name; Header2Visibility is not
                // changed here.
                case ConnectionTestHeader2.ErrorPPoEFailedAndUnknownRouterFailed9b:
                    Header2.Value = _header2ErrPPPoEFailedANDUnknownRouter;
                    Hint.Value = _hintmoreReason;
                    Hint2.Value = _hint2ErrPPPoEFailedANDUnknownRouter;
                    Hint2Visibility.Value = Visibility.Visible;
                    BtnCheckRouterWebUIStartBrowserVisibility.Value = Visibility.Visible;
                    break;
            }
        }



        /// <summary>
        /// Replaces only the header text with a caller-supplied description; hints, visibilities
        /// and buttons are left as they are, and a null argument is passed straight through to
        /// Header2.
        /// </summary>
        internal void SetHeader2(string _PPPoETestErrorDescription) {
            Header2.Value = _PPPoETestErrorDescription;
        }


        /// <summary>
        /// Collapses the outer block and all three error sub-blocks of one adapter kind; the other
        /// kind and all caption texts are untouched. Call it before
        /// SetNetworkAdapterErrorVisibility so stale blocks disappear.
        /// </summary>
        public void Clear(bool isWLAN) {
            if (!isWLAN) {
                TxtBlockLANVisibility.Value = Visibility.Collapsed;
                TxtBlockLANNoCableVisibility.Value = Visibility.Collapsed;
                ErrorBlockLANDisabledVisibility.Value = Visibility.Collapsed;
                ErrorBlockLANNoDHCPVisibility.Value = Visibility.Collapsed;
            } else {
                TxtBlockWLANVisibility.Value = Visibility.Collapsed;
                TxtBlockWLANNoConnectionVisibility.Value = Visibility.Collapsed;
                ErrorBlockWLANDisabledVisibility.Value = Visibility.Collapsed;
                ErrorBlockWLANNoDHCPVisibility.Value = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Shows the outer block for the adapter kind, then at most one sub-block chosen by error.
        /// Example: (true, Disabled) makes TxtBlockWLANVisibility and
        /// ErrorBlockWLANDisabledVisibility Visible and leaves the other WLAN sub-blocks as they
        /// were.
        /// </summary>
        public void SetNetworkAdapterErrorVisibility(bool IsWLAN, ConnTestAdapterErrorStates error) {
            if (IsWLAN)
                TxtBlockWLANVisibility.Value = Visibility.Visible;
            else
                TxtBlockLANVisibility.Value = Visibility.Visible;

            // Both WLAN captions are reset to their base texts on every call, including calls for
            // LAN; the LAN captions are not reset here.
            TXTWLANCaptionAdapterDisabled.Value = _TXTAdapterDisabled;
            TXTWLANCaptionAdapterDHCPDisabled.Value = _TXTAdapterDHCPDisabled;
            // An error value without a case here shows the outer block with no sub-block.
            switch (error) {
                case ConnTestAdapterErrorStates.NOTConnected:
                    if (IsWLAN)
                        TxtBlockWLANNoConnectionVisibility.Value = Visibility.Visible;
                    else
                        TxtBlockLANNoCableVisibility.Value = Visibility.Visible;
                    break;
                case ConnTestAdapterErrorStates.Disabled:
                    if (IsWLAN)
                        ErrorBlockWLANDisabledVisibility.Value = Visibility.Visible;
                    else
                        ErrorBlockLANDisabledVisibility.Value = Visibility.Visible;
                    break;
                case ConnTestAdapterErrorStates.DHCPDisabled:
                    if (IsWLAN)
                        ErrorBlockWLANNoDHCPVisibility.Value = Visibility.Visible;
                    else
                        ErrorBlockLANNoDHCPVisibility.Value = Visibility.Visible;
                    break;
            }
        }

        #endregion SetHeaders
    }

    #endregion Properties
}
