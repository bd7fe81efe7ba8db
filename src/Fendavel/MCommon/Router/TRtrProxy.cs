/*
 * Turns the router agent's event-based answers into blocking calls. Each public request method
 * passes a converted MAC address, the gateway IP and the fixed _iReferer value to the agent, then
 * waits on its own AutoResetEvent until the matching handler fires or a timeout passes. Each
 * handler, attached in the constructor and detached in Dispose, stores the event data in a
 * per-request field and signals that event. The request method then returns whatever that field
 * holds. Fields are never cleared before a request, so a timed-out call returns the answer kept
 * from an earlier call, or null if none has arrived yet. SetWLANConfigData alone keeps waiting
 * through several answers until one reports the configuration as ready.
 */
using Fendavel.RtrAgent;
using System.Collections.Concurrent;

namespace MCommon.Router
{
    public class TRtrProxy
    {
        /// <summary>
        /// Created in the constructor with false, and public; every request, Init and Break goes
        /// through this one agent instance.
        /// </summary>
        public TRtrAgent m_trtAgent;

        /// <summary>
        /// Result slots, one per request kind, written by the handlers when the agent raises its
        /// events and read by the blocking request methods after their wait; a slot keeps its last
        /// value until the next answer overwrites it.
        /// </summary>
        private TWLANTransferConfigData m_TWLANTransferConfigData = null;
        /// <summary>
        /// Volatile because SetWLANConfigData rereads it in a loop while OnWLANSetData may replace
        /// it; the timeout path of that loop also sets it back to null.
        /// </summary>
        private volatile TRtrAgentSetWLANConfigEventArgs m_SetWLANEventArgs = null;
        private TWLANGetInfoResult m_TWLANGetInfoResult = null;
        private TVoIPWANGetData m_TVoIPWANGetData = null;
        private TGetExistingNumbers m_TGetExistingNumbers = null;
        private TRtrAgentDoXXXEventArgs m_TRtrAgentCheckRouterPWDEventArgs = null;
        private TRtrAgentDoXXXEventArgs m_TRtrAgentForceTerminationEventArgs = null;
        private TRtrAgentDoXXXEventArgs m_TRtrAgentRequestConnectionEventArgs = null;
        private TRtrAgentDoXXXEventArgs m_TRtrAgentRequestRebootEventArgs = null;
        private volatile TRtrAgentDoXXXEventArgs m_SetWLANChannelEventArgs = null;
        private TRtrAgentWLANGetChannelInfoEventArgs m_TWLANGetChannelInfoEventArgs = null;
        private TRtrAgentWANCommonGetTotalBytesEventArgs m_TWLANWANCommonGetTotalBytesEventArgs = null;
        private volatile TRtrAgentDoXXXEventArgs m_SetEasySupportStateEventArgs = null;
        private TRtrAgentGetEasySupportStateEventArgs m_TGetEasySupportStateEventArgs = null;

        /// <summary>
        /// Signals pairing each request with its handler: the handler calls Set after storing its
        /// result, and the request's WaitOne then returns true; as AutoResetEvents, a successful
        /// wait clears the signal by itself.
        /// </summary>
        private System.Threading.AutoResetEvent resGetWLANData = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resSetWLAN = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resGetWLANInfo = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resGetVoIPData = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resGetGetExistingNumbers = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resCheckRouterPWD = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resForceTermination = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resRequestConnection = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resRequestReboot = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resSetWLANChannel = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resEventGetChannelInfo = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resEventWANCommonGetTotalBytes = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resSetEasySupportState = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent resEventGetEasySupportState = new System.Threading.AutoResetEvent(false);

        //Setzen bevor die Funktion eingesetzt wird 
        private int _iReferer = 22;

