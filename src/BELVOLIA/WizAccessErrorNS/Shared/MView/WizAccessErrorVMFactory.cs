/*
 * Keeps one view-model per wizard page plus the bottom navigation view-model.
 * GetOrCreateVMInstance creates each one on first request and returns that same instance
 * afterwards; GetVMInstance only reads and never creates. The factory also holds the current
 * window, the parameter object and the language resource manager. ReadResourceDLL must run before
 * CurrentLanguage is set, because the setter loads dictionaries through LanguageResourceManager.
 * At design time the constructor creates all view-models up front, so non-creating lookups still
 * return objects.
 */
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using System;  
using System.Globalization;
using System.Windows;
using WizAccessErrorNS.PageFault;
using WizAccessErrorNS.PageHotlineCall;
using WizAccessErrorNS.PageResult;
using WizAccessErrorNS.PageSolution;
using ObmeRia.MView.Helper;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.Shared.MView
{
    public class WizAccessErrorVMFactory : IVMFactory
    {
        private CultureInfo _currentLanguage;
        public CultureInfo CurrentLanguage
        {
            get { return _currentLanguage; }
            // Reloads the "WizAccessErrorLoc" dictionaries only when the culture really changes;
            // setting an equal culture twice reads them once. A null value throws, since Equals is
            // called on it. After ReadResourceDLL resets the field to null, any non-null culture
            // counts as a change.
            set 
            {
                if (!value.Equals(_currentLanguage))
                {
                    _currentLanguage = value;
                    LanguageResourceManager.ReadLanguageDicts(_currentLanguage, "WizAccessErrorLoc");
                }
            }
        }
        /// <summary>
        /// Assigned only in ReadResourceDLL; it is null until that runs.
        /// </summary>
        public LanguageResourceManager<WizAccessErrorResourceContainer> LanguageResourceManager { get; private set; }

        public Window CurrentWnd { get; set; }
        /// <summary>
        /// Returns the same window as GetWindow.
        /// </summary>
        public Window GetCurrentWindow()
        {
            return CurrentWnd;   
        }


        protected WizAccessErrorParameter Parameter { get; set; }
        public ParameterBase GetParameter()
        {
            return Parameter;
        }
        /// <summary>
        /// Accepts only the wizard's own parameter type, while GetParameter hands it back as
        /// ParameterBase.
        /// </summary>
        public void SetParameter(WizAccessErrorParameter value)
        {
            Parameter = value;
        }


        protected VMPageFault PageFaultVMInstance { get; set; }
        protected VMPageHotlineCall PageHotlineCallVMInstance { get; set; }
        protected VMPageResult PageResultVMInstance { get; set; }
        protected VMPageSolution PageSolutionVMInstance { get; set; }
        protected VMNavigBottom NavigBottomVMInstance { get; set; }


        #region C'tor
        /// <summary>
        /// Internal, so code outside the assembly cannot create one; WizAccessErrorVMStatic creates
        /// the shared instance.
        /// </summary>
        internal WizAccessErrorVMFactory()
        {
            if (HelperDesignTime.IsInDesignTime)
            {

                PageFaultVMInstance = new VMPageFault();
                PageHotlineCallVMInstance = new VMPageHotlineCall();
                PageResultVMInstance = new VMPageResult();
                PageSolutionVMInstance = new VMPageSolution();
                NavigBottomVMInstance = new VMNavigBottom(); 
            }            
        }
        #endregion
        public Window GetWindow()
        {
            return CurrentWnd;             
        }
        public object GetOrCreateVMInstance(int pageID)
        {
            // The int is cast straight to the enum, so an unlisted number such as 5 reaches the
            // default branch and yields null.
            return GetOrCreateVMInstance((PageIDWizAccessError)pageID);
        }
        public object GetOrCreateVMInstance(PageIDWizAccessError pageID)
        {
            object result = null;
            // Each case creates its view-model at most once; nothing and undefinded return null.
            switch (pageID)
            {
                case PageIDWizAccessError.nothing:
                case PageIDWizAccessError.undefinded:
                    break;
                case PageIDWizAccessError.PageFault:
                    if (PageFaultVMInstance == null)
                    {
                        PageFaultVMInstance = new VMPageFault();
                    }
                    result = PageFaultVMInstance;
                    break;
                case PageIDWizAccessError.PageHotlineCall:
                    if (PageHotlineCallVMInstance == null)
                    {
                        PageHotlineCallVMInstance = new VMPageHotlineCall();
                    }
                    result = PageHotlineCallVMInstance;
                    break;
                case PageIDWizAccessError.PageResult:
                    if (PageResultVMInstance == null)
                    {
                        PageResultVMInstance = new VMPageResult();
                    }
                    result = PageResultVMInstance;
                    break;
                case PageIDWizAccessError.PageSolution:
                    if (PageSolutionVMInstance == null)
                    {
                        PageSolutionVMInstance = new VMPageSolution();
                    }
                    result = PageSolutionVMInstance;
                    break;
                case PageIDWizAccessError.NavigBottom:
                    if (NavigBottomVMInstance == null)
                    {
                        NavigBottomVMInstance = new VMNavigBottom();
                    }
                    result = NavigBottomVMInstance;
                    break;
                default:
                    break;
            }
            return result;
        }
        public object GetVMInstance(int pageID)
        {
            return GetVMInstance((PageIDWizAccessError)pageID);
        }
        /// <summary>
        /// Never creates anything; outside design time a page that GetOrCreateVMInstance has not
        /// yet requested yields null.
        /// </summary>
        internal object GetVMInstance(PageIDWizAccessError PageID)
        {
            object result = null;
            switch (PageID)
            {
                case PageIDWizAccessError.PageFault:
                    result = PageFaultVMInstance;
                    break;
                case PageIDWizAccessError.PageHotlineCall:
                    result = PageHotlineCallVMInstance;
                    break;
                case PageIDWizAccessError.PageResult:
                    result = PageResultVMInstance;
                    break;
                case PageIDWizAccessError.PageSolution:
                    result = PageSolutionVMInstance;
                    break;
                case PageIDWizAccessError.NavigBottom:   // Firma, HotLine, FAQ
                    result = NavigBottomVMInstance;
                    break;
                case PageIDWizAccessError.nothing:
                case PageIDWizAccessError.undefinded:
                default:
                    break;
            }
            return result;
        }

        internal void Cleanup()
        {
            // Only the window reference is cleared; view-models, parameter and language settings
            // stay.
            CurrentWnd = null;
        }

        public void ReadResourceDLL()
        {
            // A fresh manager starts without dictionaries, and setting _currentLanguage to null
            // makes the CurrentLanguage setter load them even for the culture used before.
            LanguageResourceManager = new LanguageResourceManager<WizAccessErrorResourceContainer>();
            _currentLanguage = null;
            if (HelperDesignTime.IsInDesignTime == false)
            {
                // The false argument makes the culture ignore user overrides from the system
                // settings. At design time no culture is set, so no dictionaries are loaded.
                CurrentLanguage=new CultureInfo("de", false);  // default
            }
        }
    }
}
