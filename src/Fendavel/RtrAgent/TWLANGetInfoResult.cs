/*
 * Holds the fields of one WLAN information response: enable state, status, SSID, channel, beacon
 * type, encryption and authentication modes, and the allowed lengths and characters for the SSID,
 * PSK and passphrase, plus TR64 error details. Every field has an initializer and the class has no
 * constructor, so a new instance reads as an OK result with empty strings and zero limits.
 */
namespace Fendavel.RtrAgent
{
   using System;

   sealed public class TWLANGetInfoResult :IDisposable
   {
     /// <summary>
     /// Both enable flags default to true, so a result that was never filled in reports WLAN and
     /// MAC address control as enabled.
     /// </summary>
     public System.Boolean	m_NewEnable	= true;
      public System.String	m_NewStatus	= "";
      public System.String	m_NewMaxBitRate	= "";
      public uint			m_NewChannel = 0;
      public System.String	m_NewSSID = "";
      public System.String	m_NewBeaconType = "";
      public System.Boolean	m_NewMACAddressControlEnabled	= true;
      public System.String	m_NewStandard = "";
      public System.String	m_NewBSSID = "";
      public System.String	m_NewBasicEncryptionModes = "";
      public System.String	m_NewBasicAuthenticationMode = "";
      /// <summary>
      /// The minimum and maximum counts both start at zero until they are filled in.
      /// </summary>
      public System.Int32		m_NewMaxCharsSSID = 0;
      public System.Int32		m_NewMinCharsSSID = 0;
      public System.String	m_NewAllowedCharsSSID = "";
      public System.Int32		m_NewMinCharsPSK = 0;
      public System.Int32		m_NewMaxCharsPSK = 0;
      public System.String	m_NewAllowedCharsPSK = "";
      public System.Int32		m_NewMinCharsKeyPassphrase = 0;
      public System.Int32		m_NewMaxCharsKeyPassphrase = 0;
      public System.String	m_NewAllowedCharsKeyPassphrase = "";

      public uint			m_ulTR64Errorcode = 0;
      public System.String	m_strTR64Errordescription = "";
      public System.String		m_strServiceMethod = "";
      /// <summary>
      /// Defaults to OK, so an error has to be written here explicitly for callers to see it.
      /// </summary>
      public E_ACTIONRESULT			m_eResult = E_ACTIONRESULT.OK;

      void
         finalize()
      {
      }

      /// <summary>
      /// finalize is empty and is not called when Dispose() passes true.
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
