/*
 * Serves as the shared service object of one dialog: it holds the DlgManagerParameter, the dialog
 * window and a language resource manager, and it creates page view models on demand.
 * GetOrCreateVMInstance builds one view model per page ID on first request and caches it in a
 * property, so later requests for that page return the same instance. GetVMInstance only returns
 * what already exists. ReadResourceDLL must run before CurrentLanguage is set, because the setter
 * reads dictionaries through LanguageResourceManager. Cleanup drops the parameter and the window
 * but keeps the cached view models.
 */
using System;

using System.Windows;
using System.Globalization;

using DlgManagerNS.NavigBottom;
using DlgManagerNS.Pages;
using DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN;
using DlgManagerNS.Shared.View.Helper;

using ObmeRia.MView;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.BaseClasses;

namespace DlgManagerNS.Shared.MView
{
	public class DlgManagerVMFactory : IVMFactory
	{
        /// <summary>
        /// Null until the setter or ReadResourceDLL has run; the setter compares against it to
        /// decide whether to reload.
        /// </summary>
        private CultureInfo _currentLanguage;
        public CultureInfo CurrentLanguage
        {
            get
            {
                return this._currentLanguage;
            }

            set
            {
                // Dictionaries are reloaded only when the culture differs from the stored one, so
                // assigning an equal culture again does nothing. While the stored value is null,
                // value.Equals(null) is false, so the first assignment always loads.
                if (value.Equals(this._currentLanguage) == false)
                {
                    this._currentLanguage = value;
                    this.LanguageResourceManager.ReadLanguageDicts(this._currentLanguage, "DlgManagerLoc");
                }
            }
        }
        /// <summary>
        /// Created only by ReadResourceDLL, so it stays null until that has been called.
        /// </summary>
        public LanguageResourceManager<DlgManagerResourceContainer> LanguageResourceManager
        {
			get;
			private set;
		}


		// das ist das Main-Window der Applikation (kann die Main-View derselben sein,
		// muss aber nicht)	
		public Window CurrentWnd
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the same window as GetWindow; both read CurrentWnd, which DlgManager sets to its
		/// main view.
		/// </summary>
		public Window GetCurrentWindow()
		{
			return this.CurrentWnd;
		}
		

        #region VM-Parameter der Pages (Contentobject) ... hier Klasse typisiert

        /// <summary>
        /// Typed storage for the parameter; GetParameter hands it out as ParameterBase, and
        /// DlgManager.Parameter casts it back.
        /// </summary>
        protected DlgManagerParameter Parameter { get; set; }

        public ParameterBase GetParameter()
        {
            return this.Parameter;
        }


		// die Value-Parameter der Pages (Folien) haben wir hier verwaltet!
		// ist noch besser, diese Parameterklassen spezifisch aufzuzeigen!
		
		
		
		// zwischenparken im Factory, Pages kommen und gehen ja, Parameter soll aber auch
		// noch da sein!
		// im VMManager muss aber auch zugriff möglich sein
		public void SetParameter(DlgManagerParameter value)
		{
			this.Parameter = value;

			DlgManagerParameter pm = this.Parameter;
		}
		#endregion VM-Parameter der Pages (Contentobject) ... hier Klasse typisiert


