/*
 * Builds and caches one view model per page or card identifier, and holds the application-wide
 * state around them: the main window, the application parameter, the current UI culture with its
 * language dictionaries, and a shared internet-availability flag. TAHMVMStatic.ViewModelFactory
 * creates the single instance under a lock, then calls ReadResourceDLL and
 * CreateStaticINetAvailabilityIndicatorState in that order. GetOrCreateVMInstance constructs a
 * view model on first request and returns the cached object afterwards. GetVMInstance only reads
 * the cache, and TAHMVMFactoryExt uses it in the designer. The int overloads cast to PageIDApp and
 * delegate to the enum versions.
 */
using ObmeRia.View.Helper;
using System;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Markup;

namespace BELVOLIA.Shared.MView
{
    /// <summary>
    /// Each view-model property below stays null until GetOrCreateVMInstance fills it, and is never
    /// cleared again, so a page keeps one view model for the lifetime of the factory. The exception
    /// is the two navigation models, which the constructor pre-creates at design time.
    /// </summary>
    internal class TAHMVMFactory : IVMFactory
    {
        #region Properties
        /// <summary>
        /// Backing field for CurrentLanguage, written directly only in ReadResourceDLL. Resetting
        /// it to null there makes the next setter call reload the dictionaries.
        /// </summary>
        private System.Globalization.CultureInfo _currentLanguage;

        #region StatesForDesign

        /// <summary>
        /// MViewType-Property für den lokalen INetAvailabilityIndicatorState
        /// </summary>
        public MViewType<bool> INetAvailabilityIndicatorState;

        #endregion StatesForDesign

        #region MainVM'siWindow

        #endregion MainVM'siWindow

        #region IVMFactory

