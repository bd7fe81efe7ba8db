using System.Windows;

namespace WizFWUpdateNS.Shared.MView
{
    /// <summary>
    /// Static class to access ViewModelFactory, static initialize of the first access.
    /// due to multithreading problem: padlock was introduced.
    /// </summary>
    internal class WizFWUpdateVMStatic
	{
		private static WizFWUpdateVMFactory _viewModelFactory = null;
		/// <summary>
		/// One lock for all threads, so the first access creates the factory and reads its
		/// resources exactly once.
		/// </summary>
		static readonly object padlock = new object();  // to avoid multithreading problem

		/// <summary>
		/// Accesses the singleton instance of the view model manager instance.
		/// </summary>
		public static WizFWUpdateVMFactory ViewModelFactory
		{
			get
			{
				lock (padlock)
				{
					if (_viewModelFactory == null)					
					{
						_viewModelFactory = new WizFWUpdateVMFactory();
						// Resources are read while the lock is still held, so no caller gets the
						// factory before its LanguageResourceManager exists.
						_viewModelFactory.ReadResourceDLL();
					}
					return _viewModelFactory; 
				}
			}
		}
	}
}
