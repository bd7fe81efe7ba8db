using MInfraIS2Agents.Scan;

namespace MobileVolumeSupport
{
    /// <summary>
    /// The mobile volume scan signals.
    /// </summary>
    internal interface IMobileVolumeScanSignals : IThreadScannerSignals
    {
        /// <summary>
        /// Signals a scan result.
        /// </summary>
        /// <param name="result">The scan result.</param>
        void OnScanResult(MobileVolumeScanner.ScanResultEventArgs result);

        /// <summary>
        /// Signals a scan status change.
        /// </summary>
        /// <param name="status">The scan status.</param>
        void OnScanStatusChanged(MobileVolumeScanner.ScanStatusEventArgs status);

        /// <summary>
        /// Gets the scan key.
        /// </summary>
        /// <returns>The string.</returns>
        string GetScanKey();
    }
}
