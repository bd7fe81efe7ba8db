using System.Collections.Generic;
using System.Windows;
using ObmeRia.MView.Helper;

namespace WizConnectionNS.Shared.View.Helper
{
    /// <summary>
    /// The texts of the connection wizard, one ResourceDictionary per page, read from the language
    /// assembly WizConnectionLoc (as WizFWUpdateResourceContainer does for the firmware update).
    /// </summary>
    public class WizConnectionResourceContainer : BaseLanguageResourceContainer
    {
        public ResourceDictionary NavigTop { get; private set; }
        public ResourceDictionary NavigBottom { get; private set; }
        public ResourceDictionary PageWelcome { get; private set; }
        public ResourceDictionary PageConnNew { get; private set; }
        public ResourceDictionary PageConnNewManual { get; private set; }
        public ResourceDictionary PageWLANHSList { get; private set; }
        public ResourceDictionary PageCnfWLANProfileHS { get; private set; }
        public ResourceDictionary PageCnfWLANProfileManual { get; private set; }
        public ResourceDictionary PageCheckWLANConnection { get; private set; }
        public ResourceDictionary PageCnfTalvoZoHS { get; private set; }
        public ResourceDictionary PageCnfDialUp { get; private set; }
        public ResourceDictionary PageCnfDSL { get; private set; }
        public ResourceDictionary PageCnfRouterMode { get; private set; }
        public ResourceDictionary PageCnfRouterWLAN { get; private set; }
        public ResourceDictionary PageCnfRouterAAKBrowser { get; private set; }
        public ResourceDictionary PageINetAvailable { get; private set; }
        public ResourceDictionary PageCnfEMail { get; private set; }
        public ResourceDictionary Page_Template { get; private set; }
        public ResourceDictionary PageCnfSELROLIAServicesOverview { get; private set; }
        public ResourceDictionary PageCnfSELROLIAServiceMedienCenterLogin { get; private set; }
        public ResourceDictionary PageCnfSELROLIAServiceMeineDiensteLogin { get; private set; }
        public ResourceDictionary PageIDCnfRouterWLANSwitch { get; private set; }
        public ResourceDictionary PageIDCnfRouterPwd { get; private set; }
        public ResourceDictionary PageIDCnfRouterResult { get; private set; }
        public ResourceDictionary PageIDCnfRouterHint { get; private set; }
        public ResourceDictionary PageCnfRouterWLAN2 { get; private set; }
        public ResourceDictionary PageWelcome2 { get; private set; }
        public ResourceDictionary PageINetAvailability { get; private set; }
        public ResourceDictionary PageCnfWLANWPS { get; private set; }
        public ResourceDictionary PageCnfWLANWPSResult { get; private set; }
        public ResourceDictionary PageCnfBandbreitenAnalyseLogin { get; private set; }
        public ResourceDictionary PageCnfWLANChannel { get; private set; }

        /// <summary>
        /// Maps each PageIDWizConnection value, as an int, to the name of the matching
        /// ResourceDictionary property above.
        /// </summary>
        public Dictionary<int, string> Enum2PropNameTranslation;

        public WizConnectionResourceContainer() : base()
        {
            Enum2PropNameTranslation = new Dictionary<int, string>();
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.NavigTop, "NavigTop");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.NavigBottom, "NavigBottom");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageWelcome, "PageWelcome");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageConnNew, "PageConnNew");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageConnNewManual, "PageConnNewManual");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageWLANHSList, "PageWLANHSList");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfWLANProfileHS, "PageCnfWLANProfileHS");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfWLANProfileManual, "PageCnfWLANProfileManual");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCheckWLANConnection, "PageCheckWLANConnection");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfTalvoZoHS, "PageCnfTalvoZoHS");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfDialUp, "PageCnfDialUp");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfDSL, "PageCnfDSL");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfRouterMode, "PageCnfRouterMode");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfRouterWLAN, "PageCnfRouterWLAN");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfRouterAAKBrowser, "PageCnfRouterAAKBrowser");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageINetAvailable, "PageINetAvailable");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfEMail, "PageCnfEMail");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.Page_Template, "Page_Template");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfSELROLIAServicesOverview, "PageCnfSELROLIAServicesOverview");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin, "PageCnfSELROLIAServiceMedienCenterLogin");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin, "PageCnfSELROLIAServiceMeineDiensteLogin");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageIDCnfRouterWLANSwitch, "PageIDCnfRouterWLANSwitch");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageIDCnfRouterPwd, "PageIDCnfRouterPwd");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageIDCnfRouterResult, "PageIDCnfRouterResult");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageIDCnfRouterHint, "PageIDCnfRouterHint");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfRouterWLAN2, "PageCnfRouterWLAN2");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageWelcome2, "PageWelcome2");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageINetAvailability, "PageINetAvailability");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfWLANWPS, "PageCnfWLANWPS");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfWLANWPSResult, "PageCnfWLANWPSResult");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfBandbreitenAnalyseLogin, "PageCnfBandbreitenAnalyseLogin");
            Enum2PropNameTranslation.Add((int)PageIDWizConnection.PageCnfWLANChannel, "PageCnfWLANChannel");
        }
    }
}
