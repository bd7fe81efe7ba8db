/*
 * Keeps one view model for each wizard page and each navigation bar, and hands them out by page
 * id, so every caller asking for a page gets the same object and that page keeps its state across
 * visits. GetOrCreateVMInstance builds a model on the first request and caches it in that page's
 * slot. GetVMInstance only reads the slots, and at design time the constructor fills most of them
 * up front so that lookup can find them. The factory also holds the current window, the wizard
 * parameters and a language resource manager. ReadResourceDLL has to run before any language is
 * set, because the CurrentLanguage setter loads texts through that manager, and Cleanup later
 * releases only the window.
 */
using System;
using System.Windows;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using WizConnectionNS.Pages.PageWelcome;
using WizConnectionNS.Pages.PageINetAvailable;
using WizConnectionNS.Pages.PageWelcome2;
using WizConnectionNS.Pages.PageINetAvailability;
using WizConnectionNS.Pages.PageConnNew;
using WizConnectionNS.Pages.PageConnNewManual;
using WizConnectionNS.Pages.PageWLANHSList;
using WizConnectionNS.Pages.PageCnfWLANProfileHS;
using WizConnectionNS.Pages.PageCnfWLANProfileManual;
using WizConnectionNS.Pages.PageCheckWLANConnection;
using WizConnectionNS.Pages.PageCnfTalvoZoHS;
using WizConnectionNS.Pages.PageCnfDialUp;
using WizConnectionNS.Pages.PageCnfDSL;
using WizConnectionNS.Pages.PageCnfRouterAAKBrowser;
using WizConnectionNS.Pages.PageCnfEMail;
using WizConnectionNS.Pages.PageCnfSELROLIAServicesOverview;
using WizConnectionNS.Pages.PageCnfSELROLIAServiceMedienCenterLogin;
using WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin;
using WizConnectionNS.Pages.PageCnfBandbreitenAnalyseLogin;
using WizConnectionNS.Pages.PageCnfRouterWLANSwitch;
using WizConnectionNS.Pages.PageCnfRouterPwd;
using WizConnectionNS.Pages.PageCnfRouterResult;
using WizConnectionNS.Pages.PageCnfRouterHint;
using WizConnectionNS.Pages.PageCnfRouterWLAN2;
using WizConnectionNS.Pages.PageCnfWLANWPS;
using WizConnectionNS.Pages.PageCnfWLANWPSResult;
using WizConnectionNS.Pages.PageCnfWLANChannel;
using WizConnectionNS.Shared.View.Helper;
using WizConnectionNS.Pages.PageCnfRouterMode;
using WizConnectionNS.Pages.PageCnfRouterWLAN;