		#region VM-Objects Pages
		//******************************
		protected DlgManagerNS.Pages.PageDlgErrorMessage.VMPageDlgErrorMessage
				PageDlgErrorMessageVMInstance
		{
			// Each of these properties caches one page or navigation view model; null means it has
			// not been created yet, which is the test GetOrCreateVMInstance makes.
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgPassword.VMPageDlgPassword
				PageDlgPasswordVMInstance
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgSolveWlanProblems.VMPageDlgSolveWlanProblems
				PageDlgSolveWlanProblems
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems.VMPageDlgSolveOwnSharesProblems
				PageDlgSolveOwnSharesProblems
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgCreateOwnShare.VMPageDlgCreateOwnShare
				PageDlgCreateOwnShare
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgEditNetworkDevice.VMPageDlgEditNetworkDevice
				PageDlgEditNetworkDevice
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgDialConnection.VMPageDlgDialConnection
				PageDlgDialConnection
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgOM_om_exit_overlay.VMPageDlgOM_om_exit_overlay
					PageDlgOM_om_exit_overlay
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgHotSpotSettings.VMPageDlgHotSpotSettings
				PageDlgHotSpotSettings
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN.VMPageDlgMessageRouterCnfWLAN
				PageDlgMessageRouterCnfWLAN
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNM
				PageDlgMiniNM
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNMSettings
				PageDlgMiniNMSettings
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNMOffline
				PageDlgMiniNMOffline
		{
			get;
			set;
		}

		protected ObmeRia.MView.Helper.VMNavigTop
				NavigTopVMInstance
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgNotificationSystem.VMPageDlgNotificationSystem
				PageDlgNotificationSystem
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgRouterWiringSelector.VMPageDlgRouterWiringSelector
				PageDlgRouterWiringSelector
		{
			get;
			set;
		}

		protected DlgManagerNS.Pages.PageDlgRouterWiringImages.VMPageDlgRouterWiringImages
				PageDlgRouterWiringImages
		{
			get;
			set;
		}
		protected DlgManagerNS.Pages.PageDlgConnectionStatistics.VMPageDlgConnectionStatistics
				PageDlgConnectionStatistics
		{
			get;
			set;
		}

		protected ObmeRia.MView.Helper.VMNavigBottom
				NavigBottomVMInstance
		{
			get;
			set;
		}

		#endregion VM-Objects Pages


		#region Ctor for the Factory

		/// <summary>
		/// Outside the designer nothing is created here, and every view model appears lazily. In
		/// design time the page and navigation view models are created at once, except
		/// PageDlgMiniNMOffline and PageDlgConnectionStatistics, which stay lazy.
		/// </summary>
		internal DlgManagerVMFactory()
		{
			if (HelperDesignTime.IsInDesignTime == true)
			{
				this.PageDlgErrorMessageVMInstance = new DlgManagerNS.Pages.PageDlgErrorMessage.VMPageDlgErrorMessage();
				this.PageDlgPasswordVMInstance = new DlgManagerNS.Pages.PageDlgPassword.VMPageDlgPassword();
				this.PageDlgSolveWlanProblems = new DlgManagerNS.Pages.PageDlgSolveWlanProblems.VMPageDlgSolveWlanProblems();
				this.PageDlgSolveOwnSharesProblems = new DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems.VMPageDlgSolveOwnSharesProblems();
				this.PageDlgCreateOwnShare = new DlgManagerNS.Pages.PageDlgCreateOwnShare.VMPageDlgCreateOwnShare();
				this.PageDlgEditNetworkDevice = new DlgManagerNS.Pages.PageDlgEditNetworkDevice.VMPageDlgEditNetworkDevice();
				this.PageDlgDialConnection = new DlgManagerNS.Pages.PageDlgDialConnection.VMPageDlgDialConnection();
				this.PageDlgOM_om_exit_overlay = new DlgManagerNS.Pages.PageDlgOM_om_exit_overlay.VMPageDlgOM_om_exit_overlay();
				this.PageDlgHotSpotSettings = new DlgManagerNS.Pages.PageDlgHotSpotSettings.VMPageDlgHotSpotSettings();
				this.PageDlgMessageRouterCnfWLAN = new DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN.VMPageDlgMessageRouterCnfWLAN();
				this.PageDlgMiniNM = new DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNM();
				this.PageDlgMiniNMSettings = new DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNMSettings();
				this.PageDlgNotificationSystem = new DlgManagerNS.Pages.PageDlgNotificationSystem.VMPageDlgNotificationSystem();
				this.PageDlgRouterWiringSelector = new DlgManagerNS.Pages.PageDlgRouterWiringSelector.VMPageDlgRouterWiringSelector();
				this.PageDlgRouterWiringImages = new DlgManagerNS.Pages.PageDlgRouterWiringImages.VMPageDlgRouterWiringImages();
				this.NavigBottomVMInstance = new ObmeRia.MView.Helper.VMNavigBottom();
				this.NavigTopVMInstance = new ObmeRia.MView.Helper.VMNavigTop();
			}
		}

		#endregion Ctor for the Factory

		// die Fenster müssen auf den selben VMManager zugreifen. Der Manager verteilt
		// die Settings - aber die Pages sind in div. Fenstern, somit kann der VMManager
		// als statisches Objekt zugegriffen werden
		public Window GetWindow()
		{
			return CurrentWnd;
		}



		public object GetOrCreateVMInstance(int pageID)
		{
			// Any integer converts to the enum, and one that matches no case, such as the value of
			// PageIDDlgManager.nothing, comes back as null.
			return GetOrCreateVMInstance((DlgManagerNS.Shared.View.Helper.PageIDDlgManager)pageID);
		}

		
		//******************************************************************************
		public object GetOrCreateVMInstance(DlgManagerNS.Shared.View.Helper.PageIDDlgManager pageID)
		{
			// IDs that have no case return null here instead of creating an instance.
			object obj = null;

			// Every case follows the same steps: create on first request, store in the property,
			// return the stored object. Example: two calls with PageDlgPassword create one
			// VMPageDlgPassword and return that same object both times.
			switch (pageID)
			{
				case DlgManagerNS.Shared.View.Helper.PageIDDlgManager.PageDlgErrorMessage:
					if (this.PageDlgErrorMessageVMInstance == null)
					{
						this.PageDlgErrorMessageVMInstance = new DlgManagerNS.Pages.PageDlgErrorMessage.VMPageDlgErrorMessage();
					}
					obj = this.PageDlgErrorMessageVMInstance;
					break;

				case PageIDDlgManager.PageDlgPassword:
						if(this.PageDlgPasswordVMInstance == null)
						{
							this.PageDlgPasswordVMInstance = new DlgManagerNS.Pages.PageDlgPassword.VMPageDlgPassword();
						}
						obj = this.PageDlgPasswordVMInstance;
						break;

				case PageIDDlgManager.PageDlgSolveWlanProblems:
						if(this.PageDlgSolveWlanProblems == null)
						{
							this.PageDlgSolveWlanProblems = new DlgManagerNS.Pages.PageDlgSolveWlanProblems.VMPageDlgSolveWlanProblems();
						}
						obj = this.PageDlgSolveWlanProblems;
						break;

				case PageIDDlgManager.PageDlgSolveOwnSharesProblems:
						if(this.PageDlgSolveOwnSharesProblems == null)
						{
							this.PageDlgSolveOwnSharesProblems = new DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems.VMPageDlgSolveOwnSharesProblems();
						}
						obj = this.PageDlgSolveOwnSharesProblems;
						break;

				case PageIDDlgManager.PageDlgCreateOwnShare:
						if(this.PageDlgCreateOwnShare == null)
						{
							this.PageDlgCreateOwnShare = new DlgManagerNS.Pages.PageDlgCreateOwnShare.VMPageDlgCreateOwnShare();
						}
						obj = this.PageDlgCreateOwnShare;
						break;

				case PageIDDlgManager.PageDlgEditNetworkDevice:
						if(this.PageDlgEditNetworkDevice == null)
						{
							this.PageDlgEditNetworkDevice = new DlgManagerNS.Pages.PageDlgEditNetworkDevice.VMPageDlgEditNetworkDevice();
						}
						obj = this.PageDlgEditNetworkDevice;
						break;

				case PageIDDlgManager.PageDlgDialConnection:
						if(this.PageDlgDialConnection == null)
						{
							this.PageDlgDialConnection = new DlgManagerNS.Pages.PageDlgDialConnection.VMPageDlgDialConnection();
						}
						obj = this.PageDlgDialConnection;
						break;

				case PageIDDlgManager.PageDlgMessageRouterCnfWLAN:
						if(this.PageDlgMessageRouterCnfWLAN == null)
						{
							this.PageDlgMessageRouterCnfWLAN = new DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN.VMPageDlgMessageRouterCnfWLAN();
						}
						obj = this.PageDlgMessageRouterCnfWLAN;
						break;

				case PageIDDlgManager.PageDlgHotSpotSettings:
				if (this.PageDlgHotSpotSettings == null)
				{
						this.PageDlgHotSpotSettings = new DlgManagerNS.Pages.PageDlgHotSpotSettings.VMPageDlgHotSpotSettings();
				}
				obj = this.PageDlgHotSpotSettings;
					break;

				case PageIDDlgManager.PageDlgMiniNM:
						if(this.PageDlgMiniNM == null)
						{
							this.PageDlgMiniNM = new DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNM();
						}
						obj = this.PageDlgMiniNM;
						break;

				case PageIDDlgManager.PageDlgNotificationSystem:
						if(this.PageDlgNotificationSystem == null)
						{
							this.PageDlgNotificationSystem = new DlgManagerNS.Pages.PageDlgNotificationSystem.VMPageDlgNotificationSystem();
						}
						obj = this.PageDlgNotificationSystem;
						break;

				case PageIDDlgManager.PageDlgMiniNMSettings:
						if(this.PageDlgMiniNMSettings == null)
						{
							this.PageDlgMiniNMSettings = new DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNMSettings();
						}
						obj = this.PageDlgMiniNMSettings;
						break;

				case PageIDDlgManager.PageDlgMiniNMOffline:
						if(this.PageDlgMiniNMOffline == null)
						{
							this.PageDlgMiniNMOffline = new DlgManagerNS.Pages.PageDlgMiniNM.VMPageDlgMiniNMOffline();
						}
						obj = this.PageDlgMiniNMOffline;
						break;

				case PageIDDlgManager.PageDlgRouterWiringSelector:
				if (this.PageDlgRouterWiringSelector == null)
				{
						this.PageDlgRouterWiringSelector = new DlgManagerNS.Pages.PageDlgRouterWiringSelector.VMPageDlgRouterWiringSelector();
				}
				obj = this.PageDlgRouterWiringSelector;
				break;

				case PageIDDlgManager.PageDlgRouterWiringImages:
				if (this.PageDlgRouterWiringImages == null)
				{
						this.PageDlgRouterWiringImages = new DlgManagerNS.Pages.PageDlgRouterWiringImages.VMPageDlgRouterWiringImages();
				}
				obj = this.PageDlgRouterWiringImages;
				break;

				case PageIDDlgManager.PageDlgOM_om_exit_overlay:
				if (this.PageDlgOM_om_exit_overlay == null)
				{
						this.PageDlgOM_om_exit_overlay = new DlgManagerNS.Pages.PageDlgOM_om_exit_overlay.VMPageDlgOM_om_exit_overlay();
				}
				obj = this.PageDlgOM_om_exit_overlay;
				break;

				case PageIDDlgManager.PageDlgConnectionStatistics:
				if (this.PageDlgConnectionStatistics == null)
				{
						this.PageDlgConnectionStatistics = new DlgManagerNS.Pages.PageDlgConnectionStatistics.VMPageDlgConnectionStatistics();
				}
				obj = this.PageDlgConnectionStatistics;
				break;

				// The navigation bars are cached next to the pages; NavigBottom is also the ID
				// under which VMLNavigBottomManagDlgManager registers its page.
				case PageIDDlgManager.NavigTop:
						if (this.NavigTopVMInstance == null)
						{
							this.NavigTopVMInstance = new ObmeRia.MView.Helper.VMNavigTop();
						}
						obj = this.NavigTopVMInstance;
						break;

			case PageIDDlgManager.NavigBottom:
					if(this.NavigBottomVMInstance == null)
					{
						this.NavigBottomVMInstance = new ObmeRia.MView.Helper.VMNavigBottom();
					}
					obj = this.NavigBottomVMInstance;
						break;
			}
				return obj;
		}


		public object GetVMInstance(int pageID)
		{
			// Same integer-to-enum conversion as the creating overload, leading to the lookup that
			// does not create anything.
			return GetVMInstance((DlgManagerNS.Shared.View.Helper.PageIDDlgManager)pageID);
		}
		
		
		/// <summary>
		/// Returns null for a page not yet requested through GetOrCreateVMInstance, for nothing,
		/// and for IDs with no case; PageDlgTemplate, for example, has no case in either switch.
		/// </summary>
		internal object GetVMInstance(DlgManagerNS.Shared.View.Helper.PageIDDlgManager PageID)
		{
			object obj = null;

			switch(PageID)
			{
				case PageIDDlgManager.PageDlgOM_om_exit_overlay:
					obj = this.PageDlgOM_om_exit_overlay;
					break;

				case PageIDDlgManager.PageDlgErrorMessage:
					obj = this.PageDlgErrorMessageVMInstance;
					break; 

				case PageIDDlgManager.PageDlgPassword:
					obj = this.PageDlgPasswordVMInstance;
					break; 

				case PageIDDlgManager.PageDlgSolveWlanProblems:
					obj = this.PageDlgSolveWlanProblems;
					break;
				case PageIDDlgManager.PageDlgSolveOwnSharesProblems:
						obj = this.PageDlgSolveOwnSharesProblems;
					break;
				case PageIDDlgManager.PageDlgCreateOwnShare:
					obj = this.PageDlgCreateOwnShare;
					break;
				case PageIDDlgManager.PageDlgEditNetworkDevice:
					obj = this.PageDlgEditNetworkDevice;
					break;

				case PageIDDlgManager.PageDlgDialConnection:
					obj = this.PageDlgDialConnection;
					break;

				case PageIDDlgManager.PageDlgMessageRouterCnfWLAN:
					obj = this.PageDlgMessageRouterCnfWLAN;
					break;

				case PageIDDlgManager.PageDlgHotSpotSettings:
					obj = this.PageDlgHotSpotSettings;
					break;

				case PageIDDlgManager.PageDlgMiniNM:
					obj = this.PageDlgMiniNM;
					break;

			case PageIDDlgManager.PageDlgNotificationSystem:
					obj = this.PageDlgNotificationSystem;
					break;
			case PageIDDlgManager.PageDlgMiniNMSettings:
					obj = this.PageDlgMiniNMSettings;
					break;
				case PageIDDlgManager.PageDlgRouterWiringSelector:
					obj = this.PageDlgRouterWiringSelector;
					break;
				case PageIDDlgManager.PageDlgRouterWiringImages:
					obj = this.PageDlgRouterWiringImages;
					break;
				case PageIDDlgManager.PageDlgMiniNMOffline:
					obj = this.PageDlgMiniNMOffline;
					break;
				case PageIDDlgManager.PageDlgConnectionStatistics:
					obj = this.PageDlgConnectionStatistics;
					break;
				case PageIDDlgManager.NavigTop:
					obj = this.NavigTopVMInstance;
					break;

				case PageIDDlgManager.NavigBottom:
					obj = this.NavigBottomVMInstance;
					break;


				case PageIDDlgManager.nothing:
					break;
			}
			return obj;
		}


		/// <summary>
		/// Only the parameter and window references are cleared; the cached page view models and
		/// the resource manager stay, so GetVMInstance still returns them and DlgManager.Parameter
		/// now reads null.
		/// </summary>
		internal void Cleanup()
		{
			this.Parameter = null;
			
			this.CurrentWnd = null;
		}

		#region methods of Resource Read
		//*******************************************

		/// <summary>
		/// reads the <see cref="LanguageResourceManager"/>
		/// </summary>
        public void ReadResourceDLL()
        {
			// Replaces any earlier resource manager and resets _currentLanguage to null, so the
			// CurrentLanguage assignment below always loads the dictionaries, even for the same
			// culture.
			this.LanguageResourceManager = new LanguageResourceManager<DlgManagerResourceContainer>();
			this._currentLanguage = null;
			if (HelperDesignTime.IsInDesignTime == false)
			{
				// The culture "de" is fixed, with user overrides off (useUserOverride false); in
				// design time no language is loaded and CurrentLanguage stays null.
				this.CurrentLanguage = new CultureInfo("de", false);
			}

		}// ReadResourceDLL
		#endregion methods of Resource Read
	}
}
