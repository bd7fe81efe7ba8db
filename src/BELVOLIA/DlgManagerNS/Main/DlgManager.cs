/*
 * Builds and runs a page-based dialog window. The constructors create one DlgManagerVMFactory that
 * holds the caller's parameter. They also create a main view (the one passed in, or a new
 * VDlgManagerMain), a main view model and a VML main object. Each of these gets the same factory,
 * and they are linked to one another. Init copies window settings from the parameter into the main
 * view model before base.Init realizes the pages, and cleans up if that fails. Every Show and
 * ShowDialog override first applies the parameter's size and border settings to the view. Both
 * close paths close the window and then release the factory's parameter and window references.
 */
using System;
using System.Windows;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.MView.Helper.BaseClasses;
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Helper;


namespace DlgManagerNS.Main
{
	public class DlgManager : MainStarterBase
	{
		#region constructors

		

		/// <summary>
		/// Uses a new VDlgManagerMain as the window; the owner is handed to SetOwner at the end of
		/// initialization.
		/// </summary>
		public DlgManager(Window owner, DlgManagerParameter param)
		{
			InitializeFactoryAndMains(owner, param);
		}


			

		/// <summary>
		/// No owner is passed here, so InitializeFactoryAndMains calls SetOwner with null.
		/// </summary>
		public DlgManager(
			DlgManagerParameter param
			,VMainBase vMain)
		{
			// wenn das "Spezial-Main-View" von außen übergeben wird,
			// dann die Variable vorher setzen
			_vMain = vMain;
			
			InitializeFactoryAndMains(null, param);
		}

		
		#endregion construcors
		//************************************************************************************
			
		

		#region private members
		//***********************************************************************
		DlgManagerVMFactory _vmFactory;
		/// <summary>
		/// The main view model; Init writes the window settings into its bindable Value properties.
		/// </summary>
		VMDlgManagerMain _vmMain;
		#endregion member
		//***********************************************************************

		public DlgManagerParameter Parameter
		{
			get
			{
				// Read back through the factory rather than stored here, so it is only valid until
				// Cleanup; afterwards the factory holds null and this returns null.
				return _vmFactory.GetParameter() as DlgManagerParameter;
			} 
		}


		void InitializeFactoryAndMains(Window owner, DlgManagerParameter param)
		{
			

			
			#region Factory und Mains initialisisieren
			

			// Initialisierung des DlgManagerVMFactory-Objects
			// hier nur das Fenster setzen, ... 
			_vmFactory = new DlgManagerVMFactory();
			// The parameter goes into the factory first because every later Parameter read goes
			// through the factory.
			_vmFactory.SetParameter(param);
			
			// falls _vMain nicht vorher von aussen durch den anderen Konstruktor
			// gesetzt wurde
			if(_vMain == null)
			{
				_vMain = new VDlgManagerMain();
			}

			// The factory's CurrentWnd becomes this dialog's view, so GetWindow and
			// GetCurrentWindow on the factory return it.
			_vmFactory.CurrentWnd = _vMain;
			_vmMain = new VMDlgManagerMain();
			VMLDlgManagerMain vmlWzMain = new VMLDlgManagerMain();

			// das DialogFactory-Object wird dann verteilt
			// an das CurrentWnd, an den DlgManagerVMMain
			// und an den DlgManagerVMLMain

			IVMFactory ifac = _vmFactory;
			
			_vMain.SetVMFactory(ifac);
			_vmMain.SetVMFactory(ifac);
			vmlWzMain.SetVMFactory(ifac);

			// VM-Objects setzen und verteilen 
			_vMain.SetVMMainBase(_vmMain);
			// The VM main and the VML main are linked in both directions, so each can reach the
			// other.
			_vmMain.SetVMLMainBase(vmlWzMain);
			vmlWzMain.SetVMMainBase(_vmMain);
			#endregion Factory und Mains initialisisieren

			
			// Owner setzen (hier z.B. schon mal die Breite einstellen) ...
			SetOwner(owner);
		}