        /// <summary>
        /// Builds the agent and attaches one handler per request kind; Dispose detaches the same
        /// set, so a handler added here needs a matching removal there.
        /// </summary>
        public TRtrProxy()
        {
            m_trtAgent = new TRtrAgent(false);
            m_trtAgent.m_TRtrAgentRtrAgentWLANGetInfoEventHandler += OnWLANGetInfo;
            m_trtAgent.m_TRtrAgenTVoIPWANGetDataEventHandler += OnGetVoIPData;
            m_trtAgent.m_TRtrAgenTGetExistingTelefonNumbersEventHandler += OnGetExistingTelefonNumbers;
            m_trtAgent.m_TRtrAgentSetWLANConfigEventHandler += OnWLANSetData;
            m_trtAgent.m_TRtrAgentGetWLANConfigEventHandler += OnGetWLANData;

            m_trtAgent.m_TRtrAgentDoCheckRouterPWDEventHandler += OnCheckRouterPwd;
            m_trtAgent.m_TRtrAgentDoRequestConnectionEventHandler += OnRequestConnection;
            m_trtAgent.m_TRtrAgentDoRequestRebootEventHandler += OnRequestReboot;
            m_trtAgent.m_TRtrAgentDoForceTerminationEventHandler += OnForceTermination;
            m_trtAgent.m_TRtrAgentSetWLANChannelEventHandler += OnSetWLANChannelData;
            m_trtAgent.m_TRtrAgentWLANGetChannelInfoEventHandler += OnWLANGetChannelInfo;
            m_trtAgent.m_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler += OnWANCommonGetTotalBytes;
            m_trtAgent.m_TRtrAgentSetEasySupportStateEventHandler += OnSetEasySupportState;
            m_trtAgent.m_TRtrAgentGetEasySupportStateEventHandler += OnGetEasySupportState;
        }

        private void m_trtAgent_m_TRtrAgenTGetExistingTelefonNumbersEventHandler(object sender, TRtrAgenTExistingTelefonNumbersEventArgs e)
        {
        }

        /// <summary>
        /// Returns the agent's Init(false) result; SetWLANConfigData, GetWLANInfo, GetVoIPData and
        /// GetExistingTelefonNumbers call that same Init again themselves and send nothing when it
        /// returns false.
        /// </summary>
        public bool Init()
        {
            return m_trtAgent.Init(false);
        }

        public void Break()
        {
            m_trtAgent.Break();
        }

        /// <summary>
        /// Keeps credentials per router in the RtrCredentialStorage singleton, keyed by MAC;
        /// nothing happens when the storage instance or the MAC is null.
        /// </summary>
        public void SetRouterCredentials(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string routeruser, string routerpwd)
        {
            RtrCredentialStorage store = RtrCredentialStorage.Instance();
            if (null != store && null != MacAddress)
            {
                // The key is rebuilt as the MacAddress type from the string form of the incoming
                // MACAddress, the same conversion every request method below uses.
                MacAddress addr = new MacAddress(MacAddress.ToString());
                // An entry is written or overwritten as soon as either value is non-empty, so a
                // user with an empty password is stored as such; only when both are null or empty
                // is the entry removed, and TryRemove just returns false if there was none.
                if (false == string.IsNullOrEmpty(routeruser) || false == string.IsNullOrEmpty(routerpwd))
                {
                    store[addr] = new RtrCredentials { User = routeruser, Password = routerpwd };
                }
                else
                {
                    RtrCredentials remove;
                    store.TryRemove(addr, out remove);
                }
            }
        }

        /// <summary>
        /// Does not call Init first and never returns null: with no stored answer it returns a new
        /// default TWLANTransferConfigData.
        /// </summary>
        public TWLANTransferConfigData GetWLANConfigData(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            // Drops any signal left by a late answer to an earlier call, so the wait below ends
            // only on a new Set or after 15 seconds.
            resGetWLANData.Reset();

            // A null MacAddress throws at ToString here, before anything is sent; the same holds
            // for every request method below.
            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.GetWLANConfigData(newMacAddress, GatewayIP, _iReferer);
            // True means the handler fired; the extra Reset drops a second Set that may have
            // arrived after the wait returned. On timeout the field from an earlier call is used.
            if (resGetWLANData.WaitOne(15000, false))
            {
                resGetWLANData.Reset();
            }

            return m_TWLANTransferConfigData ?? new TWLANTransferConfigData();
        }

        /// <summary>
        /// Event wird übernommen und local gespeichert
        /// </summary>
        /// <param name="sender">Objekt sender</param>
        /// <param name="e">wifi Einstellungnen</param>
        public void OnGetWLANData(object sender, TRtrAgentGetWLANConfigEventArgs e)
        {
            // The field is written before Set because the waiting thread reads it as soon as it
            // sees the signal.
            m_TWLANTransferConfigData = e.m_retTGetWLANConfigDataResult;
            resGetWLANData.Set();
        }

