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
    AgentBase<IAgentSystemNetwork, IAgentSystemNetworkCallback>, IAgentSystemNetwork,
    IAgentBaseMainProtected<IAgentSystemNetworkCallback>
    {
    private SystemNetworkScanContext MainScanner;

    ///<summary>
    /// Default Constructor. Used to create AgentInstance.
    ///</summary>
    public AgentSystemNetworkIF() : base(AgentType.IAgentSystemNetwork, false)
    {
      this.MainScanner = new SystemNetworkScanContext(this);
    }

    #region Overrides

    /// <inheritdoc />
    protected override ICallbackHandler<IAgentSystemNetworkCallback> CreateCallbackInstance()
      { return new AgentSystemNetworkCallbackHandler(this); }

    /// <inheritdoc />
    protected override void OnDispose()
    {
      var tScnCtxt = this.MainScanner;
      if (tScnCtxt != null)
        tScnCtxt.Dispose();
      this.MainScanner = null;
    }

    /// <inheritdoc />
    public override StateChange GetAlive(bool WithCallback)
      {
      StateChange tStateChange = base.GetAlive(WithCallback);
      var tScnCtxt = this.MainScanner;
      if (tScnCtxt != null)
          { tStateChange = tScnCtxt.GetAlive(tStateChange); }
      return tStateChange;
      }
    #endregion

    #region Agent specific Methods
    /// <inheritdoc />
    public void ChangePrio(AgentPrio prio)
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
    public Footprint GetFootprintTable(int label)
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

    /// <inheritdoc />
    public AgentReturn Init()
      {
      AgentReturn tRet = this.CheckInit();
      if (tRet == AgentReturn.OK)
        {
        this.AddCallback();
        try
          {
          return this.MainScanner.Init();
          }
        catch (Exception exc)
          {
          this.HandleException(exc, "Init");
          throw;
          }
        }
      else
        { return tRet; }
      }

    /// <inheritdoc />
    public AgentReturn Cleanup()
      {
      AgentReturn tRet = this.CheckCleanup();
      if (tRet == AgentReturn.OK)
        {
        try
          {
          return this.MainScanner.Cleanup();
          }
        catch (Exception exc)
          {
          this.HandleException(exc, "Cleanup");
          throw;
          }
        }
      else
        return tRet;
      }

    /// <inheritdoc />
    public AgentReturn Pause()
      {
      AgentReturn tRet = this.CheckPause();
      if (tRet == AgentReturn.OK)
        {
        try
          {
          return this.MainScanner.Pause();
          }
        catch (Exception exc)
          {
          this.HandleException(exc, "Pause");
          throw;
          }
        }
      else
        return tRet;
      }

    /// <inheritdoc />
    public AgentReturn Resume()
      {
      AgentReturn tRet = this.CheckResume();
      if (tRet == AgentReturn.OK)
        {
        try
          {
          return this.MainScanner.Resume();
          }
        catch (Exception exc)
          {
          this.HandleException(exc, "Resume");
          throw;
          }
        }
      else
        return tRet;
      }

    /// <inheritdoc />
    public AgentReturn Abort()
      {
      AgentReturn tRet = this.CheckAbort();
      if (tRet == AgentReturn.OK)
        {
        try
          {
          return this.MainScanner.Abort();
          }
        catch (Exception exc)
          {
          this.HandleException(exc, "Abort");
          throw;
          }
        }
      else
        return tRet;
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

    private void HandleException(Exception exc, string Method)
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
