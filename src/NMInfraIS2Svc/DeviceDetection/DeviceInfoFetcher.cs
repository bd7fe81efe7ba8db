/*
 * Holds the settings for reading a gateway's device information through an HTTP status page, as a
 * Primary-kind handler bound to a SpecialDetectionProbe. The constants name the page, the query,
 * the info node and an attempt limit of 5.
 */
namespace DeviceDetection
{
    // reads device information from the status page of a gateway device
    internal sealed partial class DeviceInfoFetcher : ProbeHandler<HttpProbeBase<SpecialProbeKind>, SpecialProbeKind>
    {
        private SpecialDetectionProbe detector;
        private const string StatusPage = "/html/getstatus.cgi";
        private const string StatusQuery = "InternetGatewayDevice.DeviceInfo,SoftwareVersion|SerialNumber|ModelName";
        private const int MaxAttempts = 5;
        private const string DeviceInfoNode = "InternetGatewayDevice.DeviceInfo";
        /// <summary>
        /// These are the two characters that separate the parts of StatusQuery: ',' ends the node
        /// name and '|' sits between the field names.
        /// </summary>
        private char[] separators = new char[] { ',', '|' };

        internal DeviceInfoFetcher(SpecialDetectionProbe probe)
            : base(probe, SpecialProbeKind.Primary)
        {
            detector = probe;
        }
    }
}
