/*
 * Contract for picking devices to update: given the updateable list, it returns the next device,
 * drops updated ones by MAC address and reports the working device type.
 */
using System;
using System.Collections.Generic;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;


namespace WizFWUpdateNS.Shared.Model
{
  public interface IDevice2UpdateSelector 
  {
    void SetAvailableUpdateableDevices(List<CMIOB_IPMac> availableUpdateableDevices);
    CMIOB_IPMac GetNextDevice2Update();
    void RemoveUpdatedDevice(MACAddress macAddress);
    Boolean SetSelectedDevice(MACAddress selectedDevice);
    UpdateableDeviceTypes GetWorkingDeviceType();
  }
}
