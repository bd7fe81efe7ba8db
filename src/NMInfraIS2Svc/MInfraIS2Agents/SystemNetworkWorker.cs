using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.SystemNetwork;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
  {
  /// <summary>
  /// Worker thread of the system network agent: reads the machine's adapters, reports them once
  /// (sync), then reads them again whenever the system tells of an address or availability change
  /// and at least every PollInterval, and reports each adapter that changed.
  /// </summary>
  internal sealed class SystemNetworkWorker : ThreadScannerBase
    {
    /// <summary>Longest time between two readings in milliseconds.</summary>
    internal const int PollInterval = 5000;

    public SystemNetworkWorker()
      {
      }

    /// <returns>0 when aborted, else the error code of the failed first reading.</returns>
    protected override int StartScan(ThreadScannerStartParams startParams)
      {
      SystemNetworkScanContext context = (SystemNetworkScanContext)startParams.ScannerSignals;
      Dictionary<Guid, AdapterInfo> known;
      try
        {
        known = ReadAdapters();
        }
      catch (NetworkInformationException exc)
        {
        OutputHelper.WriteLine("SystemNetwork: adapters not readable: " + exc.Message);
        return exc.ErrorCode != 0 ? exc.ErrorCode : -1;
        }
      context.SignalSync(known.Values);

      using (AutoResetEvent changed = new AutoResetEvent(false))
        {
        NetworkAddressChangedEventHandler onAddressChanged = (s, e) => SetChanged(changed);
        NetworkAvailabilityChangedEventHandler onAvailabilityChanged = (s, e) => SetChanged(changed);
        try
          {
          NetworkChange.NetworkAddressChanged += onAddressChanged;
          NetworkChange.NetworkAvailabilityChanged += onAvailabilityChanged;
          }
        catch (Exception exc)
          {
          // Without the system's notification the poll alone finds the changes.
          OutputHelper.WriteLine("SystemNetwork: no change notification: " + exc.Message);
          }
        try
          {
          while (WaitForMessage(PollInterval, new WaitHandle[] { changed }) != ScannerMsg.Abort)
            {
            Dictionary<Guid, AdapterInfo> act;
            try
              {
              act = ReadAdapters();
              }
            catch (NetworkInformationException exc)
              {
              OutputHelper.WriteLine("SystemNetwork: adapters not readable: " + exc.Message);
              continue;
              }
            context.SignalReading(act.Count);
            CompareAdapterLists(known, act, context.SignalChange);
            known = act;
            }
          }
        finally
          {
          NetworkChange.NetworkAddressChanged -= onAddressChanged;
          NetworkChange.NetworkAvailabilityChanged -= onAvailabilityChanged;
          }
        }
      return 0;
      }

    private static void SetChanged(AutoResetEvent changed)
      {
      try
        {
        changed.Set();
        }
      catch (ObjectDisposedException)
        {
        // the worker has ended meanwhile
        }
      }

    #region Change rule

    /// <summary>
    /// Compares two readings of the adapters (by AdapterGuid) and reports each adapter that
    /// changed: a new one as (null, act, Added), a gone one as (last, null, Removed), any other
    /// with the changes CompareAdapter finds.
    /// </summary>
    internal static void CompareAdapterLists(IDictionary<Guid, AdapterInfo> last, IDictionary<Guid, AdapterInfo> act,
      Action<AdapterInfo, AdapterInfo, AdapterInfoChanges> changed)
      {
      foreach (KeyValuePair<Guid, AdapterInfo> actAdapter in act)
        {
        AdapterInfo lastAdapter;
        last.TryGetValue(actAdapter.Key, out lastAdapter);
        AdapterInfoChanges changes = CompareAdapter(lastAdapter, actAdapter.Value);
        if (changes != AdapterInfoChanges.None)
          changed(lastAdapter, actAdapter.Value, changes);
        }
      foreach (KeyValuePair<Guid, AdapterInfo> lastAdapter in last)
        {
        if (!act.ContainsKey(lastAdapter.Key))
          changed(lastAdapter.Value, null, AdapterInfoChanges.Removed);
        }
      }

    /// <summary>
    /// What changed from last to act of one adapter: Added (no last), Removed (no act), else the
    /// operational status, the address, gateway and DNS server sets (order does not count), the
    /// name and the speed.
    /// </summary>
    internal static AdapterInfoChanges CompareAdapter(AdapterInfo last, AdapterInfo act)
      {
      if (last == null)
        return act == null ? AdapterInfoChanges.None : AdapterInfoChanges.Added;
      if (act == null)
        return AdapterInfoChanges.Removed;

      AdapterInfoChanges changes = AdapterInfoChanges.None;
      if (last.IsUp != act.IsUp)
        changes |= AdapterInfoChanges.OperationalStatus;
      if (!SameSet(last.IPAddresses, act.IPAddresses))
        changes |= AdapterInfoChanges.IPAddresses;
      if (!SameSet(last.Gateways, act.Gateways))
        changes |= AdapterInfoChanges.Gateways;
      if (!SameSet(last.DnsServers, act.DnsServers))
        changes |= AdapterInfoChanges.DnsServers;
      if (last.Name != act.Name)
        changes |= AdapterInfoChanges.Name;
      if (last.Speed != act.Speed)
        changes |= AdapterInfoChanges.Speed;
      return changes;
      }

    private static bool SameSet(string[] last, string[] act)
      {
      var lastSet = new HashSet<string>(last ?? new string[0], StringComparer.OrdinalIgnoreCase);
      return lastSet.SetEquals(act ?? new string[0]);
      }

    #endregion

    #region Reading the adapters

    /// <summary>The machine's network adapters, loopback and tunnels left out, by AdapterGuid.</summary>
    internal static Dictionary<Guid, AdapterInfo> ReadAdapters()
      {
      var adapters = new Dictionary<Guid, AdapterInfo>();
      foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
        {
        if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback || ni.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
          continue;
        AdapterInfo info = ToAdapterInfo(ni);
        adapters[info.AdapterGuid] = info;
        }
      return adapters;
      }

    private static AdapterInfo ToAdapterInfo(NetworkInterface ni)
      {
      IPInterfaceProperties props = ni.GetIPProperties();
      return new AdapterInfo
        {
        AdapterGuid = ToAdapterGuid(ni.Id),
        Name = ni.Name,
        Description = ni.Description,
        InterfaceType = (NetwInterfaceTypeValues)(int)ni.NetworkInterfaceType,
        MAC = new MACAddress(ni.GetPhysicalAddress().GetAddressBytes()),
        IsUp = ni.OperationalStatus == OperationalStatus.Up,
        Speed = ReadSpeed(ni),
        IPAddresses = props.UnicastAddresses.Select(a => a.Address.ToString()).ToArray(),
        SubnetMasks = props.UnicastAddresses.Select(a => a.Address.AddressFamily == AddressFamily.InterNetwork && a.IPv4Mask != null ? a.IPv4Mask.ToString() : null).ToArray(),
        Gateways = props.GatewayAddresses.Select(a => a.Address.ToString()).ToArray(),
        DnsServers = props.DnsAddresses.Select(a => a.ToString()).ToArray(),
        };
      }

    /// <summary>
    /// Windows names an adapter by its GUID; where the id is a name (Mono: "eth0") the GUID is
    /// made from the name, so it stays the same from one reading to the next.
    /// </summary>
    internal static Guid ToAdapterGuid(string id)
      {
      Guid guid;
      if (Guid.TryParse(id, out guid))
        return guid;
      using (MD5 md5 = MD5.Create())
        return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(id)));
      }

    /// <summary>An adapter without a link may have no speed to tell (Mono throws then).</summary>
    private static long ReadSpeed(NetworkInterface ni)
      {
      try
        {
        return ni.Speed;
        }
      catch (Exception)
        {
        return 0;
        }
      }

    #endregion
    }
  }
