/*
 * Picks which repeater to update next from a list the caller supplies, with the same call order
 * and shared-list behaviour as the powerline selector but a different grouping. An entry belongs
 * to the selected repeater's group when its HttpInfoSpecial.SpecialType equals the selected
 * repeater's. The next device is simply the group's first entry in list order. When the selected
 * type has no entries left, the first available repeater is selected and its type group is used.
 */
using System;
using System.Collections.Generic;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;

namespace WizFWUpdateNS.Shared.Model
{
    public class Repeater2UpdateSelector : IDevice2UpdateSelector
    {
        private List<CMIOB_IPMac> _availableUpdateableRepeaters;
        /// <summary>
        /// Stays set after its own entry is removed, so its SpecialType keeps naming the current
        /// group until that group empties.
        /// </summary>
        private CMIOB_IPMac _selectedRepeater;

        public UpdateableDeviceTypes GetWorkingDeviceType()
        {
            return UpdateableDeviceTypes.Repeater;
        }

        public CMIOB_IPMac GetNextDevice2Update()
        {
            if (this._availableUpdateableRepeaters == null || this._availableUpdateableRepeaters.Count == 0)
            {
                return null;
            }

            if (this._selectedRepeater == null)
            {
                return null;
            }

            List<CMIOB_IPMac> RepeatersInSameGroupAsSelected = GetRepeatersInSameGroupAsSelected();

            // Example: with the list [R1 of type T1, R2 of type T2] and R1 selected, R1 is
            // returned; after R1 is removed no T1 entry remains, so R2 is selected and returned.
            if (RepeatersInSameGroupAsSelected.Count == 0)
            {
                //no other Repeaters in same group as selected - automatically set other group
                SetSelectedDevice(this._availableUpdateableRepeaters[0].MacAddress);
                RepeatersInSameGroupAsSelected = GetRepeatersInSameGroupAsSelected();
            }

            return RepeatersInSameGroupAsSelected.Count == 0 ? null : GetRemoteThenLocalRepeater(RepeatersInSameGroupAsSelected);
        }

        /// <summary>
        /// Drops only the first entry with an equal MacAddress; the list is the caller's own, so
        /// the caller sees the removal.
        /// </summary>
        public void RemoveUpdatedDevice(MACAddress macAddress)
        {
            if (this._availableUpdateableRepeaters == null)
                return;

            CMIOB_IPMac cmiob_ipmacRGtoBeRemoved = null;

            foreach (var cmiob_ipmac in this._availableUpdateableRepeaters)
            {
                if (object.Equals(cmiob_ipmac.MacAddress, macAddress))
                {
                    cmiob_ipmacRGtoBeRemoved = cmiob_ipmac;
                    break;
                }
            }
            if (cmiob_ipmacRGtoBeRemoved != null)
            {
                this._availableUpdateableRepeaters.Remove(cmiob_ipmacRGtoBeRemoved);
            }
        }

        public void SetAvailableUpdateableDevices(List<CMIOB_IPMac> availableUpdateableDevices)
        {
            _availableUpdateableRepeaters = availableUpdateableDevices;
        }

        /// <summary>
        /// Leaves the previous selection unchanged whenever it returns false.
        /// </summary>
        public bool SetSelectedDevice(MACAddress selectedDevice)
        {
            if (selectedDevice == null)
                return false;
            if (this._availableUpdateableRepeaters == null)
                return false;


            bool result = false;
            foreach (var cmiob_ipmac in this._availableUpdateableRepeaters)
            {
                if (object.Equals(cmiob_ipmac.MacAddress, selectedDevice))
                {
                    result = true;
                    this._selectedRepeater = cmiob_ipmac;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first group entry in list order without checking any status, or null for an
        /// empty group.
        /// </summary>
        private CMIOB_IPMac GetRemoteThenLocalRepeater(List<CMIOB_IPMac> RepeatersInSameGroupAsSelected)
        {
            CMIOB_IPMac RepeaterToReturn = null;

            foreach (var cmiob_ipmac in RepeatersInSameGroupAsSelected)
            {
                RepeaterToReturn = cmiob_ipmac;
                break;
            }
            return RepeaterToReturn;
        }

        /// <summary>
        /// Calls Equals on each entry's SpecialType, so every entry needs a non-null
        /// HttpInfoSpecial and SpecialType.
        /// </summary>
        private List<CMIOB_IPMac> GetRepeatersInSameGroupAsSelected()
        {
            List<CMIOB_IPMac> RepeatersInSameGroupAsSelected = new List<CMIOB_IPMac>();

            foreach (var cmiob_ipmac in this._availableUpdateableRepeaters)
            {
                if (cmiob_ipmac.HttpInfoSpecial.SpecialType.Equals(this._selectedRepeater.HttpInfoSpecial.SpecialType))
                {
                    RepeatersInSameGroupAsSelected.Add(cmiob_ipmac);
                }
            }
            return RepeatersInSameGroupAsSelected;
        }

    }
}
