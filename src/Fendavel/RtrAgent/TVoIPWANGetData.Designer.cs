using System;
using System.Runtime.InteropServices;

namespace Fendavel.RtrAgent
{
    public sealed class TVoIPWANGetData : IDisposable
    {
        public string m_PrioNumberPJ0 = "";
        public string m_AlternativeN1PJ0 = "";
        public string m_AlternativeN2PJ0 = "";
        public string m_PrioNumberPJ1 = "";
        public string m_AlternativeN1PJ1 = "";
        public string m_AlternativeN2PJ1 = "";
        public string m_PrioNumberPJ2 = "";
        public string m_AlternativeN1PJ2 = "";
        public string m_AlternativeN2PJ2 = "";
        public int m_NumberOfPhoneJacks = 0;
        public System.Collections.ArrayList m_NotVoIPEntries = null;
        public string m_LastAuthErrorInfo = "";
        public string m_extMACAddress = "";
        public string m_ExternIP = "";
        public uint m_Upstream = 0;
        public uint m_Downstream = 0;
        public string m_UserName = "";
        public string m_DNSServers = "";
        public E_CONNECTION_STATUS m_CONNECTION_STATUS = E_CONNECTION_STATUS.UNCONFIGURED;
        public E_CONNECTION_TRIGGER m_ConnectionTrigger = E_CONNECTION_TRIGGER.ONDEMAND;
        public E_PPP_LAST_CONNECTION_ERROR m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_NONE;
        public uint m_ulTR64Errorcode = 0;
        public string m_strTR64Errordescription = "";
        public string m_strServiceMethod = "";
        public E_ACTIONRESULT m_eResult = E_ACTIONRESULT.OK;

        public TVoIPWANGetData()
        {
        }//ctor

        private void Cleanup()
        {
        }//Cleanup

        
        /*********************************************
        * Free resources used by this class
        *********************************************/
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == true)
            {
                //  free resources which are only managed here
                Cleanup();
            }
        }//Dispose()


        /*********************************************
        * Free resources used by this class
        *********************************************/
        public void Dispose()
        {
            //  free all resources
            Dispose(true);
            //  Remove object from finalization queue
            GC.SuppressFinalize(this);
        }//Dispose()

    }//class end
}
