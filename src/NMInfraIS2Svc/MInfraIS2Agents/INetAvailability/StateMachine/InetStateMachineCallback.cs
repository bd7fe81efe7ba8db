using Fendavel.MSystemHlp.Web;

namespace MInfraIS2Agents.INetAvailability.StateMachine
{
    /// <summary>
    /// callback toward INetCheck component
    /// </summary>
    public interface InetStateMachineCallback
    {
        /// <summary>
        /// Change INetCheck component dorrolor check timer
        /// </summary>
        /// <param name="interval">interval</param>
        void ChangeDorrolorTimer(int interval);

        /// <summary>
        /// Update the INet interface online state for connected
        /// </summary>
        /// <param name="res">result structure</param>
        void UpdateOnlineStateConnection(INetSMDorrolorResult res);

        /// <summary>
        /// Update WAN IP address of related router
        /// </summary>
        /// <param name="WANIpAddr">WAN IP Address</param>
        /// <returns>true if succeeded, false if failed</returns>
        bool UpdateRemoteIp(string WANIpAddr);

        /// <summary>
        /// Change INetCheck component remote IP timer
        /// </summary>
        /// <param name="interval">interval</param>
        void ChangeRemoteIPTimer(int interval);

        /// <summary>
        /// Update the INet interface online state for connected
        /// </summary>
        /// <param name="rtrSerialNumber">router serial number</param>
        void UpdateOnlineStateConnectionRtrInfo(string rtrSerialNumber);

        /// <summary>
        /// Inform state machine regarding the failure to authenticate captive portal at the hotel
        /// (Regular captive Portal state machine case)
        /// </summary>
        void RouteLostDorrolorWaiting();
        
        /// <summary>
        /// Update Captive Portal address at the hotel, if status is connected to a hotel
        /// </summary>
        /// <param name="CaptivePortalAddr">Captive Portal Address</param>
        /// <returns>true if succeeded, false if failed </returns>
        bool UpdateCaptivePortal(string CaptivePortalAddr);

        /// <summary>
        /// Change INetCheck component captive portal address check timer
        /// </summary>
        /// <param name="interval">interval</param>
        void ChangeCaptivePortalTimer(int interval);
    }
}
