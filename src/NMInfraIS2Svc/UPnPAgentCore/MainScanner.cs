using System;

using Fendavel.MInfraIS2;
using MInfraIS2Agents.Scan;
using MInfraIS2Agents;
using Fendavel.MSystemHlp.UPnP;

namespace UPnPAgentCore
  {
  internal interface IUPnPScanEvents : IThreadScannerSignals
    {
    void OnDeviceDiscovered(UPnPScanTarget.DeviceEventArgs e);
    void OnDeviceAdded(DeviceAddedEventArgs e);
    void OnDeviceRemoved(DeviceRemovedEventArgs e);
    }

  /// <summary>
  /// Context for operation of the agent. Derived from ScanContextBase in library
  /// </summary>
  internal sealed partial class UPnPScanContext : ScanContextBase<UPnPScanTarget, ScanItem, IAgentUPnPCallback>, IUPnPScanEvents
    {
    #region Members

    private IAgentUPnPCallback Callback;

    DBCMIOBWorker TheCMIOBWorker = new DBCMIOBWorker();
    IManagMIOBDatabase TheIManagMIOBDatabase;

    private const string TemplateForMIOBs = "UPnPi";
    private object LockObjectUPnP = new object();

    #endregion

    #region Constructor/Destructor 

    internal UPnPScanContext(IAgentBaseMainProtected<IAgentUPnPCallback> ag) :
      base(ag, EmbeddedResources.GetValue(246))
      {
      // Scanner threads are never aborted, so Abort has to wait for the scanner to stop on its
      // own.
      this.AllowThreadAbortOnScanner = false;    // Change if scanner is forced to abort in acoordingly longer time

      // The callback instance is fetched once, so the agent must have made it available before
      // this context is built.
      this.Callback = this.MainAgent.GetCallbackInstance();
      this.TheIManagMIOBDatabase = TheCMIOBWorker;

      this.MainAgent.SetCapabilities(
        CapabilitiesFlags.None);
      // The abort timeout is set to 500, which the base uses when waiting for the scan to end.
      this.MainAgent.SetAbortTimeout(500);
      }

    /// <remarks>
    /// For IDisposable
    /// </remarks>
    protected override void OnDispose()
      {
      this.Callback = null;
      this.TheCMIOBWorker = null;
      this.TheIManagMIOBDatabase = null;
      }

    #endregion

    #region Agent Execution Events

    #region Agent Execution Events: Initialization

    /// <remarks>
    /// Called from Agent::OnInit
    /// </remarks>
    protected override AgentReturn OnInit()
      {
      // This is where the MIOB manager starts; its name is built from the agent's resource name
      // and the ShortUUID of this context.
      this.TheCMIOBWorker.StartManagMIOBs(
        string.Format(EmbeddedResources.GetValue(229),
        EmbeddedResources.GetValue(246), this.ShortUUID)); // Initialize is here !!
      return AgentReturn.OK;
      }

    /// <summary>
    /// Needs to stop the MgmtMIOBs in any case, because Agent respectively MainScanner need Init() afterwards 
    /// </summary>
    /// <returns>Always Success</returns>
    protected override AgentReturn OnCleanup()
      {
      // The worker is null after OnDispose, so Cleanup must also work on a disposed context.
      if (this.TheCMIOBWorker != null)
        {
        this.TheCMIOBWorker.StopManagMIOBs();
        }
      return AgentReturn.OK;
      }
    #endregion

    #region Helpers

    protected override void OnWorkFinished()
      {
      }

    #endregion
    #endregion
    }
  }
