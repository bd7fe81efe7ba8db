using System;
using System.Threading;

namespace Fendavel.RtrAgent
{
    /// <summary>
    /// Detection and status of routers without TR-064 through their web pages: tries the web-UI dialers in turn,
    /// keeps the first one that recognises the router, and reports through the owner's TRtrAgent.
    /// </summary>
    class RTRAgentWebUi
    {
        private RtrManagment m_Owner;
        private ManualResetEvent m_heventBreak;
        private CSpeedPortDial m_Dial;
        private MTOCFG_ROUTERTYP m_eRouterType;

        public RTRAgentWebUi(RtrManagment owner)
        {
            m_Owner = owner;
            m_heventBreak = null;
            m_Dial = null;
            m_eRouterType = MTOCFG_ROUTERTYP.UNKNOWN;
        }

        public void Set_BreakEvent(ManualResetEvent breakEvent)
        {
            m_heventBreak = breakEvent;
        }

        public void Break()
        {
            if (null != m_heventBreak)
            {
                m_heventBreak.Set();
            }
        }

        /// <summary>
        /// Returns null when no dialer recognises the router; otherwise the result, which is also signalled.
        /// </summary>
        public TDetectResult DoWebDetect(string strGatewayIP, string strAdapterIP, int Refer)
        {
            WebUIHost host = new WebUIHost(m_heventBreak ?? new ManualResetEvent(false));
            CSpeedPortDial[] dials = new CSpeedPortDial[] { new CW701Dial(host), new CW700Dial(host), new CW900Dial(host), new CW502TADial(host), new CW501Dial(host), new COCtrlStatPageDial(host) };
            MTOCFG_ROUTERTYP[] types = new MTOCFG_ROUTERTYP[] { MTOCFG_ROUTERTYP.SPW701_V, MTOCFG_ROUTERTYP.SPW700_V, MTOCFG_ROUTERTYP.SPW900_V, MTOCFG_ROUTERTYP.SPW502_VTA, MTOCFG_ROUTERTYP.SPW501_V, MTOCFG_ROUTERTYP.SP500_V };
            m_Dial = null;
            for (int i = 0; i < dials.Length && null == m_Dial; i++)
            {
                if (null != m_heventBreak && m_heventBreak.WaitOne(0))
                {
                    return null;
                }
                if (0 == dials[i].InitialCheck(strGatewayIP))
                {
                    m_Dial = dials[i];
                    m_eRouterType = types[i];
                }
            }
            if (null == m_Dial)
            {
                return null;
            }
            TDetectResult pResult = new TDetectResult(E_ACTIONRESULT.OK);
            pResult.m_eRouterType = m_eRouterType;
            pResult.m_strRouterAddress = strGatewayIP;
            pResult.m_strFirmware = m_Dial.m_strFirmware;
            pResult.m_lastInetState = m_Dial.m_eInetStatus;
            pResult.m_bIsWANConnected = m_Dial.m_bIsWANConnected;
            pResult.m_strWANIpAddr = m_Dial.m_strWANIpAddr;
            pResult.m_bWanIPDetectable = m_Dial.m_bWanIPDetectable;
            pResult.m_lUpstreamBitRate = m_Dial.m_lUpstreamBitRate;
            pResult.m_lDownstreamBitRate = m_Dial.m_lDownstreamBitRate;
            pResult.m_bLastDetectSuccessfull = true;
            if (null != m_Owner.m_TRtrAgent)
            {
                m_Owner.m_TRtrAgent.SignalTRtrAgentDetectionEventHandler(m_Owner, new TRtrAgentDetectionEventArgs(pResult, Refer));
            }
            return pResult;
        }

        /// <summary>
        /// Returns null when detection found no web-UI router; otherwise the status, which is also signalled.
        /// </summary>
        public TStatusResult GetWebStatus(string strGatewayIP, int Refer)
        {
            if (null == m_Dial)
            {
                return null;
            }
            int lError = m_Dial.OnlineCheck(strGatewayIP);
            TStatusResult pResult = new TStatusResult(0 == lError ? E_ACTIONRESULT.OK : E_ACTIONRESULT.CLIENTERROR);
            pResult.m_LastLanError = lError;
            pResult.m_bLastStatusSuccessfull = 0 == lError;
            pResult.m_bIsObleNorProvider = m_Dial.m_bIsObleNorProvider;
            pResult.m_strFirmware = m_Dial.m_strFirmware;
            pResult.m_bIsWANConnected = m_Dial.m_bIsWANConnected;
            pResult.m_eInetStatus = m_Dial.m_eInetStatus;
            pResult.m_strWANIpAddr = m_Dial.m_strWANIpAddr;
            pResult.m_bWanIPDetectable = m_Dial.m_bWanIPDetectable;
            pResult.m_lUpstreamBitRate = m_Dial.m_lUpstreamBitRate;
            pResult.m_lDownstreamBitRate = m_Dial.m_lDownstreamBitRate;
            if (null != m_Owner.m_TRtrAgent)
            {
                m_Owner.m_TRtrAgent.SignalTRtrAgentCheckStateEventHandler(m_Owner, new TRtrAgentCheckStateEventArgs(pResult, Refer, new MacAddress(string.Empty)));
            }
            return pResult;
        }
    }
}
