/*
 * Works out internet status, provider flag, firmware and line rates from one router options page,
 * and writes the results into fields inherited from CSpeedPortDial. InitialCheck and OnlineCheck
 * share _InetDetect. It buffers the page fetched through m_WebUIHost, tests each line against
 * Resource1 markers and passes matching lines to small helpers. Each helper reads only the line it
 * is given, so the by-ref counter they receive is never moved. Exceptions from fetching or parsing
 * become the return code through errorHandler.
 */
using System;
using System.Collections;
using System.IO;

namespace Fendavel.RtrAgent
{
    public sealed class CW502TADial : CSpeedPortDial, IDisposable
    {
        /// <summary>
        /// Starts with no provider flag, no WAN connection and UNKNOWN status.
        /// </summary>
        public CW502TADial(WebUIHost host) : base(host)
        {
            base.m_bIsObleNorProvider = false;
            base.m_bIsWANConnected = false;
            base.m_eInetStatus = EINETSTATE.UNKNOWN;
        }
        private void _Finalize()
        {
        }

        /// <summary>
        /// Adds a firmware lookup on every scanned line.
        /// </summary>
        public override int InitialCheck(String strRouterAddr)
        {
            return _InetDetect(strRouterAddr, true);
        }

        public override int OnlineCheck(String strRouterAddr)
        {
            return _InetDetect(strRouterAddr, false);
        }

