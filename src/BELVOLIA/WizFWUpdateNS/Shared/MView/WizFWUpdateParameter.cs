using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using WizFWUpdateNS.Shared.Model;

namespace WizFWUpdateNS.Shared.MView
{
    /// <summary>
    /// The parameter contains all information regarding the parameters of this wizard. Because the Wizard is not!
    /// Modal the user may start another Wizard with other parameters in parallel. Therefore there must be a copy of
    /// the parameter being placed in the PageManager in order to provide those parameters to from its pages.
    /// </summary>
    public class WizFWUpdateParameter : ParameterBase
    {
        #region Constructors

        public WizFWUpdateParameter()
        {
            // A new parameter starts as undefined, so the calling app can tell when the wizard
            // closed without setting a result.
            WizFWUpdateResult = WizFWUpdateResult.undefined;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This parameter defines the informationparameter that can be manupulated and investigated by the using app.
        /// After finishing the wizard (Modal dialog) the calling app might poll the information and process it.
        /// </summary>
        public WizFWUpdateResult WizFWUpdateResult { get; set; }

        /// <summary>
        /// Returns the currently selected device type for the update
        /// </summary>
        public UpdateableDeviceTypes WorkingDeviceType
        {
            // With no selector set this returns unknown; the page manager's Create then adds no
            // pages.
            get
            {
                if (Device2UpdateSelector == null)
                    return UpdateableDeviceTypes.unknown;
                return Device2UpdateSelector.GetWorkingDeviceType();
            }
        }

        public IDevice2UpdateSelector Device2UpdateSelector { get; set; }

        public CMIOB_IPMac CurrentUpdatingDevice { get; set; }

        public FlashResultCodes? FlashResultCode { get; set; }

        public Manager FWUpdateManager { get; set; }

        public IUpdateHandler FWUpdateHandler { get; set; }

        public Firmware FWInformationForSelectedDevice { get; set; }

        public FWDownloadErrorInformation FWDownloadErrorInformation { get; set; }
        #endregion Properties

    }
    
}
