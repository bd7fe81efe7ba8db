/*
 * Implements IDeviceResolver over the ProbeStage probe it is given, stored through its IHttpProbe
 * interface.
 */
namespace DeviceDetection
{
    internal sealed partial class ResultPublisher : IDeviceResolver
    {
        private IHttpProbe<ProbeStage> probe;

        internal ResultPublisher(HttpProbeBase<ProbeStage> source)
        {
            probe = source;
        }
    }
}
