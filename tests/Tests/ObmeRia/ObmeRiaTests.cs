using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using Xunit;

namespace Tests.ObmeRia {
  /// <summary>The WPF-free logic of the framework (030) that runs under Mono.</summary>
  public class ObmeRiaTests {
    [Fact]
    public void ASubnetHoldsItsHostsAndNoOthers() {
      // as VMDNetworkDevice asks whether a device is in the subnet of the active adapter
      HelperIPSubnet net = new HelperIPSubnet(IPAddress.Parse("10.0.1.5"), IPAddress.Parse("255.255.252.0"));
      Assert.Equal(IPAddress.Parse("10.0.0.0"), net.Network);
      Assert.Equal(IPAddress.Parse("10.0.0.1"), net.HostMin);
      Assert.Equal(IPAddress.Parse("10.0.3.254"), net.HostMax);
      Assert.True(net.IsIPInCurrentRange(IPAddress.Parse("10.0.3.200")));
      Assert.False(net.IsIPInCurrentRange(IPAddress.Parse("10.0.4.1")));
      Assert.False(net.IsIPInCurrentRange(IPAddress.Parse("10.0.3.255")));
    }

    [Fact]
    public void TheErrorHistoryKeepsTheNewestEntriesInItsFile() {
      // as the error assistant (043) logs each diagnosis and the diagnosis page (034) reads it
      string dir = Path.Combine(Path.GetTempPath(), "obmeria-" + Guid.NewGuid().ToString("N"));
      string file = Path.Combine(dir, "errors.bin");
      try {
        PersistentErrorList<int> log = new PersistentErrorList<int>(2, file, dir);
        log.Add(new ErrorInformation<int>(DateTime.Now, 1, "first"));
        log.Add(new ErrorInformation<int>(DateTime.Now, 2, "second"));
        log.Add(new ErrorInformation<int>(DateTime.Now, 3, "third"));

        PersistentErrorList<int> reread = new PersistentErrorList<int>(2, file);
        Assert.Equal(new[] { 3, 2 }, reread.List.Select(e => e.errorCode).ToArray());
        Assert.Equal("third", reread.List.First.Value.errorMessage);
      }
      finally {
        Directory.Delete(dir, true);
      }
    }

    [Fact]
    public void AnUnreadableErrorHistoryStartsEmpty() {
      string file = Path.GetTempFileName();
      try {
        File.WriteAllText(file, "no list");
        Assert.Empty(new PersistentErrorList<int>(5, file).List);
      }
      finally {
        File.Delete(file);
      }
    }

    [Fact]
    public void TheRefreshTimerFiresOnlyWhileARefreshIsNeeded() {
      // as the loading page (034) moves its progress bar
      using (RefreshTimer timer = new RefreshTimer(20)) {
        int count = 0;
        AutoResetEvent fired = new AutoResetEvent(false);
        timer.Refresh += (s, e) => { Interlocked.Increment(ref count); fired.Set(); };
        timer.StartRefreshTimer();
        Thread.Sleep(100);
        Assert.Equal(0, count);

        timer.RefreshNeeded = true;
        Assert.True(fired.WaitOne(2000));
        Assert.False(timer.RefreshNeeded);
        Thread.Sleep(100);
        Assert.Equal(1, count);

        timer.StopRefreshTimer();
        timer.RefreshNeeded = true;
        Thread.Sleep(100);
        Assert.Equal(1, count);
      }
    }
  }
}
