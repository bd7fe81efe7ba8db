/*
 * Fetches the router's status page, scans its comment lines for status markers and stores what
 * they say in the object's own state: WAN connection, internet state, a value taken after
 * "SyncDown:" and a provider flag. InitialCheck and OnlineCheck run the same Common scan and
 * differ only in the bFirst flag. The page is read fully into a list, then each line starting with
 * "//" is matched against the markers "Core:", "Release:", "DSL_Link:" and "SyncDown:". Each match
 * goes to a Process_ helper that reads the text right after the marker. The order of the lines
 * matters, because later markers can overwrite the state that earlier ones set.
 */
namespace Fendavel.RtrAgent
{
   using System;
   using System.IO;
   using System.Collections;

   sealed public class COCtrlStatPageDial : CSpeedPortDial, IDisposable
   {
      /// <summary>
      /// Resets the provider flag, the WAN flag and the internet state so the first check starts
      /// from known values. The host goes to the base constructor, and Common later reaches the
      /// page through m_WebUIHost.
      /// </summary>
      public COCtrlStatPageDial( WebUIHost host ) :base( host )
      {
			m_bIsObleNorProvider = false;
			m_bIsWANConnected    = false;
			m_eInetStatus        = EINETSTATE.UNKNOWN;
      }

      void
         finalize()
      {
      }

      /// <summary>
      /// Passes bFirst as true, so the first "//" line found on the page sets m_bIsObleNorProvider.
      /// </summary>
      public override int InitialCheck( System.String strRouterAddr )
      {
         int nResult= Common( strRouterAddr, true );
         return nResult;
      }

      /// <summary>
      /// Runs the same scan with bFirst false, so m_bIsObleNorProvider keeps whatever an earlier
      /// check set.
      /// </summary>
      public override int OnlineCheck( System.String strRouterAddr )
      {
         int nResult= Common( strRouterAddr, false );
         return nResult;
      }

      int
         Common(System.String Address, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bFirst)
      {

         System.String strLine;
         System.Int32 nPos;
         System.Int32 nLines = 0;
         System.Collections.ArrayList list;
         Ouput.WriteLine(System.String.Format("CCtrlStatPageDial::OnlineCheck ..."));

         try
         {
            // Address must be an absolute URI because System.Uri parses it. Only its authority and
            // the fixed status path are sent, always to port 80.
            System.Uri uri = new System.Uri(Address + "/index_status.html");
            System.IO.TextReader lineReader = m_WebUIHost.SocketSendReceive(uri.Authority, uri.AbsolutePath, 80);
            // The whole response is read into memory before parsing, until ReadLine returns null
            // at the end of the stream.
            list = new System.Collections.ArrayList(100);
            for (; ; )
            {
               strLine = lineReader.ReadLine();
               if (null == strLine)
               {
                  break;
               }
               list.Add(strLine);
            }
            // The state is reset so each scan decides it afresh. m_bIsWANConnected is not reset,
            // so a SyncDown line that comes before any Core line depends on the previous check's
            // value.
            m_eInetStatus = EINETSTATE.UNKNOWN;
            for (var i = 0; i < list.Count; i++)
            {
               strLine = list[i] as System.String;
               if (null == strLine)
               {
                  break;
               }
               if (2 <= strLine.Length)
               {
                  // Only lines that start with "//" carry status; the rest of the page is ignored.
                  if ('/' == strLine[0] && '/' == strLine[1])
                  {
                     if (bFirst)
                     {
                        m_bIsObleNorProvider = true;
                        bFirst = false;
                     }
                     // The else chain handles at most one marker per line, tried in the order
                     // Core, Release, DSL_Link, SyncDown.
                     if (-1 != (nPos = strLine.IndexOf("Core:")))
                     {
                        nLines++;
                        Process_Core(strLine, nPos);
                     }
                     else
                        if (-1 != (nPos = strLine.IndexOf("Release:")))
                        {
                           nLines++;
                           Process_Release(strLine, nPos);
                        }
                        else
                           if (-1 != (nPos = strLine.IndexOf("DSL_Link:")))
                           {
                              nLines++;
                              Process_Link(strLine, nPos);
                           }
                           else
                              if (m_bIsWANConnected)
                              {
                                 if (-1 != (nPos = strLine.IndexOf("SyncDown:")))
                                 {
                                    nLines++;
                                    Process_DownStream(strLine, nPos);
                                 }
                              }
                  }
               }
            }
            // If no marker line matched, the page lacked the expected status, and that is reported
            // as an error code instead of OK.
            if (0 == nLines)
            {
               Ouput.WriteLine(System.String.Format("CCtrlStatPageDial::OnlineCheck: Fehler!"));
               return(int)E_LAN_ERROR.ERR_NO_DSL_STATUS_ZERO;
            }
         }
         catch (System.Exception ex)
         {
            return errorHandler(ex);

         }

         Ouput.WriteLine(System.String.Format("CCtrlStatPageDial::OnlineCheck OK!"));
         return(int)E_ACTIONRESULT.OK;
      }

