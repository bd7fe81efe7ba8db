using System;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

namespace ObmeRia.MView.BaseClasses
{
	/// <summary>
	/// View model of a main window. It hands page changes and close requests of the page logic on
	/// to the window (VMainBase) through its two events.
	/// </summary>
	public class VMMainBase
	{
		protected VMLMainBase _vmlMain;
		protected IVMFactory _ivmFactory;

		/// <summary>
		/// Raised to show a page; the window sets ErrorCode to 0 when it has shown it.
		/// </summary>
		public event EventHandler<ChangeContentEventArgs> ChangeViewContent;

		/// <summary>
		/// Raised to close, minimize etc. the window.
		/// </summary>
		public event EventHandler<CustomEventArgs<WindowControlID>> ChangeWindowState;

		/// <summary>
		/// How the wizard or dialog was closed, set by Cleanup; the starters read it afterwards.
		/// </summary>
		public WizResultContainer ResultContainer { get; } = new WizResultContainer();

		public virtual void SetVMFactory( IVMFactory ivmFactory )
		{
			_ivmFactory = ivmFactory;
		}

		public virtual void SetVMLMainBase( VMLMainBase vmlMain )
		{
			_vmlMain = vmlMain;
		}

		/// <summary>
		/// The page logic, which carries out the commands of the window.
		/// </summary>
		internal VMLMainBase VMLMain
		{
			get { return _vmlMain; }
		}

		/// <summary>
		/// Starts the page logic, which shows the first page.
		/// </summary>
		public virtual bool Init()
		{
			return _vmlMain != null && _vmlMain.Init();
		}

		/// <summary>
		/// True when a window showed the page of newPage with the view model vm.
		/// </summary>
		public virtual bool OnRealizePageView( VMLPageBase newPage, VMPageBase vm )
		{
			if ( newPage == null || newPage.ID == null )
				return false;
			ChangeContentEventArgs e = new ChangeContentEventArgs( newPage.ID );
			e.VM = vm;
			e.ErrorCode = 1;
			EventHandler<ChangeContentEventArgs> handler = ChangeViewContent;
			if ( handler != null )
				handler( this, e );
			return e.ErrorCode == 0;
		}

		/// <summary>
		/// Asks the window for a state change; true when the window handled it with ErrorCode 0.
		/// </summary>
		protected bool ChangeWindow( WindowControlID id )
		{
			CustomEventArgs<WindowControlID> e = new CustomEventArgs<WindowControlID>( id );
			EventHandler<CustomEventArgs<WindowControlID>> handler = ChangeWindowState;
			if ( handler != null )
				handler( this, e );
			return e.ErrorCode == 0;
		}

		/// <summary>
		/// The wizard or dialog is done: the result is kept, the window closes.
		/// </summary>
		public virtual void Cleanup( WizCloseState closedState )
		{
			ResultContainer.ClosedState = closedState;
			ChangeWindow( WindowControlID.Close );
		}
	}
}
