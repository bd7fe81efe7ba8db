/*
 * Carries the state the wizard pages share: the chosen connection, the entered SSID and password,
 * the main management interface, an error description and the outcome, which the constructor
 * starts as undefined.
 */
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;

namespace WizOM2b_ConnectionNS.Shared.MView
{
    public class WizOM2b_ConnectionParameter : ParameterBase
    {
        public WizOM2b_ConnectionResult _WizOM2b_ConnectionResult;
        
        public WizOM2b_ConnectionParameter_WizzardMode _WizzardMode { get; set; }
        
        public IVMLOM2bMainManagement OMMainManagment { get; set; }

        public VMDConnection SelectedConnection { get; set; }
        public string WLAN_SSID;
        public string Password { get; set; }
        public string lastPwd { get; set; }

        public ObmeRia.View.Helper.NewErrorDescription ErrorDescription { get; set; }
        public WizOM2b_ConnectionParameter()
        {
            _WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.undefined;
        }

    }



}
