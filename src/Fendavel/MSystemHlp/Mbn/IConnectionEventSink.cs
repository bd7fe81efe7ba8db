using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Receiver of the connection events (IMbnConnectionEvents) of one mobile broadband interface,
    /// registered with MbnApiHelper.SubscribeToConnectionEvents.
    /// </summary>
    public interface IConnectionEventSink
    {
        void OnConnectComplete(string InterfaceId, uint requestID, HRESULT status);
        void OnDisconnectComplete(string InterfaceId, uint requestID, HRESULT status);
        void OnVoiceCallStateChange(string InterfaceId);
        void OnConnectStateChange(string InterfaceId);
    }
}
