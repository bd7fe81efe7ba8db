/*
 * Exposes the UPnP agent as a per-session WCF service. AgentUPnPIF checks each lifecycle request
 * against the base agent's state checks, registers the caller's callback where needed, and
 * forwards the work to one UPnPScanContext created in the constructor. Failures are traced with a
 * per-operation label and rethrown unchanged to the service caller. AgentUPnPCallbackHandler
 * passes device lists on to every registered client callback, so that one client's failure does
 * not stop delivery to the others.
 */
using System;
using System.ServiceModel;
using System.Diagnostics;

using Fendavel.MInfraIS2;
using MInfraIS2Agents.Scan;
using UPnPAgentCore;

namespace MInfraIS2Agents
  {
  using EmbeddedResources = UPnPAgentCore.EmbeddedResources;

  /// <remarks>
  /// Hint: register for callback or events before first method accesses
  /// </remarks>
  [ServiceBehavior(
    Namespace = "MInfraIS2AgentsBH",
    InstanceContextMode=InstanceContextMode.PerSession)]
  public sealed class AgentUPnPIF :
    AgentBase<IAgentUPnP, IAgentUPnPCallback>, IAgentUPnP,
    IAgentBaseMainProtected< IAgentUPnPCallback>
    {
    /// <summary>
    /// The scanner does all of the agent's work. It is created once per instance and given this
    /// agent so it can fetch the callback instance and set capabilities. It is set to null on
    /// dispose.
    /// </summary>
    private UPnPScanContext MainScanner;

    ///<summary>
    /// Default Constructor. Used to create AgentInstance.
    ///</summary>
    public AgentUPnPIF() : base(AgentType.IAgentUPnP, false) 
    {
      // The base constructor has already run here, which the scan context relies on when it asks
      // the agent for its callback instance in its own constructor.
      this.MainScanner = new UPnPScanContext(this);
    }

    #region Overrides

    /// <inheritdoc />
    protected override ICallbackHandler<IAgentUPnPCallback> CreateCallbackInstance()
      { return new AgentUPnPCallbackHandler(this); }

    /// <inheritdoc />
    protected override void OnDispose() 
    {
      // The field is copied to a local so the null check and Dispose act on the same reference.
      // Clearing the field afterwards makes GetAlive skip the scanner.
      var tScnCtxt = this.MainScanner;
      if (tScnCtxt != null) 
        tScnCtxt.Dispose();
      this.MainScanner = null;
    }

    /// <inheritdoc />
    public override StateChange GetAlive(bool WithCallback)
      {
      // The base result is passed through the scanner so it can adjust the reported state. Without
      // a scanner, the base state is returned unchanged.
      StateChange  tStateChange = base.GetAlive(WithCallback);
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
      // AddCallback runs before the scanner call, so the caller stays registered even if the
      // scanner then throws.
      base.AddCallback();
      try
        {
        this.MainScanner.ChangePrio(prio);
        }
      catch (Exception exc)
        {
        // Traces the failure under this operation's label, then rethrows with the original stack
        // trace so the fault still reaches the service layer.
        HandleException(exc, EmbeddedResources.GetValue(1));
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
        HandleException(exc, EmbeddedResources.GetValue(22));
        throw;
        }
      }

    /// <inheritdoc />
    public AgentReturn Init()
      {
      // CheckInit guards the agent state. Any result other than OK is returned without registering
      // the caller or touching the scanner.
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
          this.HandleException(exc, EmbeddedResources.GetValue(57));
          throw;
          }
        }
      else
        { return tRet; }
      }

    /// <inheritdoc />
    public AgentReturn Cleanup()
      {
      // Unlike Init, Cleanup does not call AddCallback, and neither do Pause, Resume and Abort.
      // Each only forwards to the scanner after its base state check returns OK.
      AgentReturn tRet = this.CheckCleanup();
      if (tRet == AgentReturn.OK)
        {
        try
          {
          return this.MainScanner.Cleanup();
          }
        catch (Exception exc)
          {
          this.HandleException(exc, EmbeddedResources.GetValue(66));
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
          this.HandleException(exc, EmbeddedResources.GetValue(81));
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
          this.HandleException(exc, EmbeddedResources.GetValue(92));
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
          this.HandleException(exc, EmbeddedResources.GetValue(105));
          throw;
          }
        }
      else
        return tRet;
      }
    #endregion 

    #region Functional Interface

    /// <inheritdoc />
    public AgentReturn StartUPnPScan(AgentPrio prio)
      {
      // CheckStartXXX gates the scan start the same way the lifecycle checks gate Init. The
      // caller's callback is registered only when the check passes.
      AgentReturn tRet = this.CheckStartXXX();
      if (tRet == AgentReturn.OK)
        {
        this.AddCallback();
        try
          { return this.MainScanner.StartUPnPScan(prio); }
        catch (Exception exc)
          {
          HandleException(exc, EmbeddedResources.GetValue(116));
          throw;
          }
        }
      else
        { return tRet; }
      }

    /// <inheritdoc />
    public void ForceRefresh()
      {
      // Starts a scan through the parameterless overload, without a state check and without
      // callback registration, unlike StartUPnPScan.
      try
        { this.MainScanner.StartUPnPScan(); }
      catch (Exception exc)
        {
        this.HandleException(exc, EmbeddedResources.GetValue(143));
        throw;
        }
      }
    #endregion

    #region Helpers

    /// <summary>
    /// Builds one trace message from a resource prefix, the operation label and the full exception
    /// text on a new line. Method must not be null, because ToString is called on it.
    /// </summary>
    private void HandleException(Exception exc, string Method)
      {
      this.Trace(EmbeddedResources.GetValue(168) + 
        Method.ToString() + EmbeddedResources.GetValue(195) +
        System.Environment.NewLine + exc.ToString());
      }

    /// <summary>
    /// Because of the Conditional attribute, calls to Trace and the evaluation of their arguments
    /// exist only in builds that define DEBUGOUT. In other builds, HandleException does nothing.
    /// </summary>
    [Conditional("DEBUGOUT")]
    private void Trace(string str)
      {
      // Each message carries the short session ID, so traces from concurrent per-session instances
      // can be told apart.
      MTraceBase.Trace(EmbeddedResources.GetValue(202) + 
        this.GetShortSessionID() + EmbeddedResources.GetValue(211) + 
        str );
      }
    #endregion

    #region Explicit Interface Implementation

    /// <summary>
    /// The explicit implementations forward to the base members so they can be reached through the
    /// IAgentBase interface.
    /// </summary>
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

  /// <summary>
  /// Handling the callbacks to Clients.
  /// <seealso cref="ICallbackHandler"/>, 
  /// </summary>
  public sealed class AgentUPnPCallbackHandler : AgentBaseCallbackHandler<IAgentUPnPCallback>, IAgentUPnPCallback
    {
    /// <summary>
    /// Passes the callingAgent to the base (used for logging purpose)
    /// <seealso cref="ICallbackHandler"/>.
    /// </summary>
    /// <param name="callingAgent">Only used for referencing the agent instance.</param>
    public AgentUPnPCallbackHandler(IAgentBaseMainProtected<IAgentUPnPCallback> callingAgent) : base(callingAgent)
      {
      }

    #region Overrides

    /// <inheritdoc />
    public override void SignalDebugOut(string str)
      {
      // Debug output goes only to the local trace, not to client callbacks.
      Trace(str);
      }

    #endregion
    
    #region  Special Callbacks

    /// <inheritdoc />
    public void DeviceListReceived(Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice[] deviceList)
      {
      // The action runs for each entry in MyCallbacks. The Contains check skips any callback that
      // is no longer in the list when the action reaches it.
      System.Action<Fendavel.MInfraIS2.IAgentUPnPCallback> action = new System.Action<Fendavel.MInfraIS2.IAgentUPnPCallback>(delegate (Fendavel.MInfraIS2.IAgentUPnPCallback x)
      {
        try
          {
          if (this.MyCallbacks.Contains(x)) 
            {
            x.DeviceListReceived(deviceList);
            }
          }
        catch (Exception exc)
          {
          // A failing client is reported through unhandledException with this method as the
          // source, and ForEach carries on with the remaining callbacks.
          this.unhandledException(DeviceListReceived, exc);
          }
      }
      );
      MyCallbacks.ForEach(action);

      }

    #endregion

    #region Helpers

    [Conditional("DEBUGOUT")]
    private void Trace(String str)
      {
      // Traced only in DEBUGOUT builds, with this handler's own resource prefix.
      MTraceBase.Trace(EmbeddedResources.GetValue(214)+str);
      }

    #endregion

    #region Explicit Interface Implementation

    /// <summary>
    /// Forwards the base callback events to the base handler implementations.
    /// </summary>
    void IAgentBaseCallback.StateChanged(StateChange sc)
      { base.StateChanged(sc); }

    void IAgentBaseCallback.PrioChanged(PrioChange pc)
      { base.PrioChanged(pc); }

    void IAgentBaseCallback.IsAlive()
      { base.IsAlive(); }
    #endregion
    }
  }
