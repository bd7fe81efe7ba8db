using Fendavel.MSystemHlp.SELROLIA.Apollo;
using Fendavel.MSystemHlp.OS;
using MInfraIS2Agents.Scan;
using System;

namespace MobileVolumeSupport
{
    /// <summary>
    /// The mobile volume scanner.
    /// </summary>
    internal sealed partial class MobileVolumeScanner : ThreadScannerBase
    {
        /// <summary>
        /// Fifteen minutes in milliseconds.
        /// </summary>
        private const int FifteenMinutesMs = 900000;

        /// <summary>
        /// Five seconds in milliseconds.
        /// </summary>
        private const int FiveSecondsMs = 5000;

        /// <summary>
        /// One hour in milliseconds.
        /// </summary>
        private const int OneHourMs = 3600000;

        /// <summary>
        /// The scanner signals.
        /// </summary>
        private IMobileVolumeScanSignals scannerSignals;

        /// <summary>
        /// Initializes a new instance of the <see cref="MobileVolumeScanner"/> class.
        /// </summary>
        public MobileVolumeScanner() {
        }

        /// <summary>
        /// Starts the scan.
        /// </summary>
        /// <param name="startParams">The start parameters.</param>
        /// <returns>The system error code.</returns>
        protected override int StartScan(ThreadScannerStartParams startParams) {
            // Start parameters of any other type give ERROR_INVALID_PARAMETER, and then no signals
            // are stored and no scan runs.
            SystemErrorCodes result = SystemErrorCodes.ERROR_SUCCESS;
            ScanStartParams scanParams = startParams as ScanStartParams;
            DateTime nextUpdate = default(DateTime);
            if (scanParams != null) {
                nextUpdate = scanParams.NextUpdate;
            }
            else {
                result = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            if (result == SystemErrorCodes.ERROR_SUCCESS) {
                DebugOut(string.Format(EmbeddedResources.ap(1389), nextUpdate));
                // The as cast gives null when the signals do not implement
                // IMobileVolumeScanSignals, so later users of the field must allow for null.
                scannerSignals = scanParams.ScannerSignals as IMobileVolumeScanSignals;
                // The scan's result code becomes the return value, converted to int for the base
                // class.
                result = RunScan(nextUpdate);
            }
            return (int)result;
        }

        /// <summary>
        /// The data of a scan result.
        /// </summary>
        internal sealed class ScanResultEventArgs : EventArgs
        {
            /// <summary>
            /// The scanned data.
            /// </summary>
            internal readonly ApolloData Data;

            /// <summary>
            /// The start time.
            /// </summary>
            internal readonly DateTime StartTime;

            /// <summary>
            /// The end time.
            /// </summary>
            internal readonly DateTime EndTime;

            /// <summary>
            /// Initializes a new instance of the &lt;see cref="ScanResultEventArgs"/&gt; class.
            /// </summary>
            /// <param name="data">The scanned data.</param>
            /// <param name="startTime">The start time.</param>
            /// <param name="endTime">The end time.</param>
            internal ScanResultEventArgs(ApolloData data, DateTime startTime, DateTime endTime) {
                // The fields are readonly, so the arguments are fixed once the object is built.
                Data = data;
                StartTime = startTime;
                EndTime = endTime;
            }
        }

        /// <summary>
        /// The data of a scan status change.
        /// </summary>
        internal sealed class ScanStatusEventArgs : EventArgs
        {
            /// <summary>
            /// The kind of the event.
            /// </summary>
            internal readonly ScanEventKind Kind;

            /// <summary>
            /// The time stamp.
            /// </summary>
            internal readonly DateTime Timestamp;

            /// <summary>
            /// Initializes a new instance of the &lt;see cref="ScanStatusEventArgs"/&gt; class.
            /// </summary>
            /// <param name="kind">The kind of the event.</param>
            /// <param name="timestamp">The time stamp.</param>
            internal ScanStatusEventArgs(ScanEventKind kind, DateTime timestamp) {
                // The kind and time stamp are fixed at construction.
                Kind = kind;
                Timestamp = timestamp;
            }
        }

        /// <summary>
        /// The kind of a scan event.
        /// </summary>
        internal enum ScanEventKind : int
        {
            /// <summary>
            /// The scan started.
            /// </summary>
            Started = 0,

            /// <summary>
            /// The scan finished.
            /// </summary>
            Finished = 1,
        }
    }
}
