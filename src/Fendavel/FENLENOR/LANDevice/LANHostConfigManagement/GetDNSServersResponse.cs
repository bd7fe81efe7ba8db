/*
 * Holds the NewDNSServers value of a reply as a single string, for a caller to set and read;
 * disposing releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.LANHostConfigManagement
{
    public sealed class GetDNSServersResponse : IDisposable
    {
        // Fields
        private string m_strNewDNSServers;
        /// <summary>
        /// The field starts as null. The empty-string DefaultValue on the property only informs
        /// designers and does not set it.
        /// </summary>
        public GetDNSServersResponse() { }

        // Properties
        [DefaultValue(""), Category("LANHostConfigManagement")]
        public string NewDNSServers { get { return this.m_strNewDNSServers; } set { this.m_strNewDNSServers = value; } }


        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        /// <summary>
        /// The overload it calls is empty, so this only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
