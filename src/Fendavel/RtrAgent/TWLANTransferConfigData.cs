/*
 * Carries the WLAN settings to apply to a router, namely the SSID, beacon type, encryption key and
 * enable flags, together with the config action to perform and fields for the TR64 error details
 * and result. All fields have initializers, and there is no constructor.
 */
namespace Fendavel.RtrAgent
{
   using System;

   sealed public class TWLANTransferConfigData :IDisposable
   {
      /// <summary>
      /// This is the only field that starts as null; every other string starts empty.
      /// </summary>
      public System.String m_BSSID =null;
      /// <summary>
      /// Defaults to NOTHING, and both flags default to false.
      /// </summary>
      public E_TRT_CONFIG_ACTIONS		m_RTR_CONFIG_ACTIONS = E_TRT_CONFIG_ACTIONS.NOTHING;
      public System.Boolean	m_Enable			= false  ;
      public System.Boolean	m_BeaconAdvertisement = false;
      public System.String	m_SSID				= "";
      public E_WLAN_BEACON_TYPE			m_BeaconType			= E_WLAN_BEACON_TYPE.UNKNOWN;
      public System.String			               m_EncryptionKey      = "";
     public System.String			m_strProvisioningCode= "";
     public uint			m_ulTR64Errorcode	= 0;
      public System.String		m_strTR64Errordescription = "";
      public System.String		m_strServiceMethod	= "";
      /// <summary>
      /// Defaults to OK until an error is written here.
      /// </summary>
      public E_ACTIONRESULT			m_eResult			= E_ACTIONRESULT.OK;

      void
         finalize()
      {
	}

/// <summary>
/// finalize is empty and is not called when Dispose() passes true, so disposing only suppresses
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
