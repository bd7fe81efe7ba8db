using Fendavel.MInfraIS2;
using MInfraIS2Agents;
using MInfraIS2Agents.Scan;
using System;

namespace MobileVolumeSupport
{
	/// <summary>
	/// The mobile volume scan context.
	/// </summary>
    internal sealed partial class MobileVolumeContext : ScanContextBase<MobileVolumeScanner, ScanStartParams, IAgentalvoZoVolumeCallback>, IMobileVolumeScanSignals, IThreadScannerSignals
    {

		/// <summary>
		/// The callback instance of the main agent.
		/// </summary>
        private IAgentalvoZoVolumeCallback callbackInstance;

		/// <summary>
		/// The database worker.
		/// </summary>
		private DBCMIOBWorker databaseWorker = new DBCMIOBWorker();

		/// <summary>
		/// The database manager.
		/// </summary>
		private IManagMIOBDatabase databaseManager;

		/// <summary>
		/// The connection key.
		/// </summary>
		private string connectionKey;

		/// <summary>
		/// The connection type.
		/// </summary>
		private Fendavel.MInfraIS2.Info.ConnectionType connectionType;

		/// <summary>
		/// The mobile volume tag.
		/// </summary>
		private const string MobileVolumeTag = "MbVi";

		/// <summary>
		/// The next update time.
		/// </summary>
		private DateTime nextUpdateTime;

		/// <summary>
		/// The pending key.
		/// </summary>
		private string pendingKey = string.Empty;

		/// <summary>
		/// The synchronization lock.
		/// </summary>
		private object syncLock = new object();

		/// <summary>
		/// Initializes a new instance of the &lt;see cref="MobileVolumeContext"/&gt; class.
		/// </summary>
		/// <param name="mainAgent">The main agent.</param>
        internal MobileVolumeContext(IAgentBaseMainProtected<IAgentalvoZoVolumeCallback> mainAgent) : base(mainAgent, EmbeddedResources.ap(300)) {
            // The callback instance is fetched once and kept until OnDispose clears it.
            callbackInstance = base.MainAgent.GetCallbackInstance();
            // Both fields point to the same worker object. The manager field is the interface view
            // of it.
            databaseManager = databaseWorker;
            ((IAgentBaseMainProtected)base.MainAgent).SetCapabilities(CapabilitiesFlags.None);
            ((IAgentBaseMainProtected)base.MainAgent).SetAbortTimeout(500);
        }

		/// <summary>
		/// Handler, called when the dispose.
		/// </summary>
        protected override void OnDispose() {
            // Only references are dropped here. The worker is stopped in OnCleanup, not here.
            callbackInstance = null;
            databaseWorker = null;
            databaseManager = null;
        }

		/// <summary>
		/// Handler, called when the init.
		/// </summary>
		/// <returns>The agent return.</returns>
        protected override AgentReturn OnInit() {
            // The worker name is made from a resource text, the context tag and this session's
            // ShortUUID, so each session gets its own name. Init reports Ok whenever this call
            // does not throw.
            databaseWorker.StartManagMIOBs(string.Format(EmbeddedResources.ap(283), EmbeddedResources.ap(300), base.ShortUUID));
            return AgentReturn.OK;
        }

		/// <summary>
		/// Handler, called when the get alive.
		/// </summary>
        protected override void OnGetAlive() {
            // After OnDispose the worker is null, so statistics are only gathered while it still
            // exists.
            if (databaseWorker != null) {
                this.SetStatistics(databaseWorker.GetStatistics());
            }
        }

		/// <summary>
		/// Handler, called when the cleanup.
		/// </summary>
		/// <returns>The agent return.</returns>
        protected override AgentReturn OnCleanup() {
            // Cleanup reports Ok even when the worker has already been released.
            if (databaseWorker != null) {
                databaseWorker.StopManagMIOBs();
            }
            return AgentReturn.OK;
        }

		/// <summary>
		/// Handler, called when the work finishes.
		/// </summary>
        protected override void OnWorkFinished() {
        }
    }
}
