/*
 * Holds the shared state of the connection wizard: the start and result modes, each page's chosen
 * command, status flags and one data object per page. The constructor creates every page object,
 * so pages can use them from the start. Almost every property passes straight through to a backing
 * field, with no checks or change notification. Any setter can therefore replace a page object,
 * including with null.
 */
using System;
using System.Windows;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.WLAN;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Controls;

namespace WizConnectionNS.Shared.MView
{
    public class WizConnectionParameter : ParameterBase
    {
        /// <summary>The bottom button that cancels the wizard.</summary>
        public const ObmeRia.View.Helper.NavigBottomBtnID BottomBtnIDCancelWiz = ObmeRia.View.Helper.NavigBottomBtnID.NavAbort;

        /// <summary>
        /// These two are public fields starting at the mode enum's zero value, and no property
        /// wraps them.
        /// </summary>
        public WizConnectionStartMode _startMode = 0;

        public WizConnectionStartMode _resultMode = 0;

        // Pagecontent
        bool _pageWelcomeINetAvailable = default(bool);
        
        bool _pageWelcomeRouterInAAKModeAvailable = default(bool);

        /// <summary>
        /// default(...) gives each command type its zero value. The fields below without an
        /// initializer get the same zero value.
        /// </summary>
        PageCnfRouterModeCMDType _pageCnfRouterModeCMDType = default(PageCnfRouterModeCMDType);

        PageConnNewManualCMDType _pageConnNewManualCMDType = default(PageConnNewManualCMDType);

        PageINetAvailableCMDType _pageConnectedCMDType;

        PageConnNewCMDType _pageConnNewCMDType;

        PageSELROLIAServicesCMDType _pageSELROLIAServicesCMDType;

        PageCnfTR64RouterConfigMode _pageCnfTR64RouterConfigMode;

        bool _pageWLANHSListConnWLANManual = default(bool);

        VMDPageWLANHSList _VMDPageWLANHSList;

        VMDPageCnfDialUp _VMDPageCnfDialUp;

        VMDPageCnfDSL _VMDPageCnfDSL;

        VMDPageCnfTalvoZoHS _VMDPageCnfTalvoZoHS;

        VMDPageCnfWLANProfileHS _VMDPageCnfWLANProfileHS;

        VMDPageCnfWLANProfileManual _VMDPageCnfWLANProfileManual;

        VMDPageCnfSELROLIALoginServices _VMDPageCnfSELROLIAServicesLogin;

        /// <summary>
        /// Starts as an empty string, so reading the default gateway gives "" rather than null
        /// before any page sets it.
        /// </summary>
        private string _pageConnNewUnknownDefaultGW = string.Empty;

        /// <summary>
        /// Starts as Guid.Empty until the WLAN check page records an interface.
        /// </summary>
        private Guid _pageCheckWLANConnectionGuid = default(Guid);

        private bool _pageCheckWLANConnectionRouterFound = default(bool);

        /// <summary>
        /// Null until a router is found and assigned through Tr64RouterFound.
        /// </summary>
        private CMIOB_TR64Router _tr64Router;

        VMDPageCnfRouterWLAN _VMDPageCnfRouterWLAN;

        /// <summary>
        /// Null until a profile is imported and assigned through ImportedWlanRouterXMLProfile.
        /// </summary>
        WlanObleNorProfile _importedWlanRouterXMLProfile;

        /// <summary>
        /// Public field that the VMDPageCnfWLANWPS property also exposes, so writing either one
        /// replaces what the other returns. The same holds for the channel field below.
        /// </summary>
        public VMDPageCnfWLANWPS _VMDPageCnfWLANWPS;

        public VMDPageCnfWLANChannel _VMDPageCnfWLANChannel;

        /// <summary>
        /// Constructor setup.
        /// </summary>
        public WizConnectionParameter()
            : base()
        {
            // Creates one data object per page. The three WLAN page objects each run the Windows
            // XP check in the VMDPageCnfWLAN constructor.
            _VMDPageWLANHSList = new VMDPageWLANHSList();
            _VMDPageCnfDialUp = new VMDPageCnfDialUp();
            _VMDPageCnfDSL = new VMDPageCnfDSL();
            _VMDPageCnfTalvoZoHS = new VMDPageCnfTalvoZoHS();
            _VMDPageCnfWLANProfileHS = new VMDPageCnfWLANProfileHS();
            _VMDPageCnfWLANProfileManual = new VMDPageCnfWLANProfileManual();
            _VMDPageCnfRouterWLAN = new VMDPageCnfRouterWLAN();
            _VMDPageCnfSELROLIAServicesLogin = new VMDPageCnfSELROLIALoginServices();
 			_VMDPageCnfWLANWPS = new VMDPageCnfWLANWPS();
 			_VMDPageCnfWLANChannel = new VMDPageCnfWLANChannel();
            // Result starts undefined until the wizard records an outcome.
            Result = WizConnectionResult.undefined;

        }
       
        #region Advanced properties
        public WizConnectionResult Result { get; set; }		

        public bool pageWelcomeINetAvailable
        {
            get { return _pageWelcomeINetAvailable; }
            set { _pageWelcomeINetAvailable = value; }
        }

        public bool pageWelcomeRouterInAAKModeAvailable
        {
            get { return _pageWelcomeRouterInAAKModeAvailable; }
            set { _pageWelcomeRouterInAAKModeAvailable = value; }
        }

