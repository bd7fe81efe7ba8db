/*
 * Runs an update check as a scheduled component, wrapping a single lazily created Update object
 * that is guarded by one lock. When started, it runs a check only if one is pending, and it can
 * first ask the updater whether the check interval is due. It then starts an asynchronous version
 * check and activates the dependent components. The result comes back through CheckUpdateResult,
 * which passes the ini data on and reports to the context whether to reschedule. Clear stops and
 * drops the updater, and the next access creates a fresh one.
 */
using System.Windows;

using Fendavel.MSystemHlp.NMUpdate;
using static Fendavel.MSystemHlp.NMUpdate.InstallAware;
using Fendavel.MSystemHlp.OS;

using LORRAVEX.Model.INetAvailManager.Components;

namespace LORRAVEX.Model.INetAvailManager
{
	class UpdateIniComp : ComponentBase, IComponent, IUpdateSignal
	{
		#region Intializers
		readonly IUpdateIniSignal _iUpdateIniSignal;
		readonly IINetAvailManagerSignal _iINetAvailManagerSignal;
        readonly IUpdateConfig _configUpdate;
		/// <summary>
		/// Pending flag returned by IsPending; each Start clears it.
		/// </summary>
		bool isUpdateCheck;
		/// <summary>
		/// When true, Start first asks Updater.CheckUpdateInterval whether a check is due before
		/// starting one.
		/// </summary>
		bool nextLoadCheck;
		#endregion

		#region Constructor
		internal static UpdateIniComp Create(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal, IUpdateConfig configUpdate, IUpdateIniSignal iUpdateIniSignal)
		{
			return new UpdateIniComp(context, iINetAvailManagerSignal, configUpdate, iUpdateIniSignal);
		}

		/// <summary>
		/// Guards creation, replacement and use of _Updater; Monitor locks are reentrant, so the
		/// Updater getter's own lock nests inside the callers' locks.
		/// </summary>
		object _UpdaterLock = new object();
		private UpdateIniComp(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal, IUpdateConfig configUpdate, IUpdateIniSignal iUpdateIniSignal)
			: base(context, ComponentType.UpdateIni)
		{
			this._iINetAvailManagerSignal = iINetAvailManagerSignal;
			this._configUpdate = configUpdate;
			this._iUpdateIniSignal = iUpdateIniSignal;
		}
		#endregion

		bool IComponent.IsPending()
		{
			return this.Check;
		}

		#region Setters and Getters
		internal bool Check
		{
			get { return this.isUpdateCheck; }
			set { this.isUpdateCheck = value; }
		}

		internal bool NextLoadCheck
		{
			get { return this.nextLoadCheck; }
			set { this.nextLoadCheck = value; }
		}

		private Update _Updater;
		#endregion

		#region Methods
		/// <summary>
		/// The returned value means "reschedule": true when no check was started.
		/// </summary>
		bool IComponent.Start()
		{
			return SignalOnline4UpdateCheck();
		}

		void IComponent.Clear()
		{
			DebugOutINETACTION(">>Clear ");
			lock (_UpdaterLock)
			{
				Updater = null;
			}
			DebugOutINETACTION("<<Clear ");
		}

		/// <summary>
		/// User-triggered path: it sets the dialog parent and passes false as the last argument,
		/// where the scheduled path passes true.
		/// </summary>
		internal void VersionCheck(string installedVersion, Window parent)
		{
			DebugOutINETACTION(">>User4UpdateCheck ");
			lock (_UpdaterLock)
			{
				_context.SignalComponentStarted(this);
				Updater.DlgParent = parent;
				Updater.StartVersionCheck(_configUpdate, _iINetAvailManagerSignal.GetInstallVersionString(), false);
			}
			DebugOutINETACTION("<<User4UpdateCheck ");
		}

		internal SystemErrorCodes DoUpdate()
		{
			DebugOutINETACTION(">>DoUpdate ");

            SystemErrorCodes rc;
			lock (_UpdaterLock)
			{
				rc = Updater.DoUpdate();
			}

			DebugOutINETACTION("<<DoUpdate ");
			return rc;
		}

		/// <summary>
		/// Created on first read and started with this component as its callback, so results arrive
		/// in CheckUpdateResult; assigning null stops and discards it, while assigning any non-null
		/// value does nothing.
		/// </summary>
		private Update Updater
		{
			get
			{
				lock (_UpdaterLock)
				{
					if (_Updater == null)
					{
						DebugOutINETACTION(">>new Update Start");
						_Updater = new Update();
						_Updater.Start(this);
						DebugOutINETACTION("<<new Update Start");
					}
				}
				return _Updater;
			}
			set
			{
				lock (_UpdaterLock)
				{
					if ((value == null) && (_Updater != null))
					{
						DebugOutINETACTION(">>Update Stop, dispose");
						_Updater.Stop();
						_Updater = null;
						DebugOutINETACTION("<<Update Stop, dispose");
					}
				}
			}
		}

		/// <summary>
		/// Example: with a check pending, nextLoadCheck true and CheckUpdateInterval returning
		/// false, nothing starts and the result is true; with no check pending the result is also
		/// true.
		/// </summary>
		private bool SignalOnline4UpdateCheck()
		{
			bool reschedule = false;
			DebugOutINETACTION(">> SignalOnline4UpdateCheck pending? " + this.isUpdateCheck);
			if (this.isUpdateCheck)
			{
				bool check = true;
				this.isUpdateCheck = false;
				if (this.nextLoadCheck)
				{
					DebugOutINETACTION(">>SignalOnline4UpdateCheck CheckUpdateInterval");
					lock (_UpdaterLock)
					{
						check = this.Updater.CheckUpdateInterval(_configUpdate, this._iINetAvailManagerSignal.GetInstallVersionString());
					}
					DebugOutINETACTION("<<SignalOnline4UpdateCheck CheckUpdateInterval");
				}
				if (!check)
				{
					this.isUpdateCheck = false;
					reschedule = true;
				}
				else
				{
					_context.SignalComponentStarted(this);
					this.Updater.StartVersionCheck(_configUpdate, _iINetAvailManagerSignal.GetInstallVersionString(), true);
					// Dependent components are activated as soon as the check starts, without
					// waiting for its result.
					this._iUpdateIniSignal.ActivateDependentComponents();
                    reschedule = false;
                }
				DebugOutINETACTION("<< SignalOnline4UpdateCheck ");
			}
			else
			{
				this.isUpdateCheck = false;
				reschedule = true;
			}
			return reschedule;
		}

		#endregion

		/// <summary>
		/// A null args passes a null container to UpdateIniData; its return value becomes the
		/// reschedule flag, given after the component is marked ended.
		/// </summary>
		void IUpdateSignal.CheckUpdateResult(SystemErrorCodes rc, UpdateCheckResultEventArgs args)
		{
			if ((args != null) && (args.IniContainer != null))
			{
				DebugOutINETACTION(">> CheckUpdateResult (" + rc.ToString() + ", " + args.IniContainer.UpdateAvailable + ", " + args.IniContainer.OnlineManagerUpdateVersion + ", " + args.IniContainer.NextLoad + " )");
			}
			else
			{
				DebugOutINETACTION(">> CheckUpdateResult (" + rc.ToString() + ", IniContainer = null");
			}
			bool reschedule = _iUpdateIniSignal.UpdateIniData(rc, args != null ? args.IniContainer : null);
			_context.SignalComponentEnded(this);
			_context.SignalFinishedAction(reschedule, this);
			DebugOutINETACTION("<< CheckUpdateResult ");
		}
	}
}
