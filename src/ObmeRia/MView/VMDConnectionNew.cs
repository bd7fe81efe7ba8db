/*
 * Holds the view-side description of one offered network connection: name, description, type,
 * default gateway address, router hardware flags, and either a count of WPS-capable WLANs or one
 * WPS device. The constructor starts with empty strings, an undefined type, a null router type and
 * false flags, and instances order themselves by Name.
 */
using ObmeRia.View.Helper;
using System;

namespace ObmeRia.MView
{
    using Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup;

    public class VMDConnectionNew : IComparable
    {
        public VMDConnectionNew()
        {
            Name = string.Empty;
            Description = string.Empty;
            Type = VMConnectionNewType.undefined;
            UnkownDefaultGWIP = string.Empty;
            
            //For hardware specific connections
            TR64RouterType = null;
            UnkownDefaultGWIsFritzBox = false;
            RouterConnectedViaWLAN = false;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public VMConnectionNewType Type { get; set; }

        public string UnkownDefaultGWIP { get; set; }

        //For hardware specific connections
        public TR64RouterType? TR64RouterType { get; set; }

        public bool UnkownDefaultGWIsFritzBox { get; set; }

        public bool RouterConnectedViaWLAN { get; set; }

        #region Only used by DSL connections
        public uint WlansWithWPSCount { get; set; }
        #endregion

        #region Only used by WPS connections
        public WPSDeviceParameter WlanWithWPS { get; set; }
        #endregion     

        #region IComparable Members

        public int CompareTo(object obj)
        {
            VMDConnectionNew vmd = obj as VMDConnectionNew;

            if (vmd == null)
            {
                // A null or non-VMDConnectionNew argument makes this instance count as greater.
                return 1;
            }

            // The argument's Name is compared to this Name, so sorting gives descending name
            // order: with this "A" and other "B", the result is positive and "A" sorts after "B".
            return String.Compare(vmd.Name, Name);
        }

        #endregion
    }
}
