using System;
using System.ServiceModel;
using System.Diagnostics;

using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
  {
  /// <summary>
  /// The system network agent: reports the machine's network adapters (SyncEvent per adapter, then
  /// AllSyncEventsFired) and afterwards each change of an adapter (ChangeEvent). The work is done
  /// by SystemNetworkScanContext and its worker SystemNetworkWorker.
  /// </summary>
  /// <remarks>
  /// Hint: register for callback or events before first method accesses
  /// </remarks>
  [ServiceBehavior(
    Namespace = "MInfraIS2AgentsBH",
    InstanceContextMode = InstanceContextMode.PerSession)]
  public sealed class AgentSystemNetworkIF :
    ScanContextAgent<IAgentSystemNetwork, IAgentSystemNetworkCallback>, IAgentSystemNetwork,
    IAgentBaseMainProtected<IAgentSystemNetworkCallback>
    {
    private SystemNetworkScanContext MainScanner
      { get { return this.GetScanContext<SystemNetworkScanContext>(); } }

    ///<summary>
    /// Default Constructor. Used to create AgentInstance.
    ///</summary>
    public AgentSystemNetworkIF() : base(AgentType.IAgentSystemNetwork)
    {
      this.SetScanContext(new SystemNetworkScanContext(this));
    }

    #region Overrides

    /// <inheritdoc />
    protected override ICallbackHandler<IAgentSystemNetworkCallback> CreateCallbackInstance()
      { return new AgentSystemNetworkCallbackHandler(this); }
    #endregion

    #region Agent specific Methods
    /// <inheritdoc />
    public override void ChangePrio(AgentPrio prio)
      {
      base.AddCallback();
      try
        {
        this.MainScanner.ChangePrio(prio);
        }
      catch (Exception exc)
        {
        HandleException(exc, "ChangePrio");
        throw;
        }
      }

    /// <inheritdoc />
    public override Footprint GetFootprintTable(int label)
      {
      this.AddCallback();
      try
        {
        return this.MainScanner.GetFootprintTable(label);
        }
      catch (Exception exc)
        {
        HandleException(exc, "GetFootprintTable");
        throw;
        }
      }
    #endregion

    #region Functional Interface

    /// <inheritdoc />
    public AgentReturn StartNetworkChangeEventing(AgentPrio prio)
      {
      AgentReturn tRet = this.CheckStartXXX();
      if (tRet == AgentReturn.OK)
        {
        this.AddCallback();
        try
          { return this.MainScanner.StartNetworkChangeEventing(prio); }
        catch (Exception exc)
          {
          HandleException(exc, "StartNetworkChangeEventing");
          throw;
          }
        }
      else
        { return tRet; }
      }
    #endregion

    #region Helpers

    protected override void HandleException(Exception exc, string Method)
      {
      this.Trace("Exception in " + Method + ":" + System.Environment.NewLine + exc.ToString());
      }

    [Conditional("DEBUGOUT")]
    private void Trace(string str)
      {
      MTraceBase.Trace("<SYSNET " + this.GetShortSessionID() + "> " + str);
      }
    #endregion

    #region Explicit Interface Implementation

    void IAgentBase.EnableTracing()
      {
      base.EnableTracing();
      }

    CapabilitiesFlags IAgentBase.GetCapabilities()
      {
      return base.GetCapabilities();
      }

    #endregion
    }
  }
