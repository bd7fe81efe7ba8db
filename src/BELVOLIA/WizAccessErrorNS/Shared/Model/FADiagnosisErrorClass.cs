/*
 * Plain data holder for one access-error diagnosis: primary and additional error codes, router
 * model and its last connection and authentication errors, the RAS DSL entry, gateway IP, WLAN
 * flag and profile, and counts of PPPoE/DSL entries and WLAN profiles.
 */
using System;
using Fendavel.MInfraIS2.Info;

using WizAccessErrorNS.Shared.View.Helper;
using ObmeRia.MView.BaseClasses;

namespace WizAccessErrorNS.Shared.Model
{
    public class FADiagnosisErrorClass
    {
        public ErrorCode _Errorcode;
        public ErrorCode _ErrorcodeAdditional;
        public Boolean _isHybrid;
        public String _DeviceID;
        public String _RouterModelName;
        public String _RouterLastConnectionErrorString;
        public String _RouterLastAuthErrorInfo;
        public String _ExistingRASDSLEntry;
        public String _GatewayIP;
        public Boolean _isWLAN;
        public String _WLANProflileName;
        public int _icountPPPoE_DSL_Entries { get; set; }
        public int _icountWLANProflile { get; set; }

        public FADiagnosisErrorClass()
        {
            // Sets the hybrid flag to false explicitly, which is also its default value.
            _isHybrid = false;
        }
    }
}
