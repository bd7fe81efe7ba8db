/*
 * Holds one lazily created view-model factory; the first read of ViewModelFactory builds it and
 * loads its resources.
 */
namespace WizConnectionNS.Shared.MView
{
    //Abhängigkeitsauflösung über VM-Factory
    internal class WizConnectionVMStatic
    {
        public static WizConnectionVMFactory ViewModelFactory
        {
            get
            {
                // Construction and ReadResourceDLL both run inside the lock, so concurrent first
                // reads wait instead of creating a second factory.
                lock (padlock)
                {
                    if (_viewModelFactory == null)
                    {
                        _viewModelFactory = new WizConnectionVMFactory();
                        _viewModelFactory.ReadResourceDLL();
                    }
                    return _viewModelFactory;
                }
            }
        }
        static WizConnectionVMFactory _viewModelFactory = null;
        static readonly object padlock = new object();
    }
}
