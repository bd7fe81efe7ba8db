/*
 * Acts as an HTTP probe over ProbeStage steps. It hands its listener to HttpProbeBase and holds a
 * ResultPublisher and a RequestService.
 */
using System;

namespace DeviceDetection
{
    internal sealed partial class PageFetchJob : HttpProbeBase<ProbeStage>, IAddressProbe<ProbeStage>, IDisposable
    {
        private ResultPublisher publisher;
        private RequestService requestService;

        internal PageFetchJob(IResultListener listener)
            : base(listener)
        {
        }

        private IDeviceReporter Reporter { get; }
    }
}
