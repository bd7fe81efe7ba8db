using System.Diagnostics;

namespace ObmeRia.MView.BaseClasses
{
	/// <summary>
	/// View model of a page. The page manager links it to the page logic (VML) on OnInitPage, so a
	/// command of the view reaches its VML through GetVML.
	/// </summary>
	public class VMPageBase
	{
		private VMLPageBase _vml;

		public virtual void SetVML( VMLPageBase vml )
		{
			_vml = vml;
		}

		public VMLPageBase GetVML()
		{
			return _vml;
		}

		/// <summary>
		/// Handler of the Loaded event of the page's view (the main program's VML_OM2b_FullPageBase): hands on to the linked VML.
		/// </summary>
		public void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			if (_vml != null)
				_vml.OnLoaded();
		}

		/// <summary>
		/// Null outside debug builds when no VML of that type is linked.
		/// </summary>
		public T GetVML<T>() where T : VMLPageBase
		{
			T t = _vml as T;
			Debug.Assert( t != null );
			return t;
		}

		/// <summary>
		/// Called by the VML before its page is hidden; pages with running animations stop them.
		/// </summary>
		public virtual void StopAnimations()
		{
		}
	}
}
