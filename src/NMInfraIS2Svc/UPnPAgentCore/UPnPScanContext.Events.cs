using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.UPnP;

namespace UPnPAgentCore
  {
  /// <summary>
  /// The other half of UPnPScanContext: starting the SSDP scanner and taking its reports. A device
  /// seen for the first time is written to the object database (CMIOB_UPnPDevice by its USN, with
  /// the devices of its description at the SSDP location) and signalled; a device whose announcement ran out is marked not signalled; after each change
  /// the clients get the current device list.
  /// </summary>
  internal sealed partial class UPnPScanContext
    {
    internal AgentReturn StartUPnPScan(AgentPrio prio)
      {
      return this.Start(prio, new ScanItem(TemplateForMIOBs + this.ShortUUID, this));
      }

    /// <summary>A new search now, while scanning.</summary>
    internal AgentReturn StartUPnPScan()
      {
      return this.ForceRefresh(this.MainAgent.GetAbortTimeout()) ? AgentReturn.OK : AgentReturn.NotPossible;
      }

    internal Footprint GetFootprintTable(int label)
      {
      Footprint footprint = new Footprint() { Label = label };
      footprint.Table["State"] = this.MainAgent.GetState().actState.ToString();
      footprint.Table["Prio"] = this.Prio == null ? "" : this.Prio.Prio.ToString();
      lock (LockObjectUPnP)
        footprint.Table["Devices"] = knownDevices.Count.ToString();
      return footprint;
      }

    private readonly Dictionary<string, UPnPScanTarget.DeviceEventArgs> knownDevices = new Dictionary<string, UPnPScanTarget.DeviceEventArgs>(StringComparer.OrdinalIgnoreCase);

    public void OnDeviceDiscovered(UPnPScanTarget.DeviceEventArgs e)
      {
      lock (LockObjectUPnP)
        knownDevices[e.USN] = e;
      }

    public void OnDeviceAdded(DeviceAddedEventArgs e)
      {
      UPnPScanTarget.DeviceEventArgs device = e.Device;
      lock (LockObjectUPnP)
        knownDevices[device.USN] = device;

      var worker = this.TheCMIOBWorker;
      if (worker == null)
        return;
      UPnPEmbeddedDeviceList described = device.Location == null ? null : ReadDescription(device.Location);
      worker.TA_UPnPDeviceCreateWriteData(device.USN, TemplateForMIOBs, delegate (ref CMIOB_UPnPDevice ob)
        {
        ob.IPAddress = device.Address == null ? null : device.Address.ToString();
        ob.DocumentURL = device.Location == null ? null : device.Location.ToString();
        if (described != null)
          ob.EmbeddedDevices = described;
        ob.isSignaled = true;
        ob.LastModifiedDateTime = DateTime.Now;
        return true;
        });
      SignalDeviceList();
      }

    public void OnDeviceRemoved(DeviceRemovedEventArgs e)
      {
      lock (LockObjectUPnP)
        knownDevices.Remove(e.Device.USN);

      var worker = this.TheCMIOBWorker;
      if (worker == null)
        return;
      worker.TA_UPnPDeviceFindWriteData(e.Device.USN, TemplateForMIOBs, delegate (ref CMIOB_UPnPDevice ob)
        {
        ob.isSignaled = false;
        ob.LastModifiedDateTime = DateTime.Now;
        return true;
        });
      SignalDeviceList();
      }

    /// <summary>
    /// The devices of the description at the location (the root device and those of its device
    /// lists) with the fields the clients read; null when it cannot be read.
    /// </summary>
    internal static UPnPEmbeddedDeviceList ReadDescription(Uri location)
      {
      try
        {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(location);
        request.Timeout = 5000;
        request.ReadWriteTimeout = 5000;
        XDocument description;
        using (WebResponse response = request.GetResponse())
        using (Stream stream = response.GetResponseStream())
          description = XDocument.Load(stream);
        XNamespace ns = description.Root.Name.Namespace;
        return new UPnPEmbeddedDeviceList
          {
          Devices = description.Descendants(ns + "device").Select(d => new UPnPEmbeddedDevice
            {
            DeviceTypeURI = (string)d.Element(ns + "deviceType"),
            FriendlyName = (string)d.Element(ns + "friendlyName"),
            ModelName = (string)d.Element(ns + "modelName"),
            ModelNumber = (string)d.Element(ns + "modelNumber"),
            PresentationURL = (string)d.Element(ns + "presentationURL"),
            }).ToArray()
          };
        }
      catch (Exception ex) when (ex is WebException || ex is IOException || ex is XmlException || ex is NotSupportedException)
        {
        OutputHelper.WriteLine("UPnP: no description at " + location + ": " + ex.Message);
        return null;
        }
      }

    private void SignalDeviceList()
      {
      var callback = this.Callback;
      var db = this.TheIManagMIOBDatabase;
      if (callback == null || db == null)
        return;
      List<CMIOB_UPnPDevice> signaled = new List<CMIOB_UPnPDevice>();
      foreach (CMIOB_UPnPDevice ob in db.GetCMIOB_UPnPDeviceList())
        if (ob.isSignaled)
          signaled.Add(ob);
      callback.DeviceListReceived(signaled.ToArray());
      }
    }
  }
