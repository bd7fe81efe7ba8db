using System;
using System.Runtime.InteropServices;

namespace Fendavel.RtrAgent
{
    public sealed class TDeviceInfoGetInfoResult : IDisposable
    {
        public string m_ManufacturerName = "";
        public string m_ManufacturerOUI = "";
        public string m_ModelName = "";
        public MTOCFG_ROUTERTYP m_eRouterType = MTOCFG_ROUTERTYP.UNKNOWN;
        public string m_Description = "";
        public string m_SerialNumber = "";
        public string m_Firmware = "";
        public string m_HardwareVersion = "";
        public string m_SpecVersion = "";
        public string m_ProvisioningCode = "";
        public uint m_UpTime = 0;
        public uint m_ulTR64Errorcode = 0;
        public string m_strTR64Errordescription = "";
        public string m_strServiceMethod = "";
        public E_ACTIONRESULT m_eResult = E_ACTIONRESULT.OK;

        public TDeviceInfoGetInfoResult()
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