namespace WizConnectionNS.Shared.MView
{
    //DataContext-Helfer-Klasse; belege unter DesignTime ein DataContext aus dem ViewModel
    public class WizConnectionVMFactory : IVMFactory
    {
        /// <summary>
        /// Null until the first culture is stored, and it stays null in the designer because
        /// ReadResourceDLL sets no language there.
        /// </summary>
        private System.Globalization.CultureInfo _currentLanguage = null;
        /// <summary>
        /// Reading gives null before ReadResourceDLL has run outside the designer.
        /// CultureInfo.Equals decides whether the value changed. Two separately built objects for
        /// the same culture name, such as two new CultureInfo("de", false), count as equal and do
        /// not cause a second load. Switching from "de" to "en" does cause one.
        /// </summary>
        public System.Globalization.CultureInfo CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }
            set
            {
                // Reloading only on a real change avoids reading the language dictionaries again
                // when the same culture is assigned twice. The value must not be null, because
                // Equals is called on it. The first assignment always reloads, since the stored
                // culture starts out null.
                if (value.Equals(_currentLanguage) == false)
                {
                    // The field is updated before the dictionaries are read, so ReadLanguageDicts
                    // gets the same culture that CurrentLanguage reports. If that call throws, the
                    // new culture is already stored, and assigning it again then counts as no
                    // change and does not retry the load.
                    _currentLanguage = value;
                    // The resource manager must already exist here. ReadResourceDLL creates it
                    // before it sets the language for the first time.
                    LanguageResourceManager.ReadLanguageDicts(_currentLanguage, "WizConnectionLoc");
                }
            }
        }

        /// <summary>
        /// Only ReadResourceDLL assigns this, since the setter is private, so it is null before
        /// that call. Each call to ReadResourceDLL replaces it with a fresh manager, and
        /// dictionaries read into the previous one can no longer be reached through this property.
        /// </summary>
        public LanguageResourceManager<WizConnectionResourceContainer> LanguageResourceManager { get; private set; }

        /// <summary>
        /// Set from outside. GetCurrentWindow and GetWindow both return this same value, and it is
        /// null after Cleanup.
        /// </summary>
        public Window CurrentWnd { get; set; }
        public Window GetCurrentWindow()
        {
            return CurrentWnd;
        }
        /// <summary>
        /// Stored as the concrete WizConnectionParameter type, but GetParameter hands it out only
        /// as ParameterBase, to fit the factory interface.
        /// </summary>
        protected WizConnectionParameter Parameter { get; set; }

        /// <summary>
        /// Returns null until SetParameter has been called. A caller that needs members of
        /// WizConnectionParameter has to cast the result back.
        /// </summary>
        public ParameterBase GetParameter()
        {
            // The property is protected, so a derived factory can read or replace the parameters
            // directly without going through SetParameter.
            return this.Parameter;
        }
        /// <summary>
        /// Replaces the parameters outright. Page models that read them later see the new object.
        /// </summary>
        public void SetParameter(WizConnectionParameter value)
        {
            // Null is accepted too, and GetParameter then returns null again.
            Parameter = value;
        }

        /// <summary>
        /// One cached slot per wizard page. Null means the page has not been requested yet.
        /// </summary>
        protected VMPageWelcome PageWelcomeVMInstance { get; set; }
        /// <summary>
        /// PageINetAvailable and PageINetAvailability are separate pages with separate ids and
        /// slots. A case that mixed them up would hand one page the other's model.
        /// </summary>
        protected VMPageINetAvailable PageINetAvailableVMInstance { get; set; }
        /// <summary>
        /// Kept apart from the PageWelcome slot, so the two welcome pages never share state.
        /// </summary>
        protected VMPageWelcome2 PageWelcome2VMInstance { get; set; }
        protected VMPageINetAvailability PageINetAvailabilityVMInstance { get; set; }
        protected VMPageConnNew PageConnNewVMInstance { get; set; }
        protected VMPageConnNewManual PageConnNewManualVMInstance { get; set; }
        protected VMPageWLANHSList PageWLANHSListVMInstance { get; set; }
        protected VMPageCnfWLANProfileHS PageCnfWLANProfileHSVMInstance { get; set; }
        protected VMPageCnfWLANProfileManual PageCnfWLANProfileManualVMInstance { get; set; }
        protected VMPageCheckWLANConnection PageCheckWLANConnectionVMInstance { get; set; }
        protected VMPageCnfTalvoZoHS PageCnfTalvoZoHSVMInstance { get; set; }
        protected VMPageCnfDialUp PageCnfDialUpVMInstance { get; set; }
        protected VMPageCnfDSL PageCnfDSLVMInstance { get; set; }
        protected VMPageCnfRouterMode PageCnfRouterModeVMInstance { get; set; }
        protected VMPageCnfRouterWLAN PageCnfRouterWLANVMInstance { get; set; }
        protected VMPageCnfRouterAAKBrowser PageCnfRouterAAKBrowserVMInstance { get; set; }
        protected VMPageCnfEMail PageCnfEMailVMInstance { get; set; }
        protected VMPageCnfSELROLIAServicesOverview PageCnfSELROLIAServicesOverviewVMInstance { get; set; }
        protected VMPageCnfSELROLIAServiceMedienCenterLogin PageCnfSELROLIAServiceMedienCenterLoginVMInstance { get; set; }
        protected VMPageCnfSELROLIAServiceMeineDiensteLogin PageCnfSELROLIAServiceMeineDiensteLoginVMInstance { get; set; }
        protected VMPageCnfBandbreitenAnalyseLogin PageCnfBandbreitenAnalyseLoginVMInstance { get; set; }
        protected VMPageCnfRouterWLANSwitch PageCnfRouterWLANSwitchVMInstance { get; set; }
        protected VMPageCnfRouterPwd PageCnfRouterPwdVMInstance { get; set; }
        protected VMPageCnfRouterResult PageCnfRouterResultVMInstance { get; set; }
        protected VMPageCnfRouterHint PageCnfRouterHintVMInstance { get; set; }
        protected VMPageCnfRouterWLAN2 PageCnfRouterWLAN2VMInstance { get; set; }
        /// <summary>
        /// The design-time constructor does not fill this slot or the next two (the WPS page, its
        /// result page and the channel page), so in the designer GetVMInstance returns null for
        /// them. At run time they are created on demand like every other slot.
        /// </summary>
        protected VMPageCnfWLANWPS PageCnfWLANWPSVMInstance { get; set; }
        protected VMPageCnfWLANWPSResult PageCnfWLANWPSResultVMInstance { get; set; }
        protected VMPageCnfWLANChannel PageCnfWLANChannelVMInstance { get; set; }

        /// <summary>
        /// The top and bottom navigation parts are cached the same way as the pages and are reached
        /// through the same page ids.
        /// </summary>
        protected VMNavigBottom NavigBottomVMInstance { get; set; }
        protected VMNavigTop NavigTopVMInstance { get; set; }
        /// <summary>
        /// Internal, so instances are meant to come from WizConnectionVMStatic, which also calls
        /// ReadResourceDLL.
        /// </summary>
        internal WizConnectionVMFactory()
        {
            // Only the designer gets its page models built up front, because the markup extension
            // reads them through GetVMInstance, which never creates one. At run time every slot
            // stays null until GetOrCreateVMInstance is first asked for that page.
            if (HelperDesignTime.IsInDesignTime == true)
            {
                // Each model is built with its parameterless constructor, so whatever those
                // constructors do also runs inside the designer. Twenty-six of the twenty-nine
                // page slots are filled here.
                PageWelcomeVMInstance = new VMPageWelcome();
                PageINetAvailableVMInstance = new VMPageINetAvailable();
                PageWelcome2VMInstance = new VMPageWelcome2();
                PageINetAvailabilityVMInstance = new VMPageINetAvailability();
                PageConnNewVMInstance = new VMPageConnNew();
                PageConnNewManualVMInstance = new VMPageConnNewManual();
                PageWLANHSListVMInstance = new VMPageWLANHSList();
                PageCnfWLANProfileHSVMInstance = new VMPageCnfWLANProfileHS();
                PageCnfWLANProfileManualVMInstance = new VMPageCnfWLANProfileManual();
                PageCheckWLANConnectionVMInstance = new VMPageCheckWLANConnection();
                PageCnfTalvoZoHSVMInstance = new VMPageCnfTalvoZoHS();
                PageCnfDialUpVMInstance = new VMPageCnfDialUp();
                PageCnfDSLVMInstance = new VMPageCnfDSL();
                PageCnfRouterModeVMInstance = new VMPageCnfRouterMode();
                PageCnfRouterWLANVMInstance = new VMPageCnfRouterWLAN();
                PageCnfRouterAAKBrowserVMInstance = new VMPageCnfRouterAAKBrowser();
                PageCnfEMailVMInstance = new VMPageCnfEMail();
                PageCnfSELROLIAServicesOverviewVMInstance = new VMPageCnfSELROLIAServicesOverview();
                PageCnfSELROLIAServiceMedienCenterLoginVMInstance = new VMPageCnfSELROLIAServiceMedienCenterLogin();
                PageCnfSELROLIAServiceMeineDiensteLoginVMInstance = new VMPageCnfSELROLIAServiceMeineDiensteLogin();
                PageCnfBandbreitenAnalyseLoginVMInstance = new VMPageCnfBandbreitenAnalyseLogin();
                PageCnfRouterWLANSwitchVMInstance = new VMPageCnfRouterWLANSwitch();
                PageCnfRouterPwdVMInstance = new VMPageCnfRouterPwd();
                PageCnfRouterResultVMInstance = new VMPageCnfRouterResult();
                PageCnfRouterHintVMInstance = new VMPageCnfRouterHint();
                PageCnfRouterWLAN2VMInstance = new VMPageCnfRouterWLAN2();

                // The navigation bars get design-time models too, so GetVMInstance also finds the
                // top and bottom parts in the designer.
                NavigBottomVMInstance = new VMNavigBottom();
                NavigTopVMInstance = new VMNavigTop();
            }
        }

        public Window GetWindow()
        {
            return CurrentWnd;
        }

        /// <summary>
        /// Integer entry point of the factory interface. The number is cast straight to
        /// PageIDWizConnection without a range check, so a number with no matching case yields null
        /// rather than an exception.
        /// </summary>
        public object GetOrCreateVMInstance(int pageID)
        {
            // The cast selects the enum overload below. Without it, the call would resolve to this
            // int overload again and recurse until the stack overflows.
            return GetOrCreateVMInstance((PageIDWizConnection)pageID);
        }

        /// <summary>
        /// Returns the one model for the given page, creating it on the first request and reusing
        /// it afterwards, so a page keeps its state when the wizard returns to it. Ids with no case
        /// here return null. The null test and creation are not locked, so two threads asking for
        /// the same page at once could each build a model.
        /// </summary>
        public object GetOrCreateVMInstance(PageIDWizConnection pageID)
        {
            // Starting from null is what makes ids without a case return null, since the switch
            // has no default branch.
            object ret = null;
            // Every case takes the same three steps: test the slot, create the model if the slot
            // is null, then return the slot. Adding a page means adding a slot, a case here and a
            // matching case in GetVMInstance. If the designer should show it, it also needs a line
            // in the constructor.
            switch (pageID)
            {
                case PageIDWizConnection.PageWelcome:
                    if (PageWelcomeVMInstance == null)
                    {
                        PageWelcomeVMInstance = new VMPageWelcome();
                    }
                    // Example: the first call for PageWelcome finds the slot null, creates a
                    // VMPageWelcome and returns it. A second call skips the creation and returns
                    // that same object, with whatever state it has gained in between.
                    ret = PageWelcomeVMInstance;
                    break;
                case PageIDWizConnection.PageINetAvailable:
                    if (PageINetAvailableVMInstance == null)
                    {
                        PageINetAvailableVMInstance = new VMPageINetAvailable();
                    }
                    ret = PageINetAvailableVMInstance;
                    break;
                case PageIDWizConnection.PageWelcome2:
                    if (PageWelcome2VMInstance == null)
                    {
                        PageWelcome2VMInstance = new VMPageWelcome2();
                    }
                    ret = PageWelcome2VMInstance;
                    break;
                case PageIDWizConnection.PageINetAvailability:
                    if (PageINetAvailabilityVMInstance == null)
                    {
                        PageINetAvailabilityVMInstance = new VMPageINetAvailability();
                    }
                    ret = PageINetAvailabilityVMInstance;
                    break;
                case PageIDWizConnection.PageConnNew:
                    if (PageConnNewVMInstance == null)
                    {
                        PageConnNewVMInstance = new VMPageConnNew();
                    }
                    ret = PageConnNewVMInstance;
                    break;
                case PageIDWizConnection.PageConnNewManual:
                    if (PageConnNewManualVMInstance == null)
                    {
                        PageConnNewManualVMInstance = new VMPageConnNewManual();
                    }
                    ret = PageConnNewManualVMInstance;
                    break;
                case PageIDWizConnection.PageWLANHSList:
                    if (PageWLANHSListVMInstance == null)
                    {
                        PageWLANHSListVMInstance = new VMPageWLANHSList();
                    }
                    ret = PageWLANHSListVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANProfileHS:
                    if (PageCnfWLANProfileHSVMInstance == null)
                    {
                        PageCnfWLANProfileHSVMInstance = new VMPageCnfWLANProfileHS();
                    }
                    ret = PageCnfWLANProfileHSVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANProfileManual:
                    if (PageCnfWLANProfileManualVMInstance == null)
                    {
                        PageCnfWLANProfileManualVMInstance = new VMPageCnfWLANProfileManual();
                    }
                    ret = PageCnfWLANProfileManualVMInstance;
                    break;
                case PageIDWizConnection.PageCheckWLANConnection:
                    if (PageCheckWLANConnectionVMInstance == null)
                    {
                        PageCheckWLANConnectionVMInstance = new VMPageCheckWLANConnection();
                    }
                    ret = PageCheckWLANConnectionVMInstance;
                    break;
                case PageIDWizConnection.PageCnfTalvoZoHS:
                    if (PageCnfTalvoZoHSVMInstance == null)
                    {
                        PageCnfTalvoZoHSVMInstance = new VMPageCnfTalvoZoHS();
                    }
                    ret = PageCnfTalvoZoHSVMInstance;
                    break;
                case PageIDWizConnection.PageCnfDialUp:
                    if (PageCnfDialUpVMInstance == null)
                    {
                        PageCnfDialUpVMInstance = new VMPageCnfDialUp();
                    }
                    ret = PageCnfDialUpVMInstance;
                    break;
                case PageIDWizConnection.PageCnfDSL:
                    if (PageCnfDSLVMInstance == null)
                    {
                        PageCnfDSLVMInstance = new VMPageCnfDSL();
                    }
                    ret = PageCnfDSLVMInstance;
                    break;
                case PageIDWizConnection.PageCnfRouterMode:
                    if (PageCnfRouterModeVMInstance == null)
                    {
                        PageCnfRouterModeVMInstance = new VMPageCnfRouterMode();
                    }
                    ret = PageCnfRouterModeVMInstance;
                    break;
                case PageIDWizConnection.PageCnfRouterWLAN:
                    if (PageCnfRouterWLANVMInstance == null)
                    {
                        PageCnfRouterWLANVMInstance = new VMPageCnfRouterWLAN();
                    }
                    ret = PageCnfRouterWLANVMInstance;
                    break;
                case PageIDWizConnection.PageCnfRouterAAKBrowser:
                    if (PageCnfRouterAAKBrowserVMInstance == null)
                    {
                        PageCnfRouterAAKBrowserVMInstance = new VMPageCnfRouterAAKBrowser();
                    }
                    ret = PageCnfRouterAAKBrowserVMInstance;
                    break;
                case PageIDWizConnection.PageCnfEMail:
                    if (PageCnfEMailVMInstance == null)
                    {
                        PageCnfEMailVMInstance = new VMPageCnfEMail();
                    }
                    ret = PageCnfEMailVMInstance;
                    break;
                case PageIDWizConnection.PageCnfSELROLIAServicesOverview:
                    if (PageCnfSELROLIAServicesOverviewVMInstance == null)
                    {
                        PageCnfSELROLIAServicesOverviewVMInstance = new VMPageCnfSELROLIAServicesOverview();
                    }
                    ret = PageCnfSELROLIAServicesOverviewVMInstance;
                    break;
                case PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin:
                    if (PageCnfSELROLIAServiceMedienCenterLoginVMInstance == null)
                    {
                        PageCnfSELROLIAServiceMedienCenterLoginVMInstance = new VMPageCnfSELROLIAServiceMedienCenterLogin();
                    }
                    ret = PageCnfSELROLIAServiceMedienCenterLoginVMInstance;
                    break;
                case PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin:
                    if (PageCnfSELROLIAServiceMeineDiensteLoginVMInstance == null)
                    {
                        PageCnfSELROLIAServiceMeineDiensteLoginVMInstance = new VMPageCnfSELROLIAServiceMeineDiensteLogin();
                    }
                    ret = PageCnfSELROLIAServiceMeineDiensteLoginVMInstance;
                    break;
                case PageIDWizConnection.PageCnfBandbreitenAnalyseLogin:
                    if (PageCnfBandbreitenAnalyseLoginVMInstance == null)
                    {
                        PageCnfBandbreitenAnalyseLoginVMInstance = new VMPageCnfBandbreitenAnalyseLogin();
                    }
                    ret = PageCnfBandbreitenAnalyseLoginVMInstance;
                    break;
                // The navigation parts are handed out through the same switch as the pages, using
                // their own entries in the page id enum.
                case PageIDWizConnection.NavigTop:
                    if (NavigTopVMInstance == null)
                    {
                        NavigTopVMInstance = new VMNavigTop();
                    }
                    ret = NavigTopVMInstance;
                    break;
                case PageIDWizConnection.NavigBottom:
                    if (NavigBottomVMInstance == null)
                    {
                        NavigBottomVMInstance = new VMNavigBottom();
                    }
                    ret = NavigBottomVMInstance;
                    break;
                // Note that these router ids use the PageID prefix in the enum, while the
                // properties they fill do not.
                case PageIDWizConnection.PageIDCnfRouterWLANSwitch:
                    if (PageCnfRouterWLANSwitchVMInstance == null)
                    {
                        PageCnfRouterWLANSwitchVMInstance = new VMPageCnfRouterWLANSwitch();
                    }
                    ret = PageCnfRouterWLANSwitchVMInstance;
                    break;
                case PageIDWizConnection.PageIDCnfRouterPwd:
                    if (PageCnfRouterPwdVMInstance == null)
                    {
                        PageCnfRouterPwdVMInstance = new VMPageCnfRouterPwd();
                    }
                    ret = PageCnfRouterPwdVMInstance;
                    break;
                case PageIDWizConnection.PageIDCnfRouterHint:
                    if (PageCnfRouterHintVMInstance == null)
                    {
                        PageCnfRouterHintVMInstance = new VMPageCnfRouterHint();
                    }
                    ret = PageCnfRouterHintVMInstance;
                    break;
                case PageIDWizConnection.PageIDCnfRouterResult:
                    if (PageCnfRouterResultVMInstance == null)
                    {
                        PageCnfRouterResultVMInstance = new VMPageCnfRouterResult();
                    }
                    ret = PageCnfRouterResultVMInstance;
                    break;
                // Unlike its router neighbours, this id has no PageID prefix, so here the enum
                // member and the property name match.
                case PageIDWizConnection.PageCnfRouterWLAN2:
                    if (PageCnfRouterWLAN2VMInstance == null)
                    {
                        PageCnfRouterWLAN2VMInstance = new VMPageCnfRouterWLAN2();
                    }
                    ret = PageCnfRouterWLAN2VMInstance;
                    break;
                // This case and the next two have no design-time counterpart in the constructor,
                // so this switch is the only place their models are created.
                case PageIDWizConnection.PageCnfWLANWPS:
                    if (PageCnfWLANWPSVMInstance == null)
                    {
                        PageCnfWLANWPSVMInstance = new VMPageCnfWLANWPS();
                    }
                    ret = PageCnfWLANWPSVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANWPSResult:
                    if (PageCnfWLANWPSResultVMInstance == null)
                    {
                        PageCnfWLANWPSResultVMInstance = new VMPageCnfWLANWPSResult();
                    }
                    ret = PageCnfWLANWPSResultVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANChannel:
                    if (PageCnfWLANChannelVMInstance == null)
                    {
                        PageCnfWLANChannelVMInstance = new VMPageCnfWLANChannel();
                    }
                    ret = PageCnfWLANChannelVMInstance;
                    break;
            }
            // Callers receive object and must know which concrete model type belongs to the id
            // they passed.
            return ret;
        }

        /// <summary>
        /// Integer entry point for the lookup. The number is cast unchecked, just like in
        /// GetOrCreateVMInstance.
        /// </summary>
        public object GetVMInstance(int pageID)
        {
            // The cast selects the enum overload. That overload is internal, so code outside this
            // assembly can reach the lookup only through this int version.
            return GetVMInstance((PageIDWizConnection)pageID);
        }

        /// <summary>
        /// Pure lookup that never creates anything: a page not yet requested through
        /// GetOrCreateVMInstance, or not built at design time, comes back null. Ids with no case
        /// also return null.
        /// </summary>
        internal object GetVMInstance(PageIDWizConnection PageID)
        {
            object ret = null;
            // The cases mirror those of GetOrCreateVMInstance one for one. A page added to that
            // switch but not to this one would still be created there, but this lookup would keep
            // returning null for it.
            switch (PageID)
            {
                case PageIDWizConnection.PageWelcome:
                    ret = PageWelcomeVMInstance;
                    break;
                case PageIDWizConnection.PageINetAvailable:
                    ret = PageINetAvailableVMInstance;
                    break;
                case PageIDWizConnection.PageWelcome2:
                    ret = PageWelcome2VMInstance;
                    break;
                case PageIDWizConnection.PageINetAvailability:
                    ret = PageINetAvailabilityVMInstance;
                    break;
                case PageIDWizConnection.PageConnNew:
                    ret = PageConnNewVMInstance;
                    break;
                case PageIDWizConnection.PageConnNewManual:
                    ret = PageConnNewManualVMInstance;
                    break;
                case PageIDWizConnection.PageWLANHSList:
                    ret = PageWLANHSListVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANProfileHS:
                    ret = PageCnfWLANProfileHSVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANProfileManual:
                    ret = PageCnfWLANProfileManualVMInstance;
                    break;
                case PageIDWizConnection.PageCheckWLANConnection:
                    ret = PageCheckWLANConnectionVMInstance;
                    break;
                case PageIDWizConnection.PageCnfTalvoZoHS:
                    ret = PageCnfTalvoZoHSVMInstance;
                    break;
                case PageIDWizConnection.PageCnfDialUp:
                    ret = PageCnfDialUpVMInstance;
                    break;
                case PageIDWizConnection.PageCnfDSL:
                    ret = PageCnfDSLVMInstance;
                    break;
                case PageIDWizConnection.PageCnfRouterMode:
                    ret = PageCnfRouterModeVMInstance;
                    break;
                case PageIDWizConnection.PageCnfRouterWLAN:
                    ret = PageCnfRouterWLANVMInstance;
                    break;
                case PageIDWizConnection.PageCnfRouterAAKBrowser:
                    ret = PageCnfRouterAAKBrowserVMInstance;
                    break;
                case PageIDWizConnection.PageCnfEMail:
                    ret = PageCnfEMailVMInstance;
                    break;
                case PageIDWizConnection.PageCnfSELROLIAServicesOverview:
                    ret = PageCnfSELROLIAServicesOverviewVMInstance;
                    break;
                case PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin:
                    ret = PageCnfSELROLIAServiceMedienCenterLoginVMInstance;
                    break;
                case PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin:
                    ret = PageCnfSELROLIAServiceMeineDiensteLoginVMInstance;
                    break;
                case PageIDWizConnection.PageCnfBandbreitenAnalyseLogin:
                    ret = PageCnfBandbreitenAnalyseLoginVMInstance;
                    break;
                case PageIDWizConnection.NavigTop:
                    ret = NavigTopVMInstance;
                    break;
                case PageIDWizConnection.NavigBottom:
                    ret = NavigBottomVMInstance;
                    break;
                case PageIDWizConnection.PageIDCnfRouterWLANSwitch:
                    ret = PageCnfRouterWLANSwitchVMInstance;
                    break;
                case PageIDWizConnection.PageIDCnfRouterPwd:
                    ret = PageCnfRouterPwdVMInstance;
                    break;
                case PageIDWizConnection.PageIDCnfRouterHint:
                    ret = PageCnfRouterHintVMInstance;
                    break;
                case PageIDWizConnection.PageIDCnfRouterResult:
                    ret = PageCnfRouterResultVMInstance;
                    break;
                case PageIDWizConnection.PageCnfRouterWLAN2:
                    ret = PageCnfRouterWLAN2VMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANWPS:
                    ret = PageCnfWLANWPSVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANWPSResult:
                    ret = PageCnfWLANWPSResultVMInstance;
                    break;
                case PageIDWizConnection.PageCnfWLANChannel:
                    ret = PageCnfWLANChannelVMInstance;
                    break;
            }
            // Example: at run time, before any request, a lookup for PageCnfDSL returns null.
            // After one GetOrCreateVMInstance call for that id, it returns the model created
            // there.
            return ret;
        }

        /// <summary>
        /// Only lets go of the window reference. The page models, the parameters and the language
        /// stay cached for the lifetime of the factory.
        /// </summary>
        internal void Cleanup()
        {
            // Afterwards GetWindow and GetCurrentWindow return null until a new window is
            // assigned. The cached models remain, so a window assigned later is served the same
            // page models with the state they kept.
            this.CurrentWnd = null;
        }

        /// <summary>
        /// Has to run once before the factory is used. It creates the resource manager first and
        /// only then assigns the German culture, because the CurrentLanguage setter needs that
        /// manager to load the texts.
        /// </summary>
        public void ReadResourceDLL()
        {
            // A second call discards the manager created by the first one, together with the
            // dictionaries it had loaded.
            LanguageResourceManager = new LanguageResourceManager<WizConnectionResourceContainer>();
            // This writes the field directly because the setter would throw on null. Clearing it
            // makes the following assignment always count as a change, so the texts are loaded
            // into the fresh manager even if German was already stored from an earlier call.
            _currentLanguage = null;
            // In the designer no language is set, so no dictionaries are read and CurrentLanguage
            // stays null.
            if (HelperDesignTime.IsInDesignTime == false)
            {
                // The second argument, false, makes the culture ignore the user's overrides in the
                // system settings, so the standard German formats are used.
                CurrentLanguage = new System.Globalization.CultureInfo("de", false);
            }
        }
    }
}
