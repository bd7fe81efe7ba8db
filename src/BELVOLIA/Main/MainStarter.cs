/*
 * Builds the main window, owns the internet-availability wrapper and DorroLor reporting, and
 * answers the wrapper's callbacks for install flags, component progress and update-ini results.
 * The constructor captures the UI dispatcher, creates the reporting and the wrapper, and builds
 * the window. Init then takes the app model and configuration from the running application and
 * starts the wrapper and reporting, so the callbacks that read m_AppModel or m_Config depend on
 * Init having run. StartUpdateCheck sets AutomaticUpdateCheck and switches the dorrolor component
 * off. ComponentSignal switches it back on when the update-ini component finishes. UpdateIniData
 * reads and clears the flag while it hands a result to UpdateManager on the UI thread.
 */
#define INETACTION_DEBUG

using System;

using System.Collections.Generic;


using System.Windows;

using System.Windows.Threading;

using Fendavel.CommonUtils;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.NMUpdate;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.MView.Helper.BaseClasses;

using ObmeRia.Model;

using BELVOLIA.Main;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.Model;

using DlgManagerNS;

using LORRAVEX.Model;
using LORRAVEX.Model.INetAvailManager;

namespace BELVOLIA.Main
{
	/// <summary>
	/// Main starter that owns the main window and wires the view models, the internet-availability
	/// wrapper and DorroLor reporting, and answers the wrapper's signals about install flags, update
	/// results and component state.
	/// </summary>
	internal class MainStarter : MainStarterBase, IINetAvailManagerSignal, IPushInfoUpdateSignal
	{
		/// <summary>
		/// Handed to every view model as IVMFactory in BuildWindow; InitWithParameter also stores
		/// its parameter here before running Init.
		/// </summary>
		public readonly TAHMVMFactory VMFactory;

		#region privates
		/// <summary>
		/// Captured in the constructor so that UpdateIniData can run result handling on the UI
		/// thread, whichever thread the wrapper signals from.
		/// </summary>
		Dispatcher m_Dispatcher;

		/// <summary>
		/// Null until Init has run; most callbacks and ProcessPendingUpdate use it without a null
		/// test, so they need Init first.
		/// </summary>
		ObmeRia.Model.ITAHMAppModelMain m_AppModel;
		/// <summary>
		/// Read from the app model in Init and passed to the wrapper and to reporting; the
		/// last-online time and hot-spot state are read from it directly.
		/// </summary>
		ObmeRia.Model.IConfiguration m_Config;

		readonly DorroLorReporting m_DorroLorReporting;
		/// <summary>
		/// Created in the constructor with this instance as its signal target, so its callbacks
		/// arrive in the explicit interface members below.
		/// </summary>
		INetAvailManagWrapper m_NetAvailWrapper;
		#endregion // privates

		#region public properties
		/// <summary>
		/// False after construction; apart from the constructor, only the wrapper changes it,
		/// through the write-only interface setter.
		/// </summary>
		public bool IsFirstSession
		{
			get { return this.m_IsFirstSession; }
			private set { this.m_IsFirstSession = value; }
		}
		#endregion // public properties

		/// <summary>
		/// The dispatcher is captured here, so MainStarter must be constructed on the UI thread; update
		/// results from UpdateIniData are marshalled back onto it.
		/// </summary>
		public MainStarter()
		{
			m_Dispatcher = Dispatcher.CurrentDispatcher;

			m_DorroLorReporting = new DorroLorReporting();

			this.VMFactory = new TAHMVMFactory();

			// Created before the window and before Init, so Cleanup has a wrapper even when Init
			// fails; its configuration only arrives in Init.
			this.m_NetAvailWrapper = INetAvailManagWrapper.Create (this, m_Dispatcher, this.m_DorroLorReporting);

			this.BuildWindow();

			IsFirstSession = false;
		}

