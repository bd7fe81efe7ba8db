using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using ObmeRia.View.Helper;
using System.Windows.Threading;

namespace ObmeRia.MView.BaseClasses
{
	/// <summary>
	/// Local reference to a page of a frame
	/// </summary>
	public class VMLPageBase : VMLPage2ManagWrapper
	{
		/// <summary>
		/// Callback run on each IsClosingBlocked query while closing is blocked; cleared by
		/// FreeClosing.
		/// </summary>
		private OnIsClosingBlocked _isClos;
		private bool _blockWindowClose;
		private VMPageBase _vm;
		protected Dispatcher _guiDispatcher;

		public ParameterBase _param;

		/// <summary>
		/// The callback is told the current state before it is returned, and it runs on every
		/// query.
		/// </summary>
		public bool IsClosingBlocked()
		{
			if ( _isClos != null )
				_isClos( _blockWindowClose );
			return _blockWindowClose;
		}
		/// <summary>
		/// Replaces any earlier callback; only one can be registered at a time.
		/// </summary>
		public void BlockClosing( OnIsClosingBlocked isClos )
		{
			_isClos = isClos;
			_blockWindowClose = true;
		}
		public void FreeClosing()
		{
			_isClos = null;
			_blockWindowClose = false;
		}

		/// <summary>
		/// establish link between the page and the page manager specific code
		/// </summary>
		public VMLPageBase()
		{
			// Captures the dispatcher of the creating thread, so pages must be built on the GUI
			// thread for this to be the GUI dispatcher.
			_guiDispatcher = Dispatcher.CurrentDispatcher;
		}

		public virtual void SetParam( ParameterBase param )
		{
			_param = param;
		}

		/// <summary>
		/// Returns null in release builds when the parameter is missing or of another type; only
		/// debug builds assert.
		/// </summary>
		public T GetParam<T>() where T : ParameterBase
		{
			T t = _param as T;
			System.Diagnostics.Debug.Assert( t != null );   // debug assert if cast fails (wrong type, null etc)
			return t;
		}

		#region item-DP locale variables (will be in base class)

		private int? _ID;
		public int? ID
		{
			[DebuggerNonUserCode]
			set { _ID = value; }
			[DebuggerNonUserCode]
			get { return _ID; }
		}

		private string _Name = "?";
		public string Name
		{
			[DebuggerNonUserCode]
			set { _Name = value; }
			[DebuggerNonUserCode]
			get { return _Name; }
		}

		private string _ShortName = "?";
		public string ShortName
		{
			[DebuggerNonUserCode]
			set { _ShortName = value; }
			[DebuggerNonUserCode]
			get { return _ShortName; }
		}

		private string _LinkName = "?";
		public string LinkName
		{
			[DebuggerNonUserCode]
			set { _LinkName = value; }
			[DebuggerNonUserCode]
			get { return _LinkName; }
		}

		private bool _bOnInitCalled = false;
		public bool InitCalled
		{
			[DebuggerNonUserCode]
			set { _bOnInitCalled = value; }
			[DebuggerNonUserCode]
			get { return _bOnInitCalled; }
		}

		private bool _IsModified = false;
		public bool IsModified
		{
			[DebuggerNonUserCode]
			set { _IsModified = value; }
			[DebuggerNonUserCode]
			get { return _IsModified; }
		}

		/// <summary>
		/// Titeltext für Wizard-Statusleiste
		/// </summary>
		private string _PageStackTitle = "";
		public string PageStackTitle
		{
			[DebuggerNonUserCode]
			set { _PageStackTitle = value; }
			[DebuggerNonUserCode]
			get { return _PageStackTitle; }
		}
		/// <summary>
		/// Backbutton im NavTopframe (Handling: bevorzugt VMLPageManager)
		/// </summary>
		private bool? _PageTopNavigBackButtonEnabled;
		public bool? PageTopNavigBackButtonEnabled
		{
			set { _PageTopNavigBackButtonEnabled = value; }
			get { return _PageTopNavigBackButtonEnabled; }
		}
		#endregion

		public virtual void SetVM( VMPageBase vm )
		{
			// eine kurze Verbindung von der abgeleiteten Seite zur zugehörigen VM
			_vm = vm;
		}

		/// <summary>
		/// As with GetParam, a wrong or missing view model yields null outside debug builds.
		/// </summary>
		public T GetVM<T>() where T : VMPageBase
		{
			T t = _vm as T;
			System.Diagnostics.Debug.Assert( t != null );
			return t;
		}
		#region lacked calls into pagemanag (see, class ManagPersonal)

		/// <summary>
		/// this is the base page specific part init
		/// data which is not transfered on valid transition, soft resetted on entering the page, is inserted here
		/// </summary>
		public virtual void OnInitPage()
		{
			// Paired with OnCleanupPage, which resets the flag; overrides should call the base to
			// keep it accurate.
			InitCalled = true;
		}

		public virtual bool OnSetActive()
		{
			return true;
		}

		public virtual void OnShowPage()
		{
		}

        /// <summary>
        /// Overrides that skip the base call stop the manager's post-load notification.
        /// </summary>
        public virtual void OnLoaded()
        {
            PageCalledPostOnLoaded(this);
        }

		public virtual bool OnKillActive()
		{
			return true;
		}

		public virtual void OnHidePage()
		{
		}

		public virtual void OnCleanupPage()
		{
			InitCalled = false;
		}

		public virtual bool OnQueryIsModified()
		{
			// The manager variant in the wrapper does not consult this flag.
			return IsModified;

		}

		public virtual bool OnQueryCancel()
		{
			return true;
		}

		public virtual void OnCancel()
		{
		}

		public virtual bool OnApply()
		{
			return true;
		}

		public virtual void OnOK()
		{
		}

		public virtual bool OnNext()
		{
			return true;     // no act. = success
		}

		public virtual bool OnBack()
		{
			return true;		// ok, do nothing
		}

		public virtual bool OnFinish()
		{
			return true;     // no act. = success
		}

		public virtual void OnNotifyPage( Object payload )
		{
		}
		#endregion
		// nd of lacked calls into vm

		public delegate void OnIsClosingBlocked( bool isClosingBlocked );
	}
}
