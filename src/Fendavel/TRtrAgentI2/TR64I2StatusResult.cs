/*
 * Collects the values from one status query as public fields and derives two things from them: LTE
 * rates in whole units of 1024 kbit/s, and connection states from the PPP and IP status strings.
 * Each state getter also rewrites m_bIsWANConnected, so the flag reflects whichever getter ran
 * last. It is true only when the mapped state counts as connected.
 */
using System;

using FENLENOR;
using FENLENOR.TOTR064_I2V2_Methods;

namespace TRtrAgentI2
{
	public sealed class TR64I2StatusResult
	{
		public TR64I2StatusResult()
		{
			// The response starts at S_ERROR and keeps that value until other code replaces it.
			methodResp = new TOTR64V2_MethodResponseFault();
			methodResp.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.S_ERROR;
		}

		public Boolean m_bLastStatusSuccessfull; 
		/// <summary>
		/// GetPPPConnectionState, GetMappedIPConnectionState and GetStatus_IP_WAN each overwrite
		/// this flag, replacing the previous value.
		/// </summary>
		public Boolean m_bIsWANConnected;
		public Boolean m_bWanIPDetectable;

		public Boolean m_LTE_Exists;
		public Boolean m_Bonding_Exists;

		/// <summary>
		/// Only its seventh character matters, and only to GetPPPConnectionState.
		/// </summary>
		public String m_ProvisioningCode;
		public UInt32 m_UpTime;
		public String m_WAN_AccessType;
		/// <summary>
		/// Must be non-null before GetMappedIPConnectionState or GetStatus_IP_WAN is called, since
		/// both call Equals on it; matching is exact and case-sensitive.
		/// </summary>
		public String m_Status_IP_WAN;
		public UInt32 m_LastChange_IP_WAN;
		public String m_IPAddress_IP_WAN;
		public UInt32 m_BytesReceived_IP_WAN;
		public UInt32 m_BytesSent_IP_WAN;
		public String m_LastConnectionErrorPPP;
		public String m_LastChangePPP;
		/// <summary>
		/// Must be non-null before GetPPPConnectionState is called; values are compared exactly, so
		/// any other spelling or case maps to UNKNOWN.
		/// </summary>
		public String m_ConnectionStatusPPP;
		public String m_LastAuthErrorInfoPPP;
		public UInt32 m_DownstreamCurrRate_DSLChannel;	//var
		public UInt32 m_UpstreamCurrRate_DSLChannel;	//var
		public String m_LinkStatus_DSL_Line;//var

		
		public Boolean m_Enable_LTE;//var
		public String m_Status_LTE;//var
		public String m_ServiceStatus_LTE;//var
		/// <summary>
		/// GetLTEUpstream parses this field and GetLTEDownstream parses the next; both accept only
		/// text ending in "kbit/s" with an unsigned integer before it.
		/// </summary>
		public String m_CurrentUpstreamRate_LTE;//var
		public String m_CurrentDownstreamRate_LTE;//var
		public String m_CellID_LTE;//var
		public String m_RegisteredNetwork_LTE;//var
		public Int32 m_SignalQuality_LTE;//var
		public Int32 m_SignalStrengthRaw_LTE;//var
		public Int32 m_SignalStrengthPercent_LTE;//var
		public String m_SIMStatus_LTE;//var
		public String m_SIMIMSI_LTE;//var
		public String m_SIM_GroupID_LTE;
		public String m_PINRetriesAvailable_LTE;
		public String m_PUKRetriesAvailable_LTE;


		public String m_Status_Bonding;
		public String m_BondingMode_Bonding;
		public UInt32 m_AvailableBW_Bonding;
		public String m_LastErrorInfo_Bonding;

		public TOTR64V2_MethodResponseFault methodResp;