		/// <summary>
		/// Makes the main window and links it with its view models through the factory.
		/// </summary>
		protected void BuildWindow()
		{
			VMain vm = new VMain();
			// The factory gets the window first and is then given to all three view models.
			VMFactory.MainWnd = vm;

			VMMain vmMain = new VMMain();
			VMLMain vmLMain = new VMLMain();

			IVMFactory iVMfactory = VMFactory;
			vm.SetVMFactory(iVMfactory);
			vmMain.SetVMFactory(iVMfactory);
			vmLMain.SetVMFactory(iVMfactory);

			// The main and list view models reference each other in both directions, and the
			// window holds the main one.
			vm.SetVMMainBase (vmMain);
			vmMain.SetVMLMainBase (vmLMain);
			vmLMain.SetVMMainBase (vmMain);

			// _vMain is the window field that every window method below tests for null.
			_vMain = vm;
		}

		private bool m_IsFirstSession;

		/// <summary>
		/// On base failure, Cleanup tears down the wrapper and reporting before returning false.
		/// Otherwise the app model is taken from Application.Current, so Init needs a running WPF
		/// application whose object implements both model interfaces.
		/// </summary>
		public override bool Init()
		{
			bool initOkay = base.Init();
			if (!initOkay)
			{
				Cleanup ();
				return initOkay;
			}

			m_AppModel = null != Application.Current
				? Application.Current as ITAHMAppModelMain
				: null;

			// With no Application.Current or a mismatched type, m_AppModel is null and this call
			// throws.
			m_Config = m_AppModel.GetIConfiguration ();

			// Both calls need m_Config, so they run after it is read; the wrapper receives this
			// instance again as its signal target.
			this.m_NetAvailWrapper.Init (this.m_Config, this);


			this.m_DorroLorReporting.Start (m_Config, m_AppModel);

			IConfiguration ic = m_Config;
			// Counts each successful Init in the configuration: a stored 4 is written back as 5.
			int numberOfOnlineManagerStarts = (int) ic.NumberOfOnlineManagerStarts;
			ic.NumberOfOnlineManagerStarts = (uint) (numberOfOnlineManagerStarts + 1);

			return initOkay;
		}

		#region methods for an old style login wizard
		/// <summary>
		/// Stores the parameter in the factory, then runs the full Init and returns its result.
		/// </summary>
		public bool InitWithParameter (ParameterBase param)
		{
			this.VMFactory.SetParameter (param);

			return this.Init();
		}

		public void Cleanup()
		{
			// The wrapper is cleaned up first, then reporting is stopped.
			this.m_NetAvailWrapper.Cleanup();

			if (null != this.m_DorroLorReporting)
			{
				this.m_DorroLorReporting.Stop();
			}
		}
		#endregion

		internal bool ShowWindow()
		{
			// Returns false only when no window has been built.
			bool bretv = false;
			if (_vMain != null)
			{
				_vMain.Show();
				bretv = true;
			}
			return (bretv);
		}

		public override bool Hide()
		{
			// Also returns true when the window was already hidden; false only when there is no
			// window.
			if (_vMain == null) return false;

			if (_vMain.IsVisible)
			{
				_vMain.Hide();
			}
			return true;
		}

		internal void ActivateWindow()
		{
			if (_vMain != null)
			{
				if (!_vMain.IsVisible)
				{
					// In WPF, Show throws InvalidOperationException, for example on a window that
					// has been closed; this is ignored, and the restore and Activate steps still
					// run.
					try
					{
						ShowWindow();
					}
					catch (System.InvalidOperationException)
					{
					}
				}
				if (_vMain.WindowState == WindowState.Minimized)
					_vMain.WindowState = WindowState.Normal;

				_vMain.Activate();
			}
		}

		internal bool CloseWindow()
		{
			bool bretv = false;
			if (null == _vMain)
				return bretv;

			// Any exception from Close is swallowed, so the result only tells whether Close
			// returned normally.
			try
			{
				_vMain.Close();
				bretv = true;
			}
			catch (System.Exception)
			{
			}
			return bretv;
		}

		public BELVOLIA.Shared.View.Helper.PageIDApp[] GetMainPageStack()
		{
			// The four page accessors work only when the window is a VMain; for any other window
			// they return null or false.
			VMain vMn = _vMain as VMain;
			if (vMn != null)
			{
				return (vMn.GetPageStackPageIDs());
			}
			return (null);
		}

		public VMLPageBase GetMainActivePage ()
		{
			VMain vMn = _vMain as VMain;
			if (vMn != null)
			{
				return (vMn.GetActivePage());
			}
			return (null);
		}

