using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp.Container;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// What the powerline scanner thread works on: the adapter, the client callbacks and the
    /// session that keeps the last list; Status and DriverVersion for the footprint.
    /// </summary>
    public sealed class HomePlugScanStartParams : ThreadScannerStartParams
    {
        public readonly string AdapterID;
        public readonly MACAddress AdapterMac;
        public readonly IAgentHomePlugCallback Callback;
        public readonly HomePlugScanContext Session;

        public volatile string Status = "started";
        public volatile int DriverVersion;

        public HomePlugScanStartParams(string label, HomePlugScanContext session, string adapterID, MACAddress adapterMac, IAgentHomePlugCallback callback)
            : base(label, session)
        {
            Session = session;
            AdapterID = adapterID;
            AdapterMac = adapterMac;
            Callback = callback;
        }
    }
}
