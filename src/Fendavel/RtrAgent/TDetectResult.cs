/*
 * Holds the outcome of one router detection in public fields that callers fill and read directly:
 * router type and identity, firmware, WAN state, bit rates, uptimes, traffic counters and TR64
 * error details. Every field except the first five has an initializer, so unset strings read as
 * empty and unset numbers as zero.
 */
namespace Fendavel.RtrAgent
{
   using System;

   sealed public class TDetectResult : IDisposable
   {
      /// <summary>
      /// These five fields have no initializer: the enums start at their zero value, the error code
      /// at 0, and the two strings as null, not empty.
      /// </summary>
      public E_CONNECTION_STATUS		m_ConnectionStatus;
      public uint			m_ulTR64Errorcode;
      public System.String		m_strTR64Errordescription;
      public System.String		m_strServiceMethod;
      public E_ACTIONRESULT			m_eResult;

      public MTOCFG_ROUTERTYP	m_eRouterType = MTOCFG_ROUTERTYP.UNKNOWN;
      public System.String			m_strFirmware = System.String.Empty;
      public System.String	 m_strRouterAddress = System.String.Empty;

      public EINETSTATE		 m_lastInetState = EINETSTATE.UNKNOWN;
      public System.Int32		 m_lastLanError = 0;
      public System.Boolean m_bLastDetectSuccessfull = false;

      public System.Boolean	m_bIsWANConnected = false;
      public System.String		m_strWANIpAddr = System.String.Empty ;
      public System.Int32		m_lUpstreamBitRate = 0;
      public System.Int32		m_lDownstreamBitRate = 0;
      /// <summary>
      /// Starts true, unlike the other flags, so the WAN address counts as detectable until
      /// something clears it.
      /// </summary>
      public System.Boolean	m_bWanIPDetectable = true;
      public System.Boolean	m_bIsTR064 = false;
      public System.String	m_strRouterMAcAddresse = System.String.Empty;
      public System.String	m_strReceivedIPAddress = System.String.Empty;
      public System.String m_strModelName = System.String.Empty;
      public System.String m_strSerialNumber = System.String.Empty;
      public System.String m_strProvisioningCode = System.String.Empty;
      public System.Int32 m_UpTime = 0;
      public System.Int32  m_WANUpTime = 0;
      public System.String m_strLastConnectionError = System.String.Empty;
      public System.String m_strLastAthErrorInfo = System.String.Empty;

      public uint m_uiNewTotalBytesSent = 0;
      public uint m_uiNewTotalBytesReceived = 0;
      public System.String m_strWANAccessMode = System.String.Empty;

      public System.String m_strUSN = System.String.Empty;

      /// <summary>
      /// Sets only m_eResult; every other field keeps its initializer.
      /// </summary>
      public TDetectResult( E_ACTIONRESULT Result )
      {
         m_eResult = Result;
      }
      /// <summary>
      /// Leaves m_eResult at the zero value of E_ACTIONRESULT.
      /// </summary>
      public TDetectResult()
      {
      }

   void
   finalize()
      {
	}

   /// <summary>
   /// finalize is empty and is skipped when A_0 is true, as Dispose() passes it. The class declares
   /// no finalizer, so SuppressFinalize has nothing to suppress.
   /// </summary>
   void
      Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean A_0 )
   {
      if ( A_0 == false )
      {
         finalize();
      }
   }

   public void Dispose()
   {
      Dispose( true );

      System.GC.SuppressFinalize( this );
   }





      };
}
