using System;

namespace Fendavel.RtrAgent.DS
{
    /// <summary>
    /// One router as the router agent detected it, kept under its address:
    /// the last detection result of TRtrAgent, its MAC address, serial number and USN, and when it
    /// was seen last.
    /// </summary>
    internal sealed class _MDetect
    {
        internal readonly TDetectResult Result;

        internal readonly MacAddress Mac;

        internal readonly DateTime LastSeen;

        internal _MDetect(TDetectResult result, MacAddress mac)
        {
            Result = result;
            Mac = mac;
            LastSeen = DateTime.Now;
        }

        internal string SerialNumber
        {
            get { return Result.m_strSerialNumber; }
        }

        internal string Address
        {
            get { return Result.m_strRouterAddress; }
        }

        internal string USN
        {
            get { return Result.m_strUSN; }
        }

        /// <summary>
        /// Whether a new result tells something else about the router than this one (the values
        /// the agent writes to the object database).
        /// </summary>
        internal bool Differs(TDetectResult other)
        {
            return other == null
                || other.m_strSerialNumber != Result.m_strSerialNumber
                || other.m_strRouterAddress != Result.m_strRouterAddress
                || other.m_bIsWANConnected != Result.m_bIsWANConnected
                || other.m_strWANIpAddr != Result.m_strWANIpAddr
                || other.m_ConnectionStatus != Result.m_ConnectionStatus
                || other.m_strFirmware != Result.m_strFirmware;
        }
    }
}
