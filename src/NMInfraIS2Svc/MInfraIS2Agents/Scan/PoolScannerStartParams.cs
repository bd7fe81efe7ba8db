namespace MInfraIS2Agents.Scan
{
    /// <summary>
    /// Start parameters of a pool scanner; Signals is the scan pool, which the scanner asks for
    /// the current priority.
    /// </summary>
    public class PoolScannerStartParams
    {
        public readonly IPoolScannerSignals Signals;

        public PoolScannerStartParams(IPoolScannerSignals signals)
        {
            this.Signals = signals;
        }
    }
}