      /// <summary>
      /// Reads the one character right after "Core:". For "//Core:0", nPos is 2 and the character
      /// sits at 2 + 5 = 7; a '0' there means connected. Any other character marks the WAN as down
      /// and sets INETOFFLINE only if no earlier Release or DSL_Link line has already set a state.
      /// The method also clears m_strFirmware.
      /// </summary>
      int
         Process_Core(System.String	szText,  System.Int32 nPos)
      {
         m_strFirmware = "";

         System.Int32 nToken = ("Core:").Length;
         nPos = nToken + nPos;
         System.String strText = szText.Substring(nPos, 1);
         if (strText.Equals("0"))
         {
            m_bIsWANConnected = true;
            m_eInetStatus = EINETSTATE.INETCONNECTED;
         }
         else
         {
            m_bIsWANConnected = false;
            if (EINETSTATE.UNKNOWN == m_eInetStatus)
            {
               m_eInetStatus = EINETSTATE.INETOFFLINE;
            }
         }
         return 1;
      }

      /// <summary>
      /// A character other than '0' after "Release:" sets NODSLACCESS and replaces any earlier
      /// state. A later "Core:0" line on the page still overwrites it with INETCONNECTED.
      /// </summary>
      int
         Process_Release(System.String szText, System.Int32 nPos)
      {
         System.Int32 nToken = ("Release:").Length;
         nPos = nToken + nPos;

         System.String strText = szText.Substring(nPos, 1);
         if (!strText.Equals("0"))
         {
            m_eInetStatus = EINETSTATE.NODSLACCESS;
         }
         return 1;
      }

      /// <summary>
      /// Works like Process_Release, but a non-'0' character after "DSL_Link:" means INETBLOCKED.
      /// When both lines are non-zero, whichever comes later on the page wins.
      /// </summary>
      int
         Process_Link(System.String szText, System.Int32 nPos)
      {
         System.Int32 nToken = ("DSL_Link:").Length;
         nPos = nToken + nPos;

         System.String strText = szText.Substring(nPos, 1);
         if (!strText.Equals("0"))
         {
            m_eInetStatus = EINETSTATE.INETBLOCKED;
         }
         return 1;
      }

      /// <summary>
      /// Stores the text between "SyncDown:" and the next "&lt;br&gt;" in m_strWANIpAddr. For
      /// example, "//SyncDown:16000&lt;br&gt;" stores "16000".
      /// </summary>
      int
         Process_DownStream(System.String szText, System.Int32 nPos)
      {
         System.Int32 nToken = ("SyncDown:").Length;
         nPos = nToken + nPos;
         int endpos = szText.IndexOf("<br>", nPos);
         m_strWANIpAddr = szText.Substring(nPos, endpos - nPos);

         return 1;
      }

      /// <summary>
      /// With A_0 true, which is what Dispose() passes, finalize is not called; it is empty either
      /// way.
      /// </summary>
      void
         Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean A_0 )
      {
         if ( A_0 == false )
         {
            finalize();
         }
      }

      /// <summary>
      /// Calls Dispose(true) and then SuppressFinalize; nothing is released, since finalize is
      /// empty.
      /// </summary>
      public void Dispose()
      {
         Dispose( true );
         
         System.GC.SuppressFinalize( this );
      }
   }
}
