/*
 * Polls a router's web interface for a dial plugin. InitialCheck and OnlineCheck both call
 * getInfoFromRouter, which reads HTML pages line by line through the WebUIHost into a list and
 * hands lines with known markers to the gather helpers. The helpers share that list and the
 * caller's index by ref, so lines they consume are not rescanned. They write what they find into
 * inherited fields such as connection status, WAN address, firmware and bit rates. The full check
 * first reads Wan_Inet.html for a provider flag, while the online check reads only the connection
 * page, and any exception during parsing goes to the base errorHandler.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;

namespace Fendavel.RtrAgent
{
	public sealed class CW900Dial	:	CSpeedPortDial, IDisposable	{

		/// <summary>
		/// Creates an instance of Dial Plugin
		/// </summary>
		/// <param name="host">The WebUI interface</param>
		public CW900Dial( WebUIHost host )	:	base( host )	{

			// Starting state until the first check: not the provider, WAN down, status unknown.
			m_bIsObleNorProvider	=	false;
			m_bIsWANConnected		=	false;
			m_eInetStatus			=	EINETSTATE.UNKNOWN;
		}

		private void
		reset (){	}

		/// <summary>
		/// Obtains the basic informat and ADSL connection status
		/// </summary>
		/// <param name="strRouterAddr">The router IP address with port number</param>
		public override int
		InitialCheck( string strRouterAddr ){	return	getInfoFromRouter( strRouterAddr, true );	}

		/// <summary>
		/// Obtains the ADSL connection status
		/// </summary>
		/// <param name="strRouterAddr">The router IP address with port mnumber</param>
		public override int 
		OnlineCheck(  string strRouterAddr ){	return	getInfoFromRouter( strRouterAddr, false );	}

		/// <summary>
		/// Returns 0 after the pages are parsed, 304 when the full scan finds an AutoscusFW line
		/// without pstn_login.html, or the errorHandler result on any exception. In the 304 and
		/// error cases the exit trace line is not written.
		/// </summary>
		private int
		getInfoFromRouter( string strRouterIpAddr, bool bFullScanPage ){
			string strLine;
			ArrayList aliWanInetHtml;
			string strUrl;
			int nLoop;
			int nPos;
			int nLoop2, nLoop4;

			Ouput.WriteLine( string.Format( "({0})->", new StackTrace().GetFrame(0).GetMethod().Name ) );

			try	{

				if( bFullScanPage ){

					strUrl					=	string.Concat( strRouterIpAddr, @"/Wan_Inet.html" );
					var reader1				=	m_WebUIHost.getWebPage( strUrl );
					aliWanInetHtml			=	new ArrayList( 100 );

					while( null != ( strLine = reader1.ReadLine() ) )	aliWanInetHtml.Add( strLine );

					// nLoop is advanced before each line is handled, so a gather helper receives
					// the index of the line after the matched one and may move it further. Lines
					// under two characters, or with '/' in either of the first two positions, are
					// skipped.
					for( nLoop = 0; nLoop < aliWanInetHtml.Count; ){

						nLoop4					=	nLoop;
						nLoop++;
						if( null == ( strLine = aliWanInetHtml[ nLoop4 ] as string ) )	break;
						if( 2 > strLine.Length )	continue;
						if( '/' == strLine[0] )	continue;
						if( '/' == strLine[1] )	continue;
						if( -1 != ( nPos = strLine.IndexOf( @"@oblenor(" ) ) ){
							gatherObleNorForCw900( strLine, nPos );
						}
						else if( -1 != ( nPos = strLine.IndexOf( @"AutoscusFW" ) ) ){
							// This early return skips the connection page, so the status fields
							// keep the values from any earlier call.
							if( -1 == strLine.IndexOf( "pstn_login.html" ) ){
								return	304; // 304: Not Modified
							}
						}
					}
				}

				//i	Obtains WAN connection status second
				strUrl					=	String.Concat( strRouterIpAddr, @"/Wan_Inet_Connect.html" );
				var reader2				=	m_WebUIHost.getWebPage( strUrl );
				aliWanInetHtml			=	new ArrayList( 100 );

				while( null != ( strLine = reader2.ReadLine() ) )	aliWanInetHtml.Add( strLine );

				// Reset before each scan so that a page with no recognised status leaves UNKNOWN
				// rather than the previous result.
				m_eInetStatus			=	EINETSTATE.UNKNOWN;
				for( nLoop = 0; nLoop < aliWanInetHtml.Count; ){

					nLoop2					=	nLoop;
					nLoop++;
					if( null == ( strLine = aliWanInetHtml[ nLoop2 ] as string ) )	break;
					if( 2 > strLine.Length )	continue;
					if( '/' == strLine[0] )	continue;
					if( '/' == strLine[1] )	continue;

					// The Connection Status marker is honoured only on a full scan. On each line
					// the first marker in this chain that matches wins, and the later branches are
					// not tried.
					if( bFullScanPage && (-1 != ( nPos = strLine.IndexOf( "<FONT (face=\'arial\' color=\'#003399\' size=\'2\')>Connection Status</FONT>" ) )) ){
						gatherWanInetDataCw900( aliWanInetHtml, ref nLoop, strLine );
					}
					else if( -1 != ( nPos = strLine.IndexOf( "<b>WAN Information</b>" ) ) ){
						gatherAdslStatusCw900( aliWanInetHtml, ref nLoop, strLine );
					}
					else if( -1 != ( nPos = strLine.IndexOf( "(class=\"colheader_lefttext\")" ) ) ){
						gatherWanStatusCw900( aliWanInetHtml, ref nLoop, strLine );
					}
					else if( -1 != ( nPos = strLine.IndexOf( "(class=\"member_lefttext\")" ) ) ){
						gatherWanStatusCw900( aliWanInetHtml, ref nLoop, strLine );
					}
					else if( -1 != ( nPos = strLine.IndexOf( "Product(" ) ) ){
						gatherWanIpAddrCw900( aliWanInetHtml, ref nLoop, strLine, nPos );
					}
					else if( -1 != ( nPos = strLine.IndexOf( "<FONT(face=\'sans-serif\' color=\'#000000\')>" ) ) ){
						gatherBitRatesCw900( aliWanInetHtml, ref nLoop, strLine, nPos );
					}
				}
			}
			catch( Exception e )	{

				return	base.errorHandler( e );
			}

			Ouput.WriteLine( string.Format( "({0})<-", new StackTrace().GetFrame(0).GetMethod().Name ) );
			return	0;
		}

		/// <summary>
		/// Each block runs only when its marker is on the matched line itself, and each consumes
		/// following lines through the shared index. An index past the end of the list throws to
		/// the caller's catch.
		/// </summary>
		private int
		gatherWanInetDataCw900( ArrayList aliWanInetHtml, ref int nLoop, string strLine ){
			string str, str1;
			string strLine1;
			int nPos, nPos1;

			if( -1 != ( nPos = strLine.IndexOf( "WAN Information</td>" ) ) ){

				str						=	aliWanInetHtml[ nLoop++ ] as string;
				if( null != str
				&&	-1 != ( nPos = str.IndexOf( "value=\"" ) ) ){
					nPos					+=	4;
					if( -1 != ( nPos1 = str.IndexOf( "\"/>", nPos ) ) ){
						str1					=	str.Substring( nPos, nPos1 - nPos );
						m_strFirmware			=	str1;
						Ouput.WriteLine( string.Format( "External device information-(F/W):{0}", str1 ) );
					}
				}
			}

			if( -1 != ( nPos = strLine.IndexOf( "<span id=\"elFWVERN\">", 0 ) )
			&&	aliWanInetHtml[ nLoop++ ] is string ){
				strLine1					=	aliWanInetHtml[ nLoop++ ] as string;
				if( null != strLine1
				&&	-1 != ( nPos = strLine1.IndexOf( "(value=)" ) ) ){
					nPos						+=	19;
					if( -1 != ( nPos1 = strLine1.IndexOf( "\" />", nPos ) ) ){
						m_strFirmware				=	strLine1.Substring( nPos, nPos1 - nPos );
						// Keeps only the text before the first underscore, so 1.2.3_ab becomes
						// 1.2.3.
						if( -1 != ( nPos = m_strFirmware.IndexOf( "_" ) ) ){
							m_strFirmware				=	m_strFirmware.Substring( 0, nPos );
						}
					}
				}
			}

			return	1;
		}

		private int
		gatherAdslStatusCw900( ArrayList aliWanInetHtml, ref int nLoop, string strLine ){
			string strLine1;
			int nPos;

			// The first following line is only type-checked and skipped, and the one after it is
			// searched for the status code.
			if( aliWanInetHtml[ nLoop++ ] is string ){
				strLine1					=	aliWanInetHtml[ nLoop++ ] as string;
				if( null != strLine1
				&&	-1 != ( nPos = strLine1.IndexOf( "value=\"" ) ) ){
					var str2				=	strLine1.Substring( nPos + 5, 1 );
					// Codes 4 and above 5 match no case and leave the status unchanged. A
					// non-numeric slice makes Convert.ToInt32 throw to the caller's catch.
					switch( Convert.ToInt32( str2 ) ){
						case	0	:	m_eInetStatus			=	EINETSTATE.NOACCESSDATA;	break;
						case	1	:	m_eInetStatus			=	EINETSTATE.NOACCESSDATA;	break;
						case	2	:	m_eInetStatus			=	EINETSTATE.NODSLACCESS;		break;
						case	3	:	m_eInetStatus			=	EINETSTATE.INETOFFLINE;		break;
						case	5	:	m_eInetStatus			=	EINETSTATE.INETCONNECTED;	break;
					}
				}
			}

			return	1;
		}

		private int
		gatherWanStatusCw900( ArrayList aliWanInetHtml, ref int nLoop, string strLine ){
			string str;
			int nPos, nPos1;
			// Eleven lines are read in total: the counter runs from 4 down to -7, and the do-while
			// stops once it is below -6. The first four lines are skipped by the 0 <= nLoopCnt
			// test, and skipped short or comment lines still use up the count.
			var nLoopCnt	=	4;

			m_bIsWANConnected		=	false;
			do	{
				str						=	aliWanInetHtml[ nLoop++ ] as string;
				nLoopCnt--;
				if( 2 > str.Length )	continue;
				if( '/' == str[0] )	continue;
				if( '/' == str[1] )	continue;
				if( 0 <= nLoopCnt )	continue;

				// The first status phrase found returns at once and leaves m_bIsWANConnected
				// false. Only an address line sets it true, and a later address line overwrites an
				// earlier one.
				if( -1 != str.IndexOf( "No access, Retraining" ) ){
					m_eInetStatus			=	EINETSTATE.NODSLACCESS;
					return	1;
				}
				if( -1 != str.IndexOf( "Synching" ) ){
					m_eInetStatus			=	EINETSTATE.NODSLACCESS;
					return	1;
				}
				if( -1 != str.IndexOf( "PPP negotiating" ) ){
					m_eInetStatus			=	EINETSTATE.INETOFFLINE;
					return	1;
				}
				if( -1 != str.IndexOf( "No access, Modem not ready", 0 ) ){
					m_eInetStatus			=	EINETSTATE.NOACCESSDATA;
					return	1;
				}
				if( -1 == ( nPos = str.IndexOf( "WAN IP Address:" ) ) )	continue;

				m_bIsWANConnected		=	true;
				nPos					+=	7;
				if( -1 != ( nPos1 = str.IndexOf( "\"/>", nPos ) ) )
					m_strWANIpAddr			=	str.Substring( nPos, nPos1 - nPos );
				else
					m_strWANIpAddr			=	str.Substring( nPos );
			}
			while( 0 <= nLoopCnt + 6 );

			return	1;
		}

		private int
		gatherWanIpAddrCw900( ArrayList aliWanInetHtml, ref int nLoop, string strLine, int nPos ){
			string str;
			int nPos1;
			// Lines are examined from the third one read onward, and the loop breaks once the
			// counter falls below -4, so at most seven lines are read. A non-string entry ends the
			// loop early.
			var nLoopCnt	=	2;

			m_bIsWANConnected		=	false;
			str						=	aliWanInetHtml[ nLoop++ ] as string;
			while( null != str ){

				nLoopCnt--;
				if( 1 < str.Length
				&&	'/' != str[0]
				&&	'/' != str[1]
				&&	0 > nLoopCnt ){

					if( -1 != str.IndexOf( "Synching" ) ){
						m_eInetStatus			=	EINETSTATE.NODSLACCESS;
						return	1;
					}
					if( -1 != str.IndexOf( "PPP negotiating" ) ){
						m_eInetStatus			=	EINETSTATE.INETOFFLINE;
						return	1;
					}
					if( -1 != ( nPos = str.IndexOf( "WAN IP Address:" ) ) ){
						m_bIsWANConnected		=	true;
						nPos					+=	7;
						if( -1 != ( nPos1 = str.IndexOf( "\"/>", nPos ) ) )
							m_strWANIpAddr			=	str.Substring( nPos, nPos1 - nPos );
						else
							m_strWANIpAddr			=	str.Substring( nPos );
					}
				}

				if( 0 > nLoopCnt + 4 )	break;
				str						=	aliWanInetHtml[ nLoop++ ] as string;
			}

			return	1;
		}

		private int
		gatherObleNorForCw900( string strLine, int nPos ){

			// Moves nPos to the character just after the marker.
			int nLen				=	"@oblenor(".Length;
			nPos					=	nLen + nPos;
			var strProvider			=	strLine.Substring( nPos, 1 );
			// The flag is set only when '&' directly follows "@oblenor(". If the marker ends the
			// line, Substring throws to the caller's catch.
			var bIsProvider			=	strProvider.Equals( "&" );
			if( ! bIsProvider ){
				m_bIsObleNorProvider	=	false;
			}
			else{
				m_bIsObleNorProvider	=	true;
			}
			return	1;
		}

		private int
		gatherBitRatesCw900( ArrayList aliWanInetHtml, ref int nLoop, string strLine, int nPos ){
			string str;
			int nPos1;
			// nLoopCnt skips the first four lines read, and nLineCnt caps the search at about a
			// dozen lines. A rate match consumes the following value line and keeps the loop from
			// breaking on that pass.
			var nLoopCnt	=	4;
			var nLineCnt	=	12;
			bool bRateFound;

			str						=	aliWanInetHtml[ nLoop++ ] as string;
			while( null != str ){

				nLoopCnt--;
				nLineCnt--;
				bRateFound				=	false;
				if( 1 < str.Length
				&&	'/' != str[0]
				&&	'/' != str[1]
				&&	0 > nLoopCnt ){

					if( -1 != str.IndexOf( "Downstream Bit Rate" ) ){
						str						=	aliWanInetHtml[ nLoop++ ] as string;
						nLineCnt--;
						nPos					=	str.IndexOf( "value=\"" ) + 4;
						if( -1 != ( nPos1 = str.IndexOf( "</font>", nPos ) ) ){
							// A value that is not a number makes Convert.ToInt32 throw, which ends
							// the whole check through the caller's catch.
							m_lDownstreamBitRate	=	Convert.ToInt32( str.Substring( nPos, nPos1 - nPos ) );
						}
						// With the skip counter set to 5, the five lines after the value line are
						// passed over before matching resumes.
						nLoopCnt				=	5;
						bRateFound				=	true;
					}
					else if( -1 != str.IndexOf( "Upstream Bit Rate" ) ){
						str						=	aliWanInetHtml[ nLoop++ ] as string;
						// The extra decrement leaves the skip counter negative, so matching
						// continues on the very next line.
						nLoopCnt--;
						nLineCnt--;
						nPos					=	str.IndexOf( "value=\"" ) + 4;
						if( -1 != ( nPos1 = str.IndexOf( "</font>", nPos ) ) ){
							m_lUpstreamBitRate		=	Convert.ToInt32( str.Substring( nPos, nPos1 - nPos ) );
						}
						bRateFound				=	true;
					}
				}

				if( ! bRateFound && 0 > nLineCnt )	break;
				str						=	aliWanInetHtml[ nLoop++ ] as string;
			}

			return	1;
		}

		protected void
		Dispose( bool bDisposing ){
			// reset has an empty body, so disposing changes no state.
			if( bDisposing ){
				reset();
			}
		}

		public void
		Dispose(){
			Dispose( true );
			// Tells the runtime not to run a finalizer for this object after explicit disposal.
			GC.SuppressFinalize( this );
		}

	}	//	end of CW900Dial
}
