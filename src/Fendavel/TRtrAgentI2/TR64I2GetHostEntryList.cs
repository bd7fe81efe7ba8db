using System.Collections.Generic;
using Fendavel.RtrAgent;

namespace TRtrAgentI2
{
    /// <summary>
    /// Hosts the router knows (Device.Hosts.Host.{i}), read by DoGetHostEntries.
    /// </summary>
    public sealed class TR64I2GetHostEntryList
    {
        public List<HostEntry> m_HostEntryList;
        public FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault methodResp;

        public TR64I2GetHostEntryList()
        {
            m_HostEntryList = new List<HostEntry>();
            methodResp = new FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault();
            methodResp.eResult = FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault.E_METHODRESULT.S_ERROR;
        }
    }
}