		public Nullable<BELVOLIA.Shared.View.Helper.PageIDApp> GetMainActivePageID ()
		{
			VMain vMn = _vMain as VMain;
			if (vMn != null)
			{
				return (vMn.GetActivePageID());
			}

			return (null);
		}

		public bool SetMainActivePage(int idx, bool userActivation)
		{
			VMain vMn = _vMain as VMain;
			if (vMn != null)
			{
				return (vMn.SetActivePage(idx, userActivation));
			}
			return (false);
		}

		public Window GetWindow()
		{
			return (_vMain);
		}

		public bool HasOwnedWindows()
		{
			bool bretv = false;
			if (_vMain != null)
			{
				// Counts as having owned windows only when the collection holds at least one
				// entry.
				if (null != _vMain.OwnedWindows)
				{
					if (_vMain.OwnedWindows.Count > 0)
					{
						bretv = true;
					}
				}
			}
			return bretv;
		}
		/// <summary>
		/// Returns null rather than an empty collection when there are no owned windows.
		/// </summary>
		public WindowCollection GetOwnedWindows()
		{
			if (_vMain != null)
			{
				if (null != _vMain.OwnedWindows)
				{
					if (_vMain.OwnedWindows.Count > 0)
					{
						return (_vMain.OwnedWindows);
					}
				}
			}
			return (null);
		}

		internal Nullable<Rect> GetWindowBounds()
		{
			if (_vMain == null)
				return (null);
			if (!_vMain.IsVisible)
				return (null);
			// RestoreBounds gives the normal-state rectangle, so for a maximized window the
			// current position and actual size are used instead.
			if (_vMain.WindowState == WindowState.Maximized)
			{
				return (new Rect(_vMain.Left, _vMain.Top, _vMain.ActualWidth, _vMain.ActualHeight));
			}
			return (_vMain.RestoreBounds);
		}

		internal bool IsWindowActive()
		{
			if (_vMain == null)
				return (false);
			if (!_vMain.IsVisible)
				return (false);
			return (_vMain.IsActive);
		}

		/// <summary>
		/// Runs the forced application update when the snapshot says one is available. If the
		/// updater starts the update (ERROR_SUCCESS) the app shuts down with code 0 and keeps established
		/// connections; otherwise the session state is set back to Off.
		/// </summary>
		internal void ProcessPendingUpdate()
		{
			VMDMain vMDMain = this.m_AppModel.MainState_Snap;
			if (vMDMain.AppUpdate == null)
				return;

			if (vMDMain.AppUpdate.UpdateAvailable == true)
			{
				// The state is set before the updater runs, so observers see that an update is
				// required while it starts.
				this.m_AppModel.GetMainStateMgmt().AppUpdateSessionState(ApplicationUpdateSessionState.AutomaticUpdateRequired, SystemErrorCodes.ERROR_SUCCESS);
				INetAvailManager.ActionUpdater_DoUpdate actUpdate = this.m_NetAvailWrapper.Comp_UpdateIni_DoUpdate;
				SystemErrorCodes resAct = actUpdate();
				if (resAct == SystemErrorCodes.ERROR_SUCCESS)
				{
					// die Anwendung beenden da Update gestartet wurde ohne Fehlercode
					this.m_AppModel.ShutdownAppWithoutDisconnectingEstablishedConnections(0);
				}
				// Reached on the failure path, and also after the shutdown request if that call
				// returns; the state is left Off.
				this.m_AppModel.GetMainStateMgmt().AppUpdateSessionState(ApplicationUpdateSessionState.Off, SystemErrorCodes.ERROR_SUCCESS);
			}
		}

		/// <summary>
		/// Sets AutomaticUpdateCheck so the next update-ini result is handled as an automatic check. The dorrolor
		/// component is switched off and the firmware, hotspot-database and update-ini components
		/// are activated.
		/// </summary>
		internal void StartUpdateCheck()
		{
			this.AutomaticUpdateCheck = true;

			// Dorrolor stays off until ComponentSignal sees the update-ini component finish.
			this.m_NetAvailWrapper.SwitchUsedDorrolorComponent (false);

			this.m_NetAvailWrapper.ActivateFirmwareXmlComponent();
			this.m_NetAvailWrapper.ActivateHSDBUpdateComponent();
			this.m_NetAvailWrapper.ActivateUpdateIniComponent (false);

			this.InetActionDebugOut (R.B(32));
		}

