/*
 * Checks a device-specific page as a Primary-kind handler for a SpecialDetectionProbe. Each
 * HTTPSpecialDetectType maps to a prefix, suffix and probe string.
 */
using System.Collections.Generic;
using System.Net;

using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
    // checks a device specific page, using a detection pattern per device type
    internal sealed partial class SpecialPageProbe : ProbeHandler<HttpProbeBase<SpecialProbeKind>, SpecialProbeKind>
    {
        private SpecialDetectionProbe detector;
        private IPAddress remoteAddress;
        /// <summary>
        /// Every detection type used here has an entry, none included, so an indexer lookup with
        /// any of the three keys finds a pattern instead of throwing KeyNotFoundException.
        /// </summary>
        private Dictionary<HTTPSpecialDetectType, DetectPattern> patterns = new Dictionary<HTTPSpecialDetectType, DetectPattern>
        {
            { HTTPSpecialDetectType.Speedport_LTE, new DetectPattern("mac-prefix", "mac-suffix", "mac-probe") },
            { HTTPSpecialDetectType.Speedport_LTE2, new DetectPattern("power-prefix", "power-suffix", "power-probe") },
            { HTTPSpecialDetectType.none, new DetectPattern(string.Empty, string.Empty, string.Empty) },
        };
        /// <summary>
        /// Fixed type pairings: the "mac" pattern belongs to Speedport_LTE and the "power" pattern
        /// to Speedport_LTE2, matching the map above.
        /// </summary>
        private HTTPSpecialDetectType macDetectType = HTTPSpecialDetectType.Speedport_LTE;
        private HTTPSpecialDetectType powerDetectType = HTTPSpecialDetectType.Speedport_LTE2;

        internal SpecialPageProbe(SpecialDetectionProbe probe)
            : base(probe, SpecialProbeKind.Primary)
        {
            detector = probe;
        }

        /// <summary>
        /// An immutable-by-use triple; the fields are public and set only by the constructor shown.
        /// </summary>
        private sealed class DetectPattern
        {
            public string prefix;
            public string suffix;
            public string probe;

            public DetectPattern(string prefix, string suffix, string probe)
            {
                this.prefix = prefix;
                this.suffix = suffix;
                this.probe = probe;
            }
        }
    }
}
