using System;
using System.Collections.Generic;
using System.IO;
using DlgManagerNS.Pages.PageDlgDialConnection;
using DlgManagerNS.Pages.PageDlgEditNetworkDevice;
using DlgManagerNS.Pages.PageDlgHotSpotSettings;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.HSDB;
using ObmeRia.MView;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using Xunit;

namespace Tests.Dialogs {
  /// <summary>The WPF-free logic of the dialogs that runs under Mono.</summary>
  public class DialogsTests {
    [Fact]
    public void EditNetworkDeviceOffersTheIconOfTheDeviceTypeAsDefault() {
      // a device without an icon picked by the user shows the default of its type
      VMLPageDlgEditNetworkDevice page = new VMLPageDlgEditNetworkDevice();
      Assert.Equal(NetworkDeviceUserInfoIcon.networkpc, page.GetUserInfoIconFromNetworkDeviceType(MVNetworkDeviceType.PC, false));
      Assert.Equal(NetworkDeviceUserInfoIcon.router, page.GetUserInfoIconFromNetworkDeviceType(MVNetworkDeviceType.PC, true));
      Assert.Equal(NetworkDeviceUserInfoIcon.router, page.GetUserInfoIconFromNetworkDeviceType(MVNetworkDeviceType.Switch, false));
      Assert.Equal(NetworkDeviceUserInfoIcon.printer, page.GetUserInfoIconFromNetworkDeviceType(MVNetworkDeviceType.Printer, false));
      Assert.Equal(NetworkDeviceUserInfoIcon.nothing, page.GetUserInfoIconFromNetworkDeviceType(MVNetworkDeviceType.HomePlug, false));
    }

    [Fact]
    public void DialConnectionListTakesTheLiveStateOfTheMatchingConnection() {
      // the service's live WLAN connection is merged onto the profile entry of the same name and adapter
      VMLPageDlgDialConnection page = new VMLPageDlgDialConnection();
      CMIOB_Connection live = new CMIOB_Connection(ConnectionType.WLAN, "00:11:22:33:44:55");
      live.WLANProfile = "Home";
      live.WLANorRtrDeviceID = "{adapter-1}";
      live.WLANConnectedState = WlanConnectionState.Connected;

      VMDConnection entry = new VMDConnection { Type = VMConnectionType.WLAN, Name = "Home", DeviceID = "{adapter-1}" };
      page.MergeSingleConnection(live, ref entry);
      Assert.Equal(VMConnectionState.Online, entry.ConnState);

      VMDConnection otherAdapter = new VMDConnection { Type = VMConnectionType.WLAN, Name = "Home", DeviceID = "{adapter-2}" };
      page.MergeSingleConnection(live, ref otherAdapter);
      Assert.Equal(VMConnectionState.Disconnected, otherAdapter.ConnState); // unchanged

      live.WLANConnectedState = WlanConnectionState.Disconnected;
      page.MergeSingleConnection(live, ref entry);
      Assert.Equal(VMConnectionState.Offline, entry.ConnState);
    }

    [Fact]
    public void DialConnectionListMatchesRasEntriesByTheirGuid() {
      VMLPageDlgDialConnection page = new VMLPageDlgDialConnection();
      Guid guid = Guid.NewGuid();
      CMIOB_Connection live = new CMIOB_Connection(ConnectionType.RAS, guid.ToString());
      live.RASConnected = true;

      VMDConnection entry = new VMDConnection { Type = VMConnectionType.RASENTRY, RASGuid = guid };
      page.MergeSingleConnection(live, ref entry);
      Assert.Equal(VMConnectionState.Online, entry.ConnState);

      VMDConnection other = new VMDConnection { Type = VMConnectionType.RASENTRY, RASGuid = Guid.NewGuid() };
      page.MergeSingleConnection(live, ref other);
      Assert.Equal(VMConnectionState.Disconnected, other.ConnState); // unchanged
    }
  }

  /// <summary>Hotspot settings: the country tree from the countries of the hotspot database (hsdb.ini).</summary>
  [Collection("UpdateManager")] // the update manager tests write the same hotspot database folder
  public class HotSpotCountryTreeTests : IDisposable {
    readonly string _ini = Path.Combine(HotspotDB.DataFolder, "hsdb.ini");
    readonly string _saved;

    public HotSpotCountryTreeTests() {
      Directory.CreateDirectory(HotspotDB.DataFolder);
      _saved = File.Exists(_ini) ? File.ReadAllText(_ini) : null;
      File.WriteAllText(_ini, "[Countries]\r\nDE=Deutschland\r\nAT=Oesterreich\r\nUS=USA\r\n");
    }

    public void Dispose() {
      if (_saved != null)
        File.WriteAllText(_ini, _saved);
      else
        File.Delete(_ini);
    }

    [Fact]
    public void TheTreeHoldsTheDatabaseCountriesByContinentAndGivesBackTheCheckedOnes() {
      VMLPageDlgHotSpotSettings page = new VMLPageDlgHotSpotSettings();
      List<TreeViewModel> tree = page.CreateCountrySelectionList(new[] { "AT" });

      TreeViewModel root = Assert.Single(tree);
      Assert.Equal(2, root.Children.Count);
      TreeViewModel europe = root.Children.Find(c => Equals(c.Data, Continents.Europe));
      Assert.Equal(new[] { "Deutschland", "Österreich" }, europe.Children.ConvertAll(c => c.Name));
      Assert.Null(europe.IsChecked); // only Austria of its countries is chosen
      Assert.Equal(new[] { "AT" }, page.GetSelectedCountries(tree));

      TreeViewModel northAmerica = root.Children.Find(c => Equals(c.Data, Continents.NorthAmerica));
      northAmerica.IsChecked = true;
      Assert.Equal(new[] { "AT", "US" }, page.GetSelectedCountries(tree));
      root.IsChecked = false;
      Assert.Empty(page.GetSelectedCountries(tree));
    }
  }
}
