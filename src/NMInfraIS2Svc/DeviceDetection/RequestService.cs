/*
 * Session type whose constructor hands the channel host straight to ObserverWrapper.
 */
namespace DeviceDetection
{
    internal sealed class RequestService : ObserverWrapper, ISession
    {
        internal RequestService(RequestChannel.IRequestChannelHost host)
            : base(host)
        {
        }
    }
}
