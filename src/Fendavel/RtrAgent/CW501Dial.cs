/*
 * Reads a router's web pages to work out its internet status, provider flag, firmware, WAN address
 * and line rates, and stores the results in fields inherited from CSpeedPortDial. InitialCheck and
 * OnlineCheck both call _InetDetect. It downloads each page through m_WebUIHost, buffers the lines
 * in an ArrayList and scans them for marker strings from Resource1. When a line matches, a helper
 * gets the list and a by-ref line counter; it may read ahead and move the counter, so the scan
 * resumes after the lines it used. Any exception during fetching or parsing becomes the return
 * code through errorHandler.
 */
using System;
using System.Collections;
using System.IO;

namespace Fendavel.RtrAgent
{
    /// <summary>
    /// Only m_eInetStatus is reset during a call, at the start of the second-page scan. Firmware,
    /// WAN address, WAN flag, provider flag and bit rates keep their previous values unless a
    /// helper overwrites them in that call.
    /// </summary>
    public sealed class CW501Dial : CSpeedPortDial, IDisposable
    {
        /// <summary>
        /// Starts with no provider flag, no WAN connection and UNKNOWN status, so a caller reading
        /// the fields before any check sees these defaults.
        /// </summary>
        public CW501Dial(WebUIHost host) : base(host)
        {
            base.m_bIsObleNorProvider = false;
            base.m_bIsWANConnected = false;
            base.m_eInetStatus = EINETSTATE.UNKNOWN;
        }

        /// <summary>
        /// Has no body, and Dispose(true) is its only caller, so disposal releases nothing.
        /// </summary>
        private void _Finalize()
        {
        }

        /// <summary>
        /// The first-time path: it also fetches the W501URLSuffix page for the provider and login
        /// checks, and reads firmware from WANOnePara lines.
        /// </summary>
        public override int InitialCheck(String strRouterAddr)
        {
            return _InetDetect(strRouterAddr, true);
        }

        /// <summary>
        /// Skips the first page and the firmware lookup, so a 304 login result cannot come from
        /// this path.
        /// </summary>
        public override int OnlineCheck(String strRouterAddr)
        {
            return _InetDetect(strRouterAddr, false);
        }

