using System.Collections.Generic;
using BELVOLIA.Shared.Model.StateMachine;
using Xunit;

namespace Tests.App {
  /// <summary>
  /// The states of the main state machine that decide which page the main window shows: the start
  /// through splash screen and loading, and the rules of the status and router buttons.
  /// </summary>
  public class MainStateMachineTests {
    /// <summary>The machine's context as the states see it: guards answered from fields, ChangeState moves.</summary>
    class Context : IStateContext {
      public bool Speedport, OnlineNoSpeedport, OfflineNoSpeedport, BestRoute, Autostarted;
      public AsyncMain_State CurrentState { get; set; }
      public bool HasSpeedport() { return Speedport; }
      public bool IsOnline_NoSpeedport() { return OnlineNoSpeedport; }
      public bool IsOffline_NoSpeedport() { return OfflineNoSpeedport; }
      public bool HasBestRouteConnection() { return BestRoute; }
      public bool WasAppAutostarted() { return Autostarted; }
      public AsyncMain_State ChangeState(AsyncMain_State to) { CurrentState = to; return to; }
      public void Debugout(string str) { }
    }

    static readonly Dictionary<AsyncMain_State, State_SignalsBase> States = new Dictionary<AsyncMain_State, State_SignalsBase> {
      { AsyncMain_State.Enter, new State_Enter() },
      { AsyncMain_State.SplashScreen, new State_SplashScreen() },
      { AsyncMain_State.Loading, new State_Loading() },
      { AsyncMain_State.Online, new State_Online() },
      { AsyncMain_State.SpeedportManagement, new State_SpeedportManagement() },
    };

    static State_SignalsBase In(Context c) { return States[c.CurrentState]; }

    [Fact]
    public void StartGoesThroughLoadingToOnlineOnceARouteExists() {
      var c = new Context { CurrentState = AsyncMain_State.Enter, OnlineNoSpeedport = true };
      Assert.Equal(AsyncMain_State.SplashScreen, In(c).Start(c));
      Assert.Equal(AsyncMain_State.Loading, In(c).Started(c));
      // no best route yet: loading stays
      Assert.Equal(AsyncMain_State.Loading, In(c).INeobleNor(c));
      c.BestRoute = true;
      Assert.Equal(AsyncMain_State.Online, In(c).INeobleNor(c));
    }

    [Fact]
    public void AutostartSkipsLoadingAndPrefersTheRouterPage() {
      var c = new Context { CurrentState = AsyncMain_State.SplashScreen, Autostarted = true, Speedport = true, OnlineNoSpeedport = true };
      Assert.Equal(AsyncMain_State.SpeedportManagement, In(c).Started(c));
    }

    [Fact]
    public void RouterButtonIsIgnoredWithoutRouter() {
      var c = new Context { CurrentState = AsyncMain_State.Online };
      Assert.Equal(AsyncMain_State.Online, In(c).Switch2MeinSpeedport(c));
      c.Speedport = true;
      Assert.Equal(AsyncMain_State.MeinSpeedport, In(c).Switch2MeinSpeedport(c));
    }

    [Fact]
    public void StatusButtonAlwaysLeavesLoading() {
      var c = new Context { CurrentState = AsyncMain_State.Loading };
      Assert.Equal(AsyncMain_State.Offline, In(c).Switch2Status(c));
    }

    [Fact]
    public void StatusButtonLeavesRouterManagementOnceTheRouterIsGone() {
      var c = new Context { CurrentState = AsyncMain_State.SpeedportManagement, OnlineNoSpeedport = true };
      Assert.Equal(AsyncMain_State.Online, In(c).Switch2Status(c));
    }
  }
}
