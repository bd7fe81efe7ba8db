/*
 * Picks which powerline adapter to update next from a list the caller supplies. The list reference
 * is stored as given, so RemoveUpdatedDevice shrinks the caller's own list. The selected device
 * defines a group: the entries whose PlcInfo.nmk string equals its own. GetNextDevice2Update
 * returns a remote-status member of that group before a local one. SetAvailableUpdateableDevices
 * and SetSelectedDevice must run first, or the next device is null. Once the current group is used
 * up, the first remaining entry is selected and its group is used.
 */
using System;
using System.Collections.Generic;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;

namespace WizFWUpdateNS.Shared.Model
{
    public class HomePlug2UpdateSelector : IDevice2UpdateSelector
    {
        /// <summary>
        /// Shared with the caller by reference; null until SetAvailableUpdateableDevices runs.
        /// </summary>
        private List<CMIOB_IPMac> _availableUpdateableHomePlugs;
        /// <summary>
        /// Kept even after its own entry is removed, so its nmk still names the current group while
        /// other members remain.
        /// </summary>
        private CMIOB_IPMac _selectedHomePlug;
        public UpdateableDeviceTypes GetWorkingDeviceType()
        {
            return UpdateableDeviceTypes.Homeplug;
        }



        public void SetAvailableUpdateableDevices(List<CMIOB_IPMac> availableUpdateableDevices)
        {
            _availableUpdateableHomePlugs = availableUpdateableDevices;
        }

        /// <summary>
        /// Removes only the first entry whose MacAddress equals the given one; an unknown address
        /// leaves the list unchanged.
        /// </summary>
        public void RemoveUpdatedDevice(MACAddress macAddress)
        {
            if (this._availableUpdateableHomePlugs == null)
                return;

            CMIOB_IPMac cmiob_ipmacRGtoBeRemoved = null;

            foreach (var cmiob_ipmac in this._availableUpdateableHomePlugs)
            {
                if (object.Equals(cmiob_ipmac.MacAddress, macAddress))
                {
                    cmiob_ipmacRGtoBeRemoved = cmiob_ipmac;
                    break;
                }
            }
            if (cmiob_ipmacRGtoBeRemoved != null)
            {
                this._availableUpdateableHomePlugs.Remove(cmiob_ipmacRGtoBeRemoved);
            }
        }



        /// <summary>
        /// Returns false and keeps the previous selection when the address is null, no list is set
        /// or no entry matches.
        /// </summary>
        public bool SetSelectedDevice(MACAddress selectedDevice)
        {
            if (selectedDevice == null)
                return false;
            if (this._availableUpdateableHomePlugs == null)
                return false;


            bool result = false;
            foreach (var cmiob_ipmac in this._availableUpdateableHomePlugs)
            {
                if (object.Equals(cmiob_ipmac.MacAddress, selectedDevice))
                {
                    result = true;
                    this._selectedHomePlug = cmiob_ipmac;
                    break;
                }
            }
            return result;
        }

        public CMIOB_IPMac GetNextDevice2Update()
        {
            if (this._availableUpdateableHomePlugs == null || this._availableUpdateableHomePlugs.Count == 0)
            {
                return null;
            }

            if (this._selectedHomePlug == null)
            {
                return null;
            }

            List<CMIOB_IPMac> homePlugsInSameGroupAsSelected = GetHomePlugsInSameGroupAsSelected();

            // Example: A (nmk X, local), B (nmk X, remote), C (nmk Y, remote) with A selected
            // yields B, then A once B is removed; after A is removed too, no X entry is left, so C
            // becomes selected and is returned.
            if (homePlugsInSameGroupAsSelected.Count == 0)
            {
                //no other homeplugs in same group as selected - automatically set other group
                SetSelectedDevice(this._availableUpdateableHomePlugs[0].MacAddress);
                homePlugsInSameGroupAsSelected = GetHomePlugsInSameGroupAsSelected();
            }

            // Can still be null when no group member has remote or local status, even though
            // devices remain in the list.
            return homePlugsInSameGroupAsSelected.Count == 0 ? null : GetRemoteThenLocalHomePlug(homePlugsInSameGroupAsSelected);
        }


        /// <summary>
        /// Two passes, so any remote device wins over a local one whatever the list order; an entry
        /// with any other status is never returned.
        /// </summary>
        private CMIOB_IPMac GetRemoteThenLocalHomePlug(List<CMIOB_IPMac> homePlugsInSameGroupAsSelected)
        {
            CMIOB_IPMac homePlugToReturn = null;

            foreach (var cmiob_ipmac in homePlugsInSameGroupAsSelected)
            {
                if (cmiob_ipmac.HomePlugInfo.PlcVersion.status == PlcStatus.RemoteDevice)
                {
                    homePlugToReturn = cmiob_ipmac;
                    break;
                }
            }

            if (homePlugToReturn == null)
            {
                foreach (var cmiob_ipmac in homePlugsInSameGroupAsSelected)
                {
                    if (cmiob_ipmac.HomePlugInfo.PlcVersion.status == PlcStatus.LocalDevice)
                    {
                        homePlugToReturn = cmiob_ipmac;
                        break;
                    }
                }
            }
            return homePlugToReturn;
        }

        /// <summary>
        /// Needs a non-null list and selection, which GetNextDevice2Update checks first;
        /// string.Equals treats two null nmk values as equal, so they form one group.
        /// </summary>
        private List<CMIOB_IPMac> GetHomePlugsInSameGroupAsSelected()
        {
            List<CMIOB_IPMac> homePlugsInSameGroupAsSelected = new List<CMIOB_IPMac>();

            foreach (var cmiob_ipmac in this._availableUpdateableHomePlugs)
            {
                if (string.Equals(cmiob_ipmac.HomePlugInfo.PlcInfo.nmk, this._selectedHomePlug.HomePlugInfo.PlcInfo.nmk))
                {
                    homePlugsInSameGroupAsSelected.Add(cmiob_ipmac);
                }
            }
            return homePlugsInSameGroupAsSelected;
        }

    }
}