        #region Структура и расчет сигнала LTE
//        AVM TR-064 Spezifikation 3.7.2 
//SignalQuality
//Signal quality in % (depends on SignalStrengthRaw and SignalStrengthPercent)
//SignalStrengthRaw
//Signal stregth raw data in dB
//SignalStrengthPercent
//Signal strength in % (depends on SignalStrengthRaw)
        #endregion
        #region скорость сети 
        public UInt32 GetLTEDownstream()//Mbit
		{
			UInt32 res = 0;
			try
			{
				//Чистим строку от лишних символов и меняем тип
				String tmp = m_CurrentDownstreamRate_LTE;
				String rate = null;
				if (tmp != null && tmp.EndsWith("kbit/s") == true)
				{
					// LastIndexOf keeps everything before the final suffix, including any spaces,
					// and Convert.ToUInt32 then allows spaces around the digits.
					rate = m_CurrentDownstreamRate_LTE.Substring(0, m_CurrentDownstreamRate_LTE.LastIndexOf("kbit/s"));
				}
				// Every failure ends in 0. A missing suffix leaves rate null, which
				// Convert.ToUInt32 turns into 0, and an empty, fractional or negative number
				// throws into the empty catch with res still 0.
				UInt32 resultGetLTEDownstream = Convert.ToUInt32(rate);
				// Shifting right by 10 divides by 1024 and drops the remainder: "20480 kbit/s"
				// becomes 20480 and then 20, while anything under 1024 kbit/s gives 0.
				res = resultGetLTEDownstream >> 10;
				
			}
			catch (Exception){}
			return res;
		}

		/// <summary>
		/// Parses m_CurrentUpstreamRate_LTE the same way GetLTEDownstream parses its field, with
		/// the same 0 result on any failure.
		/// </summary>
		public UInt32 GetLTEUpstream()//Mbit
		{

			UInt32 res = 0;
			try
			{
				//Чистим строку от лишних символов и меняем тип
				String tmp = m_CurrentUpstreamRate_LTE;
				String rate = null;
				if (tmp != null && tmp.EndsWith("kbit/s") == true)
				{
					rate = m_CurrentUpstreamRate_LTE.Substring(0, m_CurrentUpstreamRate_LTE.LastIndexOf("kbit/s"));
				}
				UInt32 resultUInt32 = Convert.ToUInt32(rate);
				// For example, "5120 kbit/s" gives 5120 >> 10 = 5.
				res = resultUInt32 >> 10;
			}
			catch (Exception){}
			return res;
		}
        #endregion

