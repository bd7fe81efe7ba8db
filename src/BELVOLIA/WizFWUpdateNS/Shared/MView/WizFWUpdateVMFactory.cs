/*
 * Supplies the view models for the firmware-update wizard's pages and navigation bars, keyed by
 * PageIDWizFWUpdate. It also holds the wizard parameter, the current window and the language
 * resources. WizFWUpdateVMStatic creates the instance and calls ReadResourceDLL straight away, so
 * the resource manager exists before CurrentLanguage is first set. GetOrCreateVMInstance lazily
 * creates one view model per page id and caches it, while GetVMInstance only returns instances
 * that already exist. At design time the constructor pre-creates all of them, so GetVMInstance can
 * serve previews through WizFWUpdateVMFactoryExt.
 */
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System;
using System.Globalization;
using System.Windows;
using WizFWUpdateNS.PageHomePlugDownloadError;
using WizFWUpdateNS.PageHomePlugInfo;
using WizFWUpdateNS.PageHomePlugSuccess;
using WizFWUpdateNS.PageHomePlugUpdateError;
using WizFWUpdateNS.PageRepeaterDownloadError;
using WizFWUpdateNS.PageRepeaterInfo;
using WizFWUpdateNS.PageRepeaterSuccess;
using WizFWUpdateNS.PageRepeaterUpdateError;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.Shared.MView
{
    public class WizFWUpdateVMFactory : IVMFactory
    {

        #region Properties

        /// <summary>
        /// Stays null until ReadResourceDLL assigns a culture through the setter outside design
        /// time.
        /// </summary>
        private CultureInfo _currentLanguage = null;
        public CultureInfo CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }
            // The value must not be null, because Equals is called on it, and
            // LanguageResourceManager must already exist. Assigning an equal culture does nothing;
            // a different one is stored and then the "WizFWUpdateLoc" dictionaries are reloaded
            // for it.
            set
            {
                //The _currentLanguage instance can be equal or superset of the value instance.
                //That is why the comparison is made for no equality on their reference.
                if (!value.Equals(_currentLanguage))
                {
                    _currentLanguage = value;
                    LanguageResourceManager.ReadLanguageDicts(_currentLanguage, "WizFWUpdateLoc");
                }
            }
        }

        /// <summary>
        /// Only ReadResourceDLL assigns this, and each call replaces any earlier manager.
        /// </summary>
        public LanguageResourceManager<WizFWUpdateResourceContainer> LanguageResourceManager { get; private set; }

        public Window CurrentWnd { get; set; }

        public System.Windows.Window GetCurrentWindow()
        {
            return CurrentWnd;
        }

        /// <summary>
        /// GetParameter exposes this as ParameterBase, and VMLPageManagWizFWUpdate.param casts it
        /// back to WizFWUpdateParameter.
        /// </summary>
        protected WizFWUpdateParameter Parameter { get; set; }

        public ParameterBase GetParameter()
        {
            return Parameter;
        }

        public void SetParameter(WizFWUpdateParameter value)
        {
            Parameter = value;
        }

        protected VMPageRepeaterDownloadError PageRepeaterDownloadError { get; set; }
		protected VMPageRepeaterInfo PageRepeaterInfo { get; set; }
		protected VMPageRepeaterSuccess PageRepeaterSuccess { get; set; }
		protected VMPageRepeaterUpdateError PageRepeaterUpdateError { get; set; }

		protected VMPageHomePlugDownloadError PageHomePlugDownloadError { get; set; }
		protected VMPageHomePlugInfo PageHomePlugInfo { get; set; }
		protected VMPageHomePlugSuccess PageHomePlugSuccess { get; set; }
		protected VMPageHomePlugUpdateError PageHomePlugUpdateError { get; set; }
		protected VMNavigBottom NavigBottomVMInstance { get; set; }
		protected VMNavigTop NavigTopVMInstance { get; set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Outside design time every view model stays null until GetOrCreateVMInstance asks for it.
		/// </summary>
		internal WizFWUpdateVMFactory()
		{
			if (HelperDesignTime.IsInDesignTime)
			{
				// This factory cannot be accessed via a StaticResource in xaml. Ergo it must be created in Code.
				// This code is only activated in designtime in order to support preview in Blend and Visual Studio
				// Note this is only VM class part. 
				this.PageRepeaterDownloadError = new VMPageRepeaterDownloadError();
				this.PageRepeaterInfo = new VMPageRepeaterInfo();
				this.PageRepeaterSuccess = new VMPageRepeaterSuccess();
				this.PageRepeaterUpdateError = new VMPageRepeaterUpdateError();
				this.PageHomePlugDownloadError = new VMPageHomePlugDownloadError();
				this.PageHomePlugInfo = new VMPageHomePlugInfo();
				this.PageHomePlugSuccess = new VMPageHomePlugSuccess();
				this.PageHomePlugUpdateError = new VMPageHomePlugUpdateError();

				NavigBottomVMInstance = new VMNavigBottom();
				NavigTopVMInstance = new VMNavigTop();

			}
		}
		#endregion

		#region Methods

		public Window GetWindow()
		{
			return CurrentWnd;
		}

		/// <summary>
		/// The int is cast without a range check; an id that matches no case, such as the -1
		/// placeholder used on the back stack, gives null.
		/// </summary>
		public object GetOrCreateVMInstance(int pageID)
		{
			return GetOrCreateVMInstance((PageIDWizFWUpdate)pageID);
		}

		public object GetOrCreateVMInstance(PageIDWizFWUpdate pageID)
		{
			object o = null;

			// Each case creates its view model only when the cached one is null, so repeated calls
			// for the same id return the same object; Cleanup does not clear these caches.
			switch (pageID)
			{
				case PageIDWizFWUpdate.PageRepeaterDownloadError:
					if (this.PageRepeaterDownloadError == null)
						this.PageRepeaterDownloadError = new VMPageRepeaterDownloadError();
					o = this.PageRepeaterDownloadError;
					break;
				case PageIDWizFWUpdate.PageRepeaterInfo:
					if (this.PageRepeaterInfo == null)
						this.PageRepeaterInfo = new VMPageRepeaterInfo();
					o = this.PageRepeaterInfo;
					break;
				case PageIDWizFWUpdate.PageRepeaterSuccess:
					if (this.PageRepeaterSuccess == null)
						this.PageRepeaterSuccess = new VMPageRepeaterSuccess();
					o = this.PageRepeaterSuccess;
					break;
				case PageIDWizFWUpdate.PageRepeaterUpdateError:
					if (this.PageRepeaterUpdateError == null)
						this.PageRepeaterUpdateError = new VMPageRepeaterUpdateError();
					o = this.PageRepeaterUpdateError;
					break;
				case PageIDWizFWUpdate.PageHomePlugDownloadError:
					if (this.PageHomePlugDownloadError == null)
						this.PageHomePlugDownloadError = new VMPageHomePlugDownloadError();
					o = this.PageHomePlugDownloadError;
					break;
				case PageIDWizFWUpdate.PageHomePlugInfo:
					if (this.PageHomePlugInfo == null)
						this.PageHomePlugInfo = new VMPageHomePlugInfo();
					o = this.PageHomePlugInfo;
					break;
				case PageIDWizFWUpdate.PageHomePlugSuccess:
					if (this.PageHomePlugSuccess == null)
						this.PageHomePlugSuccess = new VMPageHomePlugSuccess();
					o = this.PageHomePlugSuccess;
					break;
				case PageIDWizFWUpdate.PageHomePlugUpdateError:
					if (this.PageHomePlugUpdateError == null)
						this.PageHomePlugUpdateError = new VMPageHomePlugUpdateError();
					o = this.PageHomePlugUpdateError;
					break;
				case PageIDWizFWUpdate.NavigTop:
					if (this.NavigTopVMInstance == null)
						this.NavigTopVMInstance = new VMNavigTop();
					o = this.NavigTopVMInstance;
					break;
				case PageIDWizFWUpdate.NavigBottom:
					if (this.NavigBottomVMInstance == null)
						this.NavigBottomVMInstance = new VMNavigBottom();
					o = this.NavigBottomVMInstance;
					break;
			}

			return o;
		}

		public object GetVMInstance(int pageID)
		{
			return GetVMInstance((PageIDWizFWUpdate)pageID);
		}

		/// <summary>
		/// Nothing is created here, so outside design time an id whose view model was never
		/// requested through GetOrCreateVMInstance returns null.
		/// </summary>
		internal object GetVMInstance(PageIDWizFWUpdate PageID)
		{
			object o = null;

			switch (PageID)
			{
				case PageIDWizFWUpdate.PageRepeaterDownloadError:
					o = this.PageRepeaterDownloadError;
					break;
				case PageIDWizFWUpdate.PageRepeaterInfo:
					o = this.PageRepeaterInfo;
					break;
				case PageIDWizFWUpdate.PageRepeaterSuccess:
					o = this.PageRepeaterSuccess;
					break;
				case PageIDWizFWUpdate.PageRepeaterUpdateError:
					o = this.PageRepeaterUpdateError;
					break;
				case PageIDWizFWUpdate.PageHomePlugDownloadError:
					o = this.PageHomePlugDownloadError;
					break;
				case PageIDWizFWUpdate.PageHomePlugInfo:
					o = this.PageHomePlugInfo;
					break;
				case PageIDWizFWUpdate.PageHomePlugSuccess:
					o = this.PageHomePlugSuccess;
					break;
				case PageIDWizFWUpdate.PageHomePlugUpdateError:
					o = this.PageHomePlugUpdateError;
					break;
				case PageIDWizFWUpdate.NavigTop:
					o = this.NavigTopVMInstance;
					break;
				case PageIDWizFWUpdate.NavigBottom:
					o = this.NavigBottomVMInstance;
					break;
			}

			return o;
		}

		/// <summary>
		/// Only the window reference is released; the parameter, language and cached view models
		/// remain.
		/// </summary>
		internal void Cleanup()
		{
			CurrentWnd = null;
		}

		/// <summary>
		/// Resetting _currentLanguage to null makes the following assignment count as a change,
		/// since Equals with null is false, so the dictionaries are always loaded. Outside design
		/// time German is loaded with user overrides disabled; at design time no dictionaries are
		/// read and CurrentLanguage stays null.
		/// </summary>
		public void ReadResourceDLL()
		{
			LanguageResourceManager = new LanguageResourceManager<WizFWUpdateResourceContainer>();
			_currentLanguage = null;
			if (!HelperDesignTime.IsInDesignTime)
			{
				this.CurrentLanguage = new CultureInfo("de", false);
            }
		}

		#endregion
	}
}
