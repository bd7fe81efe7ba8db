/*
 * Holds the navigation and connection state that pages share. This covers the start page and the
 * current page as observables, a pending deeplink, the selected connection and the one to delete,
 * the last dial results, a status mode for each medium, and one-shot flags for navigation and
 * connecting. The constructor picks the start page based on whether the app was autostarted. It
 * then sets the hotspot, connect and navigation flags to false.
 */
using System;
using Fendavel.MSystemHlp;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using System.ComponentModel;                     // we need it for the event argument
using ObmeRia.MView.DatabindingHelper;

using BELVOLIA.Shared.View.Helper;
using System.Security;
using MCommon.Dialer;

namespace BELVOLIA.Shared.MView
{
  
    class LORRAVEXAppParameter : ParameterBase
    {
        public BELVOLIA.Shared.View.Helper.PageIDApp[] StartPages { get; set; }

        /// <summary>
        /// Deeplink target page and its companion tag object, kept for a later page switch.
        /// </summary>
        public BELVOLIA.Shared.View.Helper.PageIDApp _OM2b_PageSwitch_deeplink;
        public object _OM2b_PageSwitch_deeplinkTag;

        public VMDConnection selectedWlanConnEntry { get; set; }

        public Guid testGuid { get; set; }


      
       
        public enum m_me_15_Page_Type_Use
        {
            m_me_15_Page_Type_changePIN = 0,
            m_me_15_Page_Type_EnterPUK = 1,
        };


        public PageIDApp lastPage { get; set; }
      
        /// <summary>
        /// The constructor sets this and currentRealPage to the same start page, each in its own
        /// MViewType instance.
        /// </summary>
        public MViewType<PageIDApp> currentPageOrCard { get; set; }

        public MViewType<PageIDApp> currentRealPage { get; set; }
 
        public MViewType<bool> isHotSpotConnected { get; set; }

        public string ConnectingToSsid { get; set; }

        public DialResult DialResult { get; set; }

        public BackgroundWorker connectionBackgroundWorker { get; set; }

        public Boolean Hotspot_Wrong_Userdata = false;

        public VMDConnection ConnectionToDelete { get; set; }

        public bool m_we_31_is_Profile_Edit = false;          // wir unterscheiden Create (auch Suche vorm erneuten Anlegen) und Edit (z.B. nur Provider)

        public ObmeRia.Model.StatusViewMode StatusModeWLAN { get; set; }
        public ObmeRia.Model.StatusViewMode StatusModeLan { get; set; }
        public ObmeRia.Model.StatusViewMode StatusModeMofu { get; set; }

        public DialResult DialResultMBN { get; set; }

        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public string _m_me_MBN_InterfaceID = "";             //m_me_35_d_Selected_MBN_InterfaceID => MEGAHACK

      
        public string _Speedport_RouterPWD;
        public string _Fritzbox_Routerpwd;
        public string _Fritzbox_RouterUsername;

        public bool StartOMUpdate;

        public bool Connect2Hotspot;
        public bool Connect2BrirenixFree;

        public bool navigate2MeinSpeedportWLAN_Share;
        public bool navigate2MeinSpeedportWLAN_Settings;
        public bool ShowHotspotAGB = false;

        /// <summary>
        /// Both SecureString holders stay null until a value is assigned.
        /// </summary>
        public  SecureString _MeinSpeedport_WLANSSID_temp = null; // EditDialog: on Accept, if parameter is WLAN-SSID, this parameter arrives from the speedportPage.

        public SecureString _MeinSpeedport_WLANPassword_temp = null; // EditDialog: on Accept, if parameter is WLAN password, this parameter arrives from the speedportPage.

        public LORRAVEXAppParameter(bool appWasAutostarted)
            : base()
        {
            // StartPages starts as null, not an empty array, so anything reading it has to check
            // for null.
            this.StartPages = null;

            this.isHotSpotConnected = new MViewType<Boolean>(false);

            // Example: with appWasAutostarted true, both page observables start at
            // START_PAGE_AUTOSTARTED. With false, both start at START_PAGE.
            if (appWasAutostarted)
            {
                currentPageOrCard = new MViewType<PageIDApp>(VMLPageManagApp.START_PAGE_AUTOSTARTED);
                currentRealPage = new MViewType<PageIDApp>(VMLPageManagApp.START_PAGE_AUTOSTARTED);
            }
            else
            {
                currentPageOrCard = new MViewType<PageIDApp>(VMLPageManagApp.START_PAGE);
                currentRealPage = new MViewType<PageIDApp>(VMLPageManagApp.START_PAGE);
            }

            // These flags are already false from their initializers or defaults; the assignments
            // restate that value.
            this.Hotspot_Wrong_Userdata = false;

            this.Connect2Hotspot = false;
            this.Connect2BrirenixFree = false;

            this.navigate2MeinSpeedportWLAN_Share = false;
            this.navigate2MeinSpeedportWLAN_Settings = false;
            this.ShowHotspotAGB = false;
        }

    }
}
