/*
 * Defines plain data holders for wireless interface settings, phone lines, and an aggregate record
 * that collects both. Each wireless entry can produce a mode-dependent beacon description and a
 * semicolon-separated text dump; each phone entry can produce a similar dump. The aggregate's
 * constructor creates empty lists and a fault-response object, so callers can add entries right
 * after construction without null checks. GetVoIPEntries reads the phone list in order to collect
 * directory numbers. A separate small holder pairs one boolean state with its own fault-response
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENLENOR.TOTR064_I2V2_Methods;

namespace TRtrAgentI2
{
    /// <summary>
    /// One record per wireless interface; fields are grouped by their R_, S_ and AP_ prefixes, and
    /// each group carries its own TR181Instance string.
    /// </summary>
    public sealed class TR64I2ExtraDataWLAN
    {
        public Int32 m_Index;
        public string m_R_OperatingFrequencyBand;
        public string m_R_PossibleChannels;
        public string m_R_Channel;
        public string m_R_TR181Instance;

        public bool m_S_Enable;
        public string m_S_SSID_Status;
        public string m_S_BSSID;
        public string m_S_SSID;
        public string m_S_TR181Instance;

        public string m_AP_SSIDReference;
        public bool m_AP_SSIDAdvertisementEnabled;
        public string m_AP_S_ModesSupported;
        public string m_AP_S_ModeEnabled;
        public string m_AP_S_WEPKey;
        public string m_AP_S_PreSharedKey;
        public string m_AP_S_Passphrase;
        public string m_AP_TR181Instance;

        public String GetWLANBeacon()
        {
            String tmpBeacon;
            // Matches are exact and case-sensitive, so a value such as "wpa-personal" or
            // "WPA2-Personal" falls through to the final text; m_AP_S_ModeEnabled must be non-null
            // because Equals is called on it.
            if (m_AP_S_ModeEnabled.Equals("None"))
                tmpBeacon = "On request to the SSID";
            else if (m_AP_S_ModeEnabled.Equals("WEP-64"))
                tmpBeacon = "On request to the SSID";
            else if (m_AP_S_ModeEnabled.Equals("WPA-Personal"))
                tmpBeacon = "After 20 seconds, and active requests";
            else if (m_AP_S_ModeEnabled.Equals("WPA-Enterprise"))
                tmpBeacon = "After 20 seconds, requests only for approved USERNAME";
            else if (m_AP_S_ModeEnabled.Equals("WPA2-Enterprise"))
                tmpBeacon = "WPA2-Enterprise";
            else
                tmpBeacon = "On 10minute rule of no data exchange, and the general question is done through traceroute to the back!";
            return tmpBeacon;
        }

        /// <summary>
        /// Builds alternating labels and values and joins them with no extra separator, so each
        /// label after the first starts with ";"; null values become empty text in String.Concat,
        /// while m_Index, m_AP_SSIDReference and the three TR181Instance fields are not written.
        /// </summary>
        public String ToStringEXT()
        {
            var ot = new List<string>();

            ot.Add("WLAN: ");
            ot.Add("R_OperatingFrequencyBand: ");
            ot.Add(this.m_R_OperatingFrequencyBand);
            ot.Add(";R_PossibleChannels: ");
            ot.Add(this.m_R_PossibleChannels);
            ot.Add(";R_Channel: ");
            ot.Add(this.m_R_Channel);
            ot.Add(";S_Enable: ");
            ot.Add(this.m_S_Enable.ToString());
            ot.Add(";S_SSID_Status: ");
            ot.Add(this.m_S_SSID_Status);
            ot.Add(";S_BSSID: ");
            ot.Add(this.m_S_BSSID);
            ot.Add(";S_SSID: ");
            ot.Add(this.m_S_SSID);
            ot.Add(";AP_SSIDAdvertisementEnabled: ");
            ot.Add(this.m_AP_SSIDAdvertisementEnabled.ToString());
            ot.Add(";AP_S_ModesSupported: ");
            ot.Add(this.m_AP_S_ModesSupported);
            ot.Add(";AP_S_ModeEnabled: ");
            ot.Add(this.m_AP_S_ModeEnabled);
            ot.Add(";AP_S_WEPKey: ");
            ot.Add(this.m_AP_S_WEPKey);
            ot.Add(";AP_S_PreSharedKey: ");
            ot.Add(this.m_AP_S_PreSharedKey);
            ot.Add(";AP_S_Passphrase: ");
            ot.Add(this.m_AP_S_Passphrase);
            ot.Add(";");

            return String.Concat(ot.ToArray());
        }
    }

    public sealed class TR64I2ExtraPhone
    {
        public string m_NW_Enable;
        public string m_Line_DirectoryNumber;
        public string m_Line_Status;
        public string m_Line_Enable;

        /// <summary>
        /// Joins labels and values the same way as the wireless dump; the three line fields must be
        /// non-null because ToString is called on each of them.
        /// </summary>
        public String ToStringEXT()
        {
            var ot = new List<string>();

            ot.Add("T_NW_Enable: ");
            ot.Add(";T_Line_DirectoryNumber: ");
            ot.Add(this.m_Line_DirectoryNumber.ToString());
            ot.Add(";T_Line_Status: ");
            ot.Add(this.m_Line_Status.ToString());
            ot.Add(";T_Line_Enable: ");
            ot.Add(this.m_Line_Enable.ToString());
            ot.Add(";");

            return String.Concat(ot.ToArray());
        }
    }

    /// <summary>
    /// Aggregate record holding the wireless and phone lists, entry counts, per-request validity
    /// flags and a fault-response object.
    /// </summary>
    public sealed class TR64I2ExtraData
    {
        public System.DateTime m_LastDataRead;

        public Int32 m_strVoiceServiceNumberOfEntries;
        public Int32 m_strNetworkProfileNumberofEntries;

        public List<TR64I2ExtraDataWLAN> m_TR64I2ExtraDataWLAN;
        public List<TR64I2ExtraPhone> m_TR64I2ExtraPhoneNumbers;

        public bool m_valid_WLAN_GetInfo;
        public bool m_valid_GetExistingNumbers;

        public FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault methodResp;

        /// <summary>
        /// Creating the lists and the fault object here means none of these members is null on a
        /// new instance.
        /// </summary>
        public TR64I2ExtraData()
        {
            methodResp = new FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault();
            m_TR64I2ExtraDataWLAN = new List<TR64I2ExtraDataWLAN>();
            m_TR64I2ExtraPhoneNumbers = new List<TR64I2ExtraPhone>();
        }

        public List<string> GetVoIPEntries()
        {
            Int32 loop;
            var ot = new List<string>();
            loop = 0;
            // The do-while body runs once before its condition is tested, so this guard keeps an
            // empty list from reading index 0 and throwing.
            if (0 < this.m_TR64I2ExtraPhoneNumbers.Count)
            {
                do
                {
                    // Numbers are copied in list order, and a null directory number is added as
                    // null.
                    ot.Add(m_TR64I2ExtraPhoneNumbers[loop].m_Line_DirectoryNumber);
                    loop += 1;
                }
                while (loop < this.m_TR64I2ExtraPhoneNumbers.Count);
            }
            return ot;
        }
    }

    public sealed class TR64I2GetEasySupportState
    {
        public bool m_EasySupportState;
        public FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault methodResp;

        /// <summary>
        /// Creates the fault-response object up front, so methodResp is never null on a new
        /// instance.
        /// </summary>
        public TR64I2GetEasySupportState()
        {
            methodResp = new FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault();
        }
    }
}
