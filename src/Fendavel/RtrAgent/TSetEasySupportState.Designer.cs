using System;
using System.Runtime.InteropServices;

namespace Fendavel.RtrAgent
{
    public sealed class TSetEasySupportState : IDisposable
    {
        public bool m_bEasySupportState = false;

        public TSetEasySupportState()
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
