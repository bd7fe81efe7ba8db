/*
 * Carries the result of one router status query in public fields that callers set and read
 * directly: internet state, WAN connection, uptime, bit rates, byte counters and TR64 error
 * details. It has much in common with TDetectResult, but it adds the provider flag and the
 * physical link status and leaves out the router identity fields.
 */
namespace Fendavel.RtrAgent
{
   using System;

   sealed public class TStatusResult : IDisposable
   {
      /// <summary>
      /// These five fields have no initializer, so they start at zero or null; the other strings
      /// start empty.
      /// </summary>
      public E_CONNECTION_STATUS		m_ConnectionStatus;
      public uint			m_ulTR64Errorcode;
      public System.String		m_strTR64Errordescription;
      public System.String		m_strServiceMethod;
      public E_ACTIONRESULT			m_eResult;

      public System.Boolean	m_bIsObleNorProvider = false;
      public System.String		 m_strFirmware = System.String.Empty;

      public System.Boolean m_bIsWANConnected = false;
      public System.Int32 m_WANUpTime = 0;
      public System.String m_strLastConnectionError = System.String.Empty;

      /// <summary>
      /// Starts at UNKNOWN, the same value Common resets to before it parses the status page.
      /// </summary>
      public EINETSTATE		 m_eInetStatus = EINETSTATE.UNKNOWN;

      public System.String m_strWANIpAddr = System.String.Empty;
      public System.Int32		 m_lUpstreamBitRate = 0;
      public System.Int32		 m_lDownstreamBitRate = 0;

      public System.Int32		 m_LastLanError = 0;
      public System.String m_strLastAthErrorInfo = System.String.Empty;

      public uint m_uiNewTotalBytesSent = 0;
      public uint m_uiNewTotalBytesReceived = 0;
      public System.Boolean	 m_bLastStatusSuccessfull = false;
      /// <summary>
      /// Starts true, unlike the other flags, so the WAN address counts as detectable unless
      /// something clears it.
      /// </summary>
      public System.Boolean	m_bWanIPDetectable = true;
      public System.String	m_strWANAccessMode = System.String.Empty;
      public System.String	m_strPhysicalLinkStatus = System.String.Empty;

      /// <summary>
      /// Sets only m_eResult; the parameterless constructor leaves it at the enum's zero value.
      /// </summary>
      public TStatusResult( E_ACTIONRESULT Result )
      {
         m_eResult = Result;
      }
      public TStatusResult()
      {
      }

   void
   finalize()
      {
	}

      /// <summary>
      /// finalize is empty and is not called on the Dispose() path, so disposing only suppresses
      /// finalization.
      /// </summary>
      void
		   Dispose( [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean A_0 )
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