        /// <summary>
        /// Aktuelle Sprache, die überführt wird
        /// </summary>
        public System.Globalization.CultureInfo CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }
            // Requires ReadResourceDLL to have created LanguageResourceManager first. The value
            // must be non-null, because Equals is called on it.
            set
            {
                // Assigning a culture equal to the current one returns here, so setting "en" twice
                // reads the dictionaries only once.
                if (value.Equals(_currentLanguage)) return;
                // The culture is stored before the dictionaries are read. If ReadLanguageDicts
                // throws, CurrentLanguage already reports the new culture, and a retry with the
                // same value is skipped by the check above.
                _currentLanguage = value;
                //Swith
                LanguageResourceManager.ReadLanguageDicts(_currentLanguage, "LORRAVEX");
            }
        }

        /// <summary>
        /// LanguageResourceManager
        /// </summary>
        public LanguageResourceManager<LORRAVEXLanguageResourceContainer> LanguageResourceManager { get; private set; }

        /// <summary>
        /// Main VM-View-Window, Hauptfenster
        /// </summary>
        public Window MainWnd
        {
            // Auto-property with a public setter; nothing in this class assigns it, so it stays
            // null until set from outside.
            get;
            set;
        }

        /// <summary>
        /// Das Window wird von MVM eingefügt und ist nach dem Einfügen gesetzt
        /// </summary>
        /// <returns></returns>
        public Window GetCurrentWindow()
        {
            // Returns whatever MainWnd holds, which is null before the window has been assigned;
            // GetWindow gives the same result.
            return MainWnd;
        }

        /// <summary>
        /// Parameter der Applikation, die überführt werden
        /// </summary>
        protected LORRAVEXAppParameter Parameter { get; set; }
        /// <summary>
        /// Ruft den Parameter der Applikation ab.
        /// </summary>
        /// <returns></returns>
        public ParameterBase GetParameter()
        {
            // Returns null if SetParameter was never called, or was called with a value that is
            // not a LORRAVEXAppParameter.
            return Parameter;
        }
        /// <summary>
        /// Setzt den Parameter der Applikation
        /// </summary>
        /// <param name="value"></param>
        public void SetParameter(ParameterBase value)
        {
            // The as-cast stores null for a null argument or for any ParameterBase that is not a
            // LORRAVEXAppParameter, replacing an earlier valid parameter instead of keeping it.
            Parameter = value as LORRAVEXAppParameter;
            var mp = Parameter;
        }

        #endregion
        #endregion

        #region ViewModel
        #region ManualVMs

        //Navig Left
        private NavigLeft.VMNavigLeft VMNavigLeftInstance { get; set; }
        //Navig Top
        private VMNavigTop VMNavigTopInstance { get; set; }
        //Page OM2b main
        private Pages.PageOM2b_main.VMPageOM2b_main VMPageOM2b_mainInstance { get; set; }
        //Card_Network_Speedport
        private Pages.Card_Network_Speedport.VMCard_Network_Speedport VMCard_Network_SpeedportInstance { get; set; }
        //Card_Network_Devices
        private Pages.Card_Network_Devices.VMCard_Network_Devices VMCard_Network_DevicesInstance { get; set; }
        //Card_Network_Speed_Pwd
        private Pages.Card_Network_Speed_Pwd.VMCard_Network_Speed_Pwd VMCard_Network_Speed_PwdInstance { get; set; }
        //Card_Network_Notification
        private Pages.Card_Network_Notification.VMCard_Network_Notification VMCard_Network_NotificationInstance { get; set; }
        //Card_Network_WLAN_AP
        private Pages.Card_Network_WLAN_AP.VMCard_Network_WLAN_AP VMCard_Network_WLAN_AP_Instance { get; set; }
        //VM-Card_Network_Offline
        private Pages.Card_Network_Speedport_Offline.VMCard_Network_Speedport_Offline VMCard_Network_Speedport_OfflineInstance { get; set; }

        //Card Network OfflineHelp
        private Pages.Card_Network_Speedport_Offline_Help.VMCard_Network_Speedport_Offline_Help VMCard_Network_Speedport_OfflineHelpInstance { get; set; }

        //Page_Meinspeedport kategorisierung
        private OM2bPages.Card_MeinSpeedport_Manual.VMCard_MeinSpeedport_Manual VMCard_MeinSpeedport_ManualInstance { get; set; }


        //Page OfflineNoSpeedport
        private Pages.PageOM2b_nospeedport.VMPageOM2b_nospeedport VMPageOM2b_nospeedportInstance { get; set; }
        //Page OM2b meinSpeedport main
        private Pages.PageOM2b_meinSpeedport.VMPageOM2b_meinSpeedport VMPageOM2b_meinSpeedportInstance { get; set; }

        //Page OnlineNoSpeedport
        private Pages.PageOM2b_online_nospeedport.VMPageOM2b_online_nospeedport VMPageOM2b_online_nospeedportInstance { get; set; }
        //Card_Apollo
        private OM2bPages.Card_Apollo.VMCardApollo VMCard_ApolloInstance { get; set; }

        //Page OM2b Settings main
        private Pages.PageOM2b_Settings.VMPageOM2b_Settings VMPageOM2b_SettingsInstance { get; set; }
        //Card_Settings_Hotspot
        private OM2bPages.Card_Settings_Hotspot.VMCard_Settings_Hotspot VMCard_Settings_HotspotInstance { get; set; }
        //Card_Settings_General
        private OM2bPages.Card_Settings_General.VMCard_Settings_General VMCard_Settings_GeneralInstance { get; set; }
        //Card_HotSpot_Details
        private Pages.Card_HotSpot_Details.VMCard_HotSpot_Details VMCard_HotSpot_DetailsInstance { get; set; }
        //Card_HotSpot_Services
        private Pages.Card_HotSpot_Services.VMCard_HotSpot_Services VMCard_HotSpot_ServicesInstance { get; set; }
        //Card_MeinSpeedport_WLAN
        private OM2bPages.Card_MeinSpeedport_WLAN.VMCard_MeinSpeedport_WLAN VMCard_MeinSpeedport_WLANInstance { get; set; }
        //Card_MeinSpeedport_Devices
        private OM2bPages.Card_MeinSpeedport_Devices.VMCard_MeinSpeedport_Devices VMCard_MeinSpeedport_DevicesInstance { get; set; }
        //Card NetworkOverview
        private OM2bPages.Card_NetworkOverview.VMCardNetworkOverview VMCard_Network_OverviewInstance { get; set; }

        // cards am_m NetworkOverview
        private OM2bPages.Card_Mobile_Services.VMCard_Mobile_Services VMCard_Mobile_ServicesInstance { get; set; }

        //loading page
        private OM2bPages.PageOM2b_Loading.VMPageOM2b_Loading VMPageOM2b_Loading_DetailsInstance { get; set; }

        //feedback
        private OM2bPages.PageOM2b_feedback.VMPageOM2b_feedback VMPageOM2b_feedback_DetailsInstance { get; set; }
        /// <summary>
        /// Like the properties above, these are filled lazily by GetOrCreateVMInstance and read by
        /// GetVMInstance under the matching PageIDApp value.
        /// </summary>
        private OM2bPages.PageOM2b_NetworkOverview.VMPageOM2b_NetworkOverview VMPageOM2b_NetworkOverviewInstance { get; set; }
        private OM2bPages.PageOM2b_Security.VMPageOM2b_Security VMPageOM2b_SecurityInstance { get; set; }

        #endregion ManualVMs
        #endregion ViewModel

        /// <summary>
        /// Internal, so the instance comes from TAHMVMStatic.ViewModelFactory. At run time the
        /// constructor does nothing and every view model starts null. In the designer it
        /// pre-creates the two navigation view models, so that GetVMInstance, which never creates
        /// anything, can hand them to TAHMVMFactoryExt.
        /// </summary>
        internal TAHMVMFactory()
        {
            // Negated check: the early return happens outside the designer.
            if (!HelperDesignTime.IsInDesignTime)
                return;
            //\MulitPage
            VMNavigLeftInstance = new NavigLeft.VMNavigLeft();
            VMNavigTopInstance = new VMNavigTop();
            //\MulitPage
        }
        #region IVMFactory


        public Window GetWindow()
        {
            // Same result as GetCurrentWindow: MainWnd as last assigned, or null.
            return MainWnd;
        }

        /// <summary>
        /// Lade den VM aus der Instanctvariablen mit der pageID
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public object GetOrCreateVMInstance(int pageID)
        {
            // The int is cast without a range check. A value that matches no case, for example
            // 9999 when no PageIDApp member has it, falls through the switch and null is returned.
            return GetOrCreateVMInstance((PageIDApp)pageID);
        }

        /// <summary>
        /// Lade den VM aus der Instanctvariablen mit der pageID
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public object GetVMInstance(int pageID)
        {
            // Same unchecked cast as the creating overload, but the instance is only looked up,
            // never created.
            return GetVMInstance((PageIDApp)pageID);
        }

        /// <summary>
        /// Lade den VM aus der Instanctvariablen mit der pageID
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public object GetVMInstance(PageIDApp PageID)
        {
            // Stays null for an identifier with no case below, or for a page whose view model has
            // not been created yet.
            object vm = null;
            // Pure lookup: no case creates an instance, so the result depends on earlier
            // GetOrCreateVMInstance calls or the design-time constructor. For example, at run time
            // GetVMInstance(PageIDApp.NavigTop) returns null until
            // GetOrCreateVMInstance(PageIDApp.NavigTop) has run once.
            switch (PageID)
            {
                //Manual VMs
                case PageIDApp.NavigLeft: vm = VMNavigLeftInstance; break;
                case PageIDApp.NavigTop: vm = VMNavigTopInstance; break;
                case PageIDApp.PageOM2b_main: vm = VMPageOM2b_mainInstance; break;
                case PageIDApp.Card_Network_Speedport: vm = VMCard_Network_SpeedportInstance; break;
                case PageIDApp.Card_Network_Devices: vm = VMCard_Network_DevicesInstance; break;
                case PageIDApp.Card_Network_Speed_Pwd: vm = VMCard_Network_Speed_PwdInstance; break;
                case PageIDApp.Card_Network_Notification: vm = VMCard_Network_NotificationInstance; break;
                case PageIDApp.Card_Network_Speedport_Offline: vm = VMCard_Network_Speedport_OfflineInstance; break;
                case PageIDApp.Card_Network_Speedport_Offline_Help: vm = VMCard_Network_Speedport_OfflineHelpInstance; break;
                case PageIDApp.PageOM2b_nospeedport: vm = VMPageOM2b_nospeedportInstance; break;
                case PageIDApp.PageOM2b_meinSpeedport: vm = VMPageOM2b_meinSpeedportInstance; break;
                case PageIDApp.PageOM2b_online_nospeedport: vm = VMPageOM2b_online_nospeedportInstance; break;
                case PageIDApp.Card_Network_WLAN_AP: vm = VMCard_Network_WLAN_AP_Instance; break;
                case PageIDApp.Card_MeinSpeedport_Manual: vm = VMCard_MeinSpeedport_ManualInstance; break;
                case PageIDApp.Card_Apollo: vm = VMCard_ApolloInstance; break;
                case PageIDApp.PageOM2b_Settings: vm = VMPageOM2b_SettingsInstance; break;
                case PageIDApp.Card_Settings_Hotspot: vm = VMCard_Settings_HotspotInstance; break;
                case PageIDApp.Card_Settings_General: vm = VMCard_Settings_GeneralInstance; break;
                case PageIDApp.Card_HotSpot_Details: vm = VMCard_HotSpot_DetailsInstance; break;
                case PageIDApp.Card_HotSpot_Services: vm = VMCard_HotSpot_ServicesInstance; break;
                case PageIDApp.Card_MeinSpeedport_WLAN: vm = VMCard_MeinSpeedport_WLANInstance; break;
                case PageIDApp.Card_MeinSpeedport_Devices: vm = VMCard_MeinSpeedport_DevicesInstance; break;
                case PageIDApp.Card_Network_Overview: vm = VMCard_Network_OverviewInstance; break;
                case PageIDApp.PageOM2b_Loading: vm = VMPageOM2b_Loading_DetailsInstance; break;

                // am_m
                case PageIDApp.Card_Mobile_Services: vm = VMCard_Mobile_ServicesInstance; break;

                case PageIDApp.PageOM2b_feedback: vm = VMPageOM2b_feedback_DetailsInstance; break;

                // cards
                case PageIDApp.PageOM2b_NetworkOverview: vm = VMPageOM2b_NetworkOverviewInstance; break;
                case PageIDApp.PageOM2b_Security: vm = VMPageOM2b_SecurityInstance; break;

            }
            // Returned as object, so callers cast to the concrete view-model type they expect for
            // that page.
            return vm;
        }

        /// <summary>
        /// Lade den VM aus der Instanctvariablen mit der pageID
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public object GetOrCreateVMInstance(PageIDApp pageID)
        {
            //Hier wird die Instanz der VM erstellt, initialisiert und returned
            //VM-UC-Nr.
            object vm = null;

            // Every case follows the same pattern. It creates the view model with its
            // parameterless constructor only when the cached property is null, then returns the
            // cached object. A second request for the same page therefore gets the identical
            // instance, with whatever state it has accumulated.
            switch (pageID)
            {
                case PageIDApp.NavigLeft:
                    // Construction happens on the first request, so any work in a view model's
                    // constructor runs at that moment, not when the factory itself is built.
                    if (VMNavigLeftInstance == null) VMNavigLeftInstance = new NavigLeft.VMNavigLeft();
                    vm = VMNavigLeftInstance;
                    break;
                case PageIDApp.NavigTop:
                    if (VMNavigTopInstance == null) VMNavigTopInstance = new VMNavigTop();
                    vm = VMNavigTopInstance;
                    break;
                case PageIDApp.PageOM2b_main:
                    if (VMPageOM2b_mainInstance == null) VMPageOM2b_mainInstance = new Pages.PageOM2b_main.VMPageOM2b_main();
                    vm = VMPageOM2b_mainInstance;
                    break;
                case PageIDApp.Card_Network_Speedport:
                    if (VMCard_Network_SpeedportInstance == null) VMCard_Network_SpeedportInstance = new Pages.Card_Network_Speedport.VMCard_Network_Speedport();
                    vm = VMCard_Network_SpeedportInstance;
                    break;
                case PageIDApp.Card_Network_Speed_Pwd:
                    if (VMCard_Network_Speed_PwdInstance == null) VMCard_Network_Speed_PwdInstance = new Pages.Card_Network_Speed_Pwd.VMCard_Network_Speed_Pwd();
                    vm = VMCard_Network_Speed_PwdInstance;
                    break;
                case PageIDApp.Card_Network_Devices:
                    if (VMCard_Network_DevicesInstance == null) VMCard_Network_DevicesInstance = new Pages.Card_Network_Devices.VMCard_Network_Devices();
                    vm = VMCard_Network_DevicesInstance;
                    break;
                case PageIDApp.Card_Network_Notification:
                    if (VMCard_Network_NotificationInstance == null) VMCard_Network_NotificationInstance = new Pages.Card_Network_Notification.VMCard_Network_Notification();
                    vm = VMCard_Network_NotificationInstance;
                    break;
                case PageIDApp.Card_Network_WLAN_AP:
                    if (VMCard_Network_WLAN_AP_Instance == null) VMCard_Network_WLAN_AP_Instance = new Pages.Card_Network_WLAN_AP.VMCard_Network_WLAN_AP();
                    vm = VMCard_Network_WLAN_AP_Instance;
                    break;
                case PageIDApp.Card_Network_Speedport_Offline:
                    if (VMCard_Network_Speedport_OfflineInstance == null) VMCard_Network_Speedport_OfflineInstance = new Pages.Card_Network_Speedport_Offline.VMCard_Network_Speedport_Offline();
                    vm = VMCard_Network_Speedport_OfflineInstance;
                    break;
                case PageIDApp.Card_Network_Speedport_Offline_Help:
                    if (VMCard_Network_Speedport_OfflineHelpInstance == null) VMCard_Network_Speedport_OfflineHelpInstance = new Pages.Card_Network_Speedport_Offline_Help.VMCard_Network_Speedport_Offline_Help();
                    vm = VMCard_Network_Speedport_OfflineHelpInstance;
                    break;
                case PageIDApp.PageOM2b_meinSpeedport:
                    if (VMPageOM2b_meinSpeedportInstance == null) VMPageOM2b_meinSpeedportInstance = new Pages.PageOM2b_meinSpeedport.VMPageOM2b_meinSpeedport();
                    vm = VMPageOM2b_meinSpeedportInstance;
                    break;
                case PageIDApp.PageOM2b_nospeedport:
                    if (VMPageOM2b_nospeedportInstance == null) VMPageOM2b_nospeedportInstance = new Pages.PageOM2b_nospeedport.VMPageOM2b_nospeedport();
                    vm = VMPageOM2b_nospeedportInstance;
                    break;
                case PageIDApp.PageOM2b_online_nospeedport:
                    if (VMPageOM2b_online_nospeedportInstance == null) VMPageOM2b_online_nospeedportInstance = new Pages.PageOM2b_online_nospeedport.VMPageOM2b_online_nospeedport();
                    vm = VMPageOM2b_online_nospeedportInstance;
                    break;
                case PageIDApp.Card_MeinSpeedport_Manual:
                    if (VMCard_MeinSpeedport_ManualInstance == null) VMCard_MeinSpeedport_ManualInstance = new OM2bPages.Card_MeinSpeedport_Manual.VMCard_MeinSpeedport_Manual();
                    vm = VMCard_MeinSpeedport_ManualInstance;
                    break;
                case PageIDApp.Card_Apollo:
                    if (VMCard_ApolloInstance == null) VMCard_ApolloInstance = new OM2bPages.Card_Apollo.VMCardApollo();
                    vm = VMCard_ApolloInstance;
                    break;
                case PageIDApp.PageOM2b_Settings:
                    if (VMPageOM2b_SettingsInstance == null) VMPageOM2b_SettingsInstance = new Pages.PageOM2b_Settings.VMPageOM2b_Settings();
                    vm = VMPageOM2b_SettingsInstance;
                    break;
                case PageIDApp.Card_Settings_Hotspot:
                    if (VMCard_Settings_HotspotInstance == null) VMCard_Settings_HotspotInstance = new OM2bPages.Card_Settings_Hotspot.VMCard_Settings_Hotspot();
                    vm = VMCard_Settings_HotspotInstance;
                    break;
                case PageIDApp.Card_Settings_General:
                    if (VMCard_Settings_GeneralInstance == null) VMCard_Settings_GeneralInstance = new OM2bPages.Card_Settings_General.VMCard_Settings_General();
                    vm = VMCard_Settings_GeneralInstance;
                    break;
                case PageIDApp.Card_HotSpot_Details:
                    if (VMCard_HotSpot_DetailsInstance == null) VMCard_HotSpot_DetailsInstance = new Pages.Card_HotSpot_Details.VMCard_HotSpot_Details();
                    vm = VMCard_HotSpot_DetailsInstance;
                    break;
                case PageIDApp.Card_HotSpot_Services:
                    if (VMCard_HotSpot_ServicesInstance == null) VMCard_HotSpot_ServicesInstance = new Pages.Card_HotSpot_Services.VMCard_HotSpot_Services();
                    vm = VMCard_HotSpot_ServicesInstance;
                    break;
                case PageIDApp.Card_MeinSpeedport_WLAN:
                    if (VMCard_MeinSpeedport_WLANInstance == null) VMCard_MeinSpeedport_WLANInstance = new OM2bPages.Card_MeinSpeedport_WLAN.VMCard_MeinSpeedport_WLAN();
                    vm = VMCard_MeinSpeedport_WLANInstance;
                    break;
                case PageIDApp.Card_MeinSpeedport_Devices:
                    if (VMCard_MeinSpeedport_DevicesInstance == null) VMCard_MeinSpeedport_DevicesInstance = new OM2bPages.Card_MeinSpeedport_Devices.VMCard_MeinSpeedport_Devices();
                    vm = VMCard_MeinSpeedport_DevicesInstance;
                    break;
                case PageIDApp.Card_Network_Overview:
                    if (VMCard_Network_OverviewInstance == null) VMCard_Network_OverviewInstance = new OM2bPages.Card_NetworkOverview.VMCardNetworkOverview();
                    vm = VMCard_Network_OverviewInstance;
                    break;
                case PageIDApp.PageOM2b_Loading:
                    if (VMPageOM2b_Loading_DetailsInstance == null) VMPageOM2b_Loading_DetailsInstance = new OM2bPages.PageOM2b_Loading.VMPageOM2b_Loading();
                    vm = VMPageOM2b_Loading_DetailsInstance;
                    break;

                // Each case must assign and return its own property; pointing a case at another
                // page's property would make two pages share one view model.
                case PageIDApp.Card_Mobile_Services:
                    if (VMCard_Mobile_ServicesInstance == null) VMCard_Mobile_ServicesInstance = new OM2bPages.Card_Mobile_Services.VMCard_Mobile_Services();
                    vm = VMCard_Mobile_ServicesInstance;
                    break;
                case PageIDApp.PageOM2b_feedback:
                    if (VMPageOM2b_feedback_DetailsInstance == null) VMPageOM2b_feedback_DetailsInstance = new OM2bPages.PageOM2b_feedback.VMPageOM2b_feedback();
                    vm = VMPageOM2b_feedback_DetailsInstance;
                    break;

                case PageIDApp.PageOM2b_NetworkOverview:
                    if (VMPageOM2b_NetworkOverviewInstance == null) VMPageOM2b_NetworkOverviewInstance = new OM2bPages.PageOM2b_NetworkOverview.VMPageOM2b_NetworkOverview();
                    vm = VMPageOM2b_NetworkOverviewInstance;
                    break;
                case PageIDApp.PageOM2b_Security:
                    if (VMPageOM2b_SecurityInstance == null) VMPageOM2b_SecurityInstance = new OM2bPages.PageOM2b_Security.VMPageOM2b_Security();
                    vm = VMPageOM2b_SecurityInstance;
                    break;
            }

            // Null when pageID has no case above. A PageIDApp member added without a case here and
            // in GetVMInstance is never created or found.
            return vm;
        }

        /// <summary>
        /// Must run before anything sets CurrentLanguage, because that setter calls into
        /// LanguageResourceManager. Calling it again replaces the manager with a fresh one and,
        /// outside the designer, reloads English into it.
        /// </summary>
        public void ReadResourceDLL()
        {
            LanguageResourceManager = new LanguageResourceManager<LORRAVEXLanguageResourceContainer>();
            // Clearing the field keeps the setter's equality check from treating the following
            // "en" assignment as unchanged. As a result, the dictionaries are read into the new
            // manager even when "en" was already current.
            _currentLanguage = null;

            // In the designer no culture is chosen, so CurrentLanguage stays null there.
            if (!HelperDesignTime.IsInDesignTime)
            {
                // Passing false for useUserOverride makes the culture use its default settings
                // rather than the user's regional overrides from Windows.
                CurrentLanguage = new System.Globalization.CultureInfo("en", false);
                // ImageLoaderExt is given the same CultureInfo object. Later assignments to
                // CurrentLanguage do not update this field; only this method sets it.
                ImageLoaderExt._currentCulture = CurrentLanguage;
            }
        }

        #region INetAvailabilityIndicatorState

        /// <summary>
        /// Creates the shared flag with initial value false only once; later calls keep the
        /// existing object, so anything already holding it keeps the same instance.
        /// </summary>
        public void CreateStaticINetAvailabilityIndicatorState()
        {
            if (INetAvailabilityIndicatorState == null)
                INetAvailabilityIndicatorState = new MViewType<bool>(false);
        }

        #endregion INetAvailabilityIndicatorState
        #endregion IVMFactory
    }
}
