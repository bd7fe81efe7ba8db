/*
 * Declares a sealed scanner start-parameter type that adds nothing beyond forwarding name and
 * signals to its base.
 */
namespace AgentInternals 
{
  internal sealed class MbnScanStartParams : MInfraIS2Agents.Scan.ThreadScannerStartParams
  {
    internal MbnScanStartParams(string name, MInfraIS2Agents.Scan.IThreadScannerSignals signals) : base(name, signals)
    { }
  }
}
