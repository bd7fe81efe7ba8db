using System.Collections.Generic;
using System.Windows.Threading;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.Model.StateMachine;
using DlgManagerNS;
using ObmeRia.MView;
using Xunit;

namespace Tests.App {
  /// <summary>
  /// 034's jobs through its WPF-free classes: the page each main state shows, the service addresses
  /// behind the link ids, and the dial decision.
  /// </summary>
  public class AppJobsTests {
    [Fact]
    public void EachMainStateShowsItsPage() {
      var shown = new List<PageIDApp>();
      IMainStateMachineAdapter adapter = MainStateMachineAdapter.Start(Fendavel.CommonUtils.TraceFactory.Create((s, a) => { }),
        Dispatcher.CurrentDispatcher, null, null, null, shown.Add, null, null);
      var cb = (IMain_StateMachineCB)adapter;
      Assert.Equal(PageIDApp.PageOM2b_nospeedport, adapter.GetCurrentPage());
      cb.ReactOnState(AsyncMain_State.Online, AsyncMain_State.Offline);
      cb.ReactOnState(AsyncMain_State.SpeedportManagement, AsyncMain_State.Online);
      cb.ReactOnState(AsyncMain_State.Security, AsyncMain_State.SpeedportManagement);
      cb.ReactOnState(AsyncMain_State.Offline, AsyncMain_State.Security);
      Assert.Equal<PageIDApp>(new[] { PageIDApp.PageOM2b_online_nospeedport, PageIDApp.PageOM2b_main, PageIDApp.PageOM2b_Security, PageIDApp.PageOM2b_nospeedport }, shown.ToArray());
      Assert.Equal(PageIDApp.PageOM2b_nospeedport, adapter.GetCurrentPage());
    }

    [Fact]
    public void EveryLinkIdHasItsAddress() {
      foreach (URIRedir.URIRedirect id in System.Enum.GetValues(typeof(URIRedir.URIRedirect)))
        Assert.False(string.IsNullOrEmpty(URIRedir.Table[id]));
      Assert.StartsWith("https://", URIRedir.Table[URIRedir.URIRedirect.CHotSpot_Services_WG_WlanToGoHSPortal]);
      Assert.Equal("undefined", URIRedir.Table[URIRedir.URIRedirect.undef]);
    }

    [Fact]
    public void NoModelMeansNothingToDial() {
      VMDConnection c;
      Assert.Equal(DlgDialConnectionType.None, new DialConnection().Check4Dial(null, out c));
      Assert.Null(c);
    }
  }
}
