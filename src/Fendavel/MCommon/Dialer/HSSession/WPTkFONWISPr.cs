/*
 * This provider runs a WISPr-style hotspot login and logout over one HttpSession, turning HTTP
 * status codes and parsed XML replies into WLANERRES results. The code needs its calls in this
 * order: Go2Authenticate, DoAuthenticate, ProcessAuthenticateOK, StartSessionManagement,
 * ProcessSessManagOK, and Logout at the end. Go2Authenticate creates the TkFONWISPrAuth object and
 * hands it to the alive ticker, and ProcessSessManagOK is the call that starts the ticker.
 * DoAuthenticate first fetches the start URL in GotoAuthRedir, whose 302 body yields the login and
 * abort URLs. It then logs in with the web credentials, unless the hotspot already treats the
 * client as authenticated. Each stage overwrites the logout URL, and while the ticker runs its
 * events come back through OnTickerEvent as provider signals.
 */
#define TRACE_ON

using System;
using System.Net;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.Web;
using System.Diagnostics;


namespace MCommon.Dialer.HSSession
    {
    class WPTkFONWISPr : WLanProvider
        {
        /// <summary>
        /// Set when the hotspot answers the start URL with 200 instead of a redirect, or when
        /// GetLoginAction reports the login already completed. DoAuthenticate resets it on entry,
        /// and ProcessAuthenticateOK reads it to accept a non-redirect reply without parsing the
        /// body.
        /// </summary>
        private bool _isPrematurelyAuthenticated; 

        /// <summary>
        /// Created in the constructor on the shared session. It gets its auth object from
        /// Go2Authenticate and its URL from StartSessionManagement, and it runs only after
        /// ProcessSessManagOK calls Start.
        /// </summary>
        private TkFONWISPrTicker m_cWlanAliveTicker;


	    /// <summary>
	    /// Logout calls this first, so the ticker stops before the logout request goes out on the
	    /// same session.
	    /// </summary>
	    public override WLANERRES StopAliveTicker()
		    {
		    return m_cWlanAliveTicker.Stop();
		    }

        /// <summary>
        /// Translates ticker events into provider signals. Navigation errors pass wParam on as the
        /// error, with 0 as the detail value. Internet errors are reported as NAVIGATE_NOTOK, with
        /// wParam as the detail value. The return value always equals wParam, including for unknown
        /// events, which signal nothing, because SignalTicketSentFromTicker returns its first
        /// argument unchanged.
        /// </summary>
        public override WLANERRES OnTickerEvent( WlanAliveTicker.TickerEvents.ETICKEVENTS eEvent, 
	                                                    WLANERRES    wParam, 
	                                                    long         lParam )
	        {
	        WLANERRES lRetError = WLANERRES.NONE;
	        bool bProcessed = false;

	        switch( eEvent )
		        {

		        case WlanAliveTicker.TickerEvents.ETICKEVENTS.Ticker_NavError: 
			        {
			        Trace(String.Format("ticket event: ETICKEVENTS.Ticker_NavError ({0}) lParam ({1})", wParam, lParam) );
			        SignalProviderTimerEvent( wParam, 0 );
			        break;
			        }
		        case WlanAliveTicker.TickerEvents.ETICKEVENTS.Ticker_InetError:
			        {
			        Trace(String.Format("ticket event: ETICKEVENTS.Ticker_InetError ({0}) lParam ({1})", wParam, lParam) );
			        SignalProviderTimerEvent( WLANERRES.NAVIGATE_NOTOK, (int)wParam );
			        break;
			        }
		        case WlanAliveTicker.TickerEvents.ETICKEVENTS.Ticket2Gateway_InetError:
			        {
			        Trace(String.Format("ticket event: ETICKEVENTS.Ticket2Gateway_InetError ({0}) lParam ({1})", wParam, lParam) );
			        SignalProviderTimerEvent( WLANERRES.NAVIGATE_NOTOK, (int)wParam );
			        break;
			        }
		        case WlanAliveTicker.TickerEvents.ETICKEVENTS.Ticket2Gateway_NavError: 
			        {
			        Trace(String.Format("ticket event: ETICKEVENTS.Ticket2Gateway_NavError ({0}) lParam ({1})", wParam, lParam) );
			        SignalProviderTimerEvent( wParam, 0 );
			        break;
			        }
		        case WlanAliveTicker.TickerEvents.ETICKEVENTS.Ticker_OnTimerResult:
			        {
			        Trace(String.Format("ticket event: ETICKEVENTS.Ticker_OnTimerResult ({0}) lParam ({1})", wParam, lParam) );
			        SignalProviderSessManagResult( wParam, lParam );
			        break;
			        }
        		
		        case WlanAliveTicker.TickerEvents.ETICKEVENTS.Ticket2Gateway_OnTimerResult:
			        {
			        lRetError = wParam;
			        Trace(String.Format("ticket event: Ticket2Gateway_OnTimerResult ({0}) lParam ({1})", wParam, lParam) );
			        lRetError = SignalTicketSentFromTicker( lRetError, lParam );
			        bProcessed = true;
			        break;
			        }

		        }

	        if( false == bProcessed )
		        {
		        lRetError = wParam;
		        }

	        return lRetError;
	        }

	    /// <summary>
	    /// Reports a gateway ticker result as a session-management result and hands the error back
	    /// unchanged.
	    /// </summary>
	    private WLANERRES SignalTicketSentFromTicker( WLANERRES lError, long lWinInetError )
		    {
		    SignalProviderSessManagResult( lError, lWinInetError );
		    return lError;
		    }


        /// <summary>
        /// just cached internally for context
        /// </summary>
        private string m_strStartUrl;
        /// <summary>
        /// just cached internally for context
        /// </summary>
        private string m_strLogoutUrl;

        /// <summary>
        /// Filled by GotoAuthRedir from an INITIAL_REDIRECTION reply carrying NOERROR, then passed
        /// to GetLoginAction in DoAuthenticate.
        /// </summary>
        private string m_strLoginURL;

        /// <summary>
        /// just cached internally for context
        /// </summary>
        private long m_dwProofOfLiveTimeout;


	    // member for authentication
        protected TkFONWISPrAuth m_cTkFONAuth;


	    /// <summary>
	    /// Stores the URLs and the timeout, and creates the session that every request of this
	    /// provider and its ticker shares. m_cTkFONAuth is not assigned at this point, so the
	    /// ticker receives its auth object later, through Go2Authenticate.
	    /// </summary>
	    public WPTkFONWISPr (	IProviderEvents providerEvents,
		                    WlanHotspotAuthentication hotspotAuth, 
		                    string strStartUrl, 
		                    string strLogoutUrl, 
		                    int dwProofOfLiveTimeout ) : base(providerEvents, hotspotAuth)
		    {
		    m_strStartUrl = strStartUrl;
		    m_strLogoutUrl = strLogoutUrl;
		    m_dwProofOfLiveTimeout = dwProofOfLiveTimeout;

		    m_session = new HttpSession();
		    m_cWlanAliveTicker = new TkFONWISPrTicker( m_session, m_cTkFONAuth );
		    _isPrematurelyAuthenticated = false;
		    }

	    /// <summary>
	    /// does this provider have an authentication mechanism to deliver
	    /// credential during authentication
	    /// </summary>
	    /// <returns></returns>
	    public override bool WithAuthentication()
		    {
		    return true;
		    }

        /// <summary>
        /// Must run before DoAuthenticate and the later steps. It creates the TkFONWISPrAuth object
        /// they all use, on the same session, and records the start URL as the target to
        /// authenticate against. err is never changed, so the result is always NONE.
        /// </summary>
        public override WLANERRES Go2Authenticate()
		    {
		    int err = (int)WLANERRES.NONE;
		    m_cTkFONAuth = new TkFONWISPrAuth( m_session );
    		
		    SetRedirectURL2DoAuthenticate( m_strStartUrl );
		    m_cWlanAliveTicker.SetTkFONWISPrAuth( m_cTkFONAuth );

		    return (WLANERRES)err;
		    }


	    public override WLANERRES DoAuthenticate( 
								    string  psecstrUser,
								    string  psecstrPwd,
								    string  psecstrWebUser,
								    string  psecstrWebPassword )			
		    {
		    WLANERRES lRetError = WLANERRES.NONE;

		    _isPrematurelyAuthenticated = false;
		    // Fetches the start URL. On failure, the internet error is read from the auth object
		    // and no login-finished signal is raised.
		    lRetError = GotoAuthRedir( GetRedirectURL2DoAuthenticate() );

		    if( WLANERRES.NONE != lRetError)
			    {
			    m_dwErrorFromInternet = m_cTkFONAuth.GetErrorFromInternet();
			    return lRetError;
			    }

            // GotoAuthRedir got a 200 reply, so the hotspot already knows the client. Login
            // finishes without sending credentials, and the connection is closed.
            if (_isPrematurelyAuthenticated)
                {
                
                lRetError = WLANERRES.NONE;

                _isPrematurelyAuthenticated = true;

                SignalLoginFinished(lRetError, _isPrematurelyAuthenticated);
                m_cTkFONAuth.CloseConnection();
                return lRetError;
                }

            // Asks for the login action at the URL taken from the initial redirection. Only a NONE
            // result here leads to a login-finished signal.
            lRetError = m_cTkFONAuth.GetLoginAction( m_strLoginURL );
		    if( WLANERRES.NONE == lRetError )
			    {
			    // When the login is already complete, no credentials are sent, and the flag is set
			    // for ProcessAuthenticateOK.
			    if( m_cTkFONAuth.IsLoginCompleted() )
				    {
				    lRetError = WLANERRES.NONE;
				    _isPrematurelyAuthenticated = true; 
				    }
			    else
				    {
				    _isPrematurelyAuthenticated = false;
    			
				    string dwWebStr;
                    dwWebStr = String.Format("auf <{0}> ", m_cTkFONAuth.AbortLoginURL);

                    SignalProviderProgressText( dwWebStr );
    				
				    // Until ProcessAuthenticateOK reads a logoff URL, Logout uses this abort URL.
				    // That is why Logout also accepts an ABORTLOGIN_REPLY.
				    m_strLogoutUrl = m_cTkFONAuth.AbortLoginURL;

				    // Only the web user and the web password are handed to the auth object.
				    m_cTkFONAuth.SetCredentials( psecstrWebUser, psecstrWebPassword );
				    lRetError = m_cTkFONAuth.Login();
				    }
    			
			    SignalLoginFinished( lRetError, _isPrematurelyAuthenticated );
			    m_cTkFONAuth.CloseConnection();
			    }
		    else
			    {
			    // When GetLoginAction fails, the internet error is copied and no login-finished
			    // signal is raised.
			    m_dwErrorFromInternet = m_cTkFONAuth.GetErrorFromInternet();
			    }

		    return lRetError;
		    }


	    /// <summary>
	    /// called from generic provider after login 
	    /// </summary>
	    /// <returns></returns>
	    public override WLANERRES ProcessAuthenticateOK()
		    {
		    // Follows the login result redirect. A 301, 302 or 303 reply is signalled as an HTTP
		    // redirection, and its body is still parsed. Any other reply returns NONE at once when
		    // the client was prematurely authenticated. An AUTHENTICATION_POLL reply sets the
		    // logout URL and maps LOGINSUCCESS to NONE, LOGINFAILED to TALVOZO_ACCESSNOTGRANTED
		    // and any other code to NAVIGATE_NOTOK. A body that does not parse leaves the result
		    // at NONE.
		    WLANERRES lRetError = WLANERRES.NONE;
		    HttpFile cHttpFile = null;

		    Trace( String.Format( "ProcessAuthenticateOK: navigate to ({0})", m_cTkFONAuth.GetLoginResRedirect() ) );
		    cHttpFile = m_session.Navigate( HttpRequest.HTTP_VERB.HTTP_VERB_GET, m_cTkFONAuth.GetLoginResRedirect(), false, 0, null, 60 );

		    // Failed navigation is mapped as follows: SecureChannelFailure gives
		    // PROVIDERHTTPSCERTEXPINVAL, TrustFailure gives PROVIDERHTTPSCERTINVALID, and any
		    // other web status gives UNEXP_NET_ERR. Logout and GotoAuthRedir use the same mapping.
		    if( cHttpFile.NavigateCode != 0 )
			    {
			    m_dwErrorFromInternet = cHttpFile.WebStatus;
			    Trace( String.Format( "ERR ProcessAuthenticateOK:: Error: ist {0}", m_dwErrorFromInternet ) );
			    Trace( String.Format( "NOTICE <{0}>", cHttpFile.WebExceptionStatusMessage ) );
			    lRetError = WLANERRES.UNEXP_NET_ERR;

			    if( WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet )
				    {
				    lRetError = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
				    }
			    else if( WebExceptionStatus.TrustFailure == m_dwErrorFromInternet )
				    {
				    lRetError = WLANERRES.PROVIDERHTTPSCERTINVALID;
				    }

			    return lRetError;
			    }

		    HttpStatusCode dwStatusCode = cHttpFile.QueryInfoStatusCode();

		    Trace( "NOTICE ProcessAuthenticateOK:: 2main status code is " + dwStatusCode.ToString() );

		    if( (HttpStatusCode.MovedPermanently == dwStatusCode) ||
			    (HttpStatusCode.Found == dwStatusCode) ||
			    (HttpStatusCode.SeeOther == dwStatusCode) )
			    {
			    string strLoginRes;
			    strLoginRes = cHttpFile.GetNewLocationOnRedirect();

			    // The redirect target is only signalled and traced. The request is not repeated to
			    // follow it, and the body of this reply is what gets parsed.
			    SignalHTTPRedirection( strLoginRes );

			    Trace( String.Format( "NOTICE ProcessAuthenticateOK: Login to <<{0}>>", strLoginRes ) );
			    }
		    else
			    {
                if (_isPrematurelyAuthenticated)
					{
					Trace( "ProcessAuthenticateOK:: prematurely Authenticated and inetavail ok here !!");
					lRetError = WLANERRES.NONE;
					return lRetError;	
					}
                else 
					{
				    Trace( "ERR ProcessAuthenticateOK:: navigate ok " );
					}
			    }


		    // A status other than 200 is only traced, and parsing goes on regardless.
		    if( HttpStatusCode.OK != dwStatusCode )
			    {
			    Trace( "WARNING ProcessAuthenticateOK:: 3main Error: Got status code " + dwStatusCode.ToString() );
			    }
		    string strResponse;
		    strResponse = cHttpFile.GetContent();

		    if( m_cTkFONAuth.ParseXMLContent( strResponse ) )
			    {
			    if( TkFONWISPrParser.EMESSAGETYPE.AUTHENTICATION_POLL == m_cTkFONAuth.MessageType )
				    {
				    m_strLogoutUrl = m_cTkFONAuth.LogoffURL;
    				
				    if( TkFONWISPrParser.ERESPONSECODE.LOGINSUCCESS ==  m_cTkFONAuth.ResponseCode )
					    {
					    lRetError = WLANERRES.NONE;
					    }
				    else if( TkFONWISPrParser.ERESPONSECODE.LOGINFAILED == m_cTkFONAuth.ResponseCode )
					    {
					    Trace( "ERR ProcessAuthenticateOK:: Error: message type redirection, resonse code not ok: " + m_cTkFONAuth.ResponseCode );
					    lRetError = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
					    }
				    else
					    {
					    Trace( "ERR ProcessAuthenticateOK:: Error: message type redirection, resonse code not ok: " + m_cTkFONAuth.ResponseCode );
					    lRetError = WLANERRES.NAVIGATE_NOTOK;
					    }
				    }
			    else
				    {
				    Trace( "ERR ProcessAuthenticateOK:: Error: message type, not ok: " + m_cTkFONAuth.MessageType );
				    lRetError = WLANERRES.NAVIGATE_NOTOK;
				    }
			    }
		    else
			    {
			    Trace( "ERR ProcessAuthenticateOK:: Error: unknown response : " + strResponse );
			    }

		    return lRetError;
		    }


        /// <summary>
        /// last step in scenario is logout
        /// </summary>
        /// <returns></returns>
        public override WLANERRES Logout()
		    {
		    // Navigates to whichever logout URL was stored last. That is the constructor value,
		    // the abort URL from GotoAuthRedir or DoAuthenticate, or the logoff URL from an
		    // AUTHENTICATION_POLL reply.
		    WLANERRES lRetError = WLANERRES.NONE;

		    StopAliveTicker();

		    string strLogout;
		    strLogout = m_strLogoutUrl;
   
		    HttpFile cHttpFile;
		    cHttpFile = m_session.Navigate( HttpRequest.HTTP_VERB.HTTP_VERB_GET, strLogout, false, 0, null, 60 );
		    if( cHttpFile.NavigateCode != 0 )
			    {
			    m_dwErrorFromInternet = cHttpFile.WebStatus;
			    Trace( String.Format( "ERR Logout:: Error: ist {0}", m_dwErrorFromInternet ) );
			    Trace( String.Format( "NOTICE <{0}>", cHttpFile.WebExceptionStatusMessage ) );
			    lRetError = WLANERRES.UNEXP_NET_ERR;

			    if( WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet )
				    {
				    lRetError = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
				    }
			    else if( WebExceptionStatus.TrustFailure == m_dwErrorFromInternet )
				    {
				    lRetError = WLANERRES.PROVIDERHTTPSCERTINVALID;
				    }

			    return lRetError;
			    }

		    HttpStatusCode dwStatusCode = cHttpFile.QueryInfoStatusCode();

		    Trace( "NOTICE Logout:: 2main status code is " + dwStatusCode.ToString() );

		    if( HttpStatusCode.OK == dwStatusCode )
			    {
			    Trace( "WARNING Logout:: 3main Error: Got status code " + dwStatusCode.ToString() );
			    }

		    string strResponse;
		    strResponse = cHttpFile.GetContent();

		    // Only 301, 302, 303 and 200 are accepted. For example, a 404 yields NAVIGATE_NOTOK
		    // without its body being parsed.
		    if( (dwStatusCode != HttpStatusCode.MovedPermanently)
			     && (dwStatusCode != HttpStatusCode.Found)
			     && (dwStatusCode != HttpStatusCode.SeeOther)
			     && (dwStatusCode != HttpStatusCode.OK) )
			    {
			    Trace( "ERR Logout:: Error: StatusCode: " + dwStatusCode.ToString() );
			    lRetError = WLANERRES.NAVIGATE_NOTOK;
			    }
		    else if( false == m_cTkFONAuth.ParseXMLContent( strResponse ) )
			    {
			    Trace( "ERR Logout:: Error: decoding data " );
			    lRetError = WLANERRES.NAVIGATE_NOTOK;
			    }
            // maybe already logged off
            else if (TkFONWISPrParser.EMESSAGETYPE.ABORTLOGIN_REPLY == m_cTkFONAuth.MessageType && TkFONWISPrParser.ERESPONSECODE.LOGOFF_SUCCESS == m_cTkFONAuth.ResponseCode)
                {
                // Covers a logout sent to the abort URL, where a LOGOFF_SUCCESS reply in an
                // abort-login message also counts as logged off.
                lRetError = WLANERRES.NONE;
                }
		    else if( TkFONWISPrParser.EMESSAGETYPE.LOGOFF_NOTIFICATION == m_cTkFONAuth.MessageType )
			    {
			    if( TkFONWISPrParser.ERESPONSECODE.LOGOFF_SUCCESS == m_cTkFONAuth.ResponseCode )
				    {
				    lRetError = WLANERRES.NONE;
				    }
			    else
				    {
				    Trace( "ERR Logout:: Error: message type redirection, resonse code not ok: %ld" + m_cTkFONAuth.ResponseCode );
				    lRetError = WLANERRES.STILLCONNECTED;
				    }
			    }
		    else
			    {
			    Trace( "ERR Logout:: Error: message type " );
			    lRetError = WLANERRES.NAVIGATE_NOTOK;
			    }

		    return lRetError;
		    }

	    public override WLANERRES GetAuthenticateError( out string strErr)
		    {
		    strErr = "";

		    WLANERRES lRetError = WLANERRES.NONE;
		    // Takes both the error code and its text from the auth object, so it needs
		    // Go2Authenticate to have run first.
		    lRetError = m_cTkFONAuth.GetAuthenticateError( out strErr );

		    return lRetError;
		    }

	    /// <summary>
	    /// Points the ticker at the login result redirect and at once signals session management as
	    /// successful, with detail 0. The ticker does not start until ProcessSessManagOK.
	    /// </summary>
	    public override WLANERRES StartSessionManagement()
		    {
		    WLANERRES cError = WLANERRES.NONE;
		    
		    m_cWlanAliveTicker.SetTickerURL(  m_cTkFONAuth.GetLoginResRedirect() ) ;

		    // special with TkFONWISPr
		    SignalProviderSessManagResult( cError, 0 );

		    return cError;
		    }


        public override WLANERRES ProcessSessManagOK()
		    {
		    WLANERRES cError = WLANERRES.NONE;
		    // Passes this provider as the ticker's event sink, so ticker events arrive in
		    // OnTickerEvent, together with the proof-of-live timeout stored by the constructor.
		    cError = m_cWlanAliveTicker.Start( this, m_dwProofOfLiveTimeout );
    		
		    return cError;
		    }



        /// <summary>
        /// Navigates to the start URL and classifies the reply. Only a 302 body is parsed, and this
        /// is where the login URL and the first logout URL come from.
        /// </summary>
        private WLANERRES GotoAuthRedir(string strURL)
            {
            WLANERRES lRetError = WLANERRES.NONE;

            Trace(String.Format("GotoAuthRedir: navigate to ({0})", strURL));
            HttpFile cHttpFile = m_session.Navigate(HttpRequest.HTTP_VERB.HTTP_VERB_GET, strURL, false, 0, null, 60);
            if (cHttpFile.NavigateCode != 0)
                {
                m_dwErrorFromInternet = cHttpFile.WebStatus;
                lRetError = WLANERRES.UNEXP_NET_ERR;
                Trace(String.Format("ERR GotoAuthRedir:: Error: ist {0}", m_dwErrorFromInternet));
                Trace(String.Format("NOTICE <{0}>", cHttpFile.WebExceptionStatusMessage));

                if (WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                    {
                    lRetError = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                    }
                else if (WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                    {
                    lRetError = WLANERRES.PROVIDERHTTPSCERTINVALID;
                    }

                return lRetError;
                }

            HttpStatusCode dwStatusCode = cHttpFile.QueryInfoStatusCode();

            // A 302 is the expected reply. A 200 marks the client as already authenticated and
            // returns NONE. Any other status, including 301 and 303, gives NAVIGATE_NOTOK.
            switch (dwStatusCode)
                {
                case HttpStatusCode.Found:
                    {
                    // fine, we expect this by the specs
                    break;
                    }

                case HttpStatusCode.OK:
                    {
                    // we are probably already logged in, this happens, if we try to close a session that was lost and the hot spot is still
                    // still considering us as logged in and we still get a logout URL when using the logout page received at the buginning of the session
                    // request
                    Trace("WARNING GotoAuthRedir:: LOGINSUCCESS, because hotspot knows us already as authenticated, maybe from the last login some seconds ago");
                    _isPrematurelyAuthenticated = true;
                    break;
                    }

                default:
                    {
                    Trace(String.Format("WARNING  GotoAuthRedir:: main Error: Got status code {0} {1} redirection was expected", System.Convert.ToInt32(dwStatusCode), dwStatusCode.ToString()));
                    lRetError = WLANERRES.NAVIGATE_NOTOK;
                    break;
                    }
                }

            // A 302 body must be a parsable INITIAL_REDIRECTION message with NOERROR, and then the
            // login and abort URLs are stored. An empty body, a parse failure, another message
            // type or another response code gives PARSING.
            if (HttpStatusCode.Found == dwStatusCode)
                {
                string strResponse;
                strResponse = cHttpFile.GetContent();

                if (String.IsNullOrEmpty(strResponse))
                    {
                    Trace("WARNING GotoAuthRedir:: main Error: no response data");
                    lRetError = WLANERRES.PARSING;
                    }
                else if (m_cTkFONAuth.ParseXMLContent(strResponse))
                    {
                    if (TkFONWISPrParser.EMESSAGETYPE.INITIAL_REDIRECTION == m_cTkFONAuth.MessageType)
                        {
                        if (TkFONWISPrParser.ERESPONSECODE.NOERROR == m_cTkFONAuth.ResponseCode)
                            {
                            m_strLoginURL = m_cTkFONAuth.LoginURL;
                            m_strLogoutUrl = m_cTkFONAuth.AbortLoginURL;
                            lRetError = WLANERRES.NONE;
                            }
                        else
                            {
                            Trace(" ERR GotoAuthRedir:: Error: message type redirection, resonse code not ok: " + m_cTkFONAuth.ResponseCode);
                            lRetError = WLANERRES.PARSING;
                            }
                        }
                    else
                        {
                        Trace("ERR GotoAuthRedir:: Error: message type ");
                        lRetError = WLANERRES.PARSING;
                        }
                    }
                else
                    {
                    Trace("ERR GotoAuthRedir:: Error: decoding data ");
                    lRetError = WLANERRES.PARSING;
                    }
                }

            return lRetError;
            }



        /// <summary>
        /// Calls to this method are compiled only where TRACE_ON is defined, which the directive at
        /// the top of this file does. Each line is written with a fixed prefix.
        /// </summary>
        [Conditional("TRACE_ON")]
        private void Trace(string str)
		    {
		    Fendavel.MSystemHlp.OutputHelper.WriteLine("TMH-WISPr: " + str);
		    }


        }

    }