        /// <summary>
        /// Returns 0 after a full scan, 304 when the first page shows the login marker without
        /// marker_HTMLBOXUnknownFlag, or whatever errorHandler returns for an exception. Both line
        /// loops ignore lines shorter than two characters and lines whose first or second character
        /// is '/', before testing any marker.
        /// </summary>
        private int _InetDetect(string IPAddress, bool calledASWebTest)
        {
            int nIndex;
            int iIndex;
            int iLineCounter;
            int nRet;

            object[] argument = new object[0];
            // This call sits before the try block, so an exception from formatting it goes to the
            // caller and not to errorHandler.
            Ouput.WriteLine(String.Format(Resource1.delimited_by_slashes_the_following_is_reported_by_getInetStatus_smiley_loginPage, argument));
            try
            {
                String strUrl;
                if (calledASWebTest)
                {
                    String s1 = IPAddress;
                    String s2 = Resource1.W501URLSuffix;
                    strUrl = s1 + s2;
                    // The page is read to the end into a list before parsing; ReadLine returns
                    // null at end of stream, which ends the loop.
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
                    // iLineCounter is advanced before the body runs, so a continue moves on to the
                    // next line and never repeats one.
                    for (iLineCounter = 0; iLineCounter < sb.Count; )
                    {
                        iIndex = iLineCounter;
                        iLineCounter++;
                        String strLine = sb[iIndex] as String;
                        if (strLine == null)
                            break;
                        int lengthStrLine = strLine.Length;
                        if (lengthStrLine >= 2)
                        {
                            char ch = strLine[0];
                            if (ch == '/')
                                continue;
                            char ch1 = strLine[1];
                            if (ch1 == '/')
                                continue;
                            // Because of the continue, a provider marker wins over the login check
                            // on the same line.
                            nIndex = strLine.IndexOf(Resource1.marker_ProviderAT);
                            if (-1 != nIndex)
                            {
                                nRet = _DetectProviderATInfo(strLine, nIndex);
                                continue;
                            }
                            nIndex = strLine.IndexOf(Resource1.marker_loginPage);
                            if (-1 == nIndex)
                                continue;
                            // Returns at once, before the second page is fetched and before
                            // m_eInetStatus is reset, so the status fields keep the values from
                            // the previous call.
                            if (-1 == strLine.IndexOf(Resource1.marker_HTMLBOXUnknownFlag))
                                return 304;
                        }
                    }
                }
                String strUrl2 = IPAddress;
                String s3 = Resource1.W501URLInitialSuffix;
                String sum = strUrl2 + s3;
                strUrl = sum;
                TextReader trPage2 = base.m_WebUIHost.getWebPage(strUrl);
                ArrayList sb2 = new ArrayList(100);
                while (true)
                {
                    string line = trPage2.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    sb2.Add(line);
                }
                // Reset only after the second page is read, so a failure fetching it leaves the
                // earlier status in place.
                m_eInetStatus = EINETSTATE.UNKNOWN;
                // Markers are tested in a fixed order, and the first match hands off to its helper
                // and continues, so a line holding two markers is parsed only by the earlier one.
                // Each helper gets iLineCounter already pointing at the next line, and the loop
                // resumes wherever the helper leaves it.
                for (iLineCounter = 0; iLineCounter < sb2.Count; )
                {
                    int iIndex2 = iLineCounter;
                    iLineCounter++;
                    String strLine = sb2[iIndex2] as String;
                    if (strLine == null)
                        break;
                    int lengthStrLine = strLine.Length;
                    if (lengthStrLine >= 2)
                    {
                        char ch = strLine[0];
                        if (ch == '/')
                            continue;
                        char ch1 = strLine[1];
                        if (ch1 == '/')
                            continue;
                        if (calledASWebTest)
                        {
                            nIndex = strLine.IndexOf(Resource1.marker_WANOnePara);
                            if (-1 != nIndex)
                            {
                                _DetectProviderInfo_TA(sb2, ref iLineCounter, strLine);
                                continue;
                            }
                        }
                        nIndex = strLine.IndexOf(Resource1.marker_BildInet);
                        if (-1 != nIndex)
                        {
                            int nRet1 = _DetecobleNorInfo(sb2, ref iLineCounter, strLine);
                            continue;
                        }
                        nIndex = strLine.IndexOf(Resource1.marker_BildInet5);
                        if (-1 != nIndex)
                        {
                            int nRet3 = _DetecobleNorInfo5(sb2, ref iLineCounter, strLine);
                            continue;
                        }
                        // A literal marker handled by the same helper as marker_BildInet5.
                        nIndex = strLine.IndexOf("newInternetStatus[5]");
                        if (-1 != nIndex)
                        {
                            int nRet3 = _DetecobleNorInfo5(sb2, ref iLineCounter, strLine);
                            continue;
                        }
                        nIndex = strLine.IndexOf(Resource1.marker_BildInet9);
                        if (-1 != nIndex)
                        {
                            int nRet4 = _DetecobleNorInfo9(sb2, ref iLineCounter, strLine, nIndex);
                            continue;
                        }
                        nIndex = strLine.IndexOf(Resource1.marker_BildInet3_15);
                        if (-1 != nIndex)
                        {
                            int nRet5 = _DetecobleNorInfo3(sb2, ref iLineCounter, strLine, nIndex);
                            continue;
                        }
                    }
                }
            }
            catch (Exception exTA)
            {
                // Also catches exceptions thrown inside the helpers: a FormatException from
                // Convert.ToInt32 on a non-digit, or an ArgumentOutOfRangeException when a helper
                // indexes past the last buffered line or takes a Substring with a bad range.
                return errorHandler(exTA);
            }
            object[] argument2 = new object[0];
            Ouput.WriteLine(String.Format(Resource1.fmt_That_Is, argument2));
            nRet = 0;
            return nRet;
        }

