using System;
using System.Runtime.InteropServices;

namespace Fendavel.RtrAgent
{
    public sealed class TSetWLANChannelData : IDisposable
    {
        public uint m_uiChannel = 0;

        public TSetWLANChannelData()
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
