/*
 * Drives a hotspot login over HTTP and keeps the session alive afterwards. All requests go through
 * one HttpSession, which the auth object and the keep-alive ticker also use. Calls are expected in
 * this order: Go2Authenticate, DoAuthenticate, ProcessAuthenticateOK, StartSessionManagement,
 * ProcessSessManagOK, and finally Logout. Each step reads state the one before it set: the
 * redirect URL, the auth object, the prematurely-authenticated flag and the logout URL. While the
 * session is up, the ticker reports back through OnTickerEvent, which turns each event into a
 * provider signal.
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
    /// <summary>
    /// Hotspot provider for the smart-client login flow. Unlike the other provider it starts
    /// directly with the login action on the start URL and posts again when the login result page
    /// redirects.
    /// </summary>
    class WPTalvoZoWISPr : WLanProvider
        {
        /// <summary>
        /// Set to true only when DoAuthenticate finds the login already completed, and set to false
        /// when it goes on to send credentials. It is written only when GetLoginAction succeeds.
        /// ProcessAuthenticateOK reads it to return NONE when the login result page does not
        /// redirect.
        /// </summary>
        private bool _isPrematurelyAuthenticated; 

        /// <summary>
        /// Built once in the constructor. It gets the auth object in Go2Authenticate and its URL in
        /// StartSessionManagement. It is started in ProcessSessManagOK and stopped by
        /// StopAliveTicker, which Logout calls.
        /// </summary>
        private TalvoZoWISPrTicker m_cWlanAliveTicker;


		/// <summary>
		/// Returns whatever the ticker's Stop reports. Logout calls this before its logout request,
		/// so no tick runs while the session is being closed.
		/// </summary>
		public override WLANERRES StopAliveTicker()
			{
			return m_cWlanAliveTicker.Stop();
			}

        /// <summary>
        /// Every path returns wParam. Unhandled events fall through to the bProcessed check.
        /// Ticket2Gateway_OnTimerResult returns SignalTicketSentFromTicker's result, and that
        /// method hands back its first argument unchanged. For example, a call with NONE returns
        /// NONE.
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
			        // Both nav-error events pass the ticker's code through as-is, with 0 as the
			        // second argument.
			        Trace(String.Format("ticket event: ETICKEVENTS.Ticker_NavError ({0}) lParam ({1})", wParam, lParam) );
			        SignalProviderTimerEvent( wParam, 0 );
			        break;
			        }
		        case WlanAliveTicker.TickerEvents.ETICKEVENTS.Ticker_InetError:
			        {
			        Trace(String.Format("ticket event: ETICKEVENTS.Ticker_InetError ({0}) lParam ({1})", wParam, lParam) );
			        // Both inet-error events report NAVIGATE_NOTOK and move the raw ticker code,
			        // cast to int, into the second argument.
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
			        // A plain ticker result is reported as a session management result, with
			        // lParam passed along unchanged.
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
        /// Reports the result as a session management result, with lWinInetError as the second
        /// argument, and returns lError so OnTickerEvent can pass it on.
        /// </summary>
        private WLANERRES SignalTicketSentFromTicker( WLANERRES lError, long lWinInetError )
	        {
	        SignalProviderSessManagResult( lError, lWinInetError );
	        return lError;
	        }



        // just cached internally for context
        private string m_strStartUrl;
        // just cached internally for context
        private string m_strLogoutUrl;
        // just cached internally for context
        private long m_dwProofOfLiveTimeout;

    
	    // member for authentication
		protected TalvoZoWISPrAuth m_cTalvoZoAuth;

		/// <summary>
		/// The int timeout is widened into the long field unchanged. Only the session and the
		/// ticker are created here; the auth object waits for Go2Authenticate.
		/// </summary>
		public WPTalvoZoWISPr (	IProviderEvents providerEvents,
			                    WlanHotspotAuthentication hotspotAuth, 
			                    string strStartUrl, 
			                    string strLogoutUrl, 
			                    int dwProofOfLiveTimeout ) : base(providerEvents, hotspotAuth)
		    {
		    m_strStartUrl = strStartUrl;
		    m_strLogoutUrl = strLogoutUrl;
		    m_dwProofOfLiveTimeout = dwProofOfLiveTimeout;
    		
		    // The session must exist before the ticker is built on the next line, because the
		    // ticker is given this same session.
		    m_session = new HttpSession();
		    // The ticker is created while m_cTalvoZoAuth is still null; Go2Authenticate later
		    // passes it the real auth object.
		    m_cWlanAliveTicker = new TalvoZoWISPrTicker ( m_session, m_cTalvoZoAuth );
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
        /// Always returns NONE. DoAuthenticate depends on both effects: the redirect URL pointing
        /// at the start URL, and a fresh auth object.
        /// </summary>
        public override WLANERRES Go2Authenticate()
		    {
		    SetRedirectURL2DoAuthenticate( m_strStartUrl ) ;
		    // Each call replaces the auth object, so parser state from an earlier attempt is not
		    // reused. The ticker is handed the new object straight away.
		    m_cTalvoZoAuth = new TalvoZoWISPrAuth( m_session );
		    m_cWlanAliveTicker.SetTalvoZoWISPrAuth( m_cTalvoZoAuth );

		    return WLANERRES.NONE;
		    }


        /// <summary>
        /// The login action is read straight from the redirect URL set in Go2Authenticate, so
        /// Go2Authenticate must run first. Only the web user and password are sent.
        /// </summary>
        public override WLANERRES DoAuthenticate( 
								    string  psecstrUser,
								    string  psecstrPwd,
								    string  psecstrWebUser,
								    string  psecstrWebPassword ) 
		    {
		    WLANERRES lRetError = WLANERRES.NONE;
		    // If this step fails, no login-finished signal is sent and the connection is not
		    // closed. Only the internet error is copied from the auth object, and the failure code
		    // is returned.
		    lRetError = m_cTalvoZoAuth.GetLoginAction( GetRedirectURL2DoAuthenticate() );

		    if( WLANERRES.NONE == lRetError)
			    {
			    // An already-completed login skips the progress text and the credential post. NONE
			    // and the flag set to true are then what SignalLoginFinished reports.
			    if( m_cTalvoZoAuth.IsLoginCompleted() )
				    {
				    lRetError = WLANERRES.NONE;
				    _isPrematurelyAuthenticated = true; 
				    }
			    else
				    {
				    _isPrematurelyAuthenticated = false;
    			
				    string dwWebStr;
                    // The progress text shows the access location and location name reported by
                    // the hotspot.
                    dwWebStr = String.Format("auf <{0}> in <{1}>", m_cTalvoZoAuth.GetAccessLocation(), m_cTalvoZoAuth.GetLocationName());
    				
				    SignalProviderProgressText( dwWebStr );
    				
				    // Credentials must be set before Login, which sends them. psecstrUser and
				    // psecstrPwd are never used.
				    m_cTalvoZoAuth.SetCredentials( psecstrWebUser, psecstrWebPassword );
				    lRetError = m_cTalvoZoAuth.Login();
				    }
    			
			    // Login finished is signalled and the connection closed for both a completed and a
			    // failed login.
			    SignalLoginFinished( lRetError, _isPrematurelyAuthenticated );
			    m_cTalvoZoAuth.CloseConnection();
			    }
		    else
                {
			    // Kept so callers can see the underlying transport status after a failed
			    // login-action request.
			    m_dwErrorFromInternet = m_cTalvoZoAuth.GetErrorFromInternet();
                }

		    return lRetError;
		    }

	    /// <summary>
	    /// called from generic provider after login completed and after
	    /// IPAddress has been set according to the allocated IP address
	    /// </summary>
	    /// <returns></returns>
	    public override WLANERRES ProcessAuthenticateOK()
		    {
		    WLANERRES lRetError = WLANERRES.NONE;
		    HttpFile cHttpFile;

		    // Reads the login result redirect from the auth object after Login. This method
		    // therefore needs DoAuthenticate to have run first.
		    Trace( String.Format( "navigate to ({0})", m_cTalvoZoAuth.GetLoginResRedirect() ) );
		    // This provider uses 30 second timeouts for navigation.
		    cHttpFile = m_session.Navigate( HttpRequest.HTTP_VERB.HTTP_VERB_GET, m_cTalvoZoAuth.GetLoginResRedirect(), false, 0, null, 30 );

		    // A nonzero NavigateCode means the request itself failed. The web status is mapped as
		    // follows: SecureChannelFailure gives PROVIDERHTTPSCERTEXPINVAL, TrustFailure gives
		    // PROVIDERHTTPSCERTINVALID, and anything else gives UNEXP_NET_ERR. Logout and the POST
		    // below use the same mapping.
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

		    // Only 301, 302 and 303 are followed, using a POST. Any other status, 200 included,
		    // uses this GET's own body, unless the prematurely-authenticated flag ends the method
		    // early.
		    if( (HttpStatusCode.MovedPermanently == dwStatusCode) ||
			    (HttpStatusCode.Found == dwStatusCode) ||
			    ( HttpStatusCode.SeeOther == dwStatusCode) )
			    {
			    string strLoginRes;
			    strLoginRes = cHttpFile.GetNewLocationOnRedirect();

			    SignalHTTPRedirection( strLoginRes );

			    Trace( String.Format( "NOTICE ProcessAuthenticateOK: Login to <<{0}>>", strLoginRes ) );

			    // The redirect target is split at its first '?' and the query is sent as the POST
			    // body. Substring ends just before the '?', so for "a/b?x=1" the URL
			    // becomes "a/b" and the body "x=1".
			    string paramstr = null;

			    int second_question_mark;
			    // The '?' search starts at index 0, so it finds the first '?'. With no '?',
			    // paramstr stays null and the whole URL is posted with no body.
			    second_question_mark = strLoginRes.IndexOf('?', 0);
			    if (-1 != second_question_mark)
				    {
				    paramstr = strLoginRes.Substring(second_question_mark + 1);
				    strLoginRes = strLoginRes.Substring(0, second_question_mark );
				    }

			    Trace( String.Format( "navigate to ({0})({1})", strLoginRes, paramstr ) );
			    // Uses the same 30 second timeout as the GET. Only cHttpFile is replaced, so the
			    // code below reads the POST response.
			    cHttpFile =  m_session.Navigate( HttpRequest.HTTP_VERB.HTTP_VERB_POST, strLoginRes, false, 1, paramstr, 30 );
			    if( cHttpFile.NavigateCode != 0 )
				    {
				    m_dwErrorFromInternet = cHttpFile.WebStatus;
				    Trace( String.Format( "ERR ProcessAuthenticateOK:3: Error: ist {0}", m_dwErrorFromInternet ) );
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

			    // After the POST, the status and body used below come from the POST response, not
			    // from the redirect.
			    dwStatusCode = cHttpFile.QueryInfoStatusCode();
			    Trace( "NOTICE ProcessAuthenticateOK:: 3main Status Code is " + dwStatusCode.ToString() );

			    string cHttpRefresh;
			    cHttpRefresh = cHttpFile.GetRefresh();
                
                }
		    else
			    {
                // A non-redirect reply after an already-completed login counts as success. The
                // body is not parsed and the logout URL is not replaced.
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

		    // A status other than 200 only produces a trace; the body is still read and parsed.
		    if( HttpStatusCode.OK != dwStatusCode )
			    {
			    Trace( "WARNING ProcessAuthenticateOK:: 3main Error: Got status code " + dwStatusCode.ToString() );
			    }
		    string strResponse;
		    strResponse = cHttpFile.GetContent();

		    // Only an authentication notification carries the login result; it also replaces the
		    // logout URL with the logoff URL from the reply.
		    if( m_cTalvoZoAuth.ParseXMLContent( strResponse ) )
			    {
			    if( TalvoZoWISPrParser.EMESSAGETYPE.AUTHENTICATION_NOTIFICATION == m_cTalvoZoAuth.GetMessageType() )
				    {
				    m_strLogoutUrl = m_cTalvoZoAuth.GetLogoffURL();

				    // LOGINSUCCESS maps to NONE and LOGINFAILED to TALVOZO_ACCESSNOTGRANTED. Any
				    // other response code maps to NAVIGATE_NOTOK. The logoff URL has already been
				    // stored in every one of these cases.
				    if( TalvoZoWISPrParser.ERESPONSECODE.LOGINSUCCESS ==  m_cTalvoZoAuth.GetResponseCode() )
					    {
					    lRetError = WLANERRES.NONE;
					    }
				    else if( TalvoZoWISPrParser.ERESPONSECODE.LOGINFAILED == m_cTalvoZoAuth.GetResponseCode() )
					    {
					    Trace( "ERR ProcessAuthenticateOK:: Error: message type redirection, resonse code not ok: " + m_cTalvoZoAuth.GetResponseCode() );
					    lRetError = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
					    }
				    else
					    {
					    Trace( "ERR ProcessAuthenticateOK:: Error: message type redirection, resonse code not ok: " + m_cTalvoZoAuth.GetResponseCode() );
					    lRetError = WLANERRES.NAVIGATE_NOTOK;
					    }
				    }
			    else
				    {
				    Trace( "ERR ProcessAuthenticateOK:: Error: message type, not ok: " + m_cTalvoZoAuth.GetMessageType() );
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
        /// last step in the scenario is logout
        /// </summary>
        /// <returns></returns>
        public override WLANERRES Logout()
		    {
		    WLANERRES lRetError = WLANERRES.NONE;

		    // The ticker is stopped even when the logout request later fails.
		    StopAliveTicker();

		    string strLogout;
		    // This is the constructor's logout URL, unless ProcessAuthenticateOK replaced it with
		    // the logoff URL from an authentication notification.
		    strLogout = m_strLogoutUrl;

		    HttpFile cHttpFile;
		    cHttpFile = m_session.Navigate( HttpRequest.HTTP_VERB.HTTP_VERB_GET, strLogout, false, 0, null, 30 );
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

		    // Redirects and 200 are both accepted; any other status fails without the body being
		    // parsed.
		    if( (dwStatusCode != HttpStatusCode.MovedPermanently)
			     && (dwStatusCode != HttpStatusCode.Found)
			     && (dwStatusCode != HttpStatusCode.SeeOther)
			     && (dwStatusCode != HttpStatusCode.OK) )
			    {
			    Trace( "ERR Logout:: Error: StatusCode: " + dwStatusCode.ToString() );
			    lRetError = WLANERRES.NAVIGATE_NOTOK;
			    }
		    else if( false == m_cTalvoZoAuth.ParseXMLContent( strResponse ) )
			    {
			    Trace( "ERR Logout:: Error: decoding data " );
			    lRetError = WLANERRES.NAVIGATE_NOTOK;
			    }
		    else if( TalvoZoWISPrParser.EMESSAGETYPE.LOGOFF_NOTIFICATION == m_cTalvoZoAuth.GetMessageType() )
			    {
			    if( TalvoZoWISPrParser.ERESPONSECODE.LOGOFF_SUCCESS == m_cTalvoZoAuth.GetResponseCode() )
				    {
				    lRetError = WLANERRES.NONE;
				    }
			    else
				    {
				    Trace( "ERR Logout:: Error: message type redirection, resonse code not ok: %ld" + m_cTalvoZoAuth.GetResponseCode() );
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

	    /// <summary>
	    /// strErr is set first because an out parameter must be assigned. The auth object's call
	    /// then overwrites it. This needs Go2Authenticate to have created m_cTalvoZoAuth.
	    /// </summary>
	    public override WLANERRES GetAuthenticateError( out string strErr)
		    {
		    strErr = "";

		    WLANERRES lRetError = WLANERRES.NONE;
		    lRetError = m_cTalvoZoAuth.GetAuthenticateError( out strErr );

		    return lRetError;
		    }

	    /// <summary>
	    /// NONE is both signalled and returned, so session management counts as started before the
	    /// ticker runs.
	    /// </summary>
	    public override WLANERRES StartSessionManagement()
		    {
		    WLANERRES cError = WLANERRES.NONE;
		    
		    // The ticker polls the login result redirect; success is reported at once, and the
		    // ticker starts in ProcessSessManagOK.
		    m_cWlanAliveTicker.SetTickerURL(  m_cTalvoZoAuth.GetLoginResRedirect() ) ;

		    // special with TalvoZoWISPr
		    SignalProviderSessManagResult( cError, 0 );

		    return cError;
		    }


	    /// <summary>
	    /// Passing this makes OnTickerEvent the ticker's event sink. m_dwProofOfLiveTimeout is
	    /// passed on unchanged, and the ticker uses the URL set in StartSessionManagement.
	    /// </summary>
	    public override WLANERRES ProcessSessManagOK()
		    {
		    WLANERRES cError = WLANERRES.NONE;
		    cError = m_cWlanAliveTicker.Start( this, m_dwProofOfLiveTimeout );
    		
		    return cError;
		    }

	    /// <summary>
	    /// The Conditional attribute removes calls unless TRACE_ON is defined, which this file does
	    /// at its top. Every line is written with the "TMH-WISPr: " prefix.
	    /// </summary>
	    [Conditional("TRACE_ON")]
	        private void Trace(string str)
            {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("TMH-WISPr: " + str);
            }


        }
    }