        /// <summary>
        /// Returns 0 after a full scan, 304 when a login-page line lacks marker_W502LoginFlag, or
        /// errorHandler's result on an exception. m_bWanIPDetectable is cleared on every call and
        /// is not set again in this method.
        /// </summary>
        private int _InetDetect(String IPAddress, bool calledASWebTest)
        {
            m_bWanIPDetectable = false;
            int nIndex;
            int iLineCounter;
            int nRet;

            object[] argument = new object[0];
            Ouput.WriteLine(String.Format(Resource1.delimited_by_slashes_the_following_is_reported_by_getInetStatus_smiley_loginPage_W502, argument));
            try
            {
                String strUrl = IPAddress + Resource1.OPTIONSURLW502;
                TextReader trPage = base.m_WebUIHost.getWebPage(strUrl);
                ArrayList sb = new ArrayList(100);
                while (true)
                {
                    string line = trPage.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    sb.Add(line);
                }
                // Reset only after the page is read, so a failed fetch leaves the previous status
                // in place.
                m_eInetStatus = EINETSTATE.UNKNOWN;
                iLineCounter = 0;
                while (iLineCounter < sb.Count)
                {
                    int iIndex = iLineCounter;
                    iLineCounter++;
                    String strLine = sb[iIndex] as String;
                    if (strLine == null)
                        break;
                    if (strLine.Length >= 2)
                    {
                        char ch = strLine[0];
                        if (ch == '/')
                            continue;
                        char ch1 = strLine[1];
                        if (ch1 == '/')
                            continue;
                        // Runs on every non-comment line, not only marked ones, and has no
                        // continue, so the same line is still tested against the markers below.
                        if (calledASWebTest)
                        {
                            int nRet4 = _StartupSetting_TA(sb, ref iLineCounter, strLine);
                        }
                        // A match on the WAN detail, provider or login marker ends work on the
                        // line, so such a line is never read for rates.
                        nIndex = strLine.IndexOf(Resource1.marker_WAN_connection_detail);
                        if (-1 != nIndex)
                        {
                            int nRet2 = _DetecobleNorInfo(sb, ref iLineCounter, strLine);
                            continue;
                        }
                        nIndex = strLine.IndexOf(Resource1.marker_ProviderAT);
                        if (-1 != nIndex)
                        {
                            int nRet3 = _DetectObleNorFlag(strLine, nIndex);
                            continue;
                        }
                        nIndex = strLine.IndexOf(Resource1.marker_loginPage);
                        if (-1 != nIndex)
                        {
                            // A 304 can come after earlier lines have already set status, flag or
                            // firmware, and those values stay set.
                            if (-1 == strLine.IndexOf(Resource1.marker_W502LoginFlag))
                                return 304;
                            continue;
                        }
                        // The downstream rate runs from the end of its marker to the first MAXSTR
                        // in the line; the upstream rate runs to the first MAXSTR after its
                        // marker. There is no continue, so the next marker is also tested on this
                        // line.
                        nIndex = strLine.IndexOf(Resource1.marker_ProviderConnectSpeed);
                        if (-1 != nIndex)
                        {
                            nIndex += Resource1.marker_ProviderConnectSpeed.Length;
                            int nStop = strLine.IndexOf(Resource1.MAXSTR);
                            if (nStop != -1)
                            {
                                String strAux = strLine.Substring(nIndex, nStop - nIndex);
                                base.m_lDownstreamBitRate = Convert.ToInt32(strAux);
                            }
                        }
                        nIndex = strLine.IndexOf(Resource1.marker_ProviderEstablishedConnectSpeed);
                        if (-1 != nIndex)
                        {
                            nIndex += Resource1.marker_ProviderEstablishedConnectSpeed.Length;
                            int nStop = strLine.IndexOf(Resource1.MAXSTR, nIndex);
                            if (nStop != -1)
                            {
                                String strAux = strLine.Substring(nIndex, nStop - nIndex);
                                base.m_lUpstreamBitRate = Convert.ToInt32(strAux);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return errorHandler(ex);
            }
            object[] argument2 = new object[0];
            Ouput.WriteLine(String.Format(Resource1.fmt_That_Is_W502, argument2));
            nRet = 0;
            return nRet;
        }

        /// <summary>
        /// Stores the text between the end of marker_vs and the next marker_End as firmware; sb and
        /// iLineCounter are not used. Each line holding the marker overwrites the previous value.
        /// </summary>
        private int _StartupSetting_TA(ArrayList sb, ref int iLineCounter, string strLine)
        {
            int nIndex = strLine.IndexOf(Resource1.marker_vs, 0);
            int nStart = nIndex;
            if (-1 != nStart)
            {
                nStart = Resource1.marker_vs.Length + nStart;
                int nStop = strLine.IndexOf(Resource1.marker_End, nStart);
                if (-1 != nStop)
                {
                    base.m_strFirmware = strLine.Substring(nStart, nStop - nStart);
                }
            }
            return 1;
        }

        /// <summary>
        /// Clears the WAN flag, then reads the status digit right after the marker, but only if
        /// marker_StatusEnd occurs at or after that position. Values 5 and 6 both mean connected
        /// and set the WAN flag, and 7 to 9 match no case. A non-digit makes Convert.ToInt32 throw
        /// into the caller's catch.
        /// </summary>
        private int _DetecobleNorInfo(ArrayList sb, ref int iLineCounter, string strLine)
        {
            base.m_bIsWANConnected = false;
            int nIndex = strLine.IndexOf(Resource1.marker_WAN_connection_detail, 0);
            int nTemp = nIndex;
            if (-1 != nTemp)
            {
                nIndex = Resource1.marker_WAN_connection_detail.Length;
                nTemp = nIndex + nTemp;
                int nAux = -1;
                int nStatusEnd = strLine.IndexOf(Resource1.marker_StatusEnd, nTemp);
                if (nAux != nStatusEnd)
                {
                    int nStatus = Convert.ToInt32(strLine.Substring(nTemp, 1));
                    switch (nStatus)
                    {
                        case 0:
                            base.m_eInetStatus = EINETSTATE.NOACCESSDATA;
                            break;
                        case 1:
                            base.m_eInetStatus = EINETSTATE.NODSLACCESS;
                            break;
                        case 2:
                            base.m_eInetStatus = EINETSTATE.BROKENACCESSDATA;
                            break;
                        case 3:
                            base.m_eInetStatus = EINETSTATE.INETBLOCKED;
                            break;
                        case 4:
                            base.m_eInetStatus = EINETSTATE.INETOFFLINE;
                            break;
                        case 5:
                            base.m_eInetStatus = EINETSTATE.INETCONNECTED;
                            base.m_bIsWANConnected = true;
                            break;
                        case 6:
                            base.m_eInetStatus = EINETSTATE.INETCONNECTED;
                            base.m_bIsWANConnected = true;
                            break;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Sets the provider flag from the single character after marker_ProviderAT; it is true
        /// only when that character equals Resource1.T. A marker at the end of the line makes
        /// Substring throw.
        /// </summary>
        private int _DetectObleNorFlag(string strLine, int nIndex)
        {
            nIndex = Resource1.marker_ProviderAT.Length + nIndex;
            String labelmark = strLine.Substring(nIndex, 1);
            bool oblenorprovider = labelmark.Equals(Resource1.T);
            if (!oblenorprovider)
            {
                m_bIsObleNorProvider = false;
            }
            else
            {
                m_bIsObleNorProvider = true;
            }
            return 1;
        }

        /// <summary>
        /// The disposing flag only decides whether _Finalize is called, and _Finalize has no body.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                _Finalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