        public PageCnfRouterModeCMDType pageCnfRouterModeCMDType
        {
            get { return _pageCnfRouterModeCMDType; }
            set { _pageCnfRouterModeCMDType = value; }
        }

        public PageConnNewManualCMDType pageConnNewManualCMDType
        {
            get { return _pageConnNewManualCMDType; }
            set { _pageConnNewManualCMDType = value; }
        }	
		       
        public PageINetAvailableCMDType pageConnectedCMDType
        {
            get { return _pageConnectedCMDType; }
            set { _pageConnectedCMDType = value; }
        }
		
        public PageConnNewCMDType pageConnNewCMDType
        {
            get { return _pageConnNewCMDType; }
            set { _pageConnNewCMDType = value; }
        }

        /// <summary>
        /// Auto-property that starts at 0. The WPS device parameter below starts as null.
        /// </summary>
        public uint pageConnNewWLANWPSCount { get; set; }

        public Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup.WPSDeviceParameter pageConnNewWLANWPSDeviceParameter { get; set; }

		public PageSELROLIAServicesCMDType pageSELROLIAServicesCMDType
        {
            get { return _pageSELROLIAServicesCMDType; }
            set { _pageSELROLIAServicesCMDType = value; }
        }
		
        public PageCnfTR64RouterConfigMode pageCnfTR64RouterConfigMode
        {
            get { return _pageCnfTR64RouterConfigMode; }
            set { _pageCnfTR64RouterConfigMode = value; }
        }

        public string pageConnNewUnknownDefaultGW
        {
            get { return _pageConnNewUnknownDefaultGW; }
            set { _pageConnNewUnknownDefaultGW = value; }
        }
		
        public bool pageWLANHSListConnWLANManual
        {
            get { return _pageWLANHSListConnWLANManual; }
            set { _pageWLANHSListConnWLANManual = value; }
        }
		
        public VMDPageWLANHSList VMDPageWLANHSList
        {
            get { return _VMDPageWLANHSList; }
            set { _VMDPageWLANHSList = value; }
        }
	
        public VMDPageCnfDialUp VMDPageCnfDialUp {
            get { return _VMDPageCnfDialUp; }
            set {
                _VMDPageCnfDialUp = value;
            }
        }
		
        public VMDPageCnfDSL VMDPageCnfDSL
        {
            get { return _VMDPageCnfDSL; }
            set { _VMDPageCnfDSL = value; }
        }
		
        public VMDPageCnfTalvoZoHS VMDPageCnfTalvoZoHS
        {
            get { return _VMDPageCnfTalvoZoHS; }
            set { _VMDPageCnfTalvoZoHS = value; }
        }
		
        public VMDPageCnfWLANProfileHS VMDPageCnfWLANProfileHS
        {
            get { return _VMDPageCnfWLANProfileHS; }
            set { _VMDPageCnfWLANProfileHS = value; }
        }
		
        public VMDPageCnfWLANProfileManual VMDPageCnfWLANProfileManual {
            get { return _VMDPageCnfWLANProfileManual; }
            set { _VMDPageCnfWLANProfileManual = value; }
        }
		
        public VMDPageCnfSELROLIALoginServices VMDPageCnfSELROLIAServicesLogin
        {
            get { return _VMDPageCnfSELROLIAServicesLogin; }
            set { _VMDPageCnfSELROLIAServicesLogin = value; }
        }
              	
        // WLANCheckConnection Pagecontents
        public string pageCheckWLANConnectionSsid { get; set; }

        public Guid pageCheckWLANConnectionGuid
        {
            get { return _pageCheckWLANConnectionGuid; }
            set { _pageCheckWLANConnectionGuid = value; }
        }

        public bool pageCheckWLANConnectionRouterFound
        {
            get { return _pageCheckWLANConnectionRouterFound; }
            set { _pageCheckWLANConnectionRouterFound = value; }
        }

        public string pageCheckWLANConnectionSelectedWLANDevInterfaceDescription { get; set; }

        public string pageCheckWLANConnectionProfilename { get; set; }

        public Guid pageCheckWLANConnectionSelectedWLANDevInterfaceGuid { get; set; }

        /// <summary>
        /// Returns the router stored in _tr64Router, which is null until set.
        /// </summary>
        public CMIOB_TR64Router Tr64RouterFound
        {
            get { return _tr64Router; }
            set { _tr64Router = value; }
        }	
		
        /// <summary>
        /// Returns the object created in the constructor unless a caller has replaced it.
        /// </summary>
        public VMDPageCnfRouterWLAN VMDPageCnfRouterWLAN
        {
            get { return _VMDPageCnfRouterWLAN; }
            set { _VMDPageCnfRouterWLAN = value; }
        }

        public WlanObleNorProfile ImportedWlanRouterXMLProfile
        {
            get { return _importedWlanRouterXMLProfile; }
            set { _importedWlanRouterXMLProfile = value; }
        }
		
        /// <summary>
        /// Shares its backing field with the public _VMDPageCnfWLANWPS field.
        /// </summary>
        public VMDPageCnfWLANWPS VMDPageCnfWLANWPS
        {
            get { return _VMDPageCnfWLANWPS; }
            set { _VMDPageCnfWLANWPS = value; }
        }
		
        public VMDPageCnfWLANChannel VMDPageCnfWLANChannel
        {
            get { return _VMDPageCnfWLANChannel; }
            set { _VMDPageCnfWLANChannel = value; }
        }
        #endregion Advanced properties
    }
}
