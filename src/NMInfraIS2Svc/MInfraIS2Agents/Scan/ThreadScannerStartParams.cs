/*
 * Immutable start data for a thread scanner: a label for its trace output and the source of its
 * wait handles.
 */
namespace MInfraIS2Agents.Scan
{
    public class ThreadScannerStartParams
    {
        public readonly string Label;
        public readonly IThreadScannerSignals ScannerSignals;

        public ThreadScannerStartParams(string label, IThreadScannerSignals scannerSignals)
        {
            this.Label = label;
            this.ScannerSignals = scannerSignals;
        }
    }
}
