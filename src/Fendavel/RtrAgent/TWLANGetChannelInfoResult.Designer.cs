using System;
using System.Runtime.InteropServices;

namespace Fendavel.RtrAgent
{
    public sealed class TWLANGetChannelInfoResult : IDisposable
    {
        public uint m_uiNewChannel = 0;
        public string m_strNewPossibleChannels = "";
        public uint m_ulTR64Errorcode = 0;
        public string m_strTR64Errordescription = "";
        public string m_strServiceMethod = "";
        public E_ACTIONRESULT m_eResult = E_ACTIONRESULT.OK;

        public TWLANGetChannelInfoResult()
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
