/*
 * Runs the tray application. OnStartup queues the splash-screen close, and Application_Startup
 * checks the OS and the update service, loads settings, registers the model, and then builds
 * transfer-rate tracking, the deskband, the notify icon, the notification system and the window
 * before starting the lazily created state-machine adapter. Model, state-machine and notification
 * events can arrive on other threads; they are queued on the UI dispatcher and turned into icon
 * colours, tooltips, deskband status, notifications and page changes. Exit paths ask about open
 * connections before calling ShutdownApp, and Application_Exit then tears everything down with the
 * state machine stopped first. Because DEBUGOUT is defined here, the calls to the Conditional
 * Debugout methods are compiled in.
 */
#define DEBUGOUT

#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using DlgManagerNS;
using DlgMisc;
using MCommon;
using MCommon.Container;
using MCommon.Dialer;
using Fendavel.CommonUtils;
using Fendavel.Deskband;
using Fendavel.DeskbandUtilities;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.HSDB;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WMI;
using Fendavel.Statistics.ConnectionsDatabase;
using Fendavel.Transferrate;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using MWindowsFormsHlp.Systray;
using NotificationSystem;
using LORRAVEX.Model;
using BELVOLIA.Adaptor;
using BELVOLIA.Adaptors;
using BELVOLIA.Main;
using BELVOLIA.Pages.PageOM2b_nospeedport;
using BELVOLIA.Pages.PageOM2b_Settings;
using BELVOLIA.Shared;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.Model.StateMachine;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using WizAccessErrorNS.Shared.MView;
using WindowMessages;

