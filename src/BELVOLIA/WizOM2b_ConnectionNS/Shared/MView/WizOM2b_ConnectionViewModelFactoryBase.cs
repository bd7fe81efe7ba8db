/*
 * Provides the view models and localized resources for the two wizard pages. The static accessor
 * creates one factory on first use and loads the language dictionaries before returning it.
 * GetOrCreateVMInstance then creates each page view model on demand and keeps it, while
 * GetVMInstance only returns what already exists. The markup extension lets XAML reach the factory
 * or a page view model, but only at design time, when the factory constructor has already created
 * both page view models.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.MView;
using System;
using System.Globalization;
using System.Windows.Markup;
using System.Windows;
using WizOM2b_ConnectionNS.Shared.View.Helper;


namespace WizOM2b_ConnectionNS.Shared.MView
{

    public class WizOM2b_ConnectionVMFactory : IVMFactory
    {
        private CultureInfo _currentLanguage;
        /// <summary>
        /// Assigning a culture equal to the current one does nothing; a different culture replaces
        /// it and reloads the dictionaries of the "WizOM2b_ConnectionLoc" set.
        /// </summary>
        public CultureInfo CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                if (value.Equals(_currentLanguage) == false)
                {
                    _currentLanguage = value;
                    LanguageResourceManager.ReadLanguageDicts(_currentLanguage, "WizOM2b_ConnectionLoc");
                }
            }
        }

        #region IVMFactory
        public Window CurrentWnd { get; set; }
        #endregion IVMFactory

        #region ITable

        public LanguageResourceManager<WizOM2b_ConnectionResourceContainer> LanguageResourceManager { get; private set; }
        
        #region vmCOmmon

        public Window GetCurrentWindow()
        {

            return CurrentWnd;
        }


        protected WizOM2b_ConnectionParameter Parameter { get; set; }
        public ParameterBase GetParameter()
        {
            return Parameter;
        }
        /// <summary>
        /// Takes the concrete parameter type, while GetParameter hands it out as ParameterBase.
        /// </summary>
        public void SetParameter(WizOM2b_ConnectionParameter value)
        {
            Parameter = value;
        }
        


        #endregion vmCOmmon
        #region Member der einzelnen Seiten-BL


        protected WizOM2b_ConnectionNS.PageWLAN_SSID.VMPageWLAN_SSID _PageWLAN_SSIDVMInstance { get; set; }
        
        protected WizOM2b_ConnectionNS.PageWLAN_Password.VMPageWLAN_Password _PageWLAN_PasswordVMInstance { get; set; }
        
        #endregion Member der einzelnen Seiten-BL
       


        /// <summary>
        /// At design time both page view models are created up front, because GetVMInstance, which
        /// the markup extension calls, never creates instances. At run time they are created
        /// lazily.
        /// </summary>
        internal WizOM2b_ConnectionVMFactory()
        {
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime == true)
            {
                
                _PageWLAN_SSIDVMInstance = new WizOM2b_ConnectionNS.PageWLAN_SSID.VMPageWLAN_SSID();
                _PageWLAN_PasswordVMInstance = new WizOM2b_ConnectionNS.PageWLAN_Password.VMPageWLAN_Password();
               
            }
        }
        public Window GetWindow()
        {
            
            return CurrentWnd;
        }
        public object GetOrCreateVMInstance(int pageID)
        {
            return GetOrCreateVMInstance((PageIDWizOM2b_Connection)pageID);
        }
        
        /// <summary>
        /// Returns the cached view model for a page and creates it on the first request, so later
        /// requests get the same instance. WinMain and any other ID return null.
        /// </summary>
        public object GetOrCreateVMInstance(PageIDWizOM2b_Connection pageID)
        {
            object returnValue = null;
            switch (pageID)
            {
                
                case PageIDWizOM2b_Connection.PageWLAN_SSID: //SSID
                    if (_PageWLAN_SSIDVMInstance == null)
                    {
                        _PageWLAN_SSIDVMInstance = new WizOM2b_ConnectionNS.PageWLAN_SSID.VMPageWLAN_SSID();
                    }
                    returnValue = _PageWLAN_SSIDVMInstance;
                    break;

                case PageIDWizOM2b_Connection.PageWLAN_Password: // WiFi-Passwort
                    if (_PageWLAN_PasswordVMInstance == null)
                    {
                        _PageWLAN_PasswordVMInstance = new WizOM2b_ConnectionNS.PageWLAN_Password.VMPageWLAN_Password();
                    }
                    returnValue = _PageWLAN_PasswordVMInstance;
                    break;


                case PageIDWizOM2b_Connection.WinMain:
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Unlike GetOrCreateVMInstance, this never creates anything. Outside design time it
        /// returns null for a page until GetOrCreateVMInstance has been called for it, and null for
        /// any other ID.
        /// </summary>
        public object GetVMInstance(int pageID)
        {
            return GetVMInstance((PageIDWizOM2b_Connection)pageID);
        }

        internal object GetVMInstance(PageIDWizOM2b_Connection PageID)
        {
            object returnValue = null;
            switch (PageID)
            {
                
                case PageIDWizOM2b_Connection.PageWLAN_SSID:
                    returnValue = _PageWLAN_SSIDVMInstance;
                    break;

                case PageIDWizOM2b_Connection.PageWLAN_Password:
                    returnValue = _PageWLAN_PasswordVMInstance;
                    break;


                case PageIDWizOM2b_Connection.nothing:
                    break;

            }
            return returnValue;
        }

        /// <summary>
        /// Only drops the window reference; the page view models and the parameter stay cached.
        /// </summary>
        internal void Cleanup()
        {
            CurrentWnd = null;
        }

        /// <summary>
        /// Resetting _currentLanguage to null makes the following "de" assignment differ from the
        /// stored value, so the setter always loads the German dictionaries here. For example, a
        /// second call of this method loads them again into the new manager. At design time no
        /// culture is set and no dictionaries are loaded.
        /// </summary>
        public void ReadResourceDLL()
        {
            LanguageResourceManager = new LanguageResourceManager<WizOM2b_ConnectionResourceContainer>();
            _currentLanguage = null;
            if (!ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                CurrentLanguage = new System.Globalization.CultureInfo("de", false);
            }
        }
        #endregion ITable
    } // end class WizOM2b_ConnectionVMFactory

    class WizOM2b_ConnectionVMStatic
    {
        static WizOM2b_ConnectionVMFactory _viewModelFactory = null;

        /// <summary>
        /// Currently using a simple singleton + locking.
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        ///  Most imppartand entry point for all Pages WizOM2b_Connection 
        /// </summary>
        public static WizOM2b_ConnectionVMFactory ViewModelFactory
        {

            get
            {
                // The lock makes concurrent first accesses create and initialise a single factory.
                // ReadResourceDLL runs inside it, so no caller gets a factory whose
                // LanguageResourceManager is still unset.
                lock (padlock)
                {
                    if (_viewModelFactory == null)
                    {
                        _viewModelFactory = new WizOM2b_ConnectionVMFactory();
                        _viewModelFactory.ReadResourceDLL();
                    }
                    return _viewModelFactory;
                }
            }
        }
    } // Class Factory

    /// <summary>
    /// XAML-Markup Extension, die dem Source des Bindings am ehesten entspricht.
    /// - VMFactory
    /// - VMPages
    /// - bzw. ggf eigene ...
    /// </summary>
    class WizOM2b_ConnectionVMFactoryExt : MarkupExtension
    {
        /// <summary>
        /// Soll eine einzelne VM-Instanz geholt werden, wird hier der vorher definierte Lookup-Schluessel eingetragen.
        /// Ist der Schlüssel null, wird die komplette VMFactory ohne Nutzung einer Instanz geholt.
        /// </summary>
        public PageIDWizOM2b_Connection? PageID { get; set; }
        public WizOM2b_ConnectionVMFactoryExt()
        {
        }
        /// <summary>
        /// At design time, an unset PageID yields the factory itself and a set PageID yields the
        /// matching page view model via GetVMInstance. At run time it returns null, and the pages
        /// set their DataContext in their constructors instead.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {

            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime == true)
            {

                if (PageID == null) return WizOM2b_ConnectionVMStatic.ViewModelFactory;

                return WizOM2b_ConnectionVMStatic.ViewModelFactory.GetVMInstance((PageIDWizOM2b_Connection)PageID);
            }

            return null;

        }
    } // end ViewModelFactoryExt

} // end namespace
