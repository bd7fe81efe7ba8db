/*
 * Carries two unsigned 32-bit counters from a byte-statistics reply, NewTotalBytesSent and
 * NewTotalBytesReceived, for a caller to set and read; disposing releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.WLANConfiguration
{
    public sealed class GetByteStatisticsResponse : IDisposable
    {
        // Fields
        private uint m_nNewTotalBytesSent;
        /// <summary>
        /// Both counters start at 0 and can hold 0 to 4294967295. The empty-string DefaultValue on
        /// their properties does not change that starting value.
        /// </summary>
        private uint m_nNewTotalBytesReceived;
        public GetByteStatisticsResponse() { }

        // Properties
        [DefaultValue(""), Category("Hosts")]
        public uint NewTotalBytesSent { get { return this.m_nNewTotalBytesSent; } set { this.m_nNewTotalBytesSent = value; } }

        [DefaultValue(""), Category("Hosts")]
        public uint NewTotalBytesReceived { get { return this.m_nNewTotalBytesReceived; } set { this.m_nNewTotalBytesReceived = value; } }



        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        /// <summary>
        /// Forwards to the empty overload and suppresses finalization, so nothing is released.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