        /// <summary>
        /// Reads firmware text from the lines after a WANOnePara line. Both checks test strLine, so
        /// both can run for the same line. With marker_RouterFirmware, the next line is consumed,
        /// and the firmware runs from four characters past its first colon to the next CRstring; a
        /// colon at 10 gives a start of 14.
        /// </summary>
        private int _DetectProviderInfo_TA(ArrayList sb, ref int iLineCounter, string strLine)
        {
            int index1 = -1;
            if (index1 != strLine.IndexOf(Resource1.marker_RouterFirmware))
            {
                Object objFw = sb[iLineCounter++];
                String firmwareLine = objFw as String;
                if (firmwareLine != null)
                {
                    int nIndex = firmwareLine.IndexOf(":");
                    if (-1 != nIndex)
                    {
                        nIndex += 4;
                        int nEndIdx = firmwareLine.IndexOf(Resource1.CRstring, nIndex);
                        if (-1 != nEndIdx)
                        {
                            base.m_strFirmware = firmwareLine.Substring(nIndex, nEndIdx - nIndex);
                        }
                    }
                }
            }
            // Skips one line and reads the next without moving past it, so the outer loop rescans
            // that line. With strLine at k and no firmware match, line k+2 is read and the scan
            // resumes at k+2.
            if (index1 != strLine.IndexOf(Resource1.marker_WAN_connection_established, 0))
            {
                iLineCounter++;
                Object obj1 = sb[iLineCounter];
                String strConnectionEstablished = obj1 as String;
                if (strConnectionEstablished != null)
                {
                    int nIndex = strConnectionEstablished.IndexOf("Firmware Version:");
                    if (-1 != nIndex)
                    {
                        // Starts two characters past the end of the 17-character label "Firmware
                        // Version:".
                        nIndex += 19;
                        int end_index = strConnectionEstablished.IndexOf(Resource1.marker_FirmwareEnd, nIndex);
                        if (-1 != end_index)
                        {
                            String firmware = strConnectionEstablished.Substring(nIndex, end_index - nIndex);
                            m_strFirmware = firmware;
                            // A Patchlevel marker cuts the stored firmware at its position,
                            // dropping the marker and everything after it.
                            int pl_index = firmware.IndexOf(Resource1.Patchlevel);
                            if (-1 != pl_index)
                            {
                                base.m_strFirmware = base.m_strFirmware.Substring(0, pl_index);
                            }
                        }
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Skips the line right after the marker line and reads the one after that. With the marker
        /// at line k, line k+2 is parsed and the outer loop resumes at k+2, rescanning it.
        /// </summary>
        private int _DetecobleNorInfo(ArrayList sb, ref int iLineCounter, string strLine)
        {
            iLineCounter++;
            Object objStatus = sb[iLineCounter];
            String statusLine = objStatus as String;
            if (statusLine != null)
            {
                int nIndex = statusLine.IndexOf(Resource1.marker_InetStatus);
                if (-1 != nIndex)
                {
                    // The status is the single character five positions after the start of
                    // marker_InetStatus. Values 4 and 6 to 9 match no case and leave m_eInetStatus
                    // as it was, normally the UNKNOWN just set. A non-digit makes Convert.ToInt32
                    // throw.
                    String strStatus = statusLine.Substring(nIndex + 5, 1);
                    switch (Convert.ToInt32(strStatus))
                    {
                        case 0:
                            base.m_eInetStatus = EINETSTATE.NOACCESSDATA;
                            break;
                        case 1:
                            base.m_eInetStatus = EINETSTATE.NOACCESSDATA;
                            break;
                        case 2:
                            base.m_eInetStatus = EINETSTATE.NODSLACCESS;
                            break;
                        case 3:
                            base.m_eInetStatus = EINETSTATE.INETOFFLINE;
                            break;
                        case 5:
                            base.m_eInetStatus = EINETSTATE.INETCONNECTED;
                            break;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Walks up to eleven lines after the marker line, but only the fifth to the eleventh are
        /// examined. nMaxCountedLines goes 3, 2, 1, 0 without examination, then -1 to -7. The loop
        /// stops after the line where it reaches -7 (0 &gt; -7 + 6), leaving iLineCounter at k+12
        /// for a marker at line k. A status marker stops it earlier.
        /// </summary>
        private int _DetecobleNorInfo5(ArrayList sb, ref int iLineCounter, string strLine)
        {
            String objWAN;
            int iIdx;
            int nMaxCountedLines = 4;
            // Cleared before the walk, so the WAN flag ends up true only if an examined line held
            // marker_WANTableStart.
            base.m_bIsWANConnected = false;
            Object lobj = sb[iLineCounter++];
            objWAN = lobj as String;
            if (objWAN != null)
            {
                do
                {
                    nMaxCountedLines--;
                    int length = objWAN.Length;
                    if (length >= 2 && objWAN[0] != '/' && objWAN[1] != '/' && 0 > nMaxCountedLines)
                    {
                        // The first status marker found ends the walk. The ADSL link marker and
                        // the authentication marker both map to NODSLACCESS.
                        if (-1 != objWAN.IndexOf(Resource1.marker_ADSL_LinkStatus))
                        {
                            base.m_eInetStatus = EINETSTATE.NODSLACCESS;
                            break;
                        }
                        if (-1 != objWAN.IndexOf(Resource1.marker_authfail))
                        {
                            base.m_eInetStatus = EINETSTATE.NODSLACCESS;
                            break;
                        }
                        if (-1 != objWAN.IndexOf(Resource1.marker_working))
                        {
                            base.m_eInetStatus = EINETSTATE.INETOFFLINE;
                            break;
                        }
                        if (-1 != objWAN.IndexOf(Resource1.marker_internet_connection_is_blocked, 0))
                        {
                            base.m_eInetStatus = EINETSTATE.NOACCESSDATA;
                            break;
                        }
                        // No break here, so a later examined line can overwrite the address or
                        // still set a status. The address starts seven characters from the start
                        // of the marker and runs to CRstring, or to the end of the line if none
                        // follows.
                        int nIdx = objWAN.IndexOf(Resource1.marker_WANTableStart);
                        if (-1 != nIdx)
                        {
                            base.m_bIsWANConnected = true;
                            nIdx += 7;
                            iIdx = objWAN.IndexOf(Resource1.CRstring, nIdx);
                            if (-1 != iIdx)
                            {
                                base.m_strWANIpAddr = objWAN.Substring(nIdx, iIdx - nIdx);
                            }
                            else
                            {
                                base.m_strWANIpAddr = objWAN.Substring(nIdx);
                            }
                        }
                    }
                    if (0 > nMaxCountedLines + 6)
                        break;
                    Object lobj2 = sb[iLineCounter++];
                    objWAN = lobj2 as String;
                } while (objWAN != null);
            }
            return 1;
        }

        /// <summary>
        /// Parses only strLine and leaves iLineCounter alone. The info text starts four characters
        /// past the first colon after the marker and ends at the next CRstring. If either is
        /// missing, nothing changes, not even m_bIsWANConnected.
        /// </summary>
        private int _DetecobleNorInfo9(ArrayList sb, ref int iLineCounter, string strLine, int nIndex)
        {
            nIndex = Resource1.marker_BildInet9.Length + nIndex;
            int nStart = strLine.IndexOf(":", nIndex);
            if (-1 != nStart)
            {
                nStart += 4;
                int nEnd = strLine.IndexOf(Resource1.CRstring, nStart);
                if (-1 != nEnd)
                {
                    String strInfo = strLine.Substring(nStart, nEnd - nStart);
                    base.m_bIsWANConnected = false;
                    int nIdx = strInfo.IndexOf(Resource1.marker_WANTableStart);
                    if (-1 != nIdx)
                    {
                        base.m_bIsWANConnected = true;
                    }
                    if (base.m_bIsWANConnected)
                    {
                        nIdx += 7;
                        int iIdx = strInfo.IndexOf(Resource1.CRstring, nIdx);
                        if (-1 != iIdx)
                        {
                            base.m_strWANIpAddr = strInfo.Substring(nIdx, iIdx - nIdx);
                        }
                        else
                        {
                            base.m_strWANIpAddr = strInfo.Substring(nIdx);
                        }
                    }
                    else
                    {
                        // These checks run in order with no else, so a later match overwrites an
                        // earlier one. A text holding both marker_authfail and marker_working ends
                        // as INETOFFLINE.
                        if (-1 != strInfo.IndexOf(Resource1.marker_ADSL_LinkStatus))
                            base.m_eInetStatus = EINETSTATE.NODSLACCESS;
                        if (-1 != strInfo.IndexOf(Resource1.marker_authfail))
                            base.m_eInetStatus = EINETSTATE.NODSLACCESS;
                        if (-1 != strInfo.IndexOf(Resource1.marker_working))
                            base.m_eInetStatus = EINETSTATE.INETOFFLINE;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Sets the provider flag from the single character right after marker_ProviderAT; it is
        /// true only when that character equals Resource1.T. A marker at the very end of the line
        /// makes Substring throw, which ends the whole detection in errorHandler.
        /// </summary>
        private int _DetectProviderATInfo(string strLine, int nIndex)
        {
            nIndex = Resource1.marker_ProviderAT.Length + nIndex;
            String labelmark = strLine.Substring(nIndex, 1);
            bool oblenorprovider = labelmark.Equals(Resource1.T);
            if (!oblenorprovider)
                m_bIsObleNorProvider = false;
            else
                m_bIsObleNorProvider = true;
            return 1;
        }

        /// <summary>
        /// Scans the lines after the marker line for downline and upline rate labels. maxiter first
        /// reaches -1 on the third line read, so the first two lines after the marker are never
        /// examined. maxspeeddetection bounds the walk: with no rate lines it reaches -1 on the
        /// thirteenth line and the loop stops, leaving iLineCounter at k+14 for a marker at line k.
        /// </summary>
        private int _DetecobleNorInfo3(ArrayList sb, ref int iLineCounter, string strLine, int nIndex)
        {
            int maxiter = 2;
            int maxspeeddetection = 12;
            String strConnectionEstablished;
            Object lobj = sb[iLineCounter++];
            strConnectionEstablished = lobj as String;
            if (strConnectionEstablished != null)
            {
                do
                {
                    maxiter--;
                    maxspeeddetection--;
                    bool bSpeedLine = false;
                    if (strConnectionEstablished.Length >= 2 && strConnectionEstablished[0] != '/' && strConnectionEstablished[1] != '/' && 0 > maxiter)
                    {
                        // A rate label is followed either by a line containing marker_Connection,
                        // whose number starts four characters past its first colon, or by one more
                        // line, whose number starts eight characters past
                        // marker_ADSLLineUpstreamRate. The number ends at marker_Kilo, and each
                        // extra line read lowers both counters too.
                        if (-1 != strConnectionEstablished.IndexOf(Resource1.marker_DSLAccessDownline))
                        {
                            bSpeedLine = true;
                            strConnectionEstablished = sb[iLineCounter++] as String;
                            maxiter--;
                            maxspeeddetection--;
                            int nStart;
                            if (-1 != strConnectionEstablished.IndexOf(Resource1.marker_Connection))
                            {
                                nStart = strConnectionEstablished.IndexOf(":") + 4;
                            }
                            else
                            {
                                strConnectionEstablished = sb[iLineCounter++] as String;
                                maxiter--;
                                maxspeeddetection--;
                                nStart = strConnectionEstablished.IndexOf(Resource1.marker_ADSLLineUpstreamRate) + 8;
                            }
                            int nEnd = strConnectionEstablished.IndexOf(Resource1.marker_Kilo, nStart);
                            if (-1 != nEnd)
                            {
                                String strDownSpeed = strConnectionEstablished.Substring(nStart, nEnd - nStart);
                                base.m_lDownstreamBitRate = Convert.ToInt32(strDownSpeed);
                            }
                        }
                        else if (-1 != strConnectionEstablished.IndexOf(Resource1.marker_DSLAccessUpline))
                        {
                            bSpeedLine = true;
                            strConnectionEstablished = sb[iLineCounter++] as String;
                            maxiter--;
                            maxspeeddetection--;
                            int nStart;
                            if (-1 != strConnectionEstablished.IndexOf(Resource1.marker_Connection))
                            {
                                nStart = strConnectionEstablished.IndexOf(":") + 4;
                            }
                            else
                            {
                                strConnectionEstablished = sb[iLineCounter++] as String;
                                maxiter--;
                                maxspeeddetection--;
                                nStart = strConnectionEstablished.IndexOf(Resource1.marker_ADSLLineUpstreamRate) + 8;
                            }
                            int nEnd = strConnectionEstablished.IndexOf(Resource1.marker_Kilo, nStart);
                            if (-1 != nEnd)
                            {
                                String strUpSpeed = strConnectionEstablished.Substring(nStart, nEnd - nStart);
                                base.m_lUpstreamBitRate = Convert.ToInt32(strUpSpeed);
                            }
                        }
                    }
                    // A pass that parsed a rate line never stops the walk, even when
                    // maxspeeddetection is already negative.
                    if (!bSpeedLine && 0 > maxspeeddetection)
                        break;
                    strConnectionEstablished = sb[iLineCounter++] as String;
                } while (strConnectionEstablished != null);
            }
            return 1;
        }

        /// <summary>
        /// The disposing flag only decides whether the empty _Finalize is called.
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