using IConfiguration = ObmeRia.Model.IConfiguration;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace BELVOLIA
{
	public partial class AppX : Application,
	                            ITAHMDialerSignals,
	                            IDialerSessionCallback,
	                            IStartScanParamsCallback,
	                            IAppX4PushinfoData,
	                            IAppX4NSManager,
	                            IAppXWindowHandling,
	                            IDeskbandWindowMessages,
	                            IOM2b_ModelMain,
	                            ITAHMAppMisMain,
	                            ITAHMAppModelMain
	{
		/// <summary>
		/// Name passed to GetDebugTracer in Application_Startup, so it tags every line written
		/// through _tracer.
		/// </summary>
		private const string Prefix = "OnlineManagerStarter";

		/// <summary>
		/// _traceFactory forwards each formatted line to Debugout. _traceFactoryObsolete is created
		/// with a delegate that does nothing, and it is the factory handed to the deskband, the
		/// hidden window, the connection factory and the transfer-rate source.
		/// </summary>
		private ITraceFactory _traceFactory, _traceFactoryObsolete;
		private ITrace _tracer;
		/// <summary>
		/// Disposed in ShutdownApp and Application_SessionEnding when set; GetStatistics hands out
		/// the same reference.
		/// </summary>
		private IStatisticsDatabase _connectionStatisticsDatabase;
		private SeldaRex _statisticsAdaptor;

		/// <summary>
		/// Last internet availability applied to the tray: null for connecting or unknown, true for
		/// online, false for offline. The availability handler compares each report with it so that
		/// transition work runs once, and InitializePushNotificationSystem reads it to decide
		/// whether the push popup is shown.
		/// </summary>
		private bool? _lasobleNorState = null;
		/// <summary>
		/// Set on a transition into online and cleared on null or false reports;
		/// GetCurrenobleNorConnectionStateInfo passes it on, so the connection info carries no
		/// start time while offline.
		/// </summary>
		private DateTime? _onlineSinceDate = null;

		/// <summary>
		/// Interval handed to NotifyIconTooltipTimerHelper (10 * 1000). The timer is started on a
		/// transition into online and stopped on a transition into offline or connecting, so the
		/// tooltip refreshes only while online.
		/// </summary>
		private int _notifyIconTooltipTimerDelay = 10 * 1000;

		/// <summary>
		/// UI dispatcher stored in Application_Startup. Handlers raised on other threads queue
		/// their work onto it with BeginInvoke, and several of them skip their work while it is
		/// still null.
		/// </summary>
		private Dispatcher _dispatcher;

		/// <summary>
		/// Tray icon. It is null until InitializeNotifyIcon runs and is cleared in
		/// Application_Exit, which is why the icon updates check it first.
		/// </summary>
		private ELBERENNotifyIcon _notifyIcon;
		private NotifyIconTooltipTimerHelper _notifyIconTooltipTimerHelper;

		/// <summary>
		/// Traffic-light binding target. It is created in Application_Startup with an offline
		/// tooltip, written by the availability handler, started after the state machine and
		/// disposed in Application_Exit.
		/// </summary>
		public INetAvailabilityIndicatorStateBindingTarget INetAvailabilityIndicatorState;
		/// <summary>
		/// NM for the full window, MiniNM for the compact dialog; written only through
		/// ActiveMainWindow, so every change also reaches the deskband.
		/// </summary>
		private MainWindowType _activeMainWindow;

		/// <summary>
		/// The setter makes the deskband resend its status on every assignment, even when the value
		/// does not change, so a view switch always refreshes the band.
		/// </summary>
		private MainWindowType ActiveMainWindow
		{
			get { return this._activeMainWindow; }
			set
			{
				this._activeMainWindow = value;
				if (this._deskbandManager != null)
				{
					this._deskbandManager.ResignalStatus();
				}
			}
		}

		/// <summary>
		/// Page-based window host, created in InitialzeLORRAVEXAppWindow. Tray, model and
		/// notification callbacks can arrive before it exists or after it is closed, so most users
		/// of it check it for null.
		/// </summary>
		private LORRAVEXApp _tahmapp;
		/// <summary>
		/// Compact-view dialog. It is non-null only while that view is open: SwitchToKompaktansicht
		/// creates it and CloseKompaktansichtSafe clears it.
		/// </summary>
		private DlgMiniNM _dlgMiniNM;

		/// <summary>
		/// Model created in Application_Startup. Its events are attached by
		/// Register4_modelMain_Events and detached by Unregister4_modelMain_Events, and
		/// Application_Exit calls Cleanup on it last.
		/// </summary>
		private ModelMain _modelMain;
		/// <summary>
		/// Shared settings object assigned from Factory.Configuration once the two settings stores
		/// have loaded or been reset; every later setting read goes through it.
		/// </summary>
		private Configuration _userConfig;

		private DlgAbout _dlgAbout;

		/// <summary>
		/// True once Application_Startup decides to abort. It keeps CloseSplashScreen from touching
		/// SM_Adapter and keeps Application_Exit from clearing the settings stores.
		/// </summary>
		private bool _isearly_shutdown = false;

		/// <summary>
		/// Set only by ShutdownAppWithoutDisconnectingEstablishedConnections; it makes
		/// DisconnectEstablishedConnectionsOnShutdown return true at once, without prompting and
		/// without clearing the connection list.
		/// </summary>
		private bool _shutdownAppWithoutDisconnectingEstablishedConnections = false;

		/// <summary>
		/// Connection details fetched on each online report. Get_notifyIcon_Text reads its Type and
		/// IsTHotSpot to build the tooltip line, and it is set to null on offline or connecting
		/// transitions.
		/// </summary>
		private InternetConnectionInfoContainer _currentInetconnectionInfo;

		/// <summary>
		/// Created and started in Application_Startup only after the OS and update-service checks
		/// have passed, so an aborted start never runs it.
		/// </summary>
		AppXShutdownMsgScanner _appXShutdownMsgScanner;

		/// <summary>
		/// Null before InitializeNotificationSystem and after CloseNotificationSystem; every
		/// Show... helper and click handler checks it before use.
		/// </summary>
		private INSManager4AppX _notificationSystemManager;

		/// <summary>
		/// One-shot timer that delays the push-notification start. Whichever of
		/// InitializePushNotificationSystem or CloseNotificationSystem runs first disposes it and
		/// sets the field to null.
		/// </summary>
		private Timer _pushNotifStartDelayTimer;
		/// <summary>
		/// Delay used by InitializeNotificationSystem before the push system starts: two minutes
		/// after the notification system is created.
		/// </summary>
		private TimeSpan _pushNotificationStartDelay = TimeSpan.FromMinutes(2);
		private PushinfoDataCallback _pushinfoDataCallback;

		/// <summary>
		/// Created in Application_Startup from the user configuration and the model's client;
		/// SetScanModeFromConfiguration is applied once right after creation.
		/// </summary>
		private IServiceScanMode _serviceScanMode;
		
        /// <summary>
        /// Dispatcher of the dedicated state-machine thread. SM_Adapter creates it on first use and
        /// Application_Exit drops the reference.
        /// </summary>
        private Dispatcher _mainStateMachineDispatcher = null;

		/// <summary>
		/// Guards the lazy creation in SM_Adapter so that concurrent first calls from different
		/// threads create one thread and one adapter.
		/// </summary>
		private object _SM_Adapter_stateLock = new object();
        /// <summary>
        /// Backing field for SM_Adapter. OnStartup, CloseStateMachine and PageChangeRequestHandler
        /// read this field directly, so they never cause the adapter to be created.
        /// </summary>
        private IMainStateMachineAdapter _MainStateMachineAdapter = null;
        /// <summary>
        /// Created lazily under a lock on first access, so the first caller from any thread starts
        /// the state-machine thread; every later access returns the same adapter.
        /// </summary>
        private IMainStateMachineAdapter SM_Adapter
        {

            get
            {

                lock (this._SM_Adapter_stateLock)
                {

                    if (this._MainStateMachineAdapter == null)
                    {
                        // The thread factory gets a name and a logging callback that writes
                        // through Debugout; the dispatcher it returns is the one the adapter is
                        // started on.
                        this._mainStateMachineDispatcher = StateMachineAdapterBase<IMain_StateMachine, MainAdapterSettings, IMainAdapterSettings>.CreateStateMachineThread("SaleApp_SMAdapter", str =>
                        {
                            this.Debugout(str);
                        });

                        // The final callback registers the mobile-volume and OM2 notification
                        // handlers; those initializers therefore run only once the adapter has
                        // started, not from Application_Startup.
                        this._MainStateMachineAdapter = MainStateMachineAdapter.Start(
                            this._traceFactory, this._mainStateMachineDispatcher,
                            this._modelMain,
                            ((IOM2b_ModelMain) this).GetIConfiguration(),
                            () =>
                            {
                                // Evaluated only when the adapter calls it, so _tahmapp is read at
                                // that moment. The adapter itself is already created earlier, by
                                // Register4_modelMain_Events, before InitialzeLORRAVEXAppWindow
                                // builds the window host.
                                return this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
                            }
                            , this.PageChangeRequestHandler,
                            AppBaseDataWrapper.Create(),
                            () =>
                            {
                                InitializeMobileVolume();
                                InitializeOM2NotificationEventSource();
                            }
                        );
                    }

                    return this._MainStateMachineAdapter;
                }
            }
        }

		bool ITAHMAppModelMain.ApplicationIsShuttingDown { get { return this._applicationIsShuttingDown; } }
		//flag, der anzeigt, ob sich der Dispatcher bereits geschlossen hat
		//und somit das Shutdown-Event abgearbeitet wird - und nicht nur
		//Window-Closed
		private bool _applicationIsShuttingDown = false;
		/// <summary>
		/// Gibt "wahr" zurück wenn der User Windows herunterfährt (Shutdown/Logoff)
		/// </summary>
		private bool SessionIsLoggingOff
		{
			get
			{
				return this._sessionIsLogginOff;
			}
		}

		/// <summary>
		/// Set only in Application_SessionEnding and read through SessionIsLoggingOff; nothing in
		/// this class resets it.
		/// </summary>
		private bool _sessionIsLogginOff = false;

		/// <summary>
		/// Compares each argument, including the executable path at index 0, for an exact,
		/// case-sensitive match of /autostart2. Any match returns true; the result controls the
		/// registration retry and whether the window is shown at start.
		/// </summary>
		private bool CheckCommandLineParameterAutostart()
		{
			bool retVal = false;

			string[] cmdlineargs = Environment.GetCommandLineArgs();
			if (cmdlineargs != null)
			{
				foreach (string oneparam in cmdlineargs)
				{
					if (string.Equals(oneparam, @"/autostart2"))
					{
						retVal = true;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Reached from the hidden window when the registered hello message arrives. The manager is
		/// null before InitializeDeskbandMangagement and after CloseDeskband, so a late message is
		/// ignored.
		/// </summary>
		public void DeskbandSaysHello()
		{
			if (this._deskbandManager != null)
			{
				this._deskbandManager.DeskbandSaysHelloCallback();
			}
		}

		private DeskbandManager _deskbandManager;
		private WindowMessages.HiddenWindow _hiddenWindow;

		/// <summary>
		/// Needs _dispatcher and the transfer-rate source from InitializeTransferRateManagement. It
		/// builds the context-menu commands, the deskband manager and its visibility handler, and a
		/// hidden window that turns the hello message into DeskbandSaysHello.
		/// </summary>
		private void InitializeDeskbandMangagement(IRegisterForTransferRate transferRateHandler)
		{
			DeskbandUtilitiesShell du = DeskbandUtilitiesShell.Create(this._traceFactoryObsolete.GetDebugTracer());

			// The four actions map to open window, exit, about and settings in that order. Only
			// the settings action is queued on the UI dispatcher; the other three run wherever the
			// command invokes them.
			IDeskbandCommands dc = ContextMenuCommands.Create(
				LambdaCatchCreator.CreateTraceCatcher(this._traceFactoryObsolete.GetDebugTracer()),
				new Action(() =>     //Fenster öffnen
				{
					this.OpenMainWindowWithPossiblePageChange();
				}),
				new Action(() =>        //Beenden
				{
					this.ContextMenuExitClicked();
				}),
				new Action(() =>        //Info anzeigen
				{
					this.ContextMenuAboutClicked();
				}),
				new Action(() =>
				{
					ThreadStart del = new ThreadStart(this.DeskbandSettingsClicked);
					DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, del);
				})
				);

			// The manager gets the discarding trace factory, the shell helper, the commands and
			// the rate source it registers with.
			this._deskbandManager = DeskbandManager.Create(this._traceFactoryObsolete, du, dc, transferRateHandler);

			// Raised whenever the band is shown or hidden, also by the user. CloseDeskband removes
			// this handler before unloading, so teardown does not overwrite the stored choice.
			this._deskbandManager.DeskbandVisibilityChanged += (o, v) =>
			{
				// The user's deskband visibility choice is stored as the start setting and drives
				// router rate scanning directly.
				_userConfig.ShowDeskbandOnStart = v.IsVisible;

				((IOM2b_ModelMain) this).GetMainStateMgmt().SetRouterTransferRateScanning(this._userConfig.ShowDeskbandOnStart);
			};

			/* Zuweisung, um der Desklet zu sagen, wann es sich zeigen soll, wenn Windows das nicht automatisch macht */
			WndMsg wndmsg = default(WndMsg);
			// Fills wndmsg with the id of the hello message; the dictionary below maps that id to
			// the single handler.
			SystemErrorCodes err = WindowsMessages.RegisterNMDeskbandHelloMessage(ref wndmsg);

			// The hidden window lives as long as this field; it owns the message handler that
			// calls DeskbandSaysHello.
			this._hiddenWindow = new WindowMessages.HiddenWindow(
				this._traceFactoryObsolete,
				new Dictionary<WndMsg, List<HiddenWindow.MsgHandler>> {
					{
						wndmsg,
						new List<HiddenWindow.MsgHandler> {
							HiddenWindow.MsgHandler.CreateForCurrentDispatcher(
								new HiddenWindow.HandleMessage((l, w) =>
								{
									this.DeskbandSaysHello();
								})
								)}
					}
				});
		}

		/// <summary>
		/// Runs on the UI dispatcher from the deskband settings command. It deep-links to the
		/// general settings card tagged Deskband, then either re-navigates the open settings page
		/// or asks the state machine to switch to it. If a dialog owns the window, only a balloon
		/// is shown; if the page parameter is missing, nothing happens after the view switch.
		/// </summary>
		private void DeskbandSettingsClicked()
		{
			if (this.TryToSwitchToMainView(true))
			{
				LORRAVEXAppParameter param = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
				if (param != null)
				{
					param._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_General;
					param._OM2b_PageSwitch_deeplinkTag = "Deskband";

					// The open settings page must be re-navigated directly, because a switch
					// request to the page already shown would not make it read the new deep link.
					PageIDApp? activePage = this.GetActivePageID();
					if (activePage == PageIDApp.PageOM2b_Settings)
					{
						((VMLPageOM2b_Settings) this.GetActivePage()).navigate2PageState();
					}
					else
					{
						((IAppXWindowHandling) this).TryToSwitchToPage((int) PageIDApp.PageOM2b_Settings);
					}
				}
			}
		}

		/// <summary>
		/// Called last in Application_Startup, after SM_Adapter.Start, so the scanning switch
		/// reaches a running adapter and reflects whether the band really appeared.
		/// </summary>
		private void InitialShowDeskband()
		{
			// LoadDeskband may fail to show the band, so the setting is re-read from actual
			// visibility before scanning is configured.
			if (this._userConfig.ShowDeskbandOnStart)
			{
				this._deskbandManager.LoadDeskband();
				this._userConfig.ShowDeskbandOnStart = this._deskbandManager.IsDeskbandVisible();
			}

			((IOM2b_ModelMain) this).GetMainStateMgmt().SetRouterTransferRateScanning(this._userConfig.ShowDeskbandOnStart);
		}

		/// <summary>
		/// Shared source from InformationSource.GetInstance. The deskband registers against it, and
		/// it is cast to IConnectionChanged or ITransferRateSource depending on whether a
		/// connection or a router becomes the source.
		/// </summary>
		private InformationSource _transferRateInformationSource;
		/// <summary>
		/// Router-rate adaptor created and initialised in InitializeTransferRateManagement.
		/// ClearTransferrate drops its collected data when a source changes, and Cleanup runs on
		/// close.
		/// </summary>
		private IRouterRateAdaptor _adaptorRouterRate;
		/// <summary>
		/// Turns view-model connections into the connection objects that ConnectionChanged expects.
		/// </summary>
		private IConnectionFactory _connFactory;
		/// <summary>
		/// Kind of source last chosen: set by SignalUp, SignalRouterUp or SignalDown, and compared
		/// by SignalRouterUp against the value it replaces.
		/// </summary>
		private TransferRate_Source _currentTransferRate_Source;

		/// <summary>
		/// Reverse of InitializeTransferRateManagement. It unsubscribes from state changes first so
		/// no new source is chosen during teardown, then signals down, resets the poking source,
		/// drops the reference, and cleans up and drops the router adaptor.
		/// </summary>
		private void CloseTransferRateManagement()
		{
			this._tracer.Writeline("Closing trasnferrate singleton", new object[0]);

			((IOM2b_ModelMain) this).GetMainStateMgmt().MainStateChanged -= new EventHandler<VMDMainStateEventArgs>(this.MainStateChanged);

			this.SignalDown();

			if (this._transferRateInformationSource != null)
			{
				this._transferRateInformationSource.ResetPokingSource();
			}
			this._transferRateInformationSource = null;

			if (this._adaptorRouterRate != null)
			{
				this._adaptorRouterRate.Cleanup();
				this._adaptorRouterRate = null;
			}
		}

		/// <summary>
		/// The source and connection factory must exist before MainStateChanged is subscribed,
		/// because the handler's queued work uses both. The returned source is what
		/// InitializeDeskbandMangagement hands to the deskband manager.
		/// </summary>
		private IRegisterForTransferRate InitializeTransferRateManagement()
		{
			this._tracer.Writeline("initializing transferrate singleton", new object[0]);

			this._transferRateInformationSource = InformationSource.GetInstance(this._traceFactoryObsolete);

			this._connFactory = ConnectionFactory.Create(this._traceFactoryObsolete, this);

			((IOM2b_ModelMain) this).GetMainStateMgmt().MainStateChanged += new EventHandler<VMDMainStateEventArgs>(this.MainStateChanged);

			// The adaptor gets this object as a callback, which exposes GetRouterCredentials
			// through IStartScanParamsCallback.
			this._adaptorRouterRate = new RouterRateAdaptor(this._traceFactory, this);

			this._adaptorRouterRate.Init();

			return this._transferRateInformationSource;
		}

		#region TransferratenController befüllen : Signale am Schluss in MainStateChanged

		/// <summary>
		/// Runs for every main-state change after InitializeTransferRateManagement subscribed it;
		/// the first change (oldState null) is ignored, so the transfer-rate source is only chosen
		/// once a previous state exists to compare against.
		/// </summary>
		private void MainStateChanged(object sender, VMDMainStateEventArgs e)
		{
			try
			{
				VMDMain newState = e._newState;
				VMDMain oldState = e._oldState;

				if (oldState == null)
				{
					return;
				}

				// Only the best connection and best router of each state are compared; other
				// VMDMain fields do not influence which source is chosen.
				VMDConnection oldBestConn = oldState.bestConnVMD;
				VMDConnection newBestConn = newState.bestConnVMD;

				VMDRouter oldBestRouter = oldState.bestRtrVMD;
				VMDRouter newBestRouter = newState.bestRtrVMD;

				// Router scanning is switched on only when all of these hold: the best connection
				// is up, its router can report a rate without stored credentials, and the deskband
				// that shows the rate is visible.
				if (newBestConn != null && newBestConn.ConnState == VMConnectionState.Up && newBestRouter != null
				    && IsTR64SPeedOrFritz(newBestRouter)
				    && this._deskbandManager.IsDeskbandVisible())
				{
					// Scanning is switched on here but never off;
					// SetRouterTransferRateScanning(false) happens only through the deskband
					// visibility setting.
					if (!newState.RouterTransferRateScanning)
					{
						this.SendSignal(() =>
						{
							((IOM2b_ModelMain) this).GetMainStateMgmt().SetRouterTransferRateScanning(true);
						});
					}
				}

				// Runs after the optional scanning request. Both go through SendSignal, so the
				// dispatcher applies the scanning switch before the source change queued below.
				this.check_StateChanged(oldBestConn, newBestConn, oldBestRouter, newBestRouter);
			}
			catch (Exception ex)
			{
				// The exception is traced and rethrown, so it still propagates to whatever raised
				// MainStateChanged.
				this._tracer.Writeline("EXCEPTION MainStateChanged\n@@@\n{0}", new object[] { ex.ToString() });
				throw;
			}
		}

		/// <summary>
		/// A null best connection, or one not in state Up, always ends in SignalDown. Example: best
		/// connection Up with a router where IsTR64Router is true and IsFritzbox is false leads to
		/// SignalRouterUp with source TR64SpeedPort; the same connection without a router leads to
		/// SignalUp.
		/// </summary>
		private void check_StateChanged(VMDConnection oldBestConn, VMDConnection newBestConn, VMDRouter oldBestRouter, VMDRouter newBestRouter)
		{
			if (newBestConn != null)
			{
				if (newBestConn.ConnState != VMConnectionState.Up)
				{
					this._tracer.Writeline("S1 > conn != null && conn.State == Down", new object[0]);
					this.SignalDown();
				}
				else
				{
					this._tracer.Writeline("S1 > conn != null && conn.State == Up|Unreachable", new object[0]);
					this.check_NewRouterOnConn(newBestConn, oldBestRouter, newBestRouter);
				}
			}
			else
			{
				this._tracer.Writeline("S2 > conn == null", new object[0]);
				this.SignalDown();
			}
		}
		
		/// <summary>
		/// Narrower than IsTR64SPeedOrFritz: only a TR-064 Fritzbox that needs no credentials
		/// counts, which selects TR64Fritz over plain TR64SpeedPort.
		/// </summary>
		private bool IsTR64Fritz(VMDRouter router)
		{
			 bool retval = false;
			// All three checks must hold. Example: IsTR64Router true, IsFritzbox true,
			// RequiresCredentials false gives true; the same router with RequiresCredentials true
			// gives false.
			if (router.IsTR64Router)
			{
				if (router.IsFritzbox)
				{
					if (!router.RequiresCredentials)
					{
						retval = true;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// True for a TR-064 router that is not a Fritzbox, or for a Fritzbox that needs no
		/// credentials; a Fritzbox that needs credentials falls back to the connection-based rate.
		/// </summary>
		private bool IsTR64SPeedOrFritz(VMDRouter router)
		{
			bool r = false;

			// The second clause does not check IsTR64Router, so a router with IsFritzbox true and
			// no credentials qualifies even when IsTR64Router is false. In SignalRouterUp such a
			// router gets TR64SpeedPort, because IsTR64Fritz also requires IsTR64Router.
			if ((router.IsTR64Router && !router.IsFritzbox)
			    || (router.IsFritzbox && !router.RequiresCredentials)
			)
			{
				r = true;
			}
			return r;
		}

		private void check_NewRouterOnConn(VMDConnection newBestConn, VMDRouter oldBestRouter, VMDRouter newBestRouter)
		{
			if (newBestRouter != null)
			{
				// A router is treated as new when there was none before or its serial number
				// differs; an unchanged serial keeps the adaptor's collected data.
				bool isNewRouter = (oldBestRouter == null || oldBestRouter.SerialNumber != newBestRouter.SerialNumber);

				// A router that qualifies becomes the source. Otherwise the connection is used,
				// exactly as when no router is known at all.
				if (IsTR64SPeedOrFritz(newBestRouter))
				{
					this._tracer.Writeline(
						"S3 > newBestRouter: serial: {0} must be set as new source for transferrate",
						new object[] { newBestRouter.SerialNumber });

					this.SignalRouterUp(newBestRouter, isNewRouter);
				}
				else
				{
					this._tracer.Writeline("S4 > newBestRouter: serial: {0}; should be set as source, but is of wrong kind: SetDefaultRateSourceByConnection",
						new object[] { newBestRouter.SerialNumber });
					this.SignalUp(newBestConn);
				}

			}
			else
			{
				this._tracer.Writeline("S5 > newBestRouter: NONE: SetDefaultRateSourceByConnection", new object[0]);
				this.SignalUp(newBestConn);
			}
		}

		/// <summary>
		/// Runs on the UI dispatcher inside the action queued by SignalUp. The connection object is
		/// built from the view-model connection at that moment, not when the signal was raised.
		/// </summary>
		private void ActivateNewConnTransfer(VMDConnection conn, TransferRate_Source transferRate_Source)
		{
			this._tracer.Writeline("A1 > SetDefaultRateSourceByConnection({0}): {1}", new object[] { conn.GetIdentifier4eConnectionType(), conn.ToString() });

			// Rate data from a previous router is dropped before switching to a connection-based
			// source; if the switch throws, the state falls back to down.
			this._adaptorRouterRate.ClearTransferrate();
			// Any exception from building the object or switching the source is only traced, and
			// the state falls back to DOWN.
			try
			{
				((IConnectionChanged) this._transferRateInformationSource).ConnectionChanged(this._connFactory.CreateConnectionObject(conn), transferRate_Source);
			}
			catch (Exception ex)
			{
				this._tracer.Writeline("A1 > Exception: {0}", new object[] { ex.Message.ToString() });
				this.SignalDown();
			}
		}

		/// <summary>
		/// LAN is checked before WLAN, so a connection flagged as both reports lanConn; anything
		/// else stays otheConn.
		/// </summary>
		private void SignalUp(VMDConnection conn)
		{
			// Defaults to otheConn, so a connection with neither IsLAN nor IsWlan set keeps that
			// kind.
			this._currentTransferRate_Source = TransferRate_Source.otheConn;

			if (conn.IsLAN)
			{
				this._currentTransferRate_Source = TransferRate_Source.lanConn;
			}
			else if (conn.IsWlan)
			{
				this._currentTransferRate_Source = TransferRate_Source.wlanConn;
			}

			this._tracer.Writeline("STATE=CONN-UP, TYPE={0}", new object[] { conn.GetIdentifier4eConnectionType() });

			// _internalWANState becomes UP only inside the queued action, so a SignalDown that
			// runs before the action executes still sees the previous state.
			this.SendSignal(() =>
			{
				this.ActivateNewConnTransfer(conn, this._currentTransferRate_Source);
				this._internalWANState = internalWANState.UP;
			});
		}

		/// <summary>
		/// Records which signal was applied last: a connection source, a router source or none.
		/// SignalDown uses it to send the down notification only once.
		/// </summary>
		enum internalWANState { UP, RTR, DOWN }

		/// <summary>
		/// Starts at DOWN, so a SignalDown before any source was set sends nothing.
		/// </summary>
		private internalWANState _internalWANState = internalWANState.DOWN;

		/// <summary>
		/// The previous source is captured before overwriting so the scanning switch below is only
		/// touched when the kind of router source actually changes (for example TR64SpeedPort to
		/// TR64Fritz).
		/// </summary>
		private void SignalRouterUp(VMDRouter router, bool isRouterChange)
		{
			TransferRate_Source _oldTransferRate_Source = this._currentTransferRate_Source;

			// TR64SpeedPort is the default for every qualifying router; only routers that pass
			// IsTR64Fritz switch it to TR64Fritz.
			this._currentTransferRate_Source = TransferRate_Source.TR64SpeedPort;

			if (this.IsTR64Fritz(router))
			{
				this._currentTransferRate_Source = TransferRate_Source.TR64Fritz;
			}

			this._tracer.Writeline("STATE=ROUTER-UP, SERIAL={0}, TYPE={1}", new object[] { router.SerialNumber, this._currentTransferRate_Source, router.ToString() });

			// Example: the previous source was lanConn and the new router passes IsTR64Fritz. The
			// kinds differ, so scanning is switched on if the band is visible, then
			// SetRouterSource(TR64Fritz) runs. A later report for the same serial with the same
			// kind skips both the clear and the scanning switch.
			this.SendSignal(() =>
			{
				//removing routerreference from OldRouter to newRouter
				if (isRouterChange)
				{
					this._adaptorRouterRate.ClearTransferrate();       //removing all references
				}

				//Avoid changing transferrate settings, if they would not change
				if (_oldTransferRate_Source != this._currentTransferRate_Source)
				{
					if (this._deskbandManager.IsDeskbandVisible())
					{
						((IOM2b_ModelMain) this).GetMainStateMgmt().SetRouterTransferRateScanning(true);
					}
				}

				((ITransferRateSource) this._transferRateInformationSource).SetRouterSource(this._currentTransferRate_Source);
				this._internalWANState = internalWANState.RTR;
			});
		}

		/// <summary>
		/// Clears the source on every call, but the NoConnection/NoSource signal is sent only on
		/// the transition into DOWN, so repeated down states cost one trace line and no dispatcher
		/// work.
		/// </summary>
		private void SignalDown()
		{
			this._currentTransferRate_Source = TransferRate_Source.notConnected;

			//we come here potential quite often, but want to signal it once after the last connection loss
			if (this._internalWANState == internalWANState.DOWN)
			{
				return;
			}

			this._tracer.Writeline("STATE=DOWN; TYPE={0}", new object[] { this._currentTransferRate_Source });

			// DOWN is recorded before the queued calls run, so a burst of down reports queues at
			// most one NoConnection/NoSource pair until another source is applied.
			this._internalWANState = internalWANState.DOWN;
			if (this._transferRateInformationSource != null)
			{
				// The notifications are queued only while a source exists; after
				// CloseTransferRateManagement has dropped it, the state changes but nothing is
				// queued.
				this.SendSignal(() =>
				{

					((IConnectionChanged) this._transferRateInformationSource).NoConnection(TransferRate_Source.notConnected);
					((ITransferRateSource) this._transferRateInformationSource).NoSource(TransferRate_Source.notConnected);
				});
			}
		}

		/// <summary>
		/// All transfer-rate changes go through the application dispatcher, so they run in the
		/// order they were signalled and never on the state-machine thread that raises
		/// MainStateChanged.
		/// </summary>
		private void SendSignal(Action act)
		{
			// Uses Application.Dispatcher rather than _dispatcher; both belong to the thread that
			// runs the application.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, act);
		}
		#endregion
		private void InitializeStatisticsModule()
		{
		}


		/// <summary>
		/// The timeout is passed straight to ShowBalloonTip, and the call is skipped once the icon
		/// has been disposed and cleared during exit.
		/// </summary>
		public void ShowNotifyIconMessage(int timeout, string title, string message)
		{
			/* Falls die Anwendung gerade terminiert */
			if (this._notifyIcon != null)
			{
				this._notifyIcon.ShowBalloonTip(timeout, title, message, ELBERENToolTipIcon.Info);
			}
		}

		/// <summary>
		/// Shown whenever a view switch, dialog or exit is refused because a dialog already owns
		/// the main window; it uses a fixed timeout of 15.
		/// </summary>
		public void ShowNotifyIconOwnerHasChildWindowMessage()
		{
			if (this._notifyIcon != null)
			{
				ShowNotifyIconMessage(15, AppBaseData.Title, SELROLIAMobileVolume.NotificationMessage_OwnerHasChildWindowMessage);
			}
		}

		private void _notifyIcon_ContextMenuExitClicked(object sender, EventArgs e)
		{
			this.ContextMenuExitClicked();
		}

		/// <summary>
		/// Exit needs two steps to agree: open connections are handled or accepted by the user, and
		/// then the HSDB update finishes. If either returns false, the application keeps running.
		/// CloseAppFromMainMenu and MiniNMCloseClicked use the same sequence.
		/// </summary>
		private void ContextMenuExitClicked()
		{
			this.Debugout("Application.Exit() - die Anwendung wird beendet");
			if (((ITAHMAppModelMain) this).DisconnectEstablishedConnectionsOnShutdown())
			{
				if (this.CallFinishHSDBUdpateOnShutdown())
				{
					((IOM2b_ModelMain) this).ShutdownApp(0);
				}
			}
		}

		/// <summary>
		/// Switches to the full view, closing any compact view, and then asks the state machine for
		/// the status page. If a dialog owns the window, only a balloon is shown.
		/// </summary>
		private void _notifyIcon_ContextMenuOpenClicked(object sender, EventArgs e)
		{
		    this.Debugout("Fenster öffnen/wiederherstellen aus Systray: aktives Hauptfenster: " + this.ActiveMainWindow.ToString());
			if (this.TryToSwitchToMainView(true))
			{
				this.ShowPage4ActiveConnection(true);
			}
		}
		private void _notifyIcon_ContextMenuSettingsClicked(object sender, EventArgs e)
		{
			this.ContextMenuSettingsClicked();
		}

		/// <summary>
		/// Unlike DeskbandSettingsClicked, no deep link is set; the state machine simply switches
		/// to the settings page.
		/// </summary>
		private void ContextMenuSettingsClicked()
		{
			if (this.TryToSwitchToMainView(true))
			{
				this.SM_Adapter.Switch2Einstellung();
			}
		}
		private void _notifyIcon_ContextMenuAboutBoxClicked(object sender, EventArgs e)
		{
			this.ContextMenuAboutClicked();
		}

		/// <summary>
		/// In full view the dialog opens modally over the main window without checking for other
		/// owned dialogs. Otherwise the current window is shown first, unless a dialog already owns
		/// it, in which case a balloon is shown instead. ShowDialog blocks until the dialog closes,
		/// and _dlgAbout holds the instance only while it is open.
		/// </summary>
		private void AboutDlgOnMainWindow()
		{
			if (this.ActiveMainWindow == MainWindowType.NM)
			{
				this._dlgAbout = new DlgAbout();
				bool setOwner_retval = HelperWindow.SetWndOwnerSafe(this._dlgAbout, this.GetCurrentActiveMainWindow());
				this._dlgAbout.WindowStartupLocation = WindowStartupLocation.CenterOwner;

				bool? dlgResultAboutFrame = this._dlgAbout.ShowDialog();

				bool removeOwner_retval = HelperWindow.RemoveWndOwnerSafe(this._dlgAbout);

				this._dlgAbout = null;
			}
			else if (this.HasCurrentWndOwnedWindows() == false)
			{
				this.ShowCurrentWindow();
				//-----------------------------------------------
				this._dlgAbout = new DlgAbout();
				HelperWindow.SetWndOwnerSafe(this._dlgAbout, this.GetCurrentActiveMainWindow());
				this._dlgAbout.WindowStartupLocation = WindowStartupLocation.CenterOwner;

				bool? dlgResultAboutFrame = this._dlgAbout.ShowDialog();
				bool removeOwner_retval = HelperWindow.RemoveWndOwnerSafe(this._dlgAbout);

				this._dlgAbout = null;
				//-----------------------------------------------
			}
			else
			{
				this.ShowNotifyIconOwnerHasChildWindowMessage();
			}
		}

		/// <summary>
		/// Takes the same three branches as AboutDlgOnMainWindow; reached from the tray menu and
		/// the deskband menu.
		/// </summary>
		private void ContextMenuAboutClicked()
		{
			if (this.ActiveMainWindow == MainWindowType.NM)
			{
				this._dlgAbout = new DlgAbout();
				bool setOwner_retval = HelperWindow.SetWndOwnerSafe(this._dlgAbout, this.GetCurrentActiveMainWindow());
				this._dlgAbout.WindowStartupLocation = WindowStartupLocation.CenterOwner;

				bool? dlgResultAboutFrame = this._dlgAbout.ShowDialog();

				bool removeOwner_retval = HelperWindow.RemoveWndOwnerSafe(this._dlgAbout);

				this._dlgAbout = null;
			}
			else if (this.HasCurrentWndOwnedWindows() == false)
			{
				this.ShowCurrentWindow();
				//-----------------------------------------------
				this._dlgAbout = new DlgAbout();
				bool setOwner_retval = HelperWindow.SetWndOwnerSafe(this._dlgAbout, this.GetCurrentActiveMainWindow());
				this._dlgAbout.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				bool? dlgResultAboutFrame = this._dlgAbout.ShowDialog();

				bool removeOwner_retval = HelperWindow.RemoveWndOwnerSafe(this._dlgAbout);

				this._dlgAbout = null;
				//-----------------------------------------------
			}
			else
			{
				this.ShowNotifyIconOwnerHasChildWindowMessage();
			}
		}

		/// <summary>
		/// In full view a left click requests the status page; in either view the notification
		/// manager is asked to show its content from the tray.
		/// </summary>
		private void _notifyIcon_MouseLeftClick(object sender, EventArgs e)
		{
           if (this.ActiveMainWindow == MainWindowType.NM)
			    this.ShowPage4ActiveConnection(true);

		  if (this._notificationSystemManager != null) { this._notificationSystemManager.ShowFromSystrayIcon(); }
		}

		/// <summary>
		/// The page is re-shown only when the full view was active and free of dialogs before
		/// ShowCurrentWindow ran. The page id comes from the state machine, so the window matches
		/// its state. Any exception is swallowed and the window stays as it was.
		/// </summary>
		private void OpenMainWindowWithPossiblePageChange()
		{
			try
			{
				bool restoreActiveMainWindow = false;

				if (this.ActiveMainWindow == MainWindowType.NM && this.HasCurrentWndOwnedWindows() == false)
				{
					restoreActiveMainWindow = true;
				}
				this.ShowCurrentWindow();
				if (restoreActiveMainWindow)
				{
					this.Debugout("Weiterbearbeitung - ShowPage4ActiveConnection: das MainWindow wird geöffnet");

					PageIDApp pageid = this.SM_Adapter.GetCurrentPage();

					// Off the UI thread, the page display is queued instead of being run directly.
					if (this._dispatcher.CheckAccess())
					{
						bool shown = this.ShowPage4ID(false, pageid);
					}
					else
					{
						DispatcherOperation retval = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
						{
							bool shown = this.ShowPage4ID(false, pageid);
						}));
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Without a value the text stays "offline"; online text is the title plus a
		/// connection-type line when the type is known.
		/// </summary>
		private string Get_notifyIcon_Text(MViewType<bool?> INetAvailable)
		{
			string _notifyIcon_Text = "offline";

			// Example: online over WLAN with IsTHotSpot true gives the title, a line break and the
			// WISPr line. Online with no stored info, or with an unlisted type, gives the title
			// alone. False gives the title plus offline, and null keeps the plain offline text.
			if (INetAvailable.Value.HasValue && INetAvailable.Value == true)
			{
				string strMobileInet = string.Empty;
				string strOnline = string.Empty;
				if ((_currentInetconnectionInfo != null)
					 && (_currentInetconnectionInfo.Type.HasValue))
				{
					switch (_currentInetconnectionInfo.Type.Value)
					{
						case ConnectionType.MBN:
							strMobileInet = "4G States - Online";
							break;
						case ConnectionType.WLAN:
							if (this._currentInetconnectionInfo.IsTHotSpot)
							{
								strMobileInet = "WLAN WISPr - Online";
							}
							else
							{
								strMobileInet = "WLAN Privat - Online";
							}

							break;
						case ConnectionType.LAN:
							strMobileInet = "LAN - Online";
							break;
					}
				}

				if (strMobileInet != string.Empty)
				{
					strOnline = "\r\n" + strMobileInet;
				}

				_notifyIcon_Text = string.Format("{0}{1}",
												 AppBaseData.Title,
												 strOnline);
			}
			else if (INetAvailable.Value.HasValue && INetAvailable.Value == false)
			{
				_notifyIcon_Text = AppBaseData.Title + "\r\noffline";
			}

			return _notifyIcon_Text;
		}

		/// <summary>
		/// Hooks the five tray events and builds the context menu before setting the initial
		/// offline text. If the indicator already has a value, the icon colour follows it: null
		/// yellow, true green with the full text, false red with the offline text.
		/// </summary>
		private void InitializeNotifyIcon()
		{
			this._notifyIcon = new ELBERENNotifyIcon();
			this._notifyIcon.ContextMenuExitClicked += new EventHandler(this._notifyIcon_ContextMenuExitClicked);
			this._notifyIcon.ContextMenuOpenClicked += new EventHandler(this._notifyIcon_ContextMenuOpenClicked);
			this._notifyIcon.ContextMenuSettingsClicked += new EventHandler(this._notifyIcon_ContextMenuSettingsClicked);
			this._notifyIcon.ContextMenuAboutBoxClicked += new EventHandler(this._notifyIcon_ContextMenuAboutBoxClicked);
			this._notifyIcon.MouseLeftClick += new EventHandler(this._notifyIcon_MouseLeftClick);
			this._notifyIcon.InitializeContextMenu(AppBaseData.Title);

			//tooltip of systray icon
			this._notifyIcon.Text = "offline";

			//Ampel
			if (this.INetAvailabilityIndicatorState != null
			    && this.INetAvailabilityIndicatorState.INetAvailable != null
			    && this._notifyIcon != null)
			{

				// The indicator's value can only be set here if InitialOnlineStateCheck has
				// already reported online, which is why the first-start path still gets a matching
				// icon.
				if (this.INetAvailabilityIndicatorState.INetAvailable.Value == null)
				{
					this._notifyIcon.ShowAmpelGelbIcon();
				}
				else if (this.INetAvailabilityIndicatorState.INetAvailable.Value == true)
				{
					this._notifyIcon.Text = this.Get_notifyIcon_Text(this.INetAvailabilityIndicatorState.INetAvailable);
					this._notifyIcon.ShowAmpelGruenIcon();
				}
				else if (this.INetAvailabilityIndicatorState.INetAvailable.Value == false)
				{
					this._notifyIcon.ShowAmpelRedIcon();
					this._notifyIcon.Text = this.Get_notifyIcon_Text(this.INetAvailabilityIndicatorState.INetAvailable);
				}
			}
		}

		/// <summary>
		/// The queue is built synchronously and must exist before the GUI part, which is queued on
		/// the UI dispatcher. The push part is delayed by _pushNotificationStartDelay.
		/// </summary>
		private void InitializeNotificationSystem(bool bCreateNetworkNotif)
		{
			this._notificationSystemManager = new NotificationSystemManager();

			//Has to be done before InitializeGUI()! Initial queue
			this._notificationSystemManager.InitializeQueue(this);

			// Because this is queued, the GUI part is built only after Application_Startup has
			// returned control to the dispatcher.
			DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				this._notificationSystemManager.InitializeGUI();
			}));

			this.InitializePushNotificationSystemDelayed(this._pushNotificationStartDelay);
		}

		/// <summary>
		/// The callback object is created immediately, using the model's client and the user
		/// config, so both must exist by now; only the start of the push system is delayed.
		/// </summary>
		private void InitializePushNotificationSystemDelayed(TimeSpan delay)
		{
			this._pushinfoDataCallback = new PushinfoDataCallback(
				this, this._modelMain.MISClientMain, this._userConfig,
				AppBaseData.GetInstallVersionDecimal());

			var cb = new TimerCallback(this.InitializePushNotificationSystem);
			// One-shot timer: the zero period means the callback fires once after the delay (2
			// minutes by default).
			this._pushNotifStartDelayTimer = new Timer(cb,
				null,
				delay,
				TimeSpan.Zero);
		}

		/// <summary>
		/// Method starts the notification thread
		/// </summary>
		/// <param name="state"></param>
		private void InitializePushNotificationSystem(object state)
		{
			// Runs on a thread-pool thread; the timer is disposed here since it has fired, and
			// CloseNotificationSystem may also dispose it.
			this._pushNotifStartDelayTimer.Dispose();
			this._pushNotifStartDelayTimer = null;


			// The manager may already be closed when the delay elapses; in that case nothing
			// starts and the callback object stays unused.
			if (this._notificationSystemManager != null)
			{
				// The push popup is shown unless the last known state is online; unknown (null)
				// counts as offline.
				bool showPopup = this._lasobleNorState != null ? (!(bool) this._lasobleNorState) : true;

				this._notificationSystemManager.StartPushNotificationSystem(this._pushinfoDataCallback, showPopup);
			}
		}

		/// <summary>
		/// Disposes a pending delay timer before closing the manager, so an unfired push start is
		/// cancelled. Each step is skipped when it has already been done, so repeated calls are
		/// harmless.
		/// </summary>
		public void CloseNotificationSystem()
		{
			if (this._pushNotifStartDelayTimer != null)
			{
				this._pushNotifStartDelayTimer.Dispose();
				this._pushNotifStartDelayTimer = null;
			}

			if (this._notificationSystemManager != null)
			{
				this._notificationSystemManager.Close();

				this._notificationSystemManager = null;
			}

			this._pushinfoDataCallback = null;
		}

		/// <summary>
		/// Invoked from the adapter's start callback, not from Application_Startup. The handlers
		/// are attached before Init, so anything raised during Init already reaches them.
		/// </summary>
		private void InitializeMobileVolume()
		{
			SELROLIAMobileVolume.OnVolumeLimitNotification += new SELROLIAMobileVolume.VolumeLimitNotificationHandler(this.SELROLIAMobileVolume_OnVolumeLimitNotification);
			SELROLIAMobileVolume.OnVolumeReducedSpeedNotification += new SELROLIAMobileVolume.VolumeReducedSpeedNotificationHandler(this.SELROLIAMobileVolume_OnVolumeReducedSpeedNotification);
			SELROLIAMobileVolume.OnCutOffNotification += new SELROLIAMobileVolume.CutOffNotificationHandler(this.SELROLIAMobileVolume_OnCutOffNotification);

			// Init receives the Windows user name and the state-machine management object; the
			// returned code is stored but not acted on.
			SystemErrorCodes sysErrInit = SELROLIAMobileVolume.Init(Environment.UserName, ((IOM2b_ModelMain) this).GetMainStateMgmt());
		}

		/// <summary>
		/// Detaching with new delegate instances removes the original handlers, because delegate
		/// equality compares target and method.
		/// </summary>
		private void CloseMobileVolume()
		{
			SELROLIAMobileVolume.OnVolumeLimitNotification -= new SELROLIAMobileVolume.VolumeLimitNotificationHandler(this.SELROLIAMobileVolume_OnVolumeLimitNotification);
			SELROLIAMobileVolume.OnVolumeReducedSpeedNotification -= new SELROLIAMobileVolume.VolumeReducedSpeedNotificationHandler(this.SELROLIAMobileVolume_OnVolumeReducedSpeedNotification);
			SELROLIAMobileVolume.OnCutOffNotification -= new SELROLIAMobileVolume.CutOffNotificationHandler(this.SELROLIAMobileVolume_OnCutOffNotification);

			SELROLIAMobileVolume.Cleanup();
		}

		/// <summary>
		/// Also runs from the adapter's start callback; all six handlers are attached before Init
		/// for the same reason as in InitializeMobileVolume.
		/// </summary>
		private void InitializeOM2NotificationEventSource()
		{
			OM2NotificationEventSource.OnOM2StartupNotification += new OM2NotificationEventSource.OM2StartupNotificationHandler(this.OM2NotificationEventSource_OnOM2StartupNotification);
			OM2NotificationEventSource.OnOM2HotSpotAutologinCompleteNotification += new OM2NotificationEventSource.OM2HotSpotAutologinCompleteNotificationHandler(this.OM2NotificationEventSource_OnOM2HotSpotAutologinCompleteNotification);
			OM2NotificationEventSource.OnOM2HotSpotWithCredentialsNotification += new OM2NotificationEventSource.OM2HotSpotWithCredentialsNotification(this.OM2NotificationEventSource_OnOM2HotSpotWithCredentialsNotification);
			OM2NotificationEventSource.OnOM2HotSpotWithoutCredentialsNotification += new OM2NotificationEventSource.OM2HotSpotWithoutCredentialsNotification(this.OM2NotificationEventSource_OnOM2HotSpotWithoutCredentialsNotification);
			OM2NotificationEventSource.OnOM2BrirenixFreeAvailableNotification += new OM2NotificationEventSource.OM2BrirenixFreeAvailableNotification(this.OM2NotificationEventSource_OnOM2BrirenixFreeAvailableNotification);
			OM2NotificationEventSource.OnOM2UpdateAvailableNotification += new OM2NotificationEventSource.OM2UpdateAvailableNotification(this.OM2NotificationEventSource_OnOM2UpdateAvailableNotification);

			OM2NotificationEventSource.Init(((IOM2b_ModelMain) this).GetMainStateMgmt(), ((IOM2b_ModelMain) this).GetIConfiguration());
		}

		/// <summary>
		/// Detaches the six handlers in reverse order and then cleans up the static source.
		/// </summary>
		private void CloseOM2NotificationEventSource()
		{
			OM2NotificationEventSource.OnOM2UpdateAvailableNotification -= new OM2NotificationEventSource.OM2UpdateAvailableNotification(this.OM2NotificationEventSource_OnOM2UpdateAvailableNotification);
			OM2NotificationEventSource.OnOM2BrirenixFreeAvailableNotification -= new OM2NotificationEventSource.OM2BrirenixFreeAvailableNotification(this.OM2NotificationEventSource_OnOM2BrirenixFreeAvailableNotification);
			OM2NotificationEventSource.OnOM2HotSpotWithoutCredentialsNotification -= new OM2NotificationEventSource.OM2HotSpotWithoutCredentialsNotification(this.OM2NotificationEventSource_OnOM2HotSpotWithoutCredentialsNotification);
			OM2NotificationEventSource.OnOM2HotSpotWithCredentialsNotification -= new OM2NotificationEventSource.OM2HotSpotWithCredentialsNotification(this.OM2NotificationEventSource_OnOM2HotSpotWithCredentialsNotification);
			OM2NotificationEventSource.OnOM2HotSpotAutologinCompleteNotification -= new OM2NotificationEventSource.OM2HotSpotAutologinCompleteNotificationHandler(this.OM2NotificationEventSource_OnOM2HotSpotAutologinCompleteNotification);
			OM2NotificationEventSource.OnOM2StartupNotification -= new OM2NotificationEventSource.OM2StartupNotificationHandler(this.OM2NotificationEventSource_OnOM2StartupNotification);

			OM2NotificationEventSource.Cleanup();
		}

		/// <summary>
		/// With StartAppMode LastState and StartAppState MainView, the saved page stack becomes the
		/// start pages; otherwise the parameter keeps its defaults. The resulting window becomes
		/// Application.MainWindow and the view-model factory's main window, which later dialogs use
		/// as their owner.
		/// </summary>
		private void InitialzeLORRAVEXAppWindow(bool appWasAutostarted)
		{
			this._tahmapp = new LORRAVEXApp();
			LORRAVEXAppParameter ap = new LORRAVEXAppParameter(appWasAutostarted);

			if (this._userConfig.StartAppMode == StartAppMode.LastState)
			{
				if (this._userConfig.StartAppState == StartAppState.MainView)
				{
					PageIDApp[] pageIDs = this._userConfig.LastActivePageIDAppStack;
					ap.StartPages = pageIDs;
				}
			}

			this._isearly_shutdown = false;
			bool initialize_retval = this._tahmapp.Initialize(ap);

			// The host's window is assigned even when Initialize reports failure; that result is
			// not inspected here.
			this.MainWindow = this._tahmapp.GetMainWindow();
			TAHMVMStatic.ViewModelFactory.MainWnd = this._tahmapp.GetMainWindow();
		}

		/// <summary>
		/// The named event is shared with the splash-screen process; setting it tells that process
		/// to close. The state machine is told only when startup has not been aborted, because
		/// touching SM_Adapter would otherwise create it during shutdown.
		/// </summary>
		internal void CloseSplashScreen()
		{
			string SPLASH_SCREEN_CLOSE_EVENTNAME = "PreventDuplicateApp_CloseInitSplashScreen";
			Fendavel.MSystemHlp.OutputHelper.WriteLine(string.Format("closing splash screen with {0} flag...", SPLASH_SCREEN_CLOSE_EVENTNAME));
			// The EventWaitHandle constructor opens the named event or creates it if it does not
			// exist yet, so Set succeeds either way; the handle is released right after.
			using (EventWaitHandle evt = new EventWaitHandle(false, EventResetMode.ManualReset, SPLASH_SCREEN_CLOSE_EVENTNAME))
			{
				bool relPath_return = evt.Set();
			}

			if (this._applicationIsShuttingDown == false && this._isearly_shutdown == false)
			{
                this.SM_Adapter.ClosedSplashScreen();
			}
		}


		/// <summary>
		/// Runs before Application_Startup; at this point the adapter is normally not yet created,
		/// so the splash screen is closed by the queued Loaded-priority call below rather than
		/// directly.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			if (this._MainStateMachineAdapter != null)
			{
				this._MainStateMachineAdapter.ClosedSplashScreen();
			}
			else
			{
				if (_tracer != null)
					this._tracer.Writeline("NOT Destroying the splash screen by event send", new object[] { });
			}


			// Queued at Loaded priority before base.OnStartup, so it runs only after the current
			// call stack, including the Startup handlers raised by base.OnStartup, has returned.
			// By then the adapter normally exists and can be notified.
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new DispatcherOperationCallback(delegate (object param)
			{
				this.CloseSplashScreen();
				return null;
			}), this);

			base.OnStartup(e);
		}

        /// <summary>
        /// Order matters here: tracing first, then OS and service checks that can abort, then
        /// settings, model registration, transfer rate and deskband, and the state machine only
        /// after the window and notify icon exist.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
		{
		    // Create tracing.
		    this._traceFactory = TraceFactory.Create(delegate(string str, object[] args)
		    {
		        this.Debugout(string.Format(str, args));
		    });
		    this._tracer = this._traceFactory.GetDebugTracer(Prefix);

		    // This factory's output is discarded; it is the one passed to the deskband, the hidden
		    // window and the transfer-rate components.
		    this._traceFactoryObsolete = TraceFactory.Create(delegate(string str, object[] args) {});

			OutputHelper.AppID = "NMStarter";

			// Subscribed before any check that can fail, so failures during the rest of startup
			// are logged. The registration-failure path removes it again.
			this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.AppX_DispatcherUnhandledException);
			// With explicit shutdown, closing or hiding the main window never ends the tray
			// process; only ShutdownApp does.
			this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
			this._tracer.Writeline("LORRAVEX 4 OnlineMMgr - Protokoll: Einstieg - Startvorgang - Main OnStartup \n"
				+ "AppBaseData.User(Title): {0}", new object[] { AppBaseData.Title });
			this._tracer.Writeline("AppBaseData.Version(VersionFromAssembly): {0}", new object[] { AppBaseData.Version });
			this._tracer.Writeline("AppBaseData.Company: {0}", new object[] { AppBaseData.Company });
			this._tracer.Writeline("AppBaseData.Date (Product): {0}", new object[] { AppBaseData.Date });
			this._tracer.Writeline("AppBaseData.Time (Product): {0}", new object[] { AppBaseData.Time });
			this._tracer.Writeline("AppBaseData.SupportDir (Product): {0}", new object[] { AppBaseData.SupportDir });
			this._tracer.Writeline("AppBaseData.UnInstallLink (Product): {0}", new object[] { AppBaseData.UnInstallLink });
			this._tracer.Writeline("AppBaseData.CmdLine (Product): {0}", new object[] { AppBaseData.CmdLine });
			this._tracer.Writeline("AppBaseData.ProductCode (Version): {0}", new object[] { AppBaseData.ProductCode });
			this._tracer.Writeline("AppBaseData.RevisionCode (Version): {0}", new object[] { AppBaseData.RevisionCode });
			this._tracer.Writeline("AppBaseData.Language (Product): {0}", new object[] { AppBaseData.Language });
			this._tracer.Writeline("AppBaseData.EngineCache (Setup): {0}", new object[] { AppBaseData.EngineCache });
			this._tracer.Writeline("AppBaseData.Silent (Setup): {0}", new object[] { AppBaseData.Silent });
			this._tracer.Writeline("AppBaseData.Upgrade (Setup): {0}", new object[] { AppBaseData.Upgrade });
			this._tracer.Writeline("AppBaseData.GetInstallVersionString(VersionByConfigMain): {0}", new object[] { AppBaseData.GetInstallVersionString() });
			this._tracer.Writeline("AppBaseData.GetAssemblyVersionString (VersionFromAssembly): {0}", new object[] { AppBaseData.GetAssemblyVersionString() });

			this._isearly_shutdown = false;


			// Loads referenced assemblies early through a dummy call; the object itself is not
			// used.
			object aDummy = new object();
			LoadAssemblyDummy.Dummy(ref aDummy);


			string initialWorkingDir = "";
			string exePathDir = "";

			try
			{
				// Both paths are read inside the try, so an entry assembly without a location
				// falls into the catch and the working directory stays unchanged.
				initialWorkingDir = Directory.GetCurrentDirectory();
				exePathDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

				// Relative paths used later resolve against the working directory, so it is moved
				// to the executable's folder when started from elsewhere (for example via
				// autostart). A failure is only logged.
				if (!initialWorkingDir.Equals(exePathDir))
				{
					this.Debugout("new Work dir: " + initialWorkingDir + " - Exe dir: " + exePathDir);

					Directory.SetCurrentDirectory(exePathDir);
				}
			}
			catch (Exception ex)
			{
				this.Debugout("Exception: new Work dir: " + initialWorkingDir + " - Exe dir: " + exePathDir);

				this.Debugout("Exception setting new Work dir - " + ex.Message);
			}


			// Stored here and again after the model is created; both reads return the dispatcher
			// of the thread running startup.
			this._dispatcher = Dispatcher.CurrentDispatcher;

			// Substring match on AppBaseData.CmdLine, so /autostart2 anywhere in the line counts.
			// This flag only relaxes the OS checks; the window and retry decisions use
			// CheckCommandLineParameterAutostart.
			bool systemNMStartedFromAutostart = false;
			if (!string.IsNullOrEmpty(AppBaseData.CmdLine))
			{
				if (AppBaseData.CmdLine.Contains("/autostart2"))
				{
					systemNMStartedFromAutostart = true;
				}
			}
			
			// 64-bit systems that are none of Vista, 7, 8 or 10 are rejected unless started from
			// autostart; exit code 65534 marks an unsupported OS.
			if (OSInfo.IsOSArchitectureX64()
			    && (OSInfo.IsOsWin10() == false)
			    && (OSInfo.IsOsWin8() == false)
			    && (OSInfo.IsOsWin7() == false)
				&& (OSInfo.IsOSWinVista() == false)
				&& (systemNMStartedFromAutostart == false))
			{
				MessageBoxResult mr =
	                MessageBox.Show(SELROLIAMobileVolume.TxtOSVersionWindows10impossibleMessage,
	                                AppBaseData.Title,
	                                MessageBoxButton.OK, MessageBoxImage.Error);
	            // CloseSplashScreen runs with _isearly_shutdown already true, so it only releases
	            // the splash process and does not create the state machine.
	            this._isearly_shutdown = true;
                this.CloseSplashScreen();
	            ((IOM2b_ModelMain) this).ShutdownApp(65534);          //EXIT
				return;
			}

			// XP needs Service Pack 2 or later. The else branch covers non-XP systems other than
			// Vista/7/8/10: under autostart only a hint is shown and startup continues.
			if (OSInfo.IsOSWinXP())
			{
				if (OSInfo.GetServicePackMajor() < 2)
				{
	                MessageBoxResult mr =
	                    MessageBox.Show(SELROLIAMobileVolume.TxtOSVersionWindowsXPServicePack2Message,
	                                    AppBaseData.Title,
					                    MessageBoxButton.OK, MessageBoxImage.Error);
					this._isearly_shutdown = true;
                    this.CloseSplashScreen();
                    ((IOM2b_ModelMain) this).ShutdownApp(65534);          //EXIT
					return;
				}
			}

			else if (OSInfo.IsOSWinVista() == false)
			{
				if (OSInfo.IsOsWin10() == false && OSInfo.IsOsWin8() == false && OSInfo.IsOsWin7() == false)
				{
					if (systemNMStartedFromAutostart)
					{
	                    MessageBoxResult mr =
	                        MessageBox.Show(SELROLIAMobileVolume.TxtOSVersionWindowsVistaAutostartMessage,
	                                        AppBaseData.Title,
						                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
					}
					else
					{
		                MessageBox.Show(SELROLIAMobileVolume.TxtOSVersionWindowsVistaMessage,
		                                AppBaseData.Title,
						                MessageBoxButton.OK, MessageBoxImage.Error);
						// This path does not call CloseSplashScreen itself; the Loaded-priority
						// call queued in OnStartup still releases the splash. The same holds for
						// the update-service abort below.
						this._isearly_shutdown = true;
						((IOM2b_ModelMain) this).ShutdownApp(65534);          //EXIT
						return;
					}
				}
			}

			// Queries the update service through WMI; only the first returned entry is inspected.
			WMIWin32_Service[] services = SystemInfos.GetServiceInfos(Helper.GetNMUpdateService);

			if (services != null && services.Length > 0)
			{
				// Only a service that is neither running nor stopped (for example pending) aborts
				// startup; a missing service, or one that is running or stopped, lets startup
				// continue.
				if (services[0].State != WMIWIN32_Service_State.WIN32_SERVICE_STATE_RUNNING
				    && services[0].State != WMIWIN32_Service_State.WIN32_SERVICE_STATE_STOPPED)
				{
					// Disabled, manual and delayed-auto start modes get the
					// not-correctly-registered text, and every other mode gets the wrong-state
					// text. Both paths abort with the same exit code.
					if (services[0].StartMode == WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_DISABLED
					    || services[0].StartMode == WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_MANUAL
					    || services[0].StartMode == WMIWIN32_Service_StartMode.WIN32_SERVICE_START_MODE_AUTO_DELAYED)
					{
						MessageBoxResult mr =
							MessageBox.Show(SELROLIAMobileVolume.TxtNMUpdateServiceNotCorrectlyRegsteredMessage,
											AppBaseData.Title,
											MessageBoxButton.OK, MessageBoxImage.Error);
					}
					else
					{
						MessageBox.Show(SELROLIAMobileVolume.TxtNMUpdateServiceWrongStateMessage,
										AppBaseData.Title,
										MessageBoxButton.OK, MessageBoxImage.Error);
					}
					this._isearly_shutdown = true;
					((IOM2b_ModelMain) this).ShutdownApp(65534);          //EXIT
					return;
				}
			}

			// The scanner gets the startup thread's dispatcher and is started immediately.
			this._appXShutdownMsgScanner = new AppXShutdownMsgScanner(this, Dispatcher.CurrentDispatcher);
			this._appXShutdownMsgScanner.StartShutdownMsgScanner();

			//Credentials Secure Store
			try
			{
				// Reading UserConfig forces the store to load. If the read throws, an error is
				// shown and that store is reset, and startup continues; the config-user store
				// below is handled the same way.
				var sss = BELVOLIA.Shared.Settings.SecureStore.UserConfig;
			}
			catch (Exception)
			{
				MessageBoxResult mr =
					MessageBox.Show(SELROLIAMobileVolume.TxtSecureStoreDataInvalidMessage,
									AppBaseData.Title,
									MessageBoxButton.OK, MessageBoxImage.Error);
				bool resetSecureStore_retval = Factory.Configuration.ResetSecureStore();

			}

			//Credentials Config User
			try
			{
				var c = BELVOLIA.Shared.Settings.ConfigUser.UserConfig;
			}
			catch (Exception)
			{
				MessageBoxResult mr =
					MessageBox.Show(SELROLIAMobileVolume.TxtSettingsDataInvalidMessage,
									AppBaseData.Title,
									MessageBoxButton.OK, MessageBoxImage.Error);
				bool resetConfigUser_retval = Factory.Configuration.ResetConfigUser();

			}
			// From here on, every setting read and write in this class goes through _userConfig.
			this._userConfig = Factory.Configuration;
			bool isFirstApplicationStart = false;
			// The first-start flag is cleared immediately, so this branch is seen only once per
			// installation even if startup aborts later.
			if (this._userConfig.IsFirstApplicationStart)
			{
				isFirstApplicationStart = true;
				this._userConfig.IsFirstApplicationStart = false;
			}

			bool validateAndCorrectSettings_retval = this._userConfig.ValidateAndCorrectSettings();

			this._modelMain = new ModelMain();

			// Created before the model events are attached, because
			// _modelMain_INetAvailableStateChanged writes into it.
			this.INetAvailabilityIndicatorState = new INetAvailabilityIndicatorStateBindingTarget();
			this.INetAvailabilityIndicatorState.ToolTipText.Value = "Internet: offline";

			this._dispatcher = Dispatcher.CurrentDispatcher;

			bool systemNMWasAutostarted = this.CheckCommandLineParameterAutostart();
			// First use of the state machine in a normal start: the state-change subscription goes
			// through GetMainStateMgmt, so the adapter and its thread are created here, with
			// _modelMain and _userConfig already set.
			this.Register4_modelMain_Events(this._modelMain);

			// The timer helper exists before any availability event can start or stop it.
			this._notifyIconTooltipTimerHelper = new NotifyIconTooltipTimerHelper(this._notifyIconTooltipTimerDelay);
			this._notifyIconTooltipTimerHelper.NotifyIconUpdateTimerElapsed += new EventHandler(this._notifyIconTooltipTimerHelper_NotifyIconUpdateTimerElapsed);

			this._isearly_shutdown = false;

			// The return code decides the switch below. A DuplicateInstance result, for example,
			// ends startup without an error message.
			ClientRegisterReturn registerCode = this._modelMain.Init(
				BELVOLIA.Shared.Settings.Environment.ProgramDataPath,
				this);

			// In autostart, registration can fail while the service is still coming up, so it is
			// retried up to 10 more times, 5 seconds apart (at most 50 seconds of blocking on the
			// UI thread).
			if (systemNMWasAutostarted)
			{
				if (registerCode == ClientRegisterReturn.ServerFault)
				{
					this.Debugout("Falls NM nicht registriert ist im Autostart: Die Anwendung ist wg. Pausemeldung - registriert aber noch nicht angerufen worden");

					int customRetryCount = 10;

					// customRetryCount-- > 0 runs the body ten times: values 10 down to 1 pass the
					// test, and the loop stops early on the first result other than ServerFault.
					while (customRetryCount-- > 0)
					{
						Thread.Sleep(5 * 1000);
						registerCode = this._modelMain.Init(
							BELVOLIA.Shared.Settings.Environment.ProgramDataPath,
							this);

						if (registerCode != ClientRegisterReturn.ServerFault)
						{
							break;
						}
					}
				}
			}
            
			// Every code other than OK sets _isearly_shutdown; DuplicateInstance
			// brings the running instance forward instead of showing an error.
			switch (registerCode)
			{
				// A code not listed here leaves _isearly_shutdown false, which was set just before
				// Init, so startup continues as for OK.
				case ClientRegisterReturn.DuplicateInstance:
				{
					this._isearly_shutdown = true;
					Fendavel.MSystemHlp.WindowHelper.BringProcessWithNameOfCurrentProcessToForeground();
					break;
				}
				case ClientRegisterReturn.VersionNotSupported:
				{
					MessageBoxResult mr =
						MessageBox.Show(SELROLIAMobileVolume.ERRORS_BECO_MESSAGE,
										AppBaseData.Title,
										MessageBoxButton.OK, MessageBoxImage.Hand);

					this._isearly_shutdown = true;
					break;
				}
				case ClientRegisterReturn.ServerFault:
				{
					MessageBox.Show("Die Anwendung konnte nicht registriert werden.",
						AppBaseData.Title,
						MessageBoxButton.OK, MessageBoxImage.Hand);
					this._isearly_shutdown = true;
					break;
				}
				case ClientRegisterReturn.DuplicateInstanceOtherUser:
				{
					MessageBoxResult mr =
						MessageBox.Show(SELROLIAMobileVolume.ERRORS_SECURITY_TRIM_FAILED,
										AppBaseData.Title,
										MessageBoxButton.OK, MessageBoxImage.Hand);
					this._isearly_shutdown = true;
					break;
				}
				case ClientRegisterReturn.OK:
				{
					break;
				}
			} //registerCode
			// Early exit undoes only what was registered so far; exit code 65533 marks a failed
			// registration. _isearly_shutdown also stops Application_Exit from clearing the
			// settings stores.
			if (this._isearly_shutdown)
			{
				this.DispatcherUnhandledException -= new DispatcherUnhandledExceptionEventHandler(this.AppX_DispatcherUnhandledException);

				// This also removes the state-machine subscription made in
				// Register4_modelMain_Events. The adapter itself stays created until
				// Application_Exit stops it.
				this.Unregister4_modelMain_Events(this._modelMain);
                this.CloseSplashScreen();
                ((IOM2b_ModelMain) this).ShutdownApp(65533);          //EXIT

				return;
			}
			
			// ClientCommand_Changed delivers the ShowInstance requests handled in
			// MISClientCBImpl_ClientCommand_Changed.
			if (this._modelMain != null
				&& this._modelMain.MISClientCBImpl != null)
			{
				this._modelMain.MISClientCBImpl.ClientCommand_Changed += new EventHandler<ClientCommandEventArgs>(this.MISClientCBImpl_ClientCommand_Changed);
			}

			// Static event; HotspotDB_UpdateResult pushes the refreshed SSID lists to the client
			// when an update is available.
			HotspotDB.UpdateResult += new HotspotDB.UpdateResultEventHandler(this.HotspotDB_UpdateResult);

			// Scan mode is applied from configuration before transfer-rate tracking starts.
			this._serviceScanMode = ServiceScanMode.GetInstance(this._userConfig, this._modelMain.MISClientMain);
			this._serviceScanMode.SetScanModeFromConfiguration();

			// Transfer-rate tracking must come before the deskband, because the deskband manager
			// is created with the source returned here.
			IRegisterForTransferRate transferRate = this.InitializeTransferRateManagement();

			this.InitializeStatisticsModule();

			this.InitializeDeskbandMangagement(transferRate);

			// Runs before the notify icon exists, so InitializeNotifyIcon can take the icon colour
			// from an online state that is already known.
			this.InitialOnlineStateCheck();

			// On first start the window is created and shown before the notify icon; otherwise the
			// icon comes first and the window is shown only if not autostarted. The notification
			// system is created without network notifications on first start.
			if (isFirstApplicationStart)
			{
				// On first start the window is built and shown even when autostarted;
				// systemNMWasAutostarted reaches only the page parameter.
				this.InitialzeLORRAVEXAppWindow(systemNMWasAutostarted);
				this.SwitchToMainView();
				this.InitializeNotifyIcon();
				this.InitializeNotificationSystem(false);
			}
			else
			{
				// The icon and the notification system come first here, so tray feedback exists
				// before the window host is built.
				this.InitializeNotifyIcon();
				this.InitializeNotificationSystem(true);
				this.InitialzeLORRAVEXAppWindow(systemNMWasAutostarted);
				this.InitializeApplicationState(systemNMWasAutostarted);
			}

			// Starting the adapter after the window exists lets its page-change requests find a
			// LORRAVEXApp to show pages on.
			this.SM_Adapter.Start(this._modelMain, systemNMWasAutostarted);

			this.INetAvailabilityIndicatorState.Start();//Register Ampel Events->IN_Available, IN_Available_4Online, Service_Running
			this.InitialShowDeskband();
		}

		/// <summary>
		/// Only a positive result is applied; null or false leave the indicator at its initial
		/// state until the model reports a change.
		/// </summary>
		private void InitialOnlineStateCheck()
		{
			if (this._modelMain == null
			    || this._modelMain.MISClientMain == null)
			{
				return;
			}

			bool? inetAvail = this._modelMain.MISClientMain.IsHttpInetAvailable();
			this.Debugout("InitialOnlineStateCheck: HttpInet:{0}", inetAvail);

			if (inetAvail == true)
			{
				this.INetAvailabilityIndicatorState.INetAvailable.Value = inetAvail;
			}
		}

		/// <summary>
		/// Autostart leaves the window hidden and only the tray icon appears; otherwise the full
		/// view is opened.
		/// </summary>
		private void InitializeApplicationState(bool appWasAutostarted)
		{
			if (appWasAutostarted == false)
			{
				this.SwitchToMainView();
			}
		}

		/// <summary>
		/// Visibility handlers are removed first so unloading the band does not write
		/// ShowDeskbandOnStart=false back into the user config.
		/// </summary>
		private void CloseDeskband(bool unload)
		{
			if (this._deskbandManager != null)
			{
				this._deskbandManager.UnregisterAllVisibilityEventHandlers();

				// The band is told the application is exiting before it is optionally unloaded and
				// then disposed; the field is cleared even when it was already null.
				this._deskbandManager.SignalStatus(OM22Stati.OM22_EXITING);

				if (unload)
				{
					this._deskbandManager.UnloadDeskband();
				}
				this._deskbandManager.Dispose();
			}

			this._deskbandManager = null;
		}

		/// <summary>
		/// Reads the host's current page stack into the configuration; any exception is swallowed
		/// so that teardown continues.
		/// </summary>
		private void TryToSavePageStack()
		{
			try
			{
				if (this._tahmapp != null)
				{
					PageIDApp[] pageIDs = this._tahmapp.GetPageIDStack();
					this._userConfig.LastActivePageIDAppStack = pageIDs;
				}
			}
			catch (Exception)
			{
			}
		}

		private void Application_Exit(object sender, ExitEventArgs e)
		{
			// Set first, so notifications, status-page requests and the splash close stop touching
			// the state machine during teardown.
			this._applicationIsShuttingDown = true;

			// Stop the state machine first so no queued page or state signal runs while the
			// deskband, notification sources and transfer-rate objects below are being torn down.
			this.CloseStateMachine();

            this.CloseDeskband(true);

			// The notification sources are closed after the state machine stops, so their handlers
			// no longer receive new adapter events.
			this.CloseOM2NotificationEventSource();
			this.CloseMobileVolume();
			this.CloseNotificationSystem();
			if (this.INetAvailabilityIndicatorState != null)
			{
				this.INetAvailabilityIndicatorState.Dispose();
			}
			this.CloseKompaktansichtSafe();
			this.CloseTransferRateManagement();

			try
			{
				this.Unregister4_modelMain_Events(this._modelMain);
			}
			catch (Exception)
			{
			}
			
			// The page stack is saved after the window is closed down but before the settings
			// stores are cleared, so it can still be written.
			this.TryToSavePageStack();

			this._mainStateMachineDispatcher = null;

			try
			{
				if (this._isearly_shutdown == false)
				{
					BELVOLIA.Shared.Settings.SecureStore.UserConfig = null;

					BELVOLIA.Shared.Settings.ConfigUser.UserConfig = null;
				}
			}
			catch (Exception)
			{
			}

			try
			{
				if (this._notifyIcon != null)
				{
					// The field is cleared before Dispose, so code that checks _notifyIcon for
					// null stops using the icon while it is being disposed.
					ELBERENNotifyIcon temp = this._notifyIcon;
					this._notifyIcon = null;
					temp.Dispose();
				}
			}
			catch (Exception)
			{
			}

			try
			{
				if (this._tahmapp != null)
				{
					this._tahmapp.Close();
				}
			}
			catch (Exception)
			{
				//can happen, if switced from NMApp to OM2 at session end
			}

            try
            {
                if (this._modelMain != null)
                {
                    bool modelMainCleanup = this._modelMain.Cleanup();
                }
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// When Windows starts the app again at login, the deskband stays loaded so it can
		/// reappear; otherwise (and always on XP) it is unloaded.
		/// </summary>
		private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
		{
			if (this._connectionStatisticsDatabase != null)
			{
				this._connectionStatisticsDatabase.Dispose();
			}
			// Setting _applicationIsShuttingDown here as well suppresses notifications and
			// status-page requests between session end and Application_Exit.
			this._sessionIsLogginOff = true;
			this._applicationIsShuttingDown = true;
		    if (OSInfo.IsOSWinXP())
		    {
		        this.CloseDeskband(true);
		    }
            else
		    {
		        // On systems other than XP, StartOnWindowsStart decides whether the band stays
		        // loaded; when it stays loaded it is still signalled as exiting and disposed.
		        if (this._userConfig.StartOnWindowsStart)
		        {
		            this.CloseDeskband(false);
		        }
		        else
		        {
		            this.CloseDeskband(true);
		        }
		    }
            
            this.TryToSavePageStack();

			if (this._tahmapp != null)
			{
				// The window host gets its own session-end handling after the page stack has been
				// saved.
				bool retsess = this._tahmapp.OnSessionEnding();
			}
		}

		/// <summary>
		/// The exception is not marked handled, so WPF still terminates after the icon is removed
		/// and the state machine stopped.
		/// </summary>
		private void AppX_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			this.Debugout("AppX_DispatcherUnhandledException: " + e.Exception.ToString());
			if (e.Exception.InnerException != null)
			{
				this.Debugout("AppX_DispatcherUnhandledException-Inner: " + e.Exception.InnerException.ToString());
			}

			if (this._notifyIcon != null)
			{
				this._notifyIcon.Dispose();
			}
			this.CloseStateMachine();
		}

		/// <summary>
		/// Only ShowInstance is acted on, and the work is queued on the UI dispatcher. A visible
		/// window is only brought forward; the status page is requested only when the window was
		/// hidden and the full view has no dialog.
		/// </summary>
		private void MISClientCBImpl_ClientCommand_Changed(object sender, ClientCommandEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			ClientCommand cmd = e.Cmd;
			if (cmd == ClientCommand.ShowInstance)
			{
				if (this._tahmapp != null && this._dispatcher != null)
				{
					this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback((a) =>
					{
						bool wasHidden = false;
						if (this.GetCurrentActiveMainWindow() != null && !this.GetCurrentActiveMainWindow().IsVisible)
						{
							wasHidden = true;
						}

						this.ShowCurrentWindow();

						// Example: the full view was hidden and has no dialog, so canShowPage and
						// wasHidden are both true and the status page is requested. In compact
						// view canShowPage is false, so only the window is shown.
						bool canShowPage = (this.ActiveMainWindow == MainWindowType.NM) ? !this.HasCurrentWndOwnedWindows() : false;
						if (canShowPage & wasHidden)
						{
							this.ShowPage4ActiveConnection(false);
						}
						return null;
					}), null);
				}
			}
		}

		/// <summary>
		/// Ignores results without an update and does nothing when the client is not available yet.
		/// </summary>
		private void HotspotDB_UpdateResult(object sender, HotspotDB.UpdateResultEventArgs e)
		{
			if (e.UpdateAvailable == false)
			{
				return;
			}

			MCommon.MInfraISClientInfoMain mis = ((ITAHMAppModelMain)this).GetMInfraISClientInfoMain();

			if (mis == null)
			{
				return;
			}

			Dictionary<string, List<string>> levelAParameterList;
			SystemErrorCodes retvalSearchHotspot;
			// Both protocol levels are searched before a single SetHotspotSsids call, so the
			// client receives the two lists together.
			retvalSearchHotspot = HotspotDB.SSIDList.Search(HotspotDB.HotspotAuthenticationProtocol.LEVELA, out levelAParameterList);


			Dictionary<string, List<string>> levelBParameterList;
			retvalSearchHotspot = HotspotDB.SSIDList.Search(HotspotDB.HotspotAuthenticationProtocol.LEVELB, out levelBParameterList);

			mis.SetHotspotSsids(levelAParameterList, levelBParameterList);
		}

		/// <summary>
		/// Handles INetAvailable = false or = true and set Icon in systray
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="INetAvailEventArg"></param>
		private void _modelMain_INetAvailableStateChanged(object sender, MCommon.MISCBCustomEventArgs<bool?> INetAvailEventArg)
		{
			// Called from the model's thread; all icon, tooltip and notification updates are
			// marshalled to the UI dispatcher.
			this.Debugout("AppX._modelMain_INetAvailableStateChanged: {0}", INetAvailEventArg.Data);

			this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback((a) =>
			{
				// The indicator value is written on every report, before any transition check.
				this.INetAvailabilityIndicatorState.INetAvailable.Value = INetAvailEventArg.Data;

				// null means connecting: the yellow icon is shown once per change and online time
				// and tooltip timer are reset.
				if (INetAvailEventArg.Data == null)
				{
					//--------------
					if (this._lasobleNorState != INetAvailEventArg.Data)
					{
						this._notifyIconTooltipTimerHelper.StopTimer();
						this._currentInetconnectionInfo = null;

						this._lasobleNorState = INetAvailEventArg.Data;
						this._onlineSinceDate = null;
						this.UpdateSystrayIconAndInetAvailabilityIndicatorToolTip(null);

						if (this._notifyIcon != null)
						{
							this._notifyIcon.ShowAmpelGelbIcon();
						}
						if (this._deskbandManager != null)
						{
							this._deskbandManager.SignalStatus(OM22Stati.OM22_OFFLINE);
						}
						this._lasobleNorState = null;
					}

					return null;
				}

				//--------------
				// --- Online / wieder online?
				if (INetAvailEventArg.Data == true)
				{
					// The online start time and tooltip timer are set only on a transition into
					// online, while the connection info and icon are refreshed on every true
					// report.
					if (this._lasobleNorState != true)
					{
						this._onlineSinceDate = DateTime.Now;
						this._notifyIconTooltipTimerHelper.StartTimer();
					}

					// Fetched again on every true report, so a change of connection while staying
					// online still updates the tooltip text.
					InternetConnectionInfoContainer retval = this.GetCurrenobleNorConnectionStateInfo();
					this._currentInetconnectionInfo = retval;
					this.UpdateSystrayIconAndInetAvailabilityIndicatorToolTip(true);

					if (this._notifyIcon != null)
					{
						this._notifyIcon.ShowAmpelGruenIcon();
					}

					if (this._deskbandManager != null)
					{
						this._deskbandManager.SignalStatus(OM22Stati.OM22_ONLINE);
					}

					// These checks compare with the previous state, which is updated only at the
					// end of this branch, so all of them see the value from before the transition.
					if (this._lasobleNorState != true)
					{
						if (this._notificationSystemManager != null)
						{
							this._notificationSystemManager.SignalINetAvailabilityChange(true);
						}
					}
					// Deferred after-dial actions from SuccessfullDialOccurred run here, once, on
					// the first online report after the dial.
					if (this._lasobleNorState != true)
					{
						if (this._startAfterDialActionsFlag)
						{
							this._startAfterDialActionsFlag = false;

							this.StartAfterDialActions();
						}
					}

					// Signalize ongoing sessions about new inet availability!
					IDialerSession dialerSession = Connecting.GetTalvoZoDialerSession();
					if (dialerSession != null)
					{
						dialerSession.SignalInetAvailability(true);
					}

					this._lasobleNorState = INetAvailEventArg.Data;
				}

				//--------------
				// --- Offline / wieder offline?
				else if (INetAvailEventArg.Data == false)
				{
					// The offline work runs once per transition, but ongoing dialer sessions are
					// told about lost availability on every false report.
					if (this._lasobleNorState != INetAvailEventArg.Data)
					{
						this._notifyIconTooltipTimerHelper.StopTimer();
						this._currentInetconnectionInfo = null;

						this._lasobleNorState = INetAvailEventArg.Data;
						this._onlineSinceDate = null;
						this.UpdateSystrayIconAndInetAvailabilityIndicatorToolTip(false);

						if (this._notifyIcon != null)
						{
							this._notifyIcon.ShowAmpelRedIcon();
						}
						if (this._deskbandManager != null)
						{
							this._deskbandManager.SignalStatus(OM22Stati.OM22_OFFLINE);
						}
						if (this._notificationSystemManager != null)
						{
							this._notificationSystemManager.SignalINetAvailabilityChange(false);
						}
					}

					// Signalize ongoing sessions about lost inet availability!
					IDialerSession dialerSession = Connecting.GetTalvoZoDialerSession();
					if (dialerSession != null)
					{
						dialerSession.SignalInetAvailability(false);
					}
				}
				return null;
			}), null);
		}
		
		/// <summary>
		/// Each call asks the container factory again, using the model's client and the current
		/// _onlineSinceDate, which is null while offline.
		/// </summary>
		private InternetConnectionInfoContainer GetCurrenobleNorConnectionStateInfo()
		{
			return InternetConnectionInfoContainer.CreateCurrenobleNor(this._modelMain.MISClientMain, this._onlineSinceDate);
		}

		/// <summary>
		/// Only true reports are queued; the queued work then checks ShowConnectInfoHint and the
		/// notification manager before it reads the connection info.
		/// </summary>
		private void _modelMain_INetAvailability4OnlineNotifyChanged(object sender, MCommon.MISCBCustomEventArgs<bool?> e)
		{
			if (e == null || e.Data != true)
			{
				return;
			}

			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (!this._userConfig.ShowConnectInfoHint)
				{
					return;
				}

				if (this._notificationSystemManager != null)
				{
					InternetConnectionInfoContainer info = this.GetCurrenobleNorConnectionStateInfo();
				}
			}));
		}

		/// <summary>
		/// Any service-state event, whatever its arguments, shows the failure message and then
		/// shuts down with exit code 65532. The message box blocks the UI thread until it is
		/// dismissed.
		/// </summary>
		private void _modelMain_ServiceStateChanged(object sender, MCommon.ModelMain.ServiceStateEventArgs e)
		{
			if (this._dispatcher != null)
			{
				DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback((a) =>
				{
					MessageBox.Show(SELROLIAMobileVolume.TxtNMServiceIsFailedMessage, AppBaseData.Title, MessageBoxButton.OK, MessageBoxImage.Hand);

					((IOM2b_ModelMain) this).ShutdownApp(65532);          //EXIT

					return null;
				}), null);
			}
			
        }

        #region OM2 Notification Events

        /// <summary>
        /// The handlers in this region may be raised on any thread. Each drops null arguments where
        /// it checks them and queues the matching Show... helper on _dispatcher; events arriving
        /// before Application_Startup sets _dispatcher are dropped.
        /// </summary>
        private void SELROLIAMobileVolume_OnVolumeReducedSpeedNotification(BELVOLIA.Shared.VolumeEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			if (this._dispatcher != null)
			{
				DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool showNotification = this.ShowApolloReducedSpeedNotification(e);
				}));
			}
		}

		private void SELROLIAMobileVolume_OnVolumeLimitNotification(VolumeLimitNotificationEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			if (this._dispatcher != null)
			{
				this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool showNotification = this.ShowApolloVolumeLimitNotification(e);
				}));
			}
		}

		private void SELROLIAMobileVolume_OnCutOffNotification(BELVOLIA.Shared.VolumeEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			if (this._dispatcher != null)
			{
				DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool showNotification = this.ShowApolloCutOffNotification(e);
				}));
			}
		}

		/// <summary>
		/// The whole state is passed on, and ShowOM2StartupNotification shows nothing when no
		/// notification is created for it.
		/// </summary>
		private void OM2NotificationEventSource_OnOM2StartupNotification(VMDMain e)
		{
			if (e == null)
			{
				return;
			}

			if (this._dispatcher != null)
			{
				this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool result = this.ShowOM2StartupNotification(e);
				}));
			}
		}

		/// <summary>
		/// The event argument is not forwarded; this notification's content does not depend on it.
		/// </summary>
		private void OM2NotificationEventSource_OnOM2HotSpotAutologinCompleteNotification(VMDMain e)
		{
			if (this._dispatcher != null)
			{
				this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool result1 = this.ShowHotSpotAutologinCompleteNotification();
				}));
			}
		}

		private void OM2NotificationEventSource_OnOM2HotSpotWithCredentialsNotification(VMDMain e)
		{
			if (this._dispatcher != null)
			{
				DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool result1 = this.ShowHotSpotNotificationWithCredentials();
				}));
			}
		}

		private void OM2NotificationEventSource_OnOM2HotSpotWithoutCredentialsNotification(VMDMain e)
		{
			if (this._dispatcher != null)
			{
				this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool result = this.ShowHotSpotNotificationWithoutCredentials();
				}));
			}
		}

		private void OM2NotificationEventSource_OnOM2UpdateAvailableNotification(VMDMain e)
		{
			if (this._dispatcher != null)
			{
				this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool result = this.ShowUpdateAvailableNotification();
				}));
			}
		}

		private void OM2NotificationEventSource_OnOM2BrirenixFreeAvailableNotification(VMDMain e)
		{
			if (this._dispatcher != null)
			{
				DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
				{
					bool result1 = this.ShowBrirenixFreeAvailableNotification();
				}));
			}
		}

		#endregion //OM2 Notification Events
	

		/// <summary>
		/// Returns default(T), that is null for reference types and zero or false for value types,
		/// when no model exists, so callers cannot tell that case from a real default value.
		/// </summary>
		T ITAHMAppMisMain.MisMain<T>(Func<MCommon.MInfraISClientInfoMain, T> getter)
		{
			if (null != this._modelMain)
			{
				return this._modelMain.MisMain(getter);
			}
			return default(T);
		}

		/// <summary>
		/// Does nothing at all when the model has not been created yet.
		/// </summary>
		void ITAHMAppMisMain.MisMain(Action<MCommon.MInfraISClientInfoMain> forcer)
		{
			if (null != this._modelMain)
			{
				this._modelMain.MisMain(forcer);
			}
		}
		void ITAHMAppMisMain.CBMain(Action<MCommon.MInfraISClientInfoCBImpl> eventsrc)
		{
			if (null != this._modelMain)
				this._modelMain.CBMain(eventsrc);
		}

        object ITAHMAppModelMain.GetINetAvailabilityIndicatorState()
        {
            return this.INetAvailabilityIndicatorState;
        }

        /// <summary>
        /// Reads through MainState_Snap, which substitutes an empty VMDMain when no state exists
        /// yet; before the first state the result is whatever an empty VMDMain reports. Reading it
        /// also creates the adapter if needed.
        /// </summary>
        bool? IOM2b_ModelMain.IsINetAvailable()
	    {
			VMDMain main = null;
			try
            {
				main = ((IOM2b_ModelMain) this).MainState_Snap;
				return (null == main) ? null : main.INetAvailable;
            }
            finally
            {
            }
        }


        ModelMain IOM2b_ModelMain.GetModelMain()
		{
			return this._modelMain;
		}

		MCommon.MInfraISClientInfoMain ITAHMAppModelMain.GetMInfraISClientInfoMain()
		{
			if (null != this._modelMain)
			{
				return this._modelMain.MISClientMain;
			}
			return null;
		}
		MCommon.MInfraISClientInfoCBImpl ITAHMAppModelMain.GetMInfraISClientInfoCBImpl()
		{
			if (null != this._modelMain)
			{
				return this._modelMain.MISClientCBImpl;
			}
			return null;
		}

		bool ITAHMAppModelMain.BrowserStarter(string strURI)
		{
			return ((ITAHMAppModelMain) this).BrowserStarter(strURI, null);
		}

		/// <summary>
		/// A null parent falls back to Application.MainWindow, which is the compact dialog's window
		/// while the compact view is active.
		/// </summary>
		bool ITAHMAppModelMain.BrowserStarter(string strURI, Window parentWindow)
		{
			if (parentWindow == null)
			{
				parentWindow = this.MainWindow;
			}
			return BELVOLIA.Shared.MView.VMLBrowserStartHelper.BrowserStarter(strURI, parentWindow);
		}

		BrowserStartCodes ITAHMAppModelMain.BrowserStarterWithDialing(string strURI, Window parentWindow, bool suppressImplicitDialogues)
		{
			if (parentWindow == null)
			{
				parentWindow = this.MainWindow;
			}
			return BELVOLIA.Shared.MView.VMLBrowserStartHelper.BrowserStarterWithDialing(strURI, parentWindow, suppressImplicitDialogues);
		}

		BrowserStartCodes ITAHMAppModelMain.DoSomethingAfterDialing(ObmeRia.Model.DoDialing.DoOnInetAvail onSuccess, ObmeRia.Model.DoDialing.DoOnIsDialing onDialing, ObmeRia.Model.DoDialing.DoOnInetNotAvail onError, ObmeRia.Model.DoDialing.DoBeforeDial onBeforeDial, Window parentWindow, bool suppressImplicitDialogues)
		{
			if (parentWindow == null)
			{
				parentWindow = this.MainWindow;
			}
			return BELVOLIA.Shared.MView.VMLBrowserStartHelper.DoSomethingAfterDialing(onSuccess, onDialing, onError, onBeforeDial , parentWindow, suppressImplicitDialogues);
		}

		/// <summary>
		/// Same as the overload with suppressImplicitDialogues, passing false.
		/// </summary>
		BrowserStartCodes ITAHMAppModelMain.BrowserStarterWithDialing(string strURI, Window parentWindow)
		{
			if (parentWindow == null)
			{
				parentWindow = this.MainWindow;
			}
			return BELVOLIA.Shared.MView.VMLBrowserStartHelper.BrowserStarterWithDialing(strURI, parentWindow, false);
		}

		bool IOM2b_ModelMain.BrowserOfflineStart(string strURI)
		{
			return BELVOLIA.Shared.MView.VMLBrowserStartHelper.BrowserOfflineStart(strURI);
		}

		/// <summary>
		/// Set through the interface and reset at the end of every StartAfterDialActions, so it
		/// suppresses the browser actions of at most one run.
		/// </summary>
		volatile bool _suppressImplicitBrowserActionsAfterSuccessfulDial = false;
		void ITAHMAppModelMain.SuppressImplicitBrowserActionsAfterNextDial()
		{
			this._suppressImplicitBrowserActionsAfterSuccessfulDial = true;
		}

		void ITAHMAppModelMain.EnableImplicitBrowserActionsAfterNextDial()
		{
			this._suppressImplicitBrowserActionsAfterSuccessfulDial = false;
		}

		/// <summary>
		/// URI opened after the next successful dial instead of the configured website.
		/// StartAfterDialActions clears it once it is opened, and DialAttemptFailed clears it on
		/// failure.
		/// </summary>
		string _OverwriteDialActionURI;
		/// <summary>
		/// Set when a dial succeeds before the internet is reachable. The availability handler
		/// consumes it on the next transition into online and runs StartAfterDialActions once.
		/// </summary>
		bool _startAfterDialActionsFlag;
		void ITAHMAppModelMain.AddAfterOnlineStartDefaultBrowserJob(string strURI)
		{
			this._OverwriteDialActionURI = strURI;
		}
		void ITAHMAppModelMain.DialAttemptFailed()
		{
			this._OverwriteDialActionURI = string.Empty;
		}

		ObmeRia.Model.IConfiguration IOM2b_ModelMain.GetIConfiguration()
		{
			return this._userConfig;
		}
		string ITAHMAppModelMain.GetErrorAssistentErrorLogPath()
		{
			return BELVOLIA.Shared.Settings.Environment.ErrorAssistantProtocolFileName;
		}

		string ITAHMAppModelMain.GetNMProgramDataPath()
		{
			return BELVOLIA.Shared.Settings.Environment.ProgramDataPath;
		}
			
		public string GetProgramDataPath()
		{
			return BELVOLIA.Shared.Settings.Environment.ProgramDataPath;
		}
			
		/// <summary>
		/// Null before the window host exists.
		/// </summary>
		IHSDBUpdateSignalExternal ITAHMAppModelMain.GetIHSDBUpdateSignalExternal()
		{
			if (this._tahmapp != null)
			{
				return this._tahmapp.GetHSDBUpdateSignalExternal();
			}
			return null;
		}

		/// <summary>
		/// After-dial actions run at once when the internet is already reachable; otherwise the
		/// flag defers them to the next transition into online. An explicit URI skips the
		/// minimize-after-start handling.
		/// </summary>
		void ITAHMDialerSignals.SuccessfullDialOccurred(VMConnectionType Type, VMWLanBssidType bssidType, string ProfileName)
		{
			((IOM2b_ModelMain) this).GetMainStateMgmt().SuccessfullDialOccurred(Type, bssidType, ProfileName);

			if (!String.IsNullOrEmpty(this._OverwriteDialActionURI))
			{
				bool? inetAvail = ((IOM2b_ModelMain) this).IsINetAvailable();
				if (inetAvail == true)
				{
					this.StartAfterDialActions();
				}
				else
				{
					this._startAfterDialActionsFlag = true;
				}
				return;
			}

			// Hiding the view only happens without an explicit URI, because that branch has
			// already returned above.
			if (this._userConfig.MinimizeAfterStart)
			{
				this.HideViewAfterSuccessfulDial();
			}
			bool? inetAvail2 = ((IOM2b_ModelMain) this).IsINetAvailable();
			if (inetAvail2 == true)
			{
				this.StartAfterDialActions();
			}
			else
			{
				this._startAfterDialActionsFlag = true;
			}
		}

		/// <summary>
		/// The state machine learns about the failure first; then the pending after-dial URI is
		/// dropped.
		/// </summary>
		void ITAHMDialerSignals.CurrentDialAttemptFailed(VMConnectionType Type)
		{
			((IOM2b_ModelMain) this).GetMainStateMgmt().CurrentDialAttemptFailed(Type);
			((ITAHMAppModelMain) this).DialAttemptFailed();
		}

		/// <summary>
		/// Adds to the model's list of connections made from this application;
		/// ClearConnectedConnectionsFromNM empties that list when exit goes ahead.
		/// </summary>
		void ITAHMDialerSignals.RasConnectionConnectedFromNM(string ProfileName)
		{
			if (this._modelMain != null)
			{
				MCommon.Container.MConnection conn = new MCommon.Container.MConnection(ProfileName);
				this._modelMain.AddConnectedConnectionFromNM(conn);
			}
		}

		void ITAHMDialerSignals.WLanConnectionConnectedFromNM(Guid adapterGUID, string wlanssid, MACAddress wlanbssid)
		{
			if (this._modelMain != null)
			{
				MCommon.Container.MConnection conn = new MCommon.Container.MConnection(adapterGUID, wlanssid, wlanbssid);
				this._modelMain.AddConnectedConnectionFromNM(conn);
			}
		}

		void ITAHMDialerSignals.TalvoZoConnectionConnectedFromNM(Guid adapterGUID, string ProfileName, MACAddress wlanbssid, bool IsOnlineWithoutWISPr)
		{
			((IOM2b_ModelMain) this).GetMainStateMgmt().TalvoZoConnectionConnectedFromNM(adapterGUID, ProfileName, wlanbssid, IsOnlineWithoutWISPr);
			// Links this object as the session observer, so OnDialerHangup and the session-alive
			// callbacks arrive here; OnDialerHangup unlinks it again.
			bool regtomsgTraceObs = Connecting.Link2TalvoZoObserver(this);

			if (this._modelMain != null)
			{
				MCommon.Container.MConnection conn = new MCommon.Container.MConnection(adapterGUID, ProfileName, wlanbssid, IsOnlineWithoutWISPr);
				this._modelMain.AddConnectedConnectionFromNM(conn);

				IDorroLorReporting dorroLorRep = ((IOM2b_ModelMain)this).GetIDorroLorReporting();
				if (dorroLorRep != null)
				{
					dorroLorRep.SendHotspotAuthenticating();
				}
			}
		}

		void ITAHMDialerSignals.MbnConnectionConnectedFromNM(string InterfaceID, string ProfileName)
		{
			if (this._modelMain != null)
			{
				MCommon.Container.MConnection conn = new MCommon.Container.MConnection(InterfaceID, ProfileName);
				this._modelMain.AddConnectedConnectionFromNM(conn);
			}
		}
		//WizAccessError
		void ITAHMDialerSignals.ShowWizAccessError(Window owner)
		{
			//Check if owner isn´t ready to contain more child-Windows -> Hint to user that there is a Window opend (probably not to be seen)
			//that occupies the owner-Space for another child-Window and cannot start at time
			if (owner != null)
			{
				if (owner.OwnedWindows != null && owner.OwnedWindows.Count > 0)
				{
					ShowNotifyIconOwnerHasChildWindowMessage();
					return;
				}
			}

			WizAccessErrorResult wr = BELVOLIA.Shared.CallWizAccErr.CallWizAccessError(owner);


		}

		/// <summary>
		/// The state machine is told that the session ended before the observer link is removed.
		/// </summary>
		void IDialerSessionCallback.OnDialerHangup()
		{
			((IOM2b_ModelMain) this).GetMainStateMgmt().TalvoZoConnectionSessionEnded();

			Connecting.Link2TalvoZoObserver((IDialerSessionCallback) null);
		}

		void IDialerSessionCallback.OnSessionAliveMessage()
		{
			((IOM2b_ModelMain) this).GetMainStateMgmt().TalvoZoConnectionSessionAlive();
		}

		/// <summary>
		/// The error code goes to the state machine immediately; the notification helper is only
		/// queued when the dispatcher exists.
		/// </summary>
		void IDialerSessionCallback.OnSessionAliveError(int ErrorVal)
		{
			((IOM2b_ModelMain) this).GetMainStateMgmt().TalvoZoConnectionSessionAliveError(ErrorVal);

			if (this._dispatcher != null)
			{
				this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback((a) =>
				{
					bool result = this.ShowHotSpotSessionAliveErrNotification();

					return null;
				}), null);
			}

		}

		/// <summary>
		/// Returns a new default instance on every call.
		/// </summary>
		ObmeRia.Model.AutostartLinkData ITAHMAppModelMain.GetLorravexAutostartLinkData()
		{
			return new ObmeRia.Model.AutostartLinkData();
		}

		/// <summary>
		/// Shutdown only queues the exit; Application_Exit runs later, so the statistics database
		/// is disposed here before that.
		/// </summary>
		void IOM2b_ModelMain.ShutdownApp(Int32 result)
		{
			this._applicationIsShuttingDown = true;

			this.Shutdown(result);

			if (this._connectionStatisticsDatabase != null)
			{
				this._connectionStatisticsDatabase.Dispose();
			}
		}

		void ITAHMAppModelMain.ShutdownAppWithoutDisconnectingEstablishedConnections(Int32 result)
		{
			this._shutdownAppWithoutDisconnectingEstablishedConnections = true;
			((IOM2b_ModelMain) this).ShutdownApp(result);
		}

		/// <summary>
		/// A failed precheck returns false before any dial. Otherwise the result is the inverse of
		/// HasDialError from a dial that is given a new BackgroundWorker.
		/// </summary>
		public bool DialWLANWithoutGui(string profileName, Guid? wlanGuid, uint dialRequestReferer)

		{
			BELVOLIA.Shared.DialProgressWorker worker
				= new BELVOLIA.Shared.DialProgressWorker(new XmlDocument());

			if (worker.PreCheckDialParams(profileName, wlanGuid, dialRequestReferer) == false)
			{
				return false;
			}

			System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker();
			if (!worker.Dial(bgw).HasDialError)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Connect actions are on unless suppressed, hence the negation; the BSSID type is always
		/// NOTHING.
		/// </summary>
		DialResult ITAHMAppModelMain.DialWLan(string profileName, Guid guid, string deviceName, bool suppressConnectActions, Window parentWindow)
		{
			VMConnectionType conType = VMConnectionType.WLAN;
			return BELVOLIA.Shared.DialerWithDlg.DialWLan(parentWindow, conType, VMWLanBssidType.NOTHING, profileName, guid, deviceName, !suppressConnectActions);
		}

		ObmeRia.Model.IDorroLorReporting IOM2b_ModelMain.GetIDorroLorReporting()
		{
			if (this._tahmapp != null)
			{
				return this._tahmapp.GetDorroLorReporting();
			}
			return null;
		}

		void ITAHMAppModelMain.LORRAVEXPageCalledPostOnLoaded(int? pageID)
		{
			if (pageID.HasValue)
			{
				int id = pageID.Value;
			}
		}

		void IOM2b_ModelMain.User4UpdateCheck()
		{
			if (this._tahmapp != null)
			{
				this._tahmapp.User4UpdateCheck();
			}
		}

		void IOM2b_ModelMain.User4ProcessPendindUpdate()
		{
			if (this._tahmapp != null)
			{
				this._tahmapp.User4ProcessPendingUpdate();
			}
		}

		/// <summary>
		/// With no window host there is nothing to finish, so true lets shutdown continue.
		/// </summary>
		bool ITAHMAppModelMain.FinishHSDBUdpateOnShutdown()
		{
			bool retval = true;
			if (this._tahmapp != null)
			{
				retval = this._tahmapp.FinishHSDBUpdateOnShutdown();
			}
			return retval;
		}

		MessageBoxResult IOM2b_ModelMain.MessageBox(Window owner, string title, string message, MessageBoxButton msgBoxButton, MessageBoxImage msgBoxImage)
		{
			return DlgManagerNS.MessageBox.Show(owner, title, message, msgBoxButton, msgBoxImage);
		}

		Dispatcher IOM2b_ModelMain.GetOM2bAppDispatcher()
		{
			return this._dispatcher;
		}
		void IOM2b_ModelMain.CloseAppFromMainMenu()
		{
			this.Debugout("Application.Exit() ab Mainmenu - die Anwendung wird beendet");
			if (((ITAHMAppModelMain) this).DisconnectEstablishedConnectionsOnShutdown())
			{
				if (this.CallFinishHSDBUdpateOnShutdown())
				{
					this.Debugout("CallFinishHSDBUdpateOnShutdown geht es gut");
					((IOM2b_ModelMain) this).ShutdownApp(0);
				}
			}
		}

		void IOM2b_ModelMain.AboutDlgOnMainWindow()
		{
			this.AboutDlgOnMainWindow();
		}

		/// <summary>
		/// An explicit URI takes precedence over the configured browser start, and both are skipped
		/// while implicit browser actions are suppressed; the suppression lasts for one call only.
		/// </summary>
		private void StartAfterDialActions()
		{
			if (!String.IsNullOrEmpty(this._OverwriteDialActionURI) && !this._suppressImplicitBrowserActionsAfterSuccessfulDial)
			{
				bool suppressbrowseraction = true;

				// The explicit URI is consumed, so it opens only once.
				Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(this._OverwriteDialActionURI, suppressbrowseraction);
				this._OverwriteDialActionURI = string.Empty;
			}
			else if (this._userConfig.OpenDefaultBrowserAfterStart && !this._suppressImplicitBrowserActionsAfterSuccessfulDial)
			{
				// The URL stays empty unless OpenDefaultWebsiteAfterStart is set as well; the
				// empty value is passed to the browser helper as is.
				string url = string.Empty;
				if (this._userConfig.OpenDefaultWebsiteAfterStart)
				{
					url = BELVOLIA.Shared.Settings.Environment.UrlAfterOnlineStart;
				}
				bool suppressbrowseraction = true;

				Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(url, suppressbrowseraction);
			}
			bool openMailProgramAfterStart = this._userConfig.OpenMailProgramAfterStart;

			// The custom program starts only if the configured path exists as a file; any start
			// failure is swallowed.
			if (this._userConfig.OpenCustomProgramAfterStart)
			{
				if (!String.IsNullOrEmpty(this._userConfig.CustomProgramExecutionPath))
				{
					try
					{
						if (new FileInfo(this._userConfig.CustomProgramExecutionPath).Exists)
						{
							Process process = Process.Start(this._userConfig.CustomProgramExecutionPath);
						}
					}
					catch (Exception)
					{
					}
				}
			}
			this._suppressImplicitBrowserActionsAfterSuccessfulDial = false;
		}

		/// <summary>
		/// Raised by the timer helper, so the update is queued on the UI thread. It reads
		/// availability from the state machine rather than from _lasobleNorState.
		/// </summary>
		private void _notifyIconTooltipTimerHelper_NotifyIconUpdateTimerElapsed(object sender, EventArgs e)
		{
			if (this._dispatcher != null)
			{
				this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(
					(a) =>
					{
						this.UpdateSystrayIconAndInetAvailabilityIndicatorToolTip(((IOM2b_ModelMain) this).IsINetAvailable());

						return null;
					}
					), null
					);
			}
		}

		/// <summary>
		/// The text always comes from the indicator's current value, not from the parameter.
		/// Example: the parameter is true and connection info exists, so the text is the title plus
		/// the type line; with true but no info, null is written to the icon.
		/// </summary>
		private void UpdateSystrayIconAndInetAvailabilityIndicatorToolTip(bool? inetAvailability)
		{
			string newToolTipText = null;

			if (inetAvailability == null)
			{
				newToolTipText = "Internet-Verbindung wird hergestellt";
			}

			else if (inetAvailability == true)
			{
				if (this._currentInetconnectionInfo != null)
				{
					newToolTipText = this.Get_notifyIcon_Text(this.INetAvailabilityIndicatorState.INetAvailable);
				}
			}
			else
			{
				newToolTipText = this.Get_notifyIcon_Text(this.INetAvailabilityIndicatorState.INetAvailable);
			}

			if (this._notifyIcon != null)
			{
				this._notifyIcon.Text = newToolTipText;
			}

			// The indicator tooltip is only overwritten while it already holds a non-null value.
			// The initial text set in Application_Startup is what allows these updates.
			if (this.INetAvailabilityIndicatorState != null)
			{
				if (this.INetAvailabilityIndicatorState.ToolTipText != null)
				{
					if (this.INetAvailabilityIndicatorState.ToolTipText.Value != null)
					{
						this.INetAvailabilityIndicatorState.ToolTipText.Value = newToolTipText;
					}
				}
			}
		}
		

		public bool CallFinishHSDBUdpateOnShutdown()
		{
			return ((ITAHMAppModelMain) this).FinishHSDBUdpateOnShutdown();
		}

		/// <summary>
		/// Returns false to cancel exit when a dialog owns the main window, the user declines, or a
		/// connection cannot be closed. The early return for the no-disconnect shutdown skips
		/// clearing the connection list.
		/// </summary>
		bool ITAHMAppModelMain.DisconnectEstablishedConnectionsOnShutdown()
		{
			bool result = true;

			if (this._shutdownAppWithoutDisconnectingEstablishedConnections)
			{
				return result;
			}

			this.Debugout("ITAHMAppModelMain.DisconnectEstablishedConnectionsOnShutdown");
			if (this.HasCurrentWndOwnedWindows())
			{
				this.ShowNotifyIconOwnerHasChildWindowMessage();
				result = false;
			}
			else
			{
				Window mainWnd = this.MainWindow;
				if ((mainWnd != null) && (this._modelMain != null))
				{
					// The count covers only connections that the model considers disconnectable;
					// firstConn comes back through the out parameter for the single-connection
					// case.
					MConnection[] conns = this._modelMain.GetEstablishedConnectionsFromNM();
					MConnection firstConn = null;
					int count = this._modelMain.CountOfDisconnectableConnections(conns, out firstConn);
					string title = AppBaseData.Title;
					// A single connection that is neither a disconnectable hotspot nor RAS
					// connection leaves condition false, so no prompt is shown and exit proceeds.
					if (count > 0)
					{
						bool condition = false;
						StringBuilder msg = new StringBuilder();
						if ((count == 1) && (firstConn != null))
						{
							if (this._modelMain.IsDisconnectableHotSpotConnection(firstConn))
							{
								condition = true;
								title = "Hotspot-Verbindung besteht noch";
								msg.AppendFormat("Sie sind immer noch mit dem Hotspot '{0}' verbunden.", firstConn.WLANSSID);
							}
							else if (this._modelMain.IsDisconnectableRASConnection(firstConn))
							{
								condition = true;
								msg.AppendFormat("Sie sind immer noch mit der Verbindung'{0}' verbunden.", firstConn.RASEntryName);
								msg.AppendFormat("{0}OK: Verbindung wird getrennt.{0}Abbrechen: Zur Programm.{0}", Environment.NewLine + Environment.NewLine);
							}

						}
						else if (count > 1)
						{
							// Example: two disconnectable connections produce the generic prompt.
							// On Yes, the loop then walks all recorded connections and disconnects
							// those the model reports as RAS or hotspot.
							condition = true;
							msg.AppendFormat("Sie sind immer noch mit folgenden Verbindungen verbunden:");
						    msg.AppendFormat("{0}OK: Verbindung wird getrennt.{0}Abbrechen: Zur Programm.{0}", Environment.NewLine + Environment.NewLine);
						}
						if (condition)
						{
							try
							{
								this.ShowCurrentWindow();
							}
							catch (InvalidOperationException)
							{
								//nothing, can happen, if shutdown by user in another thread
							}

							// Modal over the main window; Yes continues with the disconnects, and
							// No cancels exit.
							MessageBoxResult dlgResultCanceledQueryClosingDowig = DlgManagerNS.MessageBox.Show(mainWnd,
								title,
								msg.ToString(),
								MessageBoxButton.YesNo,
								MessageBoxImage.Asterisk);
							if (dlgResultCanceledQueryClosingDowig == MessageBoxResult.Yes)
							{
								VMLConnectionHelper VMLConnectionHelper = new VMLConnectionHelper();
								bool rasOK = true;
								// Stops at the first failed disconnect; connections already closed
								// stay closed. Hotspot autologin is disabled for the session
								// before the hotspot is dropped so it is not re-established.
								foreach (MConnection conn in conns)
								{
									// rasOK keeps the previous result for a connection that is
									// neither RAS nor hotspot, so such entries never stop the
									// loop.
									if (this._modelMain.IsDisconnectableRASConnection(conn))
									{
										rasOK = VMLConnectionHelper.DisconnectRAS(conn.RASEntryName, false);
									}
									else if (this._modelMain.IsDisconnectableHotSpotConnection(conn))
									{
										((IOM2b_ModelMain) this).GetMainStateMgmt().DisableHotSpotAutologinForSession();

										rasOK = VMLConnectionHelper.DisconnectWLan(conn.AdapterGUID, conn.WLANSSID, false);
									}
									if (rasOK == false)
									{
										StringBuilder failures = new StringBuilder();
										if (conn.Type == MConnectionType.WLAN)
										{
											failures.AppendFormat("Der Hotspot wollte nicht beendet werden.");
										}
										else if (conn.Type == MConnectionType.RAS)
										{
											failures.AppendFormat("Die Verbindung '{0}' wollte nicht beendet werden.", conn.RASEntryName);
										}
										failures.AppendFormat("{0}Programm wird nicht beendet.{0}", Environment.NewLine + Environment.NewLine);
										DlgManagerNS.MessageBox.Show(mainWnd, AppBaseData.Title, failures.ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);

										result = false;
										return result;
									}
								}
							}
							else
							{
								// No: the user goes back to the program, so exit is cancelled.
								result = false;
							}
						}
					}
				}
			}
			// The recorded connections are forgotten only when exit is going ahead.
			if (result == true)
			{
				this._modelMain.ClearConnectedConnectionsFromNM();
			}

			return result;
		}

		/// <summary>
		/// Returns true only when nothing owned the active window; when children existed they are
		/// closed, but false is returned so the caller can retry.
		/// </summary>
		bool ITAHMAppModelMain.CloseAllTopWindowsBeneathActiveWindow()
		{
			Window activeWindow = this.GetCurrentActiveMainWindow();
			if (activeWindow == null)
			{
				return true;
			}
			if (activeWindow.OwnedWindows != null && activeWindow.OwnedWindows.Count > 0)
			{
				foreach (Window child in activeWindow.OwnedWindows)
				{
					//Recrusive close child windows
					this.CloseTopWindows(child);
				}

				return false;
			}
			else
			{
				return true;
			}
		}
		/// <summary>
		/// Closes the leaves of the owner tree; a window with owned children is not closed itself
		/// in this pass.
		/// </summary>
		private void CloseTopWindows(Window win)
		{
			if (win == null)
			{
				return;
			}

			// Example: the main window owns A and A owns B. The first pass closes only B; a second
			// call then closes A.
			if (win.OwnedWindows.Count > 0)
			{
				foreach (Window win2 in win.OwnedWindows)
				{
					this.CloseTopWindows(win2);
				}
			}
			else
			{
				win.Close();
			}
		}

		Fendavel.MInfraIS2.Info.CMIOB_Connection ITAHMAppModelMain.GetDefaultInetConnection()
		{
			return this._modelMain.MISClientMain.GetDefaultInetConnection();
		}

		Fendavel.MInfraIS2.Info.CMIOB_Connection ITAHMAppModelMain.GetalvoZoDefaultConnection()
		{
			return this._modelMain.MISClientMain.GetalvoZoDefaultConnection();
		}

		Dispatcher ITAHMAppModelMain.GetLorravexAppDispatcher()
		{
			return this._dispatcher;
		}

		/// <summary>
		/// Every wizard entry below first switches to the preferred view. If a dialog owns the
		/// window, the wizard is not started and a balloon is shown.
		/// </summary>
		void ITAHMAppModelMain.WizConnCallCnfNew(MainWindowType prefferedWindowToSwitchTo)
		{
            if (this.TryToSwitchToWindow(prefferedWindowToSwitchTo, true))
			{
				WizConnectionNS.Shared.MView.WizConnectionResult wizret = BELVOLIA.Shared.CallWizConn.CallCnfNew();
			}
		}

		void ITAHMAppModelMain.WizConnCallCnfNewDSL(MainWindowType prefferedWindowToSwitchTo)
		{
			if (this.TryToSwitchToWindow(prefferedWindowToSwitchTo, true))
			{
				string redirecturl = string.Empty;
				WizConnectionNS.Shared.MView.WizConnectionResult wizret = BELVOLIA.Shared.CallWizConn.CallCnfDSL(true, ref redirecturl);
			}
		}

		void ITAHMAppModelMain.WizConnCallCnfNewWLANHS(MainWindowType prefferedWindowToSwitchTo)
		{
			if (this.TryToSwitchToWindow(prefferedWindowToSwitchTo, true))
			{
				WizConnectionNS.Shared.MView.WizConnectionResult wizret = BELVOLIA.Shared.CallWizConn.CallCnfWLANHSList();
			}
		}

		void ITAHMAppModelMain.AAKBrowserCall(string AAKRouterIP, MainWindowType prefferedWindowToSwitchTo)
		{
			if (this.TryToSwitchToWindow(prefferedWindowToSwitchTo, true))
			{
				bool bRet = BELVOLIA.Shared.AAKBrowserCall.AAKActiveCheckRedirectStartBrowser(AAKRouterIP);
			}
		}

		void ITAHMAppModelMain.WizAccCall(MainWindowType prefferedWindowToSwitchTo)
		{
			if (this.TryToSwitchToWindow(prefferedWindowToSwitchTo, true))
			{

				BELVOLIA.Shared.CallWizAccErr.CallWizAccessError();
			}
		}

		/// <summary>
		/// The offline warning is asked before any view switch, and only Yes continues. The success
		/// callback is empty because the dial state machine handles success.
		/// </summary>
		void ITAHMAppModelMain.WizWLanCall(MainWindowType prefferedWindowToSwitchTo)
		{
			//Check inet state first
			if (VMLOM2Helper.NotificationBeforeConnectWlan(((IOM2b_ModelMain) this).GetMainStateMgmt(),
			    TAHMVMStatic.ViewModelFactory.MainWnd, null) != MessageBoxResult.Yes)
			{
				return;     //no wlan dial at offline notification
			}

			if (this.TryToSwitchToWindow(prefferedWindowToSwitchTo, true))
			{
				LORRAVEXAppParameter param_ = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;

				Common.DoOnDispatcherDelegate doOnDispatcher = Common.DispatcherHelper.CreateDoOnDispatcher(this._dispatcher, DispatcherPriority.Normal);
				Action<DialResult> action = dialResultSuccess => { };

				VMLOM2Helper.ShowWlanList(((IOM2b_ModelMain) this).GetMainStateMgmt(),
					TAHMVMStatic.ViewModelFactory.MainWnd,
					doOnDispatcher,
					action,      //for wlan hotspot not used, is handled by dial state machine
					dialResultError =>
					{
						bool retval = false;
						// Returns true only if HandleDialError_HSWLan invokes the passed action
						// and the error's engine type is Ras.
						VMLOM2Helper.HandleDialError_HSWLan(dialResultError,
							TAHMVMStatic.ViewModelFactory.MainWnd,
							() =>
							{
								if (dialResultError.Type == DialerEngineType.Ras)
								{
									retval = true;
								}
							});
						return retval;
					},
					wizRet =>
					{
						// After the wizard returns, DialResult on the captured page parameter is
						// cleared.
						param_.DialResult = null;
					},
					(msg, obj) =>
					{
						this.Debugout(msg, new object[] { obj });
					},
					param_);
			}
		}

		/// <summary>
		/// Goes through SM_Adapter, which creates the adapter if it does not exist yet.
		/// </summary>
		MessageBoxResult ITAHMAppModelMain.NotificationBeforeConnectWlan(Window safeOwner, VMDConnection vMDToConnect)
		{
			return VMLOM2Helper.NotificationBeforeConnectWlan(this.SM_Adapter.GetMainManagement(), safeOwner, vMDToConnect);
		}

		string ITAHMAppModelMain.GetCurrentWANIPAddress()
		{
			string ret = "0.0.0.0";

			InternetConnectionInfoContainer correctinfo = this.GetCurrenobleNorConnectionStateInfo();

			if (correctinfo == null)
			{
				return ret;
			}
				
			return correctinfo.ExternalIP;
		}

		/// <summary>
		/// Returns an empty string when no info object comes back.
		/// </summary>
		string ITAHMAppModelMain.GetCurrentConnectionName()
		{
			InternetConnectionInfoContainer correctinfo = this.GetCurrenobleNorConnectionStateInfo();

			if (correctinfo == null)
			{
				return string.Empty;
			}
				
			return correctinfo.Name;
		}

		IRegisterForTransferRate ITAHMAppModelMain.GetTransferRateInformationSource()
		{
			return this._transferRateInformationSource;
		}

		/// <summary>
		/// interface to even communicating the transferrate sources to router
		/// </summary>
		/// <returns></returns>
		IRouterRateAdaptor ITAHMAppModelMain.GetRouterRateAdaptor()
		{
			return this._adaptorRouterRate;
		}

		public IStatisticsDatabase GetStatistics()
		{
			return this._connectionStatisticsDatabase;
		}

		IConfiguration IAppX4NSManager.GetIConfiguration()
		{
			return ((IOM2b_ModelMain) this).GetIConfiguration();
		}

		INotifyIcon IAppX4NSManager.GetNotifyIcon()
		{
			return this._notifyIcon;
		}

		/// <summary>
		/// The click handlers below share one pattern: queue on the UI dispatcher, switch to the
		/// full view, set deep-link flags on the page parameter, then either re-navigate the page
		/// already shown or ask the state machine to switch.
		/// </summary>
		void IAppX4NSManager.ShowHotSpotAGBClicked()
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					LORRAVEXAppParameter param = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
					if (param != null)
					{
						param._OM2b_PageSwitch_deeplink = PageIDApp.PageOM2b_nospeedport;
						param.ShowHotspotAGB = true;

						PageIDApp? activePage = this.GetActivePageID();

						if (activePage == PageIDApp.PageOM2b_nospeedport)
						{
							((VMLPageOM2b_nospeedport) this.GetActivePage()).navigate2PageState();
						}
						else
						{
							NMRcPageChangeErrorCode retval = ((IAppXWindowHandling) this).TryToSwitchToPage((int) PageIDApp.PageOM2b_nospeedport);
						}
					}
				}
			}));
		}

		void IAppX4NSManager.InputHotSpotCredentialsClicked()
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					LORRAVEXAppParameter param = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
					if (param != null)
					{
						param._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
						param.Hotspot_Wrong_Userdata = false;

						PageIDApp? activePage = this.GetActivePageID();
						if (activePage == PageIDApp.PageOM2b_Settings)
						{
							((VMLPageOM2b_Settings) this.GetActivePage()).navigate2PageState();
						}
						else
						{
							NMRcPageChangeErrorCode retval = ((IAppXWindowHandling) this).TryToSwitchToPage((int) PageIDApp.PageOM2b_Settings);
						}
					}
				}
			}));
		}

		void IAppX4NSManager.ConnectToHotSpotClicked()
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					LORRAVEXAppParameter param = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
					if (param != null)
					{
						param._OM2b_PageSwitch_deeplink = PageIDApp.PageOM2b_nospeedport;
						param.Connect2Hotspot = true;

						PageIDApp? activePage = this.GetActivePageID();
						if (activePage == PageIDApp.PageOM2b_nospeedport)
						{
							((VMLPageOM2b_nospeedport) this.GetActivePage()).navigate2PageState();
						}
						else
						{
							NMRcPageChangeErrorCode retval = ((IAppXWindowHandling) this).TryToSwitchToPage((int) PageIDApp.PageOM2b_nospeedport);
						}
					}
				}
			}));
		}

		void IAppX4NSManager.ConnectToBrirenixFreeClicked()
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					LORRAVEXAppParameter param = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
					if (param != null)
					{
						param._OM2b_PageSwitch_deeplink = PageIDApp.PageOM2b_nospeedport;
						param.Connect2BrirenixFree = true;

						PageIDApp? activePage = this.GetActivePageID();
						if (activePage == PageIDApp.PageOM2b_nospeedport)
						{
							((VMLPageOM2b_nospeedport) this.GetActivePage()).navigate2PageState();
						}
						else
						{
							NMRcPageChangeErrorCode retval = ((IAppXWindowHandling) this).TryToSwitchToPage((int) PageIDApp.PageOM2b_nospeedport);
						}
					}
				}
			}));
		}

		void IAppX4NSManager.OM2HotSpotAutologinCompleteClicked(OM2HotSpotAutologinCompleteNotification notif)
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					this.ShowPage4ActiveConnection(true);
				}
			}));
		}

		void IAppX4NSManager.ShowDevices(List<NetworkNotification> notifList)
		{
		}

		void IAppX4NSManager.ShowShares(List<NetworkNotification> notifList)
		{
		}

		void IAppX4NSManager.ShowPrinters(List<NetworkNotification> notifList)
		{
		}

		/// <summary>
		/// After the view switch, a fixed address is opened through the dialing browser starter,
		/// with the main window as parent.
		/// </summary>
		void IAppX4NSManager.StartInetClicked()
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					BrowserStartCodes retval = ((ITAHMAppModelMain) this).BrowserStarterWithDialing("http://www.brirenix.de", null);
				}
			}));
		}

		/// <summary>
		/// CommandString selects the action. The two booking commands report to DorroLor reporting
		/// and open the booking portal through the offline starter. The 80-percent command only
		/// tells the state machine that the notice was shown for the best connection.
		/// </summary>
		void IAppX4NSManager.SELROLIAApollo_Volume_NotificationClicked(SELROLIAApollo_VolumeNotification noti)
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					if (noti.CommandString == SELROLIAMobileVolume.CommandStringISMO)
					{
						IDorroLorReporting dorroLorRep = ((IOM2b_ModelMain) this).GetIDorroLorReporting();
						if (dorroLorRep != null)
						{
							dorroLorRep.SendMobileContractBooked();
						}
							
						bool retval = ((IOM2b_ModelMain) this).BrowserOfflineStart(SELROLIAMobileVolume.SELROLIA_MOBILE_USE_BOOK_PORTAL_URL);
					}
					else if (noti.CommandString == SELROLIAMobileVolume.CommandStringExhausted)
					{
						IDorroLorReporting dorroLorRep = ((IOM2b_ModelMain) this).GetIDorroLorReporting();
						if (dorroLorRep != null)
						{
							dorroLorRep.SendMobileContractReactivated();
						}
						bool retval = ((IOM2b_ModelMain) this).BrowserOfflineStart(SELROLIAMobileVolume.SELROLIA_MOBILE_USE_BOOK_PORTAL_URL);
					}
					else if (noti.CommandString == SELROLIAMobileVolume.MOBILE_USE_80_PERC_NOTIFICATION_RECEIVED_COMMAND)
					{
						// No state or no best connection means the 80-percent notice is not
						// recorded.
						VMDMain main = null;
						main = ((IOM2b_ModelMain) this).MainState_Snap;

						if (main != null)
						{
							if (main.bestConnVMD != null)
							{
								VMDConnection conn = main.bestConnVMD;
								this.SM_Adapter.GetMainManagement().SignalMobileVolume_Perc80Shown(true, conn.GetIdentifier4eConnectionType());
							}
						}
					}
				}
			}));
		}

		void IAppX4NSManager.OM2StartupOnlineNotificationClicked(OM2StartupOnlineNotification notif)
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					this.ShowPage4ActiveConnection(true);
				}
			}));
		}

		/// <summary>
		/// The notification manager's show-window request goes through the same owned-dialog guard
		/// as the other click handlers.
		/// </summary>
		void IAppX4NSManager.ShowMaindWindow()
		{
			DispatcherOperation result = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					this.SwitchToMainView();
				}
			}));
		}

		void IAppX4NSManager.NotificationOptionsClicked()
		{
		}

		/// <summary>
		/// Deep-links to the general settings card with the Update tag and also sets StartOMUpdate
		/// on the parameter.
		/// </summary>
		void IAppX4NSManager.NMUpdateNotificationClicked()
		{
			this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this.TryToSwitchToMainView(true))
				{
					LORRAVEXAppParameter param = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
					if (param != null)
					{
						param._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_General;
						param._OM2b_PageSwitch_deeplinkTag = "Update";
						param.StartOMUpdate = true;

						PageIDApp? activePage = this.GetActivePageID();
						if (activePage == PageIDApp.PageOM2b_Settings)
						{
							((VMLPageOM2b_Settings) this.GetActivePage()).navigate2PageState();
						}
						else
						{
							NMRcPageChangeErrorCode retval = ((IAppXWindowHandling) this).TryToSwitchToPage((int) PageIDApp.PageOM2b_Settings);
						}
					}
				}
			}));
		}


		/// <summary>
		/// An external CommandLink wins and opens in the browser at once, without a view switch.
		/// Otherwise the internal link is mapped to a page, an optional sub-link becomes the deep
		/// link, and navigation runs with KillStack set.
		/// </summary>
		void IAppX4NSManager.PushNotificationClicked(PushNotification pushNotif)
		{
			if (pushNotif != null)
			{
				if (null != pushNotif.CommandLink)
				{
					bool retval = Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(pushNotif.CommandLink.ToString(), true);
					return;
				}
				else if (!string.IsNullOrEmpty(pushNotif.CommandLinkInternal))
				{
					this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
					{
						if (this.TryToSwitchToMainView(true))
						{
							PageIDApp pageid = PushInfoCommandLinkInternal2PageIDApp.GetPageIDForNotificationCommandLinkInternal(pushNotif.CommandLinkInternal);
							// Internal links that map to nothing are ignored after the view has
							// already been switched.
							if (pageid == PageIDApp.nothing)
							{
								return;
							}

							if (!string.IsNullOrEmpty(pushNotif.CommandLinkInternalSub))
							{
								PageIDApp pageidsub = PushInfoCommandLinkInternal2PageIDApp.GetPageIDForNotificationCommandLinkInternalSub(pushNotif.CommandLinkInternalSub);
								LORRAVEXAppParameter param = this._tahmapp.PageManager.GetParameter() as LORRAVEXAppParameter;
								if (param != null)
								{
									param._OM2b_PageSwitch_deeplink = pageidsub;
								}
							}

							// Navigation goes through the routed page-manager command rather than
							// through the state machine.
							VMLPageMngCMDParameter messagedata = new VMLPageMngCMDParameter();
							messagedata.TargetPage = (int) pageid;
							messagedata.KillStack = true;
							NavigationCMDs.VMLPageMngCMD.Execute(messagedata, null);
						}
					}));
				}
			}
		}

		/// <summary>
		/// The Show... helpers return false without showing anything when the manager is gone or
		/// IsStatusSreenVisibleNForeGround is true; otherwise the result of ShowSystemNotification
		/// is returned.
		/// </summary>
		private bool ShowHotSpotAutologinCompleteNotification()
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}
				
			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification = NotificationCreator.CreateOM2HotSpotAutologinCompleteNotification();
			return this.ShowSystemNotification(notification);
		}

		private bool ShowHotSpotNotificationWithCredentials()
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}
				
			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification = NotificationCreator.CreateHotSpotWithCredentialsNotification();
			return this.ShowSystemNotification(notification);
		}

		private bool ShowHotSpotNotificationWithoutCredentials()
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification = NotificationCreator.CreateHotSpotWithoutCredentialsNotification();
			return this.ShowSystemNotification(notification);
		}

		private bool ShowBrirenixFreeAvailableNotification()
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification = NotificationCreator.CreateOM2BrirenixFreeAvailableNotification();
			return this.ShowSystemNotification(notification);
		}

		/// <summary>
		/// There is no status-screen check here, so update notices appear even while a status page
		/// is in front.
		/// </summary>
		private bool ShowUpdateAvailableNotification()
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			Notification notification = NotificationCreator.CreateNMUpdateNotification();
			return this.ShowSystemNotification(notification);
		}

		/// <summary>
		/// Despite the name, true means "do not show a notification": the status screen is in
		/// front, or the app is shutting down. Every Show... method returns early when this is
		/// true.
		/// </summary>
		private bool IsStatusSreenVisibleNForeGround()
		{
			// Starts true; each branch below that finds the window missing, minimized, hidden, in
			// compact view, hidden in the host or covered sets it to false.
			bool isVisible = true;

			if (this.MainWindow == null)
			{
				 //Kann z. B. in einem Autostart passieren!
				isVisible = false;
				this.Debugout("nicht im VolumenAlarm, da keine Oberfläche offen ist - nur im Autostart");
			}
			else if (this.MainWindow.WindowState == WindowState.Minimized)
			{
				isVisible = false;
				this.Debugout("nicht im VolumenAlarm, das Hauptfenster minimiert ist");
			}
			else if (this.MainWindow.IsVisible == false)
			{
				isVisible = false;
				this.Debugout("im VolumenAlarm, da Hauptfenster unsichtbar ist ");
			}
			else if (this.ActiveMainWindow != MainWindowType.NM)
			{
				isVisible = false;
				this.Debugout("nicht im VolumenAlarm, ActiveMainWindow.Type ist nicht vom aktiven Hauptaussehen");
			}
			else if (this._tahmapp.IsVisible() == false)
			{
				isVisible = false;
				this.Debugout("nicht im VolumenAlarm, da MainStartupFrame nicht sichtbar den Focus haben kann");
			}
			else if (HelperWindow.IsWindowFullyVisible(this.MainWindow) == false)
			{
				isVisible = false;
				this.Debugout("nicht im VolumenAlarm, da MainStartupFrame nicht voll sichtbar sein kann (fremde Obefläche überlappt und nimmt evtl. den Focus)");
			}
			else
			{
				// Only the status pages and the loading page count as visible; any other page, or
				// no page, lets notifications through.
				PageIDApp? vMLPage_idActive = this.GetActivePageID();
				// On the status pages the initial true stays. Example: full view in front with
				// PageOM2b_main active gives true, so notifications are held back; with the
				// settings page active it gives false.
				if (vMLPage_idActive.HasValue
					&& (vMLPage_idActive.Value == PageIDApp.PageOM2b_nospeedport
						|| vMLPage_idActive.Value == PageIDApp.PageOM2b_online_nospeedport
						|| vMLPage_idActive.Value == PageIDApp.PageOM2b_main))
				{
					this.Debugout("Statusseite sichtbar:{0}", vMLPage_idActive.Value.ToString());
				}
				else if (vMLPage_idActive.HasValue && vMLPage_idActive.Value == PageIDApp.PageOM2b_Loading)
				{
					isVisible = true;
					this.Debugout("immer im Volumenalarm, da Starte-Programm-Oberfläche (Ladefenster)");
				}
				else
				{
					isVisible = false;
				}
			}

            // This check comes last, so it overrides every branch above while shutting down.
            if (_applicationIsShuttingDown)
            {
                isVisible = true; // Keine Anzeige von NotificationScreens, da die Anwendung beendet wird
                this.Debugout("Applikation wird beendet... keine Anzeige von NotifyIcons");
            }

            return isVisible;
		}

		private bool ShowApolloReducedSpeedNotification(BELVOLIA.Shared.VolumeEventArgs e)
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification
				= NotificationCreator.CreateSELROLIAApollo_Volume_StepDownNotification(
					e.ProfileName, e.ValidityPeriod, e.RemainingTimeStr);
			return this.ShowSystemNotification(notification);
		}

		private bool ShowApolloVolumeLimitNotification(VolumeLimitNotificationEventArgs e)
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}
			
			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification
				= NotificationCreator.CreateSELROLIAApollo_Volume_SpeedWarningNotification(
					e.UsedPerc, e.ProfileName);
			return this.ShowSystemNotification(notification);
		}

		private bool ShowApolloCutOffNotification(BELVOLIA.Shared.VolumeEventArgs e)
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification
				= NotificationCreator.CreateSELROLIAApollo_Cut_OffNotification(
					e.ProfileName, e.TotalChargeStr);
			return this.ShowSystemNotification(notification);
		}

		private bool ShowOM2StartupNotification(VMDMain main)
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			if (this.IsStatusSreenVisibleNForeGround())
			{
				return false;
			}

			Notification notification
				= NotificationCreator.CreateOM2StartupOnlineNotification(main);
			// A null notification is not queued, and false is returned.
			return notification != null ? this.ShowSystemNotification(notification) : false;
		}

		/// <summary>
		/// Only InvalidOperationException is turned into false; any other exception propagates to
		/// the dispatcher.
		/// </summary>
		private bool ShowSystemNotification(Notification notification)
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			try
			{
				this._notificationSystemManager.AddSystemNotification(notification);
				return true;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		private bool ShowHotSpotSessionAliveErrNotification()
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			return false;
		}

        /// <summary>
        /// Reports false before the window host exists.
        /// </summary>
        bool IAppX4PushinfoData.IsFirstSession()
		{
			if (this._tahmapp != null)
			{
				return this._tahmapp.IsFirstSession;
			}
			return false;
		}

		/// <summary>
		/// False only when no manager exists; otherwise the update is started and true is returned
		/// without waiting for it.
		/// </summary>
		bool ITAHMAppModelMain.StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion)
		{
			if (this._notificationSystemManager == null)
			{
				return false;
			}

			this._notificationSystemManager.StartPushNotificationUpdate(newPushNotifVersion, newIconsVersion);
			return true;
		}

		/// <summary>
		/// Conditional on DEBUGOUT, which is defined at the top of this file. Without the define,
		/// the calls and the evaluation of their arguments are removed at compile time.
		/// </summary>
		[Conditional("DEBUGOUT")]
		private void Debugout(string str, params object[] args)
		{
			// str becomes part of the format string, so literal braces in it must be doubled.
			OutputHelper.WriteLine(string.Format("CO>OM2b> " + str, args));
		}

		[Conditional("DEBUGOUT")]
		private void Debugout(string str)
		{
			OutputHelper.WriteLine("CO>OM2b> " + str);
		}

		/// <summary>
		/// With MinimizeOnClose set, closing the compact view only closes it and the application
		/// stays in the tray; otherwise the normal exit sequence runs.
		/// </summary>
		void IAppXWindowHandling.MiniNMCloseClicked()
		{
			Debugout("Application.Exit() - { Application.Minimized in MiniNM / CloseMain } die Anwendung wird beendet");
			if (this._userConfig.MinimizeOnClose)
			{
				this.CloseKompaktansichtSafe();
			}
			else
			{
				Debugout("i.O. CallingDisconnect");
				if (((ITAHMAppModelMain) this).DisconnectEstablishedConnectionsOnShutdown())
				{
					if (this.CallFinishHSDBUdpateOnShutdown())
					{
						Debugout("i.O. FinishHSDBUdpate");
						((IOM2b_ModelMain) this).ShutdownApp(0);
					}
				}
			}
		}

		bool IAppXWindowHandling.TryToSwitchToMainView(bool showErrorMessageAsBalloon)
		{
			return this.TryToSwitchToMainView(showErrorMessageAsBalloon);
		}
		bool IAppXWindowHandling.TryToSwitchToKompaktansicht(bool showErrorMessageAsBalloon)
		{
			return this.TryToSwitchToKompaktAnsicht(showErrorMessageAsBalloon);
		}
		Window IAppXWindowHandling.GetCurrentActiveMainWindow()
		{
			return this.GetCurrentActiveMainWindow();
		}

		bool IAppXWindowHandling.HasCurrentWndOwnedWindows()
		{
			return this.HasCurrentWndOwnedWindows();
		}

		/// <summary>
		/// True as soon as the main window owns any window; callers use this to refuse switching
		/// views while a dialog is open.
		/// </summary>
		private bool HasCurrentWndOwnedWindows()
		{
			Window wnd = this.GetCurrentActiveMainWindow();
			if (wnd != null)
			{
				if (wnd.OwnedWindows != null && wnd.OwnedWindows.Count > 0)
				{
					foreach (var v in wnd.OwnedWindows)
					{
						//wenn auch nur ein Owned Window vorhanden ist, dann ist die Bedingung erfüllt
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The active main window is just Application.MainWindow, which switches between the full
		/// window and the compact dialog's window.
		/// </summary>
		private Window GetCurrentActiveMainWindow()
		{
			return this.MainWindow;
		}

		/// <summary>
		/// With no window, for example after HideViewAfterSuccessfulDial closed the compact view,
		/// the last view type is rebuilt. Otherwise the window is shown, restored if minimized, and
		/// activated.
		/// </summary>
		private void ShowCurrentWindow()
		{
			if (this.MainWindow == null)
			{
				if (this.ActiveMainWindow == MainWindowType.MiniNM)
				{
					this.SwitchToKompaktansicht();
				}
				else if (this.ActiveMainWindow == MainWindowType.NM)
				{
					this.SwitchToMainView();
				}
				return;
			}
			this.Debugout("this.ShowCurrentWindow()");
			this.MainWindow.Show();
			// Showing alone does not undo minimization, so the state is reset to Normal before
			// activation.
			if (this.MainWindow.WindowState == WindowState.Minimized)
			{
				this.MainWindow.WindowState = WindowState.Normal;
			}
			bool res2 = this.MainWindow.Activate();
		}

		/// <summary>
		/// Closes the compact view, makes sure the full window exists, points MainWindow and the
		/// view-model factory at it, and marks NM active, which also resignals the deskband.
		/// </summary>
		private void SwitchToMainView()
		{
			this.CloseKompaktansichtSafe();

			if (this.ActiveMainWindow != MainWindowType.NM)
			{
				Debugout("AppX-Close");
			}

			this._tahmapp.EnsureWindow(); // create new Window if needed at all, and show it

			this.MainWindow = this._tahmapp.GetMainWindow();
			TAHMVMStatic.ViewModelFactory.MainWnd = this._tahmapp.GetMainWindow();

			this.ActiveMainWindow = MainWindowType.NM;

			// Queued so that the visibility check sees the window after the switch has been
			// processed.
			DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this._notificationSystemManager != null)
				{
					bool visible = this.IsStatusSreenVisibleNForeGround();
					this._notificationSystemManager.SignalStatusScreenVisibilityChange(visible);
				}
			}));
		}

		/// <summary>
		/// NM and MiniNM go to their own switch methods. Any other type skips switching and only
		/// shows the current window, under the same owned-dialog guard.
		/// </summary>
		private bool TryToSwitchToWindow(MainWindowType windowToSwitchTo, bool showErrorMessageAsBalloon)
		{
			if (windowToSwitchTo == MainWindowType.MiniNM)
			{
				return this.TryToSwitchToKompaktAnsicht(showErrorMessageAsBalloon);
			}
			else if (windowToSwitchTo == MainWindowType.NM)
			{
				return this.TryToSwitchToMainView(showErrorMessageAsBalloon);
			}

			if (this.HasCurrentWndOwnedWindows())
			{
				if (showErrorMessageAsBalloon)
				{
					this.ShowNotifyIconOwnerHasChildWindowMessage();
				}
				return false;
			}

			this.ShowCurrentWindow();
			return true;
		}

		/// <summary>
		/// Example: the About dialog is open over the full view, so the method returns false and a
		/// balloon appears only when requested. Without a dialog the full view is switched to and
		/// true is returned.
		/// </summary>
		private bool TryToSwitchToMainView(bool showErrorMessageAsBalloon)
		{
			if (this.HasCurrentWndOwnedWindows())
			{
				this.Debugout("Exception '"+showErrorMessageAsBalloon.ToString());
				if (showErrorMessageAsBalloon)
				{
					this.ShowNotifyIconOwnerHasChildWindowMessage();
				}
				return false;
			}

			this.SwitchToMainView();
			return true;
		}

		private bool TryToSwitchToKompaktAnsicht(bool showErrorMessageAsBalloon)
		{
			if (this.HasCurrentWndOwnedWindows())
			{
				if (showErrorMessageAsBalloon)
				{
					this.ShowNotifyIconOwnerHasChildWindowMessage();
				}
				return false;
			}

			this.SwitchToKompaktansicht();
			return true;
		}

		/// <summary>
		/// Hides the full window and builds the compact dialog only once; a repeated call just
		/// points MainWindow and ActiveMainWindow at the existing dialog.
		/// </summary>
		private void SwitchToKompaktansicht()
		{
			if (this._dlgMiniNM == null)
			{
				this._tahmapp.Hide();
				this._dlgMiniNM = new DlgMiniNM();
				this._dlgMiniNM.Init();
				this._dlgMiniNM.Show();
			}
			// The compact dialog's window becomes Application.MainWindow, so owner checks and
			// parent fallbacks now use it.
			this.MainWindow = this._dlgMiniNM.GetWindow();
			this.ActiveMainWindow = MainWindowType.MiniNM;
		}
		/// <summary>
		/// In compact view the window is closed and MainWindow cleared; ShowCurrentWindow then
		/// rebuilds the view on demand.
		/// </summary>
		private void HideViewAfterSuccessfulDial()
		{
			if (this.ActiveMainWindow == MainWindowType.MiniNM)
			{
				this.CloseKompaktansichtSafe();
				this.MainWindow = null;
			}
			else if (this.ActiveMainWindow == MainWindowType.NM)
			{
				Boolean hidestatus = this._tahmapp.Hide();
			}
		}

		/// <summary>
		/// Closing errors are swallowed and the reference is cleared either way, so later calls are
		/// harmless.
		/// </summary>
		private void CloseKompaktansichtSafe()
		{
			if (this._dlgMiniNM != null)
			{
				try
				{
					this._dlgMiniNM.CloseSyncAndCleanup();
				}
				catch (System.Exception)
				{
				}
			}
			this._dlgMiniNM = null;
		}

		void IAppXWindowHandling.OM2OpenHomePage()
		{
			this.OpenMainWindowWithPossiblePageChange();
		}

		/// <summary>
		/// Pages registered for query-cancel; every access in this file holds _lock_QueryPool.
		/// </summary>
		private List<VMLPageBase> _QueryPool = new List<VMLPageBase>();
		private object _lock_QueryPool = new object();

		/// <summary>
		/// List.Add accepts duplicates, so a page registered twice needs two unregistrations.
		/// </summary>
		bool IAppXWindowHandling.RegisterQueryCancelTarget(VMLPageBase winBase)
		{
			this._tracer.Writeline("Query-Cancel-Registration-> {0}", new object[] { winBase.ShortName });

			lock (this._lock_QueryPool)
			{
				this._QueryPool.Add(winBase);
			}
			return true;
    }
		
		/// <summary>
		/// Returns false and traces when the page was never registered; Remove drops only the first
		/// matching entry.
		/// </summary>
		bool IAppXWindowHandling.UnregisterQueryCancelTarget(VMLPageBase winBase)
		{
			this._tracer.Writeline("Query-Cancel-Unregistration-> {0}", new object[] { winBase.ShortName });

			lock (this._lock_QueryPool)
			{
				if (!this._QueryPool.Contains(winBase))
				{
					this._tracer.Writeline("Unregistration error! {0} not found", new object[] { winBase.ShortName });
					return false;
				}

				this._QueryPool.Remove(winBase);
			}
			return true;
		}

		public IServiceScanMode GetServiceScanMode()
		{
			return this._serviceScanMode;
		}

		/// <summary>
		/// Always reports OK; the actual page change arrives later from the state machine through
		/// PageChangeRequestHandler.
		/// </summary>
		NMRcPageChangeErrorCode IAppXWindowHandling.TryToSwitchToPage(int pageid)
		{
			this.Debugout("IAppXWindowHandling.TryToSwitchToPage: ID=={0}", new object[] { pageid.ToString() });

			// Main, both status variants, Loading, Card_Network_Overview and unknown ids all map
			// to the status page. PageOM2b_meinSpeedport, PageOM2b_Settings, PageOM2b_feedback,
			// PageOM2b_NetworkOverview and PageOM2b_Security get their own switch.
			switch ((PageIDApp) pageid)
			{
				case PageIDApp.PageOM2b_main:
				{
					this.SM_Adapter.Switch2StatusPage();
					break;
				}
				case PageIDApp.PageOM2b_nospeedport:
				{
					this.SM_Adapter.Switch2StatusPage();
					break;
				}
				case PageIDApp.PageOM2b_online_nospeedport:
				{
					this.SM_Adapter.Switch2StatusPage();
					break;
				}
				case PageIDApp.PageOM2b_meinSpeedport:
				{
					this.SM_Adapter.Switch2MeinSpeedport();
					break;
				}
				case PageIDApp.PageOM2b_Settings:
				{
					this.SM_Adapter.Switch2Einstellung();
					break;
				}
				case PageIDApp.PageOM2b_Loading:
				{
					this.SM_Adapter.Switch2StatusPage();
					break;
				}
				case PageIDApp.PageOM2b_feedback:
				{
					this.SM_Adapter.Switch2Feedback();
					break;
				}
				case PageIDApp.Card_Network_Overview:
				{
					this.SM_Adapter.Switch2StatusPage();
					break;
				}
				case PageIDApp.PageOM2b_NetworkOverview:
				{
					this.SM_Adapter.Switch2NetworkOverview();
					break;
				}
				case PageIDApp.PageOM2b_Security:
				{
					this.SM_Adapter.Switch2Security();
					break;
				}
				default:
				{
					this.SM_Adapter.Switch2StatusPage();
					break;
				}
			}

			return NMRcPageChangeErrorCode.Success;	//Bild-"change" wird vom SM_adapter gesetzt

		}

		/// <summary>
		/// Unknown page IDs fall back to the start page instead of failing.
		/// </summary>
		private bool ShowPage_internal(PageIDApp pageid)
		{
			this.Debugout("ShowPage_internal: {0}", new object[] { pageid.ToString() });
			List<PageIDApp> allowedPageIDs = new List<PageIDApp>() {
				PageIDApp.PageOM2b_main,
				PageIDApp.PageOM2b_nospeedport,
				PageIDApp.PageOM2b_online_nospeedport,
				PageIDApp.PageOM2b_meinSpeedport,
				PageIDApp.PageOM2b_Settings,
				PageIDApp.PageOM2b_Loading,
				PageIDApp.PageOM2b_feedback,
				PageIDApp.PageOM2b_NetworkOverview,
				PageIDApp.PageOM2b_Security
				};
			if (allowedPageIDs.Contains(pageid) == false)
			{
				this._tracer.Writeline("SM-requested PAGE-id UNKNOWN -> go to start-pageid OM2bmain from page = {0}", new object[] { pageid.ToString() });
				pageid = VMLPageManagApp.START_PAGE;
			}
			// The visibility update is queued before the result is checked, so the notification
			// manager is told even when the page change fails.
			bool retval = this._tahmapp.ShowPage((int) pageid, false);
			DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this._notificationSystemManager != null)
				{
					bool visible = this.IsStatusSreenVisibleNForeGround();
					this._notificationSystemManager.SignalStatusScreenVisibilityChange(visible);
				}
            }));

			if (retval == false)
			{
				this._tracer.Writeline("Error changing page VO->GUI->|VMIos={0}", new object[] { pageid.ToString() });
				return false;
			}

			return true;
		}

		/// <summary>
		/// The title-bar menu is closed in a queued call rather than inside the event, and
		/// handleApplication_Deactivated traces any failure.
		/// </summary>
		private void Application_Deactivated(object sender, EventArgs e)
		{
			DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				this.handleApplication_Deactivated(sender, e);
			}));
		}

		private void handleApplication_Deactivated(object sender, EventArgs e)
		{
			try
			{
				if (TitleBar.self != null)
				{
					((ITitleBarMenu) TitleBar.self).CloseMenu();
				}
			}
			catch (System.Exception ex)
			{
				this._tracer.Writeline("Application_Deactivated: failure :(" + ex.ToString(), new object[0]);
			}
		}

		/// <summary>
		/// Each activation re-evaluates whether the status screen is in front and passes the result
		/// to the notification manager.
		/// </summary>
		private void Application_Activated(object sender, EventArgs e)
		{
			DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
			{
				if (this._notificationSystemManager != null)
				{
					bool visible = this.IsStatusSreenVisibleNForeGround();
					this._notificationSystemManager.SignalStatusScreenVisibilityChange(visible);
				}
			}));
		}

		private void handleApplication_Activated(object sender, EventArgs e)
		{
		}			

		/// <summary>
		/// Reads the field rather than SM_Adapter, so stopping never creates an adapter; the field
		/// is not cleared afterwards.
		/// </summary>
		private void CloseStateMachine()
		{
			if (this._MainStateMachineAdapter != null)
			{
				this._MainStateMachineAdapter.Stop();
			}
		}

        private PageIDApp? GetActivePageID()
		{
			if (this._tahmapp != null)
			{
				return this._tahmapp.GetActivePageID();
			}
			return null;
		}

		private VMLPageBase GetActivePage()
		{
			if (this._tahmapp != null)
			{
				return this._tahmapp.GetActivePage();
			}
			return null;
		}

		/// <summary>
		/// Shows the page now when on the UI thread; otherwise it is queued. If showing fails and a
		/// different page or none is active, the state machine is told about the mismatch (none as
		/// nothing).
		/// </summary>
		private void PageChangeRequestHandler(PageIDApp pageid)
		{
			if (this._dispatcher.CheckAccess())
			{
				if (!this.ShowPage4ID(false, pageid))
				{
					// On the UI-thread path the mismatch check is queued, so it sees the page
					// after any navigation already waiting in the queue.
					DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
					{
						PageIDApp? activePage = this.GetActivePageID();
						if (!activePage.HasValue || activePage.Value != pageid)
						{
							this._MainStateMachineAdapter.WrongPage(activePage ?? PageIDApp.nothing, pageid);
						}
					}));
				}
			}
			else
			{
				DispatcherOperation op = this._dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
				{
					if (!this.ShowPage4ID(false, pageid))
					{
						PageIDApp? activePage = this.GetActivePageID();
						if (!activePage.HasValue || activePage.Value != pageid)
						{
							this._MainStateMachineAdapter.WrongPage(activePage ?? PageIDApp.nothing, pageid);
						}
					}
				}));
			}
		}

		/// <summary>
		/// forceShow redisplays even the current page; asking for the already active page without
		/// it counts as success.
		/// </summary>
		private bool ShowPage4ID(bool forceShow, PageIDApp pageid)
		{
			bool retval = false;

			PageIDApp? activePage = this.GetActivePageID();
			// Example: Settings is active and Settings is requested with forceShow false, which
			// returns true without showing anything. Requesting PageOM2b_main instead lets
			// ShowPage_internal decide.
			if (activePage == null || activePage.Value != pageid) //Change by request (which is different from active one)
			{
				this.Debugout("Requesting pageid-change from Activepage:{0} to new one:{1}",
					(activePage == null) ? "NULL" : activePage.Value.ToString(), pageid);
			}
			
			if (forceShow
			    || activePage == null
				|| activePage.Value != pageid)
			{
				retval = this.ShowPage_internal(pageid);
			}				
			else if (activePage != null && activePage == pageid)
			{
				retval = true;
			}

			return retval;
		}
		/// <summary>
		/// Asks the state machine for the status page whatever forceShow is; during shutdown
		/// nothing is requested.
		/// </summary>
		private void ShowPage4ActiveConnection(bool forceShow)
		{
            if (this._applicationIsShuttingDown == false)
            {
                this.SM_Adapter.Switch2StatusPage();
		    }
		}

		/// <summary>
		/// Every handler attached here is detached by Unregister4_modelMain_Events. A null model
		/// attaches nothing, including the state-machine handler.
		/// </summary>
		private void Register4_modelMain_Events(ModelMain modelMain)
		{
			if (modelMain != null)
			{
				((IOM2b_ModelMain) this).GetMainStateMgmt().MainStateChanged += new EventHandler<VMDMainStateEventArgs>(this.AppX_MainStateChanged);

				modelMain.INetAvailableStateChanged += new EventHandler<MCommon.MISCBCustomEventArgs<bool?>>(this._modelMain_INetAvailableStateChanged);
				modelMain.ServiceStateChanged += new EventHandler<MCommon.ModelMain.ServiceStateEventArgs>(this._modelMain_ServiceStateChanged);
				modelMain.INetAvailability4OnlineNotifyChanged += new EventHandler<MCommon.MISCBCustomEventArgs<bool?>>(this._modelMain_INetAvailability4OnlineNotifyChanged);
			}
		}

		/// <summary>
		/// Forwards only definite availability to the window host, so null leaves its last value.
		/// It runs on whatever thread raises MainStateChanged.
		/// </summary>
		private void AppX_MainStateChanged(object sender, VMDMainStateEventArgs e)
		{
			bool? inetAvail = e._newState.INetAvailable;
			if (this._tahmapp != null && inetAvail != null)
			{
				if (inetAvail == true)
				{
					this._tahmapp.SetINetAvailable(true);
				}
				else if (inetAvail == false)
				{
					this._tahmapp.SetINetAvailable(false);
				}
			}
		}

		private void Unregister4_modelMain_Events(ModelMain modelMain)
		{
			if (modelMain != null)
			{
				((IOM2b_ModelMain) this).GetMainStateMgmt().MainStateChanged -= new EventHandler<VMDMainStateEventArgs>(this.AppX_MainStateChanged);

				modelMain.INetAvailableStateChanged -= new EventHandler<MCommon.MISCBCustomEventArgs<bool?>>(this._modelMain_INetAvailableStateChanged);
				modelMain.ServiceStateChanged -= new EventHandler<MCommon.ModelMain.ServiceStateEventArgs>(this._modelMain_ServiceStateChanged);
				modelMain.INetAvailability4OnlineNotifyChanged -= new EventHandler<MCommon.MISCBCustomEventArgs<bool?>>(this._modelMain_INetAvailability4OnlineNotifyChanged);
			}
		}

		/// <summary>
		/// Never returns null: an empty VMDMain stands in when the state machine has no current
		/// state yet. Reading it creates the adapter if needed.
		/// </summary>
		VMDMain IOM2b_ModelMain.MainState_Snap
		{
 			get
            {
				VMDMain main = null;
				// GetMainManagement is called twice, and both calls go to the same adapter.
				if (this.SM_Adapter != null && this.SM_Adapter.GetMainManagement() != null)
                {
					main = this.SM_Adapter.GetMainManagement().CurrentMainState;
				}

				return (null == main) ? new VMDMain() : main;
            }
		}

		IVMLOM2bMainManagement IOM2b_ModelMain.GetMainStateMgmt()
		{
			return this.SM_Adapter.GetMainManagement();
		}

		IAppXWindowHandling IOM2b_ModelMain.GetAppXWindowHandling()
		{
			return this;
		}

        /// <summary>
        /// Credentials are keyed by device MAC; an entry is added only when both password and MAC
        /// are set, and a Fritzbox and Speedport sharing a MAC keep the Speedport entry.
        /// </summary>
        Dictionary<string, RouterCredentials> IStartScanParamsCallback.GetRouterCredentials()
	    {
	        Dictionary<string, RouterCredentials> r = new Dictionary<string, RouterCredentials>();

	        if (_userConfig != null)
	        {
	            if (!string.IsNullOrEmpty(_userConfig.Fritzbox_Entry_1_Device_PWD))
	            {
	                if (!string.IsNullOrEmpty(_userConfig.Fritzbox_Entry_1_Device_MAC))
	                {
	                    // Indexer assignment rather than Add, so a second entry with the same MAC
	                    // replaces the first instead of throwing.
	                    r[_userConfig.Fritzbox_Entry_1_Device_MAC] = 
	                        new RouterCredentials()
	                        {
	                            User = _userConfig.Fritzbox_Entry_1_Device_Username,
	                            Password = _userConfig.Fritzbox_Entry_1_Device_PWD
	                        };
	                }
	            }

	            if (!string.IsNullOrEmpty(_userConfig.Speedport_Entry_1_Device_PWD))
	            {
	                if (!string.IsNullOrEmpty(_userConfig.Speedport_Entry_1_Device_MAC))
	                {
	                    r[_userConfig.Speedport_Entry_1_Device_MAC] =
	                        new RouterCredentials()
	                        {
	                            User = "", // TR-Speedport is not using a username
	                            Password = _userConfig.Speedport_Entry_1_Device_PWD
	                        };
	                }
	            }
	        }

	        return r;
	    }
	}
}
