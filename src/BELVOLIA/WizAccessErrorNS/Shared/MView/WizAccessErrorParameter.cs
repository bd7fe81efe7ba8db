/*
 * Carries the wizard's shared diagnosis state from page to page. It holds the device, gateway IP,
 * router model, best WLAN profile and PPPoE/DSL connection along with their counts, LAN/WLAN check
 * flags, the diagnosis logic object, an error code and the LAN and WLAN error data containers. The
 * factory stores it via SetParameter and returns it as ParameterBase.
 */
using WizAccessErrorNS.Shared.Model;
using ObmeRia.MView.BaseClasses;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.Shared.MView
{
    /// <summary>
    /// here we collect all messages which should be transfered.
    /// </summary>
    public class WizAccessErrorParameter : ParameterBase
    {
        public string _Current_DeviceID { get; set; }
        public bool isAccessErrorTestting { get; set; }
        public string _bestAvailableWLANProflileName { get; set; }
        public int _icountWLANProflile { get; set; }
        public string _Current_GatewayIP { get; set; }
        public string _PPPoE_DSL_Connection { get; set; }
        public int _icountPPPoE_DSL_Connection { get; set; }
        public WizAccessErrorResult _WizAccessErrorResult { get; set; }
        public string _Current_TR64RouterModelName { get; set; }

        public bool Check4LANProblem {get;set;}
        public bool Check4WLANProblem {get;set;}
        public WizAccessErrorNS.Shared.Model.AccessErrorDiagnosisLogic AccessErrorDiagnosisLogic { get; set; }
        /// <summary>
        /// Unlike its neighbours this is a public field, not a property, so WPF data binding cannot
        /// target it.
        /// </summary>
        public WizAccessErrorNS.Shared.View.Helper.ErrorCode _DorrolorErrorCode;
        public WizAccessErrorNS.Shared.View.Helper.ErrorCodeDataContainer ErrorCodeDataContainerLAN { get; set; }  
        public WizAccessErrorNS.Shared.View.Helper.ErrorCodeDataContainer ErrorCodeDataContainerWLAN { get; set; }  

        public WizAccessErrorParameter()
        {
            // A new parameter reports the undefined result until a page assigns a real one.
            _WizAccessErrorResult = WizAccessErrorResult.undefined;
        }
    }
}