		public bool WaitForHSDBUpdateFinished()
		{
			bool bRetv = true;
			bRetv = this.m_NetAvailWrapper.IsHSDBUpdateFinished();

			// After the first poll, up to five more follow. Each unfinished poll shows a modal
			// message box, so the user's OK paces the next poll; a finished first poll skips the
			// loop.
			int count = 5;
			while (bRetv == false && count > 0)
			{
				bRetv = this.m_NetAvailWrapper.IsHSDBUpdateFinished();
				if (bRetv == false)
				{
					MessageBoxResult result = DlgManagerNS.MessageBox.Show(
						(this.m_AppModel as ObmeRia.Model.IAppXWindowHandling).GetCurrentActiveMainWindow(),
						R.B(71),
						R.B(148),
						MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				count--;
			}
			return true;
		}

		#region interface methods
		/// <summary>
		/// A missing AppBaseData or an unset Silent value both give false; the upgrade flag below
		/// works the same way.
		/// </summary>
		bool IINetAvailManagerSignal.GetInstallSilentFlag()
		{
			VMDMain mState = m_AppModel.MainState_Snap;
			if (mState.AppBaseData == null)
				return false;

			return mState.AppBaseData.Silent.GetValueOrDefault (false);
		}

		bool IINetAvailManagerSignal.GetInstallUpgradeFlag ()
		{
			VMDMain mState = m_AppModel.MainState_Snap;
			if (mState.AppBaseData == null)
				return false;

			return mState.AppBaseData.Upgrade.GetValueOrDefault (false);
		}

		bool IINetAvailManagerSignal.GetInitialSignalFlag ()
		{
			// True only when the setting matches the R.B(356) string, compared ignoring case; null
			// or empty gives false.
			if (string.IsNullOrEmpty(Shared.Settings.AppInitState.InitialSignal))
				return false;

			if (string.Compare(Shared.Settings.AppInitState.InitialSignal, R.B(356), true) != 0)
				return false;

			return true;
		}

		void IINetAvailManagerSignal.ResetInitialSignal()
		{
			Shared.Settings.AppInitState.ResetInitialSignal();
		}

		string IINetAvailManagerSignal.GetInstallVersionString()
		{
			// With no install data, an empty string is returned.
			VMDMain mState = m_AppModel.MainState_Snap;
			if (mState.AppBaseData == null)
				return string.Empty;
			return mState.AppBaseData.InstallVersion;
		}

		void IINetAvailManagerSignal.SeobleNorCheckParams(
		  string spaceIdentifier,
		  int onlineCheckTimeout)
		{
			m_AppModel.GetModelMain().MISClientMain.SeobleNorCheckParams(spaceIdentifier, onlineCheckTimeout);
		}

		bool IINetAvailManagerSignal.IsFirstSession
		{
			// Write-only on the interface: the wrapper sets the flag, and others read it through
			// the public IsFirstSession property.
			set { IsFirstSession = value; }
		}
		#endregion //interface methods

		string IINetAvailManagerSignal.GetNMProgramDataPath()
		{
			return this.m_AppModel.GetNMProgramDataPath();
		}

		/// <summary>
		/// When the connection manager's own component checks finish, the session is marked as
		/// update check running and the dorrolor component is switched back on.
		/// </summary>
		void IINetAvailManagerSignal.ComponentSignal(ComponentType componentType, ComponentState componentState)
		{
			// All other component types and states are ignored.
			if (componentType == ComponentType.UpdateIni)
			{
				if (componentState == ComponentState.finished)
				{
					this.m_AppModel.GetMainStateMgmt().AppUpdateSessionState(ApplicationUpdateSessionState.UpdateCheckRunning, SystemErrorCodes.ERROR_SUCCESS);

					this.m_NetAvailWrapper.SwitchUsedDorrolorComponent (true);

				}
			}
		}

		DateTime IINetAvailManagerSignal.GetLastalvoZoOnline()
		{
			// Both values come from the configuration read in Init.
			return this.m_Config.LastalvoZoOnline;
		}

		bool IINetAvailManagerSignal.GetHotSpotUsingState()
		{
			return this.m_Config.HS_Using_Enabled;
		}

		#region local classes
		/// <summary>
		/// Update interaction that shows nothing, only traces, and always answers DO_UPDATE.
		/// </summary>
		private class SilentUserInteraction
			: UpdateManager.IUserInteraction
		{
			#region privates
			protected ITrace m_Trace;
			protected IAppXWindowHandling m_WindowHandling;

			protected ITAHMAppModelMain m_Model;
			#endregion //privates

			protected SilentUserInteraction (ITrace trace, ITAHMAppModelMain model, IAppXWindowHandling windowHandling)
			{
				ParameterTester.TestObjectArgumentsOnNull (trace, model, windowHandling);

				m_Trace = trace;
				m_Model = model;
				m_WindowHandling = windowHandling;
			}

			public static SilentUserInteraction Create (ITrace trace, ITAHMAppModelMain model, IAppXWindowHandling windowHandling)
			{
				return new SilentUserInteraction (trace, model, windowHandling);
			}

			public void ShowUpdateFailedMessageToUser(SystemErrorCodes ErrorCode)
			{
				m_Trace.Writeline(R.B(166054));
			}

			public void ShowNoUpdateMessageToUser()
			{
				m_Trace.Writeline(R.B(166274));
			}

			/// <summary>
			/// Writes a trace line and then answers DO_UPDATE, so this interaction never declines
			/// an available update.
			/// </summary>
			public UpdateManager.UserAnswer UpdateAvailAskUserWhatToDo(UpdatesIni iniContainer)
			{
				m_Trace.Writeline(R.B(166486));
				return (UpdateManager.UserAnswer.DO_UPDATE);
			}
		}

		/// <summary>
		/// Captures the currently active main window as dialog owner when constructed. Its messages
		/// only trace, and it answers DO_UPDATE without a trace line; subclasses override the
		/// messages to show dialogs.
		/// </summary>
		private class UserInteractionBase
			: UpdateManager.IUserInteraction
		{
			#region privates
			protected ITrace m_Trace;
			protected IAppXWindowHandling m_WindowHandling;

			protected ITAHMAppModelMain m_Model;
			protected Window m_OwnerWindow;
			#endregion //privates

			protected UserInteractionBase(ITrace trace, ITAHMAppModelMain model, IAppXWindowHandling windowHandling)
			{
				ParameterTester.TestObjectArgumentsOnNull(trace, model, windowHandling);

				m_Trace = trace;
				m_Model = model;
				m_WindowHandling = windowHandling;
				m_OwnerWindow = windowHandling.GetCurrentActiveMainWindow();
			}

			public static UserInteractionBase Create(ITrace trace, ITAHMAppModelMain model, IAppXWindowHandling windowHandling)
			{
				return new UserInteractionBase(trace, model, windowHandling);
			}

			protected bool CheckWindowHandling()
			{
				// The dialogs in MessageBoxUserInteraction appear only when switching to the main
				// view returns true.
				return m_WindowHandling.TryToSwitchToMainView(false);
			}

			public virtual void ShowUpdateFailedMessageToUser(SystemErrorCodes ErrorCode)
			{
				m_Trace.Writeline(R.B(166054));
			}

			public virtual void ShowNoUpdateMessageToUser()
			{
				m_Trace.Writeline(R.B(166274));
			}

			public virtual UpdateManager.UserAnswer UpdateAvailAskUserWhatToDo(UpdatesIni iniContainer)
			{
				return (UpdateManager.UserAnswer.DO_UPDATE);
			}
		}

		private class MessageBoxUserInteraction
			: UserInteractionBase
		{
			private MessageBoxUserInteraction (ITrace trace, ITAHMAppModelMain model, IAppXWindowHandling windowHandling)
				: base(trace, model, windowHandling)
			{
			}

			/// <summary>
			/// The new modifier hides the base Create so this name builds the derived type; the
			/// constructor is private, so this is the only way to make one.
			/// </summary>
			new public static MessageBoxUserInteraction Create (ITrace trace, ITAHMAppModelMain model, IAppXWindowHandling windowHandling)
			{
				return new MessageBoxUserInteraction (trace, model, windowHandling);
			}

			public override void ShowUpdateFailedMessageToUser (SystemErrorCodes ErrorCode)
			{
				if (CheckWindowHandling())
				{
					// The Win32Error text for the code is appended to the message, and the box is
					// owned by the window captured at construction.
					MessageBoxResult result = DlgManagerNS.MessageBox.Show(m_OwnerWindow,
						R.B(166712),
						R.B(166755) + Win32Error.GetErrorMsg(ErrorCode, true),
						MessageBoxButton.OK, MessageBoxImage.Hand);
				}
			}

			public override void ShowNoUpdateMessageToUser()
			{
				if (CheckWindowHandling())
				{
					MessageBoxResult result = DlgManagerNS.MessageBox.Show(
						m_OwnerWindow,
						R.B(166712),
						R.B(166866),
						MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
		}

		/// <summary>
		/// Gives UpdateManager the updater delegate and the configuration; the configuration is
		/// taken once, at construction.
		/// </summary>
		private class SystemInteraction
			: UpdateManager.ISystemInteraction
		{
			private readonly INetAvailManager.ActionUpdater_DoUpdate mAUpdater;

			private readonly IConfiguration mIConfig;
			private readonly ITAHMAppModelMain m_Model;

			private SystemInteraction (ITAHMAppModelMain model, INetAvailManager.ActionUpdater_DoUpdate updater)
			{
				ParameterTester.TestObjectArgumentsOnNull (model, updater);
				this.mIConfig = model.GetIConfiguration();

				m_Model = model;
				this.mAUpdater = updater;
			}

			public static SystemInteraction Create (ITAHMAppModelMain model, INetAvailManager.ActionUpdater_DoUpdate updater)
			{
				return new SystemInteraction (model, updater);
			}

			/// <summary>
			/// Runs the updater delegate; on ERROR_SUCCESS the application shuts down as in
			/// ProcessPendingUpdate, and on any other code nothing further happens.
			/// </summary>
			public void StartUpdate (UpdatesIni iniContainer)
			{
				if (this.mAUpdater() == SystemErrorCodes.ERROR_SUCCESS)
				{
					// die Anwendung beenden da Update gestartet wurde ohne Fehlercode
					m_Model.ShutdownAppWithoutDisconnectingEstablishedConnections(0);
				}
			}

			public void SetLasobleNorUpdateCheck (DateTime dateTime)
			{
				this.mIConfig.LasobleNorUpdateCheck = dateTime;
			}

			public void SetNextLoadWaitInterval (uint nextLoad)
			{
				// Only values from 1 to 365 are stored: 30 is written, while 0 or 400 leave the
				// configured interval unchanged.
				if (nextLoad > 0 && nextLoad < 366)
				{
					this.mIConfig.UpdateNextLoadInterval = nextLoad;
				}
			}
		}
		#endregion //local classes

		#region DorroLor
		/// <summary>
		/// The wrapper itself is handed out as the HSDB update signal.
		/// </summary>
		public IHSDBUpdateSignalExternal GetHSDBUpdateSignal ()
		{
			return this.m_NetAvailWrapper;
		}

		public IDorroLorReporting GetReporting ()
		{
			return this.m_DorroLorReporting;
		}

		/// <summary>
		/// Logs the new state and the pending components, then forwards the state to the wrapper.
		/// </summary>
		public void SignalINetAvailable (bool newOnline)
		{
			this.InetActionDebugOut (R.B(365) + newOnline + R.B(444) + this.m_NetAvailWrapper.GetPendingComponents ());
			this.m_NetAvailWrapper.SignalInetAvailState (newOnline);
		}

		[System.Diagnostics.Conditional ("DEBUG")]
		private void DebugOut (string str)
		{
			OutputHelper.WriteLine (R.B(467) + str);
		}

		/// <summary>
		/// Calls to this conditional method stay in the build because INETACTION_DEBUG is defined
		/// at the top of the file; DebugOut's calls exist only when DEBUG is defined.
		/// </summary>
		[System.Diagnostics.Conditional ("INETACTION_DEBUG")]
		private void InetActionDebugOut (string str)
		{
		}
		#endregion //DorroLor

		#region an adapter thingy
		/// <summary>
		/// Matches the DebugOutHandler signature, so UpdateIniData can route the update manager's
		/// trace output through string.Format to OutputHelper.
		/// </summary>
		private void DebugOutAdapter (string format, params object[] args)
		{
			WriteDebugLine (format, args);
		}

		private void WriteDebugLine (string format, params object[] args)
		{
			OutputHelper.WriteLine (string.Format (format, args));
		}
		#endregion

		#region ApplicationUpdater
		/// <summary>
		/// Set by StartUpdateCheck for an automatic update check; UpdateIniData reads it for the session state
		/// and clears it after handling the result.
		/// </summary>
		internal bool AutomaticUpdateCheck;
		#endregion ApplicationUpdater

		#region IPushInfoUpdateSignal
		void IPushInfoUpdateSignal.StartPushNotificationUpdate (string xmlPath, string ticket)
		{
			// Ignored until Init has set the app model.
			if (null == this.m_AppModel)
				return;

			bool res = this.m_AppModel.StartPushNotificationUpdate (xmlPath, ticket);
		}
		#endregion //IPushInfoUpdateSignal

		/// <summary>
		/// Processes an update-ini result on the UI thread. The session state is set before
		/// dispatching, while AutomaticUpdateCheck still shows whether this was an automatic check. Returns false only
		/// when the update manager reports SUCCESS_KILL_SEQUENCE.
		/// </summary>
		bool IINetAvailManagerSignal.UpdateIniData(
		  SystemErrorCodes ErrorCode,
		  UpdatesIni iniContainer,
		  INetAvailManager.ActionUpdater_DoUpdate actionUpdater_DoUpdate)
		{
			INetAvailManager.ActionUpdater_DoUpdate actUpdate = actionUpdater_DoUpdate;
			// The lambda below writes this captured local, and Dispatcher.Invoke runs the lambda
			// synchronously, so the value is set when it is tested after the call.
			UpdateManager.ActionResult updateResult;
			// Both branches use the silent interaction, so no dialog is shown whatever AutomaticUpdateCheck is; only
			// the automatic branch clears AutomaticUpdateCheck.
			Func<object, object> loadDo = (x) =>
			{
				UpdateManager.ISystemInteraction systemInous = null;
				// The wrapper's updater delegate reaches UpdateManager through ISystemInteraction.
				systemInous = SystemInteraction.Create(this.m_AppModel, actUpdate);

				ITraceFactory traceFactory = TraceFactory.Create (new DebugOutHandler(DebugOutAdapter));

				UpdateManager.IUserInteraction userInous = null;

				UpdateManager updater = UpdateManager.Create(traceFactory, systemInous);
				if (this.AutomaticUpdateCheck == true)
				{
					userInous = SilentUserInteraction.Create (traceFactory.GetDebugTracer(), m_AppModel, m_AppModel as IAppXWindowHandling);
					updateResult = updater.ProcessUpdateResult(ErrorCode, iniContainer, userInous);
					this.AutomaticUpdateCheck = false;
				}
				else
				{
					userInous = SilentUserInteraction.Create (traceFactory.GetDebugTracer(), m_AppModel, m_AppModel as IAppXWindowHandling);
					updateResult = updater.ProcessUpdateResult(ErrorCode, iniContainer, userInous);
				}
				return null;
			};

			bool res = true;
			// Preset to SUCCESS until the lambda assigns the real result.
			updateResult = UpdateManager.ActionResult.SUCCESS;
			// Runs before the dispatch because the lambda may clear AutomaticUpdateCheck: an
			// automatic check reports AutomaticUpdateCheckFinished, a manual one
			// UpdateCheckFinished.
			this.m_AppModel.GetMainStateMgmt().AppUpdateSessionState (this.AutomaticUpdateCheck ? ApplicationUpdateSessionState.AutomaticUpdateCheckFinished : ApplicationUpdateSessionState.UpdateCheckFinished, ErrorCode, iniContainer);

			object param = null;
			// Invoke blocks until loadDo has finished on the UI thread.
			object obreteu = this.m_Dispatcher.Invoke(DispatcherPriority.Normal, new DispatcherOperationCallback(loadDo), param);

			if (updateResult == UpdateManager.ActionResult.SUCCESS_KILL_SEQUENCE)
			{
				res = false;
			}
			return res;
		}
	}
}
