/*
 * Reads router status from a web interface by fetching HTML pages through the inherited
 * m_WebUIHost and scanning them line by line for fixed marker strings. InitialCheck and
 * OnlineCheck share one private scan. The full check first reads the index page for a provider
 * flag and a language test; both checks then read the system version page, where each marker line
 * goes to a helper that parses that line or the lines after it. The helpers share a line index
 * passed by ref, so each consumes the lines it reads. Results land in inherited fields; the
 * helpers' return values are ignored.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

namespace Fendavel.RtrAgent
{
    /*********************************************
    * BT Business android Tablet webfrontend
    * login,DSL down/up,Firmware version
    *********************************************/
    public sealed class CW701Dial : CSpeedPortDial, IDisposable
    {
        
        /// <summary>
        /// Starts with the provider flag and the WAN flag cleared and the internet state UNKNOWN,
        /// so fields read before any check hold neutral values.
        /// </summary>
        public CW701Dial(WebUIHost host) : base(host)
        {
            m_bIsObleNorProvider = false;
            m_bIsWANConnected = false;
            m_eInetStatus = EINETSTATE.UNKNOWN;            
        }//ctor

        #region IDisposable Members

        /*********************************************
        * Free resourcesused by this class
        * Internal usage only
        *********************************************/
        private void Cleanup()
        {
        }//Cleanup
        #endregion
        
        /*********************************************
        * Is PC ready to talk to router ?
        *********************************************/
        public override int InitialCheck(String strRouterAddr)
        {
            // Runs the full scan: index page plus system version page, with firmware parsing and
            // the TR64 capability test enabled.
            int retCode = InitialCheck(strRouterAddr, true);
            return (retCode);
        }//InitialCheck()

        /*********************************************
        * get DSL status from Router
        *********************************************/
        public override int OnlineCheck(String strRouterAddr)
        {
            // Runs the shorter scan, which skips the index page and firmware parsing and only
            // refreshes connection, access data and DSL values from the system version page.
            int retCode = InitialCheck(strRouterAddr, false);
            return (retCode);
        }//OnlineCheck()

        /*********************************************
        * get DSL status from Router
        *********************************************/
        private int InitialCheck(String strRouterAddr, [MarshalAs(UnmanagedType.U1)] bool bInitialCheck)
        {
            // Returns 0 on success, 304 when the language menu line lacks the language marker, or
            // errorHandler's code for any exception; parsed values go to fields, not to the return
            // value.
            int nIndex;
            TextReader tr = null;
            String strInputLine;
            String strWebPage;
            int i;
            ArrayList webPage = null;

            Ouput.WriteLine("Dial: InitialCheck...");

            try
            {
                // Only the full check reads the index page, which supplies the provider flag and
                // the language test.
                if (bInitialCheck == true)
                {
                    strWebPage = strRouterAddr + "/html/index.html";                    
                    tr = m_WebUIHost.getWebPage(strWebPage);
                    webPage = new ArrayList(100);
                    // The whole page is buffered first so that helpers can look ahead by index
                    // into the lines after a marker.
                    while ((strInputLine = tr.ReadLine()) != null)
                    {
                        // Write one line.
                        webPage.Add(strInputLine);
                    }
                    for (i = 0; i < webPage.Count; i++)
                    {
                        String strLine = webPage[i] as String;
                        // A non-string entry ends the index page scan early.
                        if (null == strLine)
                            break;

                        // Lines under two characters, or with a slash in either of the first two
                        // positions, are passed over before any marker search; markers are
                        // searched anywhere else in a line.
                        if (strLine.Length < 2)
                            continue;
                        if ((strLine[0] == '/') || (strLine[1] == '/'))
                            continue;

                        nIndex = strLine.IndexOf("<!-- BEGIN ACCESSDATA -->");
                        if (-1 != nIndex)
                        {
                            ProcessCheckLayer3OnlineSecurityPopupSection(strLine, nIndex);
                            continue;
                        }

                        nIndex = strLine.IndexOf("language_menu_accessdata");
                        if (-1 != nIndex)
                        {
                            // The language menu line must also carry the language marker; without
                            // it the check stops at once with 304 and the system version page is
                            // never fetched.
                            if (-1 == strLine.IndexOf("//@LANGUAGE"))
                                return (304);
                            continue;
                        }
                    }
                }//bInitialCheck

                
                // =========================================================
                //  
                //  Get Firmware version and connection status
                //  
                // =========================================================
                strWebPage = strRouterAddr + "/html/system/system_version.html";
                // Both modes read this page; it supplies the window status, access data,
                // connection and DSL sections.
                tr = m_WebUIHost.getWebPage(strWebPage);
                webPage = new ArrayList(100);
                while ((strInputLine = tr.ReadLine()) != null)
                {
                    // Write one line.
                    webPage.Add(strInputLine);
                }

                // The state is reset before scanning, so if no marker sets it the result is
                // UNKNOWN rather than a value left from an earlier call.
                m_eInetStatus = EINETSTATE.UNKNOWN;
                i = 0;
                // i is advanced before a line is handled, so each helper receives the index of the
                // line after its marker line and moves it past whatever it reads; the loop then
                // resumes there.
                while (i < webPage.Count)
                {
                    String strLine = webPage[i] as String;
                    //  i now points to the line after strLine
                    i = i + 1;
                    if (null == strLine)
                        break;

                    if (strLine.Length < 2)
                        continue;
                    if ((strLine[0] == '/') || (strLine[1] == '/'))
                        continue;
                    // Firmware parsing, and with it the TR64 capability test, runs only in the
                    // full check.
                    if (bInitialCheck == true)
                    {
                        nIndex = strLine.IndexOf("//@FIRMWARE_VERSION=");
                        if (-1 != nIndex)
                        {
                            ProcessFirmwareversionSection(webPage, ref i, strLine);
                            continue;
                        }
                    }

                    // Markers are tested in this order and the first match wins for a line,
                    // because each branch continues the loop.
                    nIndex = strLine.IndexOf("//@LAYER3_ONLINE_WINDOW_STATUS_INFO=\"");
                    if (-1 != nIndex)
                    {
                        ProcessLayer3OnlineWindowStatusInfoSection(webPage, ref i, strLine);
                        continue;
                    }

                    // The security popup marker goes to the same access data helper as the
                    // ACCESSDATA marker below.
                    nIndex = strLine.IndexOf("//@CHECK_LAYER3_ONLINE_SECURITY_POPUP=\"");
                    if (-1 != nIndex)
                    {
                        ProcessAccessDataSection(webPage, ref i, strLine);
                        continue;
                    }

                    nIndex = strLine.IndexOf("//@ACCESSDATA=\"");
                    if (-1 != nIndex)
                    {
                        ProcessAccessDataSection(webPage, ref i, strLine);
                        continue;
                    }

                    nIndex = strLine.IndexOf("//@connectionStatus");
                    if (-1 != nIndex)
                    {
                        ProcessConnectionStatusSection(webPage, ref i, strLine, nIndex);
                        continue;
                    }

                    nIndex = strLine.IndexOf("//@CHECK_DSL=\"");
                    if (-1 != nIndex)
                    {
                        ProcessCheckDSLSection(webPage, ref i, strLine, nIndex);
                        continue;
                    }
                }//while
            }
            catch (Exception ex)
            {
                // Any exception from fetching or parsing ends the check with errorHandler's code.
                // This includes the capability exception from the firmware helper and conversion
                // errors on malformed numbers. Fields set before the failure keep their values.
                int retCode = errorHandler(ex);
                return (retCode);
            }
            Object[] vars = { };
            // The format string has no placeholders, so the empty argument array leaves it
            // unchanged.
            String LogString = String.Format("Dial: Dial Status: OK", vars);
            Ouput.WriteLine(LogString);
            return (0);
        }//InitialCheck()

        /*********************************************
        * Read the firmware version from the lines
        * following the given line and check whether
        * the firmware is TR64 capable
        *********************************************/
        private int ProcessFirmwareversionSection(ArrayList webpage, ref int i, String strLine)
        {
            int nIndex;
            int nLast;
            String fwLine;

            // The first form needs the SW_VERSION marker on the marker line itself. The version is
            // read from the next line, from four characters past the start of the value marker up
            // to the next quote.
            if (strLine.IndexOf("//@SW_VERSION=") != -1)
            {
                fwLine = webpage[i] as String;
                i = i + 1;
                if (null != fwLine)
                {
                    nIndex = fwLine.IndexOf("//@value");
                    if (-1 != nIndex)
                    {
                        nIndex = nIndex + 4;
                        nLast = fwLine.IndexOf("\"", nIndex);
                        if (-1 != nLast)
                        {
                            this.m_strFirmware = fwLine.Substring(nIndex, nLast - nIndex);
                        }
                    }
                }
            }

            // The second form reads the line two past the marker line, because i is advanced
            // before the read. Its text starts three characters past the end of the write call
            // marker and runs up to the closing quote and parenthesis.
            if (strLine.IndexOf("swVersionRulz = '4", 0) != -1)
            {
                i = i + 1;
                fwLine = webpage[i] as String;
                if (null != fwLine)
                {
                    nIndex = fwLine.IndexOf("document.write('");
                    if (-1 != nIndex)
                    {
                        nIndex = nIndex + 19;
                        nLast = fwLine.IndexOf("');", nIndex);
                        if (-1 != nLast)
                        {
                            this.m_strFirmware = fwLine.Substring(nIndex, nLast - nIndex);
                            // Everything from the first dot onward is dropped and a fixed model
                            // prefix removed, leaving text that must parse as a whole number, or
                            // Convert.ToInt64 throws. Without a dot the extracted text is kept
                            // whole and no capability test runs.
                            int nFirmIndex = m_strFirmware.IndexOf(".");
                            if (-1 != nFirmIndex)
                            {
                                String substr = this.m_strFirmware.Substring(0, nFirmIndex);
                                this.m_strFirmware = substr;
                                String strFw = substr.Replace("FRITZ!Box Fon WLAN 7390 ", "");
                                Int64 nFW64 = Convert.ToInt64(strFw);
                                // For example, a remainder of 330443 raises
                                // RouterTR64CapableException, while 330444 or more passes; the
                                // exception reaches the handler in InitialCheck.
                                if (nFW64 < 330444)
                                    throw new RouterTR64CapableException("BT Business Tablet is not TR64 capable. At least Firmware version 06.24 needed");
                            }
                        }
                    }
                }
            }
            return (1);
        }//ProcessFirmwareversionSection()

        /*********************************************
        * Read the internet state from the window
        * status info after the given line
        *********************************************/
        private int ProcessLayer3OnlineWindowStatusInfoSection(ArrayList webpage, ref int i, String strLine)
        {
            int nIpStart;
            String nextString;
            // The line after the marker is skipped. When that entry is a string, the status line
            // is the one after it, and i ends two past where it started.
            Object skipped = webpage[i];
            i = i + 1;
            if (skipped is String)
            {
                nextString = webpage[i] as String;
                i = i + 1;
                if (null != nextString)
                {
                    nIpStart = nextString.IndexOf("//@Layer3_online_window_status_info");
                    if (-1 != nIpStart)
                    {
                        // The single character five places into the status marker is parsed as a
                        // number. 0 and 1 mean no access data, 2 no DSL access, 3 offline and 5
                        // connected; 4 or any other number leaves the state unchanged, and a
                        // non-digit makes Convert.ToInt32 throw.
                        switch (Convert.ToInt32(nextString.Substring(nIpStart + 5, 1)))
                        {
                            case 0:
                                this.m_eInetStatus = EINETSTATE.NOACCESSDATA;
                                break;
                            case 1:
                                this.m_eInetStatus = EINETSTATE.NOACCESSDATA;
                                break;
                            case 2:
                                this.m_eInetStatus = EINETSTATE.NODSLACCESS;
                                break;
                            case 3:
                                this.m_eInetStatus = EINETSTATE.INETOFFLINE;
                                break;
                            case 4:
                                break;
                            case 5:
                                this.m_eInetStatus = EINETSTATE.INETCONNECTED;
                                break;
                        }//switch
                    }
                }
            }
            return (1);
        }//ProcessLayer3OnlineWindowStatusInfoSection()

        /*********************************************
        * Parse the lines following the given line for
        * the DSL/WAN state and the WAN IP address
        *********************************************/
        private int ProcessAccessDataSection(ArrayList webpage, ref int i, String strLine)
        {
            // nAccessData drops by one per line read. The first four lines after the marker are
            // never inspected, since the fifth brings it to -1. The loop breaks once it falls
            // below -6, after the eleventh line, so at most lines five to eleven are examined.
            int nAccessData = 4;
            String strAccessLine;

            // The WAN flag is cleared on entry and set again only if a WAN address line turns up
            // in the window.
            m_bIsWANConnected = false;
            // Reading past the end of the page yields null, which ends the loop.
            strAccessLine = (i < webpage.Count) ? webpage[i] as String : null;
            i = i + 1;
            while (null != strAccessLine)
            {
                nAccessData = nAccessData - 1;
                if (strAccessLine.Length >= 2)
                {
                    if ((strAccessLine[0] != '/') && (strAccessLine[1] != '/') && (0 > nAccessData))
                    {
                        // The first status marker found decides the state and returns at once,
                        // leaving i just past that line, so the order of these tests sets their
                        // priority.
                        if (-1 != strAccessLine.IndexOf(("//@dslLinkStatus_is0==\"1\"")))
                        {
                            m_eInetStatus = EINETSTATE.NODSLACCESS;
                            return (1);
                        }
                        if (-1 != strAccessLine.IndexOf(("//@wan_connection_status_is==\"0\"")))
                        {
                            m_eInetStatus = EINETSTATE.NODSLACCESS;
                            return (1);
                        }
                        if (-1 != strAccessLine.IndexOf(("//@lan_connection_status_is==\"2\"")))
                        {
                            m_eInetStatus = EINETSTATE.INETOFFLINE;
                            return (1);
                        }
                        if (-1 != strAccessLine.IndexOf(("//@MAC_FILTER"), 0))
                        {
                            m_eInetStatus = EINETSTATE.NOACCESSDATA;
                            return (1);
                        }

                        // This runs after the zero WAN status test, whose marker begins with the
                        // same text, so that line is handled as no DSL access first. The address
                        // runs from seven characters past the marker start to the next quote, or
                        // to line end if there is none; a later match overwrites it.
                        int nWANIpStart = strAccessLine.IndexOf("//@wan_connection_status");
                        if (-1 != nWANIpStart)
                        {
                            m_bIsWANConnected = true;
                            nWANIpStart = nWANIpStart + 7;
                            int nWANIpEnd = strAccessLine.IndexOf("\"", nWANIpStart);
                            if (-1 != nWANIpEnd)
                            {
                                this.m_strWANIpAddr = strAccessLine.Substring(nWANIpStart, nWANIpEnd - nWANIpStart);
                            }
                            else
                            {
                                this.m_strWANIpAddr = strAccessLine.Substring(nWANIpStart);
                            }
                        }
                    }
                }
                if (0 > (nAccessData + 6))
                    break;
                strAccessLine = (i < webpage.Count) ? webpage[i] as String : null;
                i = i + 1;
            }
            return (1);
        }//ProcessAccessDataSection()

        /*********************************************
        * Parse the connection status given in the line
        * for the WAN state and the WAN IP address
        *********************************************/
        private int ProcessConnectionStatusSection(ArrayList webpage, ref int i, String strLine, int nIndex)
        {
            int nStart;
            int nEnd;
            int nWANIpStart;
            int nWANIpEnd;
            String strStatus;

            // Works only on the marker line itself and leaves i unchanged; the value marker is
            // searched for only after the connectionStatus marker.
            nIndex = "//@connectionStatus".Length + nIndex;
            nStart = strLine.IndexOf("//@value", nIndex);
            if (-1 != nStart)
            {
                nStart = nStart + 4;
                nEnd = strLine.IndexOf("\"", nStart);
                if (-1 != nEnd)
                {
                    // strStatus stops at the first quote after the value start, so it holds no
                    // quote.
                    strStatus = strLine.Substring(nStart, nEnd - nStart);

                    m_bIsWANConnected = false;
                    nWANIpStart = strStatus.IndexOf("//@wan_connection_status");
                    if (-1 != nWANIpStart)
                        m_bIsWANConnected = true;

                    if (m_bIsWANConnected == true)
                    {
                        // As strStatus holds no quote, the end search finds none and the address
                        // runs from seven characters past the WAN marker to the end of strStatus.
                        nWANIpStart = nWANIpStart + 7;
                        nWANIpEnd = strStatus.IndexOf("\"", nWANIpStart);
                        if (-1 != nWANIpEnd)
                        {
                            this.m_strWANIpAddr = strStatus.Substring(nWANIpStart, nWANIpEnd - nWANIpStart);
                        }
                        else
                        {
                            this.m_strWANIpAddr = strStatus.Substring(nWANIpStart);
                        }
                    }
                    else
                    {
                        if (-1 != strStatus.IndexOf(("//@dslLinkStatus_is0==\"1\"")))
                        {
                            m_eInetStatus = EINETSTATE.NODSLACCESS;
                        }
                        if (-1 != strStatus.IndexOf(("//@wan_connection_status_is==\"0\"")))
                        {
                            m_eInetStatus = EINETSTATE.NODSLACCESS;
                        }
                        if (-1 != strStatus.IndexOf(("//@lan_connection_status_is==\"2\"")))
                        {
                            m_eInetStatus = EINETSTATE.INETOFFLINE;
                        }
                    }
                }
            }
            return (1);
        }//ProcessConnectionStatusSection()

        /*********************************************
        * Read the ObleNor provider flag that follows
        * the tag at the given position
        *********************************************/
        private int ProcessCheckLayer3OnlineSecurityPopupSection(String strLine, int nIndex)
        {
            // Reads exactly one character right after the ACCESSDATA comment tag: "1" sets the
            // provider flag and anything else clears it. If the tag ends the line, Substring
            // throws and the handler in InitialCheck takes over.
            nIndex = "<!-- BEGIN ACCESSDATA -->".Length + nIndex;
            String strLayer = strLine.Substring(nIndex, 1);
            bool bResult = strLayer.Equals("1");
            if (bResult == false)
                m_bIsObleNorProvider = false;
            else
                m_bIsObleNorProvider = true;

            return (1);
        }//ProcessCheckLayer3OnlineSecurityPopupSection()

        /*********************************************
        * Read the DSL down- and upstream bit rates from
        * the lines following the given line
        *********************************************/
        private int ProcessCheckDSLSection(ArrayList webpage, ref int i, String strLine, int nIndex)
        {
            // Two counters bound the scan. nCounter holds off inspection until it falls below
            // zero, so the first four lines are skipped. winSize caps the window, so with no
            // matches the loop breaks after the thirteenth line.
            int nCounter = 4;
            int winSize = 12;
            int nIpStart;
            int nIpEnd;
            String strLong;
            String next;

            next = (i < webpage.Count) ? webpage[i] as String : null;
            i = i + 1;
            if (null == next)
                return (1);

            for (;;)
            {
                bool bReadNext = false;
                nCounter = nCounter - 1;
                winSize = winSize - 1;
                if ((next.Length > 1) && (next[0] != '/') && (next[1] != '/') && (0 > nCounter))
                {
                    // After the mode marker, the following line holds the downstream rate: its
                    // text from four characters past the value marker up to " kbit/s" is parsed as
                    // an int. Reading that line uses one more unit of the window.
                    if (-1 != next.IndexOf("//@coecemode"))
                    {
                        next = webpage[i] as String;
                        i = i + 1;
                        winSize = winSize - 1;
                        // If the value marker is missing, IndexOf returns -1, and adding 4 starts
                        // the rate search at index 3.
                        nIpStart = next.IndexOf("//@value") + 4;
                        nIpEnd = next.IndexOf(" kbit/s", nIpStart);
                        if (-1 != nIpEnd)
                        {
                            strLong = next.Substring(nIpStart, nIpEnd - nIpStart);
                            this.m_lDownstreamBitRate = Convert.ToInt32(strLong);
                        }
                        // Resetting nCounter to 5 skips the next five lines before another
                        // inspection, because it must fall below zero again.
                        nCounter = 5;
                        bReadNext = true;
                    }
                    else if (-1 != next.IndexOf("\"Text_Info_Label\">"))
                    {
                        // The info label line is followed by the upstream rate line. nCounter is
                        // only decremented here, not reset, so inspection goes on with the next
                        // line.
                        next = webpage[i] as String;
                        i = i + 1;
                        nCounter = nCounter - 1;
                        winSize = winSize - 1;
                        nIpStart = next.IndexOf("//@value") + 4;
                        nIpEnd = next.IndexOf(" kbit/s", nIpStart);
                        if (-1 != nIpEnd)
                        {
                            strLong = next.Substring(nIpStart, nIpEnd - nIpStart);
                            this.m_lUpstreamBitRate = Convert.ToInt32(strLong);
                        }
                        bReadNext = true;
                    }
                }
                // A line that yielded a rate never ends the loop, even when the window is spent;
                // the next line without a match then breaks it once winSize is negative.
                if ((bReadNext == false) && (0 > winSize))
                    break;

                next = (i < webpage.Count) ? webpage[i] as String : null;
                i = i + 1;
                if (null == next)
                    break;
            }
            return (1);
        }//ProcessCheckDSLSection()

        /*********************************************
        * Free resourcesused by this class
        * Release resources which is allocated only by
        * this class
        *********************************************/
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Cleanup runs only on explicit disposal, and its body is empty, so disposing frees
            // nothing held by this class.
            if (disposing == true)
            {
                Cleanup();
            }
        }//Dispose()
        /*********************************************
        * Free resources used by this class
        * not called from finalize thread
        *********************************************/
        public void Dispose()
        {
            //  free all resources
            Dispose(true);
            //  Remove object from finalization queue
            GC.SuppressFinalize(this);
        }//Dispose()
    }//class end
}
