using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Fendavel.RtrAgent
{
    public sealed class HostEntry
    {
        public string IPAddress;
        public E_HOSTS_ADDRESS_SOURCE AddressSource;
        public int LeaseTimeRemaining;
        public string MACAddress;
        public E_HOSTS_INTERFACE_TYP InterfaceType;
        public bool Active;
        public string HostName;
    }//class end

    public sealed class TGetHostEntryList : IDisposable
    {
        public List<HostEntry> m_HostEntryList = null;
        public uint m_ulTR64Errorcode = 0;
        public string m_strTR64Errordescription = "";
        public string m_strServiceMethod = "";
        public E_ACTIONRESULT m_eResult = E_ACTIONRESULT.OK;

        public TGetHostEntryList()
        {
            m_HostEntryList = new List<HostEntry>();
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
