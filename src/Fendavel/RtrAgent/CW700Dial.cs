/*
 * Fetches the router's "/info.cgi" page, keeps its lines in a list and scans each for key markers,
 * handing a matching line to a small parser that reads the text right after the key into inherited
 * status fields. InitialCheck and OnlineCheck share this scan; only the initial check looks at the
 * firmware and IP address keys, and it can stop early with 304. The constructor resets the
 * provider, WAN and internet state before any check. An exception during fetch or parsing goes to
 * errorHandler, whose result becomes the return value.
 */
using System;
using System.IO;
using System.Collections;

namespace Fendavel.RtrAgent
{
	public sealed class CW700Dial : CSpeedPortDial, IDisposable
	{
		#region constructor
		public CW700Dial( WebUIHost host )
			: base( host )
		{
			m_bIsObleNorProvider = false;
			m_bIsWANConnected = false;
			m_eInetStatus = EINETSTATE.NOACCESSDATA;
		}
		#endregion //constructor

		#region IDispose
		#region private method
		private void HandleClose()
		{		
		}
		#endregion //private method

		/// <summary>
		/// HandleClose runs only when disposing from Dispose(), not from a finalizer path.
		/// </summary>
		protected void Dispose( bool bDisposing )
		{
			if ( bDisposing )
				HandleClose();
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
		#endregion //IDispose

		#region public method
		/// <param name="strRouterAddr"></param>
		/// <returns></returns>
		public override int InitialCheck( string strRouterAddr )
		{
			return ReadRouterInfo( strRouterAddr, true );
		}
		
		/// <param name="strRouterAddr"></param>
		/// <returns></returns>
		public override int OnlineCheck( string strRouterAddr )
		{
			return ReadRouterInfo( strRouterAddr, false );
		}
		#endregion //public method

		#region private method

		/// <summary>
		/// Returns 0 after a full scan, 304 from an initial check whose firmware line lacks
		/// "simulation", or errorHandler's value on an exception. The parsers' results in nRet are
		/// not used.
		/// </summary>
		private int ReadRouterInfo( string strRouterAddr, bool bInitialCheck )
		{
			int nCharPos;
			string strLine;
			int nRet;
			ArrayList aryServerFile;
						
			Ouput.WriteLine( String.Format( "Øõûƒ©... {0} ı§şú¢í­{2} ch¡Eƒ...ôæ", new object[0] ) );

			try
			{
				string strUri = strRouterAddr + "/info.cgi";
				TextReader srServerFile = m_WebUIHost.getWebPage(strUri);
				aryServerFile = new ArrayList( 100 );

				// The whole page is read into the list before any line is parsed.
				while ( null != (strLine = srServerFile.ReadLine()) )
					aryServerFile.Add( strLine );

				// Set before the scan so the status stays UNKNOWN when no state line sets a listed
				// code.
				m_eInetStatus = EINETSTATE.UNKNOWN;
				
				for ( int nLineNr = 0; nLineNr < aryServerFile.Count; nLineNr++ )
				{
					strLine = aryServerFile[nLineNr] as string;

					if ( strLine == null ) 
						break;
					// Skipping lines shorter than two characters also keeps the index 1 read below
					// in range.
					if ( strLine.Length < 2 )
						continue;
					// A line with '/' in either of its first two positions is treated as a comment
					// and skipped.
					if ( '/' == strLine[0] || ('/' == strLine[1]) )
						continue;
										
					// 'ver_firmware'
					if ( bInitialCheck )
					{
						if ( -1 != (nCharPos = strLine.IndexOf("verfirmware")) )
						{
							if ( -1 == strLine.IndexOf("simulation") )
								return 304;
							continue;
						}
					
						// "strwanipaddr" contains "ipaddr", so lines holding the longer key are
						// excluded here and handled by the next test.
						if ( -1 == strLine.IndexOf("strwanipaddr") && -1 != (nCharPos = strLine.IndexOf("ipaddr")) )
						{
							nRet = Einet( strLine, nCharPos );
							continue;
						}

						if ( -1 != (nCharPos = strLine.IndexOf("strwanipaddr")) )
						{
							nRet = Egui( strLine, nCharPos );
							continue;
						}
					}
					// 'wan_setstate'
					if ( -1 != (nCharPos = strLine.IndexOf("wansetstate")) )
					{
						nRet = Ewan_passive( strLine, nCharPos );
						continue;
					}
					if ( -1 != (nCharPos = strLine.IndexOf("wizinetstate")) )
					{
						nRet = Einetstate( strLine, nCharPos );
						continue;
					}
					// 'tx-Bit-Rate'
					if ( -1 != (nCharPos = strLine.IndexOf("txbitrate",0)) )
					{
						nRet = Ebitrate1( strLine, nCharPos );
						continue;
					}
					// 'rx-Bit-Rate'
					if ( -1 != (nCharPos = strLine.IndexOf("rxbitrate",0)) )
					{
						nRet = Ebitrate2( strLine, nCharPos );
						continue;
					}

					if ( -1 != (nCharPos = strLine.IndexOf("ìÜ®SN¾„î°Qwan¬î.UA¢Ã-ïv-c¬EßF r ",0)) )
					{
						nRet = Eip( strLine, nCharPos );
						continue;
					}

				}//end for(…)
			}
			catch ( Exception e )
			{
				return errorHandler( e );
			}
			
			Ouput.WriteLine( String.Format( "…Sæç¥s¼„¯„å¤W¢©", new object[0] ) );
			return 0;
		}//end of ReadRouterInfo
		
		/// <summary>
		/// Reads the single character right after the key; for example "ipaddr0" sets
		/// m_bIsObleNorProvider to true. If the key ends the line, Substring throws and the
		/// caller's catch handles it.
		/// </summary>
		private int Einet( string strLine, int nStartPos )
		{
			string strVal="ipaddr";
			int nLength = strVal.Length;

			nStartPos += nLength;
			string strBufVal = strLine.Substring( nStartPos, 1 );

			if ( strBufVal.Equals("0") )
				m_bIsObleNorProvider = true;
			else
				m_bIsObleNorProvider = false;

			return 1;
		}
		/// <summary>
		/// Stores the text between the key and the next double quote in m_strFirmware; with no
		/// quote the field is left unchanged.
		/// </summary>
		private int Egui( string strLine, int nStartPos )
		{
			string strVal="strwanipaddr";
			int nLength = strVal.Length;

			nStartPos += nLength;
			int iEnd = strLine.IndexOf("\"", nStartPos);
			if ( -1 != iEnd )
				m_strFirmware = strLine.Substring( nStartPos, iEnd - nStartPos );

			return 1;
		}
		private int Ewan_passive( string strLine, int nStartPos )
		{
			// Clears m_strFirmware, so a wansetstate line after a strwanipaddr line discards the
			// value Egui stored.
			m_strFirmware="";

			string strVal="wansetstate";
			int nLength = strVal.Length;

			nStartPos += nLength;
			string strBufVal = strLine.Substring( nStartPos, 1 );

			// Only the character "1" right after the key counts as connected.
			if ( strBufVal.Equals("1") )
				m_bIsWANConnected = true;
			else
				m_bIsWANConnected = false;

			return 1;
		}

		private int Einetstate( string strLine, int nStartPos )
		{
			string strVal="wizinetstate";

			nStartPos = strVal.Length + nStartPos;
			
			// A non-digit character makes Convert.ToInt32 throw, which the caller turns into
			// errorHandler's result. Codes 2, 3 and any other value leave the status unchanged.
			switch ( Convert.ToInt32(strLine.Substring( nStartPos, 1 )) )
			{
				case 0:
					m_eInetStatus = EINETSTATE.NOACCESSDATA;
					break;
				case 1:
					m_eInetStatus = EINETSTATE.BROKENACCESSDATA;
					break;
				case 2:
				case 3:
				default:
					break;
				case 4:
					m_eInetStatus = EINETSTATE.NODSLACCESS;
					break;
				case 5:
					m_eInetStatus = EINETSTATE.INETBLOCKED;
					break;
				case 6:
					m_eInetStatus = EINETSTATE.INETOFFLINE;
					break;
				case 7:
					m_eInetStatus = EINETSTATE.INETCONNECTED;
					break;
			}

			return 1;
		}
		private int Eip( string strLine, int nStartPos )
		{
			String strVal = "ìÜ®SN¾„î°Qwan¬î.UA¢Ã-ïv-c¬EßF r ";
			nStartPos += strVal.Length;

			// With no closing quote nEnd is -1, the length turns negative and Substring throws
			// into the caller's catch.
			int nEnd = strLine.IndexOf( "\"", nStartPos );
			m_strWANIpAddr = strLine.Substring( nStartPos, nEnd - nStartPos );

			return 1;
		}
		private int Ebitrate1( string strLine, int nStartPos )
		{
			string strVal = "txbitrate";
			nStartPos += strVal.Length;

			int nEnd = strLine.IndexOf( "\"", nStartPos );
			string strBufVal = strLine.Substring( nStartPos, nEnd - nStartPos );
			// For a line containing txbitrate1024" the text between key and quote is "1024",
			// stored as 1024.
			m_lUpstreamBitRate = Convert.ToInt32( strBufVal );

			return 1;
		}

		private int Ebitrate2( string strLine, int nStartPos )
		{
			String strVal = "rxbitrate";
			nStartPos += strVal.Length;

			int nEnd = strLine.IndexOf( "\"", nStartPos );
			string strBufVal = strLine.Substring( nStartPos, nEnd - nStartPos );
			m_lDownstreamBitRate = Convert.ToInt32( strBufVal );
			
			return 1;
		}
		
		#endregion //private methods
	}//end of class CW700Dial :CSpeedPortDial
}//end of namespace Fendavel.RtrAgent
