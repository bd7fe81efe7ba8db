using MInfraIS2Agents.Scan;
using System;

namespace MobileVolumeSupport
{
	/// <summary>
	/// The thread scanner start params class.
	/// </summary>
    internal sealed class ScanStartParams : ThreadScannerStartParams
    {
        /// <summary>
        /// The next update time.
        /// </summary>
        internal readonly DateTime NextUpdate;

        /// <summary>
        /// Gets the override url.
        /// </summary>
        internal string HttpOverrideUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanStartParams"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="scannerSignals">The scanner signals.</param>
        /// <param name="nextUpdate">The next update time.</param>
        /// <param name="httpOverrideUrl">The http override URL.</param>
        internal ScanStartParams(string name, IThreadScannerSignals scannerSignals, DateTime nextUpdate, string httpOverrideUrl) : base(name, scannerSignals) {
            // NextUpdate is readonly, but HttpOverrideUrl can still be replaced after
            // construction.
            this.NextUpdate = nextUpdate;
            this.HttpOverrideUrl = httpOverrideUrl;
        }
    }
}