        #region состояние PPP
        /// <summary>
        /// Maps the PPP status text to RTR_CONNECTION_STATUS and sets m_bIsWANConnected to true
        /// only for a Connected status that passes the provisioning-code check; every other outcome
        /// sets it false.
        /// </summary>
        public RTR_CONNECTION_STATUS GetPPPConnectionState()
		{
			RTR_CONNECTION_STATUS res;

			if (m_ConnectionStatusPPP.Equals("Unconfigured"))
			{
				res = RTR_CONNECTION_STATUS.UNCONFIGURED;
				m_bIsWANConnected = false;
			}
			else if (m_ConnectionStatusPPP.Equals("Connecting"))
			{
				res = RTR_CONNECTION_STATUS.CONNECTING;
				m_bIsWANConnected = false;
			}
			else if (m_ConnectionStatusPPP.Equals("Authenticating"))
			{
				res = RTR_CONNECTION_STATUS.AUTHENTICATING;
				m_bIsWANConnected = false;
			}
			else if (m_ConnectionStatusPPP.Equals("Connected"))
			{
				// Connected counts only when the seventh character of m_ProvisioningCode is
				// neither "C" nor "D"; otherwise it is reported as UNCONFIGURED. A null code or
				// one shorter than seven characters has no such character.
				string accessCode = (m_ProvisioningCode != null && m_ProvisioningCode.Length > 6) ? m_ProvisioningCode.Substring(6, 1) : null;
				// With a code such as "0123456789" the character at index 6 is "6", so Connected
				// stays CONNECTED; a null accessCode also passes both inequalities.
				if ((accessCode != "C") &&
					(accessCode != "D"))
				{
					res = RTR_CONNECTION_STATUS.CONNECTED;
					m_bIsWANConnected = true;
				}
				else
				{
					res = RTR_CONNECTION_STATUS.UNCONFIGURED;
					m_bIsWANConnected = false;
				}
			}
			else if (m_ConnectionStatusPPP.Equals("PendingDisconnect"))
			{
				res = RTR_CONNECTION_STATUS.PENDING_DISCONNECTED;
				m_bIsWANConnected = false;
			}
			else if (m_ConnectionStatusPPP.Equals("Disconnecting"))
			{
				res = RTR_CONNECTION_STATUS.DISCONNECTING;
				m_bIsWANConnected = false;
			}
			else if (m_ConnectionStatusPPP.Equals("Disconnected"))
			{
				res = RTR_CONNECTION_STATUS.DISCONNECTED;
				m_bIsWANConnected = false;
			}
			else
			{
				// Unrecognised text, including an empty string, lands here as UNKNOWN.
				res = RTR_CONNECTION_STATUS.UNKNOWN;
				m_bIsWANConnected = false;
			}

			return res;
		}
        #endregion
        #region IP connection
        /// <summary>
        /// Coarse mapping of m_Status_IP_WAN: the transitional states Connecting, Authenticating
        /// and Disconnecting collapse into UNKNOWN, the same as unrecognised text.
        /// </summary>
        public RTR_CONNECTION_STATUS GetMappedIPConnectionState()
		{
			RTR_CONNECTION_STATUS res;

			if (m_Status_IP_WAN.Equals("Connected"))
			{
				res = RTR_CONNECTION_STATUS.CONNECTED;
				m_bIsWANConnected = true;
			}
			else if (m_Status_IP_WAN.Equals("Disconnected"))
			{
				res = RTR_CONNECTION_STATUS.DISCONNECTED;
				m_bIsWANConnected = false;
			}
			else if (m_Status_IP_WAN.Equals("Unconfigured"))
			{
				res = RTR_CONNECTION_STATUS.UNCONFIGURED;
				m_bIsWANConnected = false;
			}
			else if (m_Status_IP_WAN.Equals("Connecting"))
			{
				res = RTR_CONNECTION_STATUS.UNKNOWN;
				m_bIsWANConnected = false;
			}
			else if (m_Status_IP_WAN.Equals("Authenticating"))
			{
				res = RTR_CONNECTION_STATUS.UNKNOWN;
				m_bIsWANConnected = false;
			}
			else if (m_Status_IP_WAN.Equals("Disconnecting"))
			{
				res = RTR_CONNECTION_STATUS.UNKNOWN;
				m_bIsWANConnected = false;
			}
			else
			{
				res = RTR_CONNECTION_STATUS.UNKNOWN;
				m_bIsWANConnected = false;
			}

			return res;
		}
        /// <summary>
        /// A finer mapping of the same string than GetMappedIPConnectionState, keeping each
        /// transitional state as its own TR64_I2_IP_CONNECTION_STATUS value; the effect on
        /// m_bIsWANConnected is identical.
        /// </summary>
        public TR64_I2_IP_CONNECTION_STATUS GetStatus_IP_WAN()
        {
            TR64_I2_IP_CONNECTION_STATUS res;

            if (m_Status_IP_WAN.Equals("Connected"))
            {
                res = TR64_I2_IP_CONNECTION_STATUS.Connected;
                m_bIsWANConnected = true;
            }
            else if (m_Status_IP_WAN.Equals("Disconnected"))
            {
                res = TR64_I2_IP_CONNECTION_STATUS.Disconnected;
                m_bIsWANConnected = false;
            }
            else if (m_Status_IP_WAN.Equals("Unconfigured"))
            {
                res = TR64_I2_IP_CONNECTION_STATUS.Unconfigured;
                m_bIsWANConnected = false;
            }
            else if (m_Status_IP_WAN.Equals("Connecting"))
            {
                res = TR64_I2_IP_CONNECTION_STATUS.Connecting;
                m_bIsWANConnected = false;
            }
            else if (m_Status_IP_WAN.Equals("Authenticating"))
            {
                res = TR64_I2_IP_CONNECTION_STATUS.Authenticating;
                m_bIsWANConnected = false;
            }
            else if (m_Status_IP_WAN.Equals("Disconnecting"))
            {
                res = TR64_I2_IP_CONNECTION_STATUS.Disconnecting;
                m_bIsWANConnected = false;
            }
            else
            {
                res = TR64_I2_IP_CONNECTION_STATUS.UNKNOWN;
                m_bIsWANConnected = false;
            }

            return res;
        } 
        #endregion
	}
}
