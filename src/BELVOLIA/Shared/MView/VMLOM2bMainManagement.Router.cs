using Fendavel.MInfraIS2.Info;

using ObmeRia.MView;

namespace BELVOLIA.Shared.MView
{
    partial class VMLOM2bMainManagement
    {
        /// <summary>
        /// Puts the router of the best route into the state, filled from the service's router object and
        /// the adapter it is reached through; no router clears it.
        /// </summary>
        void SetRouter2State(ref UpdateAppState state, CMIOB_TR64Router router, CMIOB_Adapter adapter)
        {
            if (router == null)
            {
                state.bestRtrVMD = null;
                return;
            }

            VMDRouter rtr = new VMDRouter();
            rtr.FillFromCMIOB_TR64Router(router);
            if (adapter != null)
            {
                rtr.FillFromCMIOB_Adapter(adapter);
            }
            state.bestRtrVMD = rtr;
        }
    }
}