        /// <summary>
        /// Sends a WLAN configuration and returns true only when the last reported action result is
        /// ACTIONRESULT_OK; retLastActionResult carries that result, ACTIONRESULT_CLIENTERROR after
        /// giving up, or null when no result is stored.
        /// </summary>
        public bool SetWLANConfigData(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP, TWLANTransferConfigData setWLANData, out FENLENOR.CTOTR64ActionResult retLastActionResult)
        {
            bool retWLANRes = false;
            retLastActionResult = null;
            // If Init returns false nothing is sent and control goes straight to the block after
            // this if, which reads whatever m_SetWLANEventArgs holds.
            if (m_trtAgent.Init(false))
            {
                MacAddress newMacAddress = new MacAddress(MacAddress.ToString());

                m_trtAgent.DoWLANConfigSet(newMacAddress, GatewayIP, _iReferer, setWLANData);
                // The first answer is awaited up to 30 seconds; on timeout the loop is skipped and
                // the stored args are read as they are.
                if (resSetWLAN.WaitOne(30000, false))
                {
                    // An answer with m_configready false is an intermediate report, so the loop
                    // keeps waiting for a later, ready one.
                    if (false == m_SetWLANEventArgs.m_configready)
                    {
                        // Worked example: the counter starts at 20 and drops by one after each 30
                        // second wait, so the loop gives up after the 21st wait without a ready
                        // answer, at most 21 × 30 = 630 seconds on top of the first 30.
                        int waitforResultCounter = 20;
                        resSetWLAN.Reset();
                        while (true)
                        {
                            // The wait's outcome is ignored: a handler call and a timeout both
                            // lead to the checks below, which reread the field the handler may
                            // have replaced.
                            resSetWLAN.WaitOne(30000, false);
                            waitforResultCounter--;
                            // While the counter is still 0 or more, a null field just leads to
                            // another wait.
                            if (0 <= waitforResultCounter && null == m_SetWLANEventArgs)
                            {
                                continue;
                            }

                            // Giving up sets ACTIONRESULT_CLIENTERROR, traces the last reported
                            // result if there is one, and clears the field so the block after the
                            // loop leaves that client error in place and the method returns false.
                            if (0 > waitforResultCounter)
                            {
                                retLastActionResult = new FENLENOR.CTOTR64ActionResult { eResult = FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTERROR };
                                System.Diagnostics.Trace.WriteLine("TRT Ergebnis: Warten Abgebrochen");
                                if (null != m_SetWLANEventArgs && null != m_SetWLANEventArgs.m_retTActionResultSetWLANConfigResult)
                                {
                                    System.Diagnostics.Trace.WriteLine("TRT last Message " + m_SetWLANEventArgs.m_retTActionResultSetWLANConfigResult.eResult.ToString());
                                }
                                m_SetWLANEventArgs = null;
                                break;
                            }
                            if (true == m_SetWLANEventArgs.m_configready)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Final result: a stored action result replaces retLastActionResult, and success
            // requires it to be ACTIONRESULT_OK.
            if (null != m_SetWLANEventArgs)
            {
                if (null != m_SetWLANEventArgs.m_retTActionResultSetWLANConfigResult)
                {
                    retLastActionResult = m_SetWLANEventArgs.m_retTActionResultSetWLANConfigResult;
                    System.Diagnostics.Trace.WriteLine("TRT Ergebnis: Ende last Message " + m_SetWLANEventArgs.m_retTActionResultSetWLANConfigResult.eResult.ToString());
                }
                if (null != retLastActionResult && retLastActionResult.eResult == FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK)
                {
                    retWLANRes = true;
                }
            }
            return retWLANRes;
        }

        /// <summary>
        /// May fire several times for one configuration; each call replaces the field and signals,
        /// waking the current wait in SetWLANConfigData.
        /// </summary>
        public void OnWLANSetData(object sender, TRtrAgentSetWLANConfigEventArgs e)
        {
            m_SetWLANEventArgs = e;
            resSetWLAN.Set();
        }

        /// <summary>
        /// Sends only when Init succeeds; otherwise, and after the 10 second timeout, it returns
        /// the last stored info, which is null until a first answer arrives.
        /// </summary>
        public TWLANGetInfoResult GetWLANInfo(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            if (m_trtAgent.Init(false))
            {
                MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
                m_trtAgent.GetWLANGetInfo(newMacAddress, GatewayIP, _iReferer);
                if (resGetWLANInfo.WaitOne(10000, false))
                {
                    resGetWLANInfo.Reset();
                }
            }
            return m_TWLANGetInfoResult;
        }

        private void OnWLANGetInfo(object sender, TRtrAgentWLANGetInfoEventArgs e)
        {
            m_TWLANGetInfoResult = e.m_TWLANGetInfoResult;
            resGetWLANInfo.Set();
        }



        /// <summary>
        /// Same Init-gated pattern as GetWLANInfo with a 20 second limit.
        /// </summary>
        public TVoIPWANGetData GetVoIPData(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            if (m_trtAgent.Init(false))
            {
                MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
                m_trtAgent.GetVoIPData(newMacAddress, GatewayIP, _iReferer);
                if (resGetVoIPData.WaitOne(20000, false))
                {
                    resGetVoIPData.Reset();
                }
            }
            return m_TVoIPWANGetData;
        }



        public void OnGetVoIPData(object sender, TRtrAgenTVoIPWANGetDataEventArgs e)
        {
            m_TVoIPWANGetData = e.m_retTVoIPWANGetDataResult;
            resGetVoIPData.Set();

        }



        /// <summary>
        /// Same Init-gated pattern with a 120 second limit, the longest of the read requests here.
        /// </summary>
        public TGetExistingNumbers GetExistingTelefonNumbers(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            if (m_trtAgent.Init(false))
            {
                MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
                m_trtAgent.GetExistingTelefonNumbers(newMacAddress, GatewayIP, _iReferer);
                if (resGetGetExistingNumbers.WaitOne(120000, false))
                {
                    resGetGetExistingNumbers.Reset();
                }
            }
            return m_TGetExistingNumbers;
        }

        public void OnGetExistingTelefonNumbers(object sender, TRtrAgenTExistingTelefonNumbersEventArgs e)
        {
            m_TGetExistingNumbers = e.m_retTExistingTelefonNumbersResult;
            resGetGetExistingNumbers.Set();

        }

        /// <summary>
        /// Does not call Init; it resets, sends and waits up to 40 seconds, then returns the stored
        /// args as they stand, which are null only until a first answer arrives.
        /// </summary>
        public TRtrAgentDoXXXEventArgs CheckRouterPWD(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            TRtrAgentDoXXXEventArgs retTRtrAgentCheckRouterPWD = null;
            resCheckRouterPWD.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.CheckRouterPWD(newMacAddress, GatewayIP, _iReferer);
            if (resCheckRouterPWD.WaitOne(40000, false))
            {
                resCheckRouterPWD.Reset();
            }

            if (null != m_TRtrAgentCheckRouterPWDEventArgs)
            {
                retTRtrAgentCheckRouterPWD = m_TRtrAgentCheckRouterPWDEventArgs;
            }
            return retTRtrAgentCheckRouterPWD;
        }

        public void OnCheckRouterPwd(object sender, TRtrAgentDoXXXEventArgs e)
        {
            m_TRtrAgentCheckRouterPWDEventArgs = e;
            resCheckRouterPWD.Set();
        }

        /// <summary>
        /// Same reset, send and wait pattern as CheckRouterPWD with a 30 second limit.
        /// </summary>
        public TRtrAgentDoXXXEventArgs ForceTermination(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            TRtrAgentDoXXXEventArgs retTRtrAgentForceTerminationEventArgs = null;
            resForceTermination.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.ForceTermiation(newMacAddress, GatewayIP, _iReferer);
            if (resForceTermination.WaitOne(30000, false))
            {
                resForceTermination.Reset();
            }

            if (null != m_TRtrAgentForceTerminationEventArgs)
            {
                retTRtrAgentForceTerminationEventArgs = m_TRtrAgentForceTerminationEventArgs;
            }
            return retTRtrAgentForceTerminationEventArgs;
        }

        public void OnForceTermination(object sender, TRtrAgentDoXXXEventArgs e)
        {
            m_TRtrAgentForceTerminationEventArgs = e;
            resForceTermination.Set();
        }

        /// <summary>
        /// Same pattern with a 40 second limit.
        /// </summary>
        public TRtrAgentDoXXXEventArgs RequestConnection(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            TRtrAgentDoXXXEventArgs retRequestConnectionEventArgs = null;
            resRequestConnection.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.RequestConnection(newMacAddress, GatewayIP, _iReferer);
            if (resRequestConnection.WaitOne(40000, false))
            {
                resRequestConnection.Reset();
            }

            if (null != m_TRtrAgentRequestConnectionEventArgs)
            {
                retRequestConnectionEventArgs = m_TRtrAgentRequestConnectionEventArgs;
            }
            return retRequestConnectionEventArgs;
        }

        public void OnRequestConnection(object sender, TRtrAgentDoXXXEventArgs e)
        {
            m_TRtrAgentRequestConnectionEventArgs = e;
            resRequestConnection.Set();
        }

        /// <summary>
        /// Same pattern with 180 seconds, the longest single wait in the class.
        /// </summary>
        public TRtrAgentDoXXXEventArgs RequestReboot(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            TRtrAgentDoXXXEventArgs retRequestRebootEventArgs = null;
            resRequestReboot.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.RequestReboot(newMacAddress, GatewayIP, _iReferer);
            if (resRequestReboot.WaitOne(180000, false))
            {
                resRequestReboot.Reset();
            }

            if (null != m_TRtrAgentRequestRebootEventArgs)
            {
                retRequestRebootEventArgs = m_TRtrAgentRequestRebootEventArgs;
            }
            return retRequestRebootEventArgs;
        }

        public void OnRequestReboot(object sender, TRtrAgentDoXXXEventArgs e)
        {
            m_TRtrAgentRequestRebootEventArgs = e;
            resRequestReboot.Set();
        }

        /// <summary>
        /// Passes the channel data to the agent unchanged and waits up to 40 seconds; the returned
        /// args are the handler's last stored value.
        /// </summary>
        public TRtrAgentDoXXXEventArgs SetWLANChannelData(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP, TSetWLANChannelData setWLANDataChannelData)
        {
            TRtrAgentDoXXXEventArgs retSetWLANChannelData = null;
            resSetWLANChannel.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.DoSetWLANChannel(newMacAddress, GatewayIP, _iReferer, setWLANDataChannelData);
            if (resSetWLANChannel.WaitOne(40000, false))
            {
                resSetWLANChannel.Reset();
            }

            if (null != m_SetWLANChannelEventArgs)
            {
                retSetWLANChannelData = m_SetWLANChannelEventArgs;
            }
            return retSetWLANChannelData;
        }

        public void OnSetWLANChannelData(object sender, TRtrAgentDoXXXEventArgs e)
        {
            m_SetWLANChannelEventArgs = e;
            resSetWLANChannel.Set();
        }

        /// <summary>
        /// Returns the event args object itself rather than an inner result, after waiting up to 15
        /// seconds.
        /// </summary>
        public TRtrAgentWLANGetChannelInfoEventArgs GetWLANChannelInfo(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            resEventGetChannelInfo.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.GetWLANChannelInfo(newMacAddress, GatewayIP, _iReferer);
            if (resEventGetChannelInfo.WaitOne(15000, false))
            {
                resEventGetChannelInfo.Reset();
            }
            return m_TWLANGetChannelInfoEventArgs;
        }

        public void OnWLANGetChannelInfo(object sender, TRtrAgentWLANGetChannelInfoEventArgs e)
        {
            m_TWLANGetChannelInfoEventArgs = e;
            resEventGetChannelInfo.Set();
        }

        /// <summary>
        /// Same pattern with a 45 second limit; the result is the last stored event args.
        /// </summary>
        public TRtrAgentWANCommonGetTotalBytesEventArgs WANCommonGetTotalBytes(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            resEventWANCommonGetTotalBytes.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.GetWANCommonTotalBytes(newMacAddress, GatewayIP, _iReferer);
            if (resEventWANCommonGetTotalBytes.WaitOne(45000, false))
            {
                resEventWANCommonGetTotalBytes.Reset();
            }
            return m_TWLANWANCommonGetTotalBytesEventArgs;
        }

        public void OnWANCommonGetTotalBytes(object sender, TRtrAgentWANCommonGetTotalBytesEventArgs e)
        {
            m_TWLANWANCommonGetTotalBytesEventArgs = e;
            resEventWANCommonGetTotalBytes.Set();
        }


        /// <summary>
        /// Passes the state to the agent unchanged and waits up to 40 seconds, returning the last
        /// stored args.
        /// </summary>
        public TRtrAgentDoXXXEventArgs SetEasySupportState(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP, TSetEasySupportState setEasySupportState)
        {
            TRtrAgentDoXXXEventArgs retTRtrAgentDoXXXEventArgs = null;
            resSetEasySupportState.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.DoSetEasySupportState(newMacAddress, GatewayIP, _iReferer, setEasySupportState);
            if (resSetEasySupportState.WaitOne(40000, false))
            {
                resSetEasySupportState.Reset();
            }

            if (null != m_SetEasySupportStateEventArgs)
            {
                retTRtrAgentDoXXXEventArgs = m_SetEasySupportStateEventArgs;
            }
            return retTRtrAgentDoXXXEventArgs;
        }

        public void OnSetEasySupportState(object sender, TRtrAgentDoXXXEventArgs e)
        {
            m_SetEasySupportStateEventArgs = e;
            resSetEasySupportState.Set();
        }

        /// <summary>
        /// Same pattern with a 15 second limit.
        /// </summary>
        public TRtrAgentGetEasySupportStateEventArgs GetEasySupportState(Fendavel.MSystemHlp.Container.MACAddress MacAddress, string GatewayIP)
        {
            resEventGetEasySupportState.Reset();

            MacAddress newMacAddress = new MacAddress(MacAddress.ToString());
            m_trtAgent.GetEasySupportState(newMacAddress, GatewayIP, _iReferer);
            if (resEventGetEasySupportState.WaitOne(15000, false))
            {
                resEventGetEasySupportState.Reset();
            }
            return m_TGetEasySupportStateEventArgs;
        }

        public void OnGetEasySupportState(object sender, TRtrAgentGetEasySupportStateEventArgs e)
        {
            m_TGetEasySupportStateEventArgs = e;
            resEventGetEasySupportState.Set();
        }

        /// <summary>
        /// Detaches each handler the constructor attached, so later agent events no longer reach
        /// this instance's fields or signals.
        /// </summary>
        public void Dispose()
        {
            m_trtAgent.m_TRtrAgentRtrAgentWLANGetInfoEventHandler -= OnWLANGetInfo;
            m_trtAgent.m_TRtrAgenTVoIPWANGetDataEventHandler -= OnGetVoIPData;
            m_trtAgent.m_TRtrAgenTGetExistingTelefonNumbersEventHandler -= OnGetExistingTelefonNumbers;
            m_trtAgent.m_TRtrAgentSetWLANConfigEventHandler -= OnWLANSetData;
            m_trtAgent.m_TRtrAgentGetWLANConfigEventHandler -= OnGetWLANData;
            m_trtAgent.m_TRtrAgentDoCheckRouterPWDEventHandler -= OnCheckRouterPwd;
            m_trtAgent.m_TRtrAgentDoForceTerminationEventHandler -= OnForceTermination;
            m_trtAgent.m_TRtrAgentDoRequestConnectionEventHandler -= OnRequestConnection;
            m_trtAgent.m_TRtrAgentSetWLANChannelEventHandler -= OnSetWLANChannelData;
            m_trtAgent.m_TRtrAgentWLANGetChannelInfoEventHandler -= OnWLANGetChannelInfo;
            m_trtAgent.m_TRtrAgentRtrAgentWANCommonGetTotalBytesEventHandler -= OnWANCommonGetTotalBytes;
            m_trtAgent.m_TRtrAgentDoRequestRebootEventHandler -= OnRequestReboot;
            m_trtAgent.m_TRtrAgentSetEasySupportStateEventHandler -= OnSetEasySupportState;
            m_trtAgent.m_TRtrAgentGetEasySupportStateEventHandler -= OnGetEasySupportState;
        }
    }
}
