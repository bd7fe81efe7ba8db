using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView.Helper;

namespace BELVOLIA.Shared.MView
{
    /// <summary>
    /// Holds the single factory instance for the whole application.
    /// </summary>
    internal class TAHMVMStatic
    {
        #region TAHMVMFactory
        //"Liste" aller zugeordneten ViewModels
        private static TAHMVMFactory _viewModelFactory = null;
        //Lokal damit die Instanz geschützt wird vor THREAD-Parallelität
        private static readonly object padlock = new object();

        public static TAHMVMFactory ViewModelFactory
        {
            get
            {
                // The lock is held across creation and initialisation. Because of this, no thread
                // can see a factory whose language resources or design state are not yet set up.
                lock (padlock) //Safety-Lock by Threads
                {
                    if (_viewModelFactory == null) //Falls das Property noch nicht existiert wird es erstellt. 
                    {
                        _viewModelFactory = new TAHMVMFactory(); //Erschaffe neues Property
                        // The order matters here: resources are read before the state is created,
                        // and both run before the first caller receives the factory.
                        _viewModelFactory.ReadResourceDLL();
                        //Zum erstellen der statischen StateProperties, und zwecks Initialisieren von Datenprovider und Storage-Collection
                        //Properties erstellen
                        //Alle States anlegen

                        //Wird im Design benoetigt
                        _viewModelFactory.CreateStaticINetAvailabilityIndicatorState();
                    }
                    return _viewModelFactory; //Lese Bestehendes
                }
            }
        }
        #endregion TAHMVMFactory
    }
}