		public override bool Init()
		{
			// diese PropertyBinding ist OK, da kommt keine Routed-Event
			_vmMain.WindowTitle.Value = Parameter._windowTitle;
			_vmMain.ButtonBarVisibility.Value = Parameter._buttonBarVisibility;
			_vmMain.Topmost.Value = Parameter.Topmost;
			_vmMain.ShowInTaskbar.Value = Parameter.ShowInTaskbar;

			bool ret;

			// base.Init immer am Ende aufrufen ... dann werden die pages wirklich realisiert ....
			ret = base.Init();
			// On failure the references are released at once, so a dialog that failed to
			// initialize keeps no parameter or window reference.
			if(ret == false)
			{	// dann gleich alles freigeben ... 
				Cleanup();
			}
						return ret;
		}



		/// <summary>
		/// Reached from a failed Init, from both close paths and from DlgStarterBase.Cleanup;
		/// clearing Owner detaches the window from its owner window.
		/// </summary>
		public void Cleanup()
		{
			_vmFactory.Cleanup();
			DlgManagerVMStatic.ViewModelFactory.Cleanup();

			if(_vMain != null)
				_vMain.Owner = null;
	
		}


		public delegate bool delCloseSync();

		/// <summary>
		/// Needs an owner. GetClientAreaRect returns the client rectangle and its origin through
		/// p1, and the origin becomes top (p1.Y) and left (p1.X). Example: an origin of (100, 50)
		/// with an 800x600 area gives ShowDialog(50, 100, 800, 600).
		/// </summary>
		public bool ShowDialogFillingClientAreaOfOwner()
		{
			Point p1;
			Rect r = HelperWindow.GetClientAreaRect(_vMain.Owner, out p1);

			return ShowDialog(p1.Y, p1.X, r.Width, r.Height);
		}


		public override bool ShowDialog(double top, double left, double width, double height)
		{
			SetWndHeightWidthFromparameter();
			return base.ShowDialog(top, left, width, height);
		}

		public override bool ShowDialog(WindowStartupLocation windowStartupLocation)
		{
			SetWndHeightWidthFromparameter();
			return base.ShowDialog(windowStartupLocation);
		}

		public override bool ShowDialog()
		{
			SetWndHeightWidthFromparameter();
			return base.ShowDialog();
		}

		public override bool Show(WindowStartupLocation startuplocation, double top, double left)
		{
			SetWndHeightWidthFromparameter();
			return base.Show(startuplocation, top, left);
		}


		/// <summary>
		/// Only values the parameter actually holds override the window: a null Width, Height,
		/// MinWidth, MinHeight or BorderBrush leaves the view's current value, while SizeToContent
		/// is always copied. With the constructor defaults this sets SizeToContent to Manual, a
		/// 1-unit border and a light gray brush.
		/// </summary>
		internal void SetWndHeightWidthFromparameter()
		{
			if(Parameter.Width.HasValue)
				_vMain.Width = Parameter.Width.Value;
			if(Parameter.Height.HasValue)
				_vMain.Height = Parameter.Height.Value;

			_vMain.SizeToContent = Parameter.SizeToContent;
			
			if(Parameter.MinWidth.HasValue)
				_vMain.MinWidth = Parameter.MinWidth.Value;
			if(Parameter.MinHeight.HasValue)
				_vMain.MinHeight = Parameter.MinHeight.Value;

			if (Parameter.BorderBrush != null)
				_vMain.BorderBrush = Parameter.BorderBrush;
			if (Parameter.BorderThickness != null)
				_vMain.BorderThickness = Parameter.BorderThickness;
		}


		/// <summary>
		/// The work is queued on the view's dispatcher at Send priority, so it can be requested
		/// from another thread. Inside, the window closes, the references are released, and then
		/// that dispatcher is shut down, ending its message loop.
		/// </summary>
		internal void CloseAndCleanUp()
		{
			_vMain.Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Send,
					(System.Windows.Threading.DispatcherOperationCallback)delegate(object arg)
					{
						_vMain.Close();
						Cleanup();
						_vMain.Dispatcher.BeginInvokeShutdown(
							System.Windows.Threading.DispatcherPriority.Send);
						return null;
					},
					null);
		}

		/// <summary>
		/// Synchronous variant: Window.Close needs the window's own thread, and the dispatcher
		/// keeps running afterwards.
		/// </summary>
		internal void CloseSyncAndCleanup()
		{
			_vMain.Close();
			Cleanup();
		}

	}
}
